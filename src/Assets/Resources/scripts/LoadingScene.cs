/*
 * Runs scene changes through an additive loading scene. GotoScene records the target and wait time
 * in static fields, sets IsLoading and adds "loading1" or "loading2" on top of the current scene.
 * The LoadingScene component in that scene finds its fade in Awake and keeps the branding for the
 * configured language in Start. It then survives the scene swap and fades in. After the fade-in it
 * may show an ad and runs LoadNextScene, which waits, loads the target in single mode, fades out,
 * clears IsLoading and destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
	private static string sCurrentScene = string.Empty;
	/// <summary>
	/// Seconds to wait after the fade-in before the target scene starts loading; set on each
	/// GotoScene call.
	/// </summary>
	private static float sLoadingWait = 1.0f;
	private static string sNextScene = string.Empty;
	/// <summary>
	/// Blocks overlapping transitions: GotoScene sets it, and it is cleared only when the fade-out
	/// callback in LoadNextScene runs.
	/// </summary>
	public static bool IsLoading = false;
	private GameObject m_npc;

	private static int s_gameInTimes = 0;
	/// <summary>
	/// Found in Awake from a LoadingFade on the same GameObject; Start and LoadNextScene call it
	/// directly, so the component must be attached.
	/// </summary>
	private LoadingFade mLoadingFadeFunction = null;

	public static void GotoScene(
		string toSceneKey,
		string loadingSceneName = "loading",
		float loadingWait = 1.0f)
	{
		// A second request during a transition is dropped, not queued, and its target and wait are
		// not stored.
		if (IsLoading) return;

		sLoadingWait = loadingWait;
		sNextScene = toSceneKey;
		
		IsLoading = true;
		
		WJSound2D.StopAllEffect();

		// Targets in the isMiniGameBetween list use "loading1" and all others use "loading2"; both
		// are loaded additively, so the old scene stays loaded until LoadNextScene replaces it.
		if (isMiniGameBetween (toSceneKey)) {
			SceneManager.LoadSceneAsync ("loading1", LoadSceneMode.Additive);
		} else {
			SceneManager.LoadSceneAsync ("loading2", LoadSceneMode.Additive);
		}
	}

	/// <summary>
	/// Returns true when the key equals the scene name GameManager gives for any listed page;
	/// otherwise it returns false.
	/// </summary>
	private static bool isMiniGameBetween(string toSceneKey){
		if (toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.Commoneat) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P008_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P008_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P008_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P009_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P009_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P009_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P010_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P010_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P010_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P011_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P011_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P011_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P012_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P012_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P012_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P012_5) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P013_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P013_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P013_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P013_5) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P014_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P014_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P014_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P014_5) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P015_2) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P015_3) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P015_4) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P015_5) ||
		    toSceneKey == Singleton<GameManager>.Instance.GetSceneName (PageNumber.P015_6)
		    )
			return true;
		return false;
	}

	void Awake()
	{
		mLoadingFadeFunction = gameObject.GetComponent<LoadingFade>();
		if (mLoadingFadeFunction)
			mLoadingFadeFunction.Init();
		else
			Debug.LogError("需要在此处挂上 LoadingFade 接口来实现切场景动画!");
        // Loading2 is optional, so it is hidden only when found.
        GameObject widget = WJUtils.FindGameObjectByName(gameObject, "Widget");
        GameObject loading2 = WJUtils.FindGameObjectByName(widget, "Loading2");
        if (loading2 != null)
        {
            loading2.SetActive(false);
        }

		// Unlike Loading2, HealthNoticeHome must exist somewhere below this object, since
		// SetActive is called on it directly.
		GameObject healthNoticeHome = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "HealthNoticeHome");
		healthNoticeHome.SetActive (false);
	}

	void Start()
	{
		// Chinese keeps the _zh logo and title and destroys the plain ones; any other language
		// keeps the plain ones and destroys the _zh ones.
		string lang = TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString ().ToLower ();
		if (lang == "chinese") {
			Destroy (WJUtils.FindGameObjectByNameInAllChildren (gameObject, "logo"));
			Destroy (WJUtils.FindGameObjectByNameInAllChildren (gameObject, "loadingname"));
		} else {
			Destroy (WJUtils.FindGameObjectByNameInAllChildren (gameObject, "logo_zh"));
			Destroy (WJUtils.FindGameObjectByNameInAllChildren (gameObject, "loadingname_zh"));
		}

		// Without this, the single-mode load of the next scene would unload the loader along with
		// the old scene and cut off the fade-out.
		DontDestroyOnLoad (gameObject);
		// Loading starts only after the fade-in completes, so the screen is covered before the
		// scenes swap.
		mLoadingFadeFunction.FadeIn(() =>
		{
            ShouldDisplayVideoAds();
            StartCoroutine(LoadNextScene());
		});
	}

	private IEnumerator LoadNextScene()
	{
		yield return new WaitForSeconds(sLoadingWait);
		// Single mode unloads every loaded scene, including the old scene and the additive loader
		// scene; only DontDestroyOnLoad objects such as this one carry over.
		AsyncOperation tOperateion = SceneManager.LoadSceneAsync(sNextScene);
		yield return tOperateion;
		if (m_npc != null) {
			Destroy (m_npc);
		}

		mLoadingFadeFunction.FadeOut(() => 
		{
			// Clearing here keeps GotoScene blocked until the whole transition, fade-out included,
			// has ended.
			IsLoading = false;
			DestroyImmediate (gameObject,true);
		});
	}

    /// <summary>
    /// Shows an interstitial through Common.ShowChartBoost only when the target is the P000 scene
    /// and P100Welcome.s_isHomePageIn is false; other targets show nothing.
    /// </summary>
    private void ShouldDisplayVideoAds() {
        // rule1:首页进游戏的时候
        if(sNextScene == Singleton<GameManager>.Instance.GetSceneName(PageNumber.P000) && P100Welcome.s_isHomePageIn == false) {
            int lg = (int)PBase.getLastGame();
            Debug.Log(string.Format("dev-------->{0}", lg));

                Debug.Log("dev------->Common.ShowChartBoost");

                Common.ShowChartBoost(true/*游戏结束时*/, false/*是否能跳到commonshop*/, WJUtils.ChartboostLocation.LevelComplete);
        }
    }
}
