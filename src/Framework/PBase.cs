/*
 * Runs the shared life of every scene page. Unity's Awake, Start and OnDestroy call the virtual
 * SuperAwake, SuperStart and SuperDestroy, so an override that skips the base call loses the
 * anchor lookup, the common UI and the event hooks. Start also runs a coroutine that waits until
 * LoadingScene is no longer loading and then calls OnFinishLoading and startGame, in that order.
 * Static fields carry the previous and current game across scene loads. A full-screen mask, made
 * on first use, blocks scene touches, and it stays up while a lock preview is shown.
 */
using System.Collections;
using UnityEngine;

/*
 * 每个场景页面的基类: the page life of every scene. Awake/Start/OnDestroy call SuperAwake/SuperStart/SuperDestroy;
 * OnFinishLoading and startGame run once the loading transition has ended. The page finds the scene's anchors under
 * its UI Root, gives the page its common UI (stars, hearts, level, home/next/camera buttons), moves on to another page
 * through the loading scene, takes snapshots, and keeps the locks of the games that are sold.
 */
public abstract partial class PBase : MonoBehaviour
{
	public GameObject mUIRoot;
	public GameObject mCenter;
	public GameObject mRight;
	public GameObject mBottomLeft;
	public GameObject mGameMenu;
	public GameObject m_deco;
	public CommonUI m_commonUI;

	//上一个页面和当前页面所属的游戏
	private static PageNumber s_lastGame;
	private static PageNumber s_curGame;

	private PopupMenu m_menu;
	private GameObject mTouchMask;
	/// <summary>
	/// Non-null only while the lock preview is shown; SetSceneTouchEnable keeps the mask up while
	/// it is set.
	/// </summary>
	private Preview m_preview;

	void Awake()
	{
		SuperAwake();
	}

	void Start()
	{
		SuperStart();
		StartCoroutine(waitLoadingEnd());
	}

	void OnDestroy()
	{
		SuperDestroy();
	}

	protected abstract PageNumber GetPageNum();

	//多步骤游戏的每一步都返回该游戏的第一页
	protected virtual PageNumber getStartGameNumber()
	{
		return GetPageNum();
	}

	public static PageNumber getLastGame()
	{
		return s_lastGame;
	}

	protected virtual void SuperAwake()
	{
		// The shift has to come before the new value is stored, or the previous game is lost.
		s_lastGame = s_curGame;
		s_curGame = getStartGameNumber();
		// Registers the page's own number, whereas the game fields use getStartGameNumber.
		Singleton<GameManager>.Instance.setRunPageNumber(GetPageNum());

		mUIRoot = transform.root.gameObject;
		mCenter = WJUtils.FindGameObjectByName(mUIRoot, "Screen_Center");
		mRight = WJUtils.FindGameObjectByName(mUIRoot, "Screen_Right");
		mBottomLeft = WJUtils.FindGameObjectByName(mUIRoot, "Screen_BottomLeft");
		mGameMenu = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "GameMenu");
		m_deco = WJUtils.FindGameObjectByNameInAllChildren(mBottomLeft, "deco");
		GameUtils.saveCurrentPropertys(m_deco);

		m_commonUI = Common.InstantiateDump("prefab/commonui", mUIRoot, true).GetComponent<CommonUI>();
		m_commonUI.setHomeClickBtn(goHome);
		if (m_commonUI.m_next != null)
		{
			m_commonUI.m_next.AddComponent<NGUIEventDelegate>().OnSingleClick += delegate (NGUIEventDelegate sender)
			{
				// WJUtils.CanClick with key "next" and 1 second gates repeated taps before the
				// overridable handler runs.
				if (WJUtils.CanClick("next", 1f))
				{
					onClickNextButton();
				}
			};
		}
		if (m_commonUI.m_camera != null)
		{
			m_commonUI.m_camera.AddComponent<NGUIEventDelegate>().OnSingleClick += delegate (NGUIEventDelegate sender)
			{
				takeSnapshot();
			};
		}

		//首页和欢迎页的弹出菜单
		foreach (PopupMenu menu in mUIRoot.GetComponentsInChildren<PopupMenu>(true))
		{
			m_menu = menu;
			m_menu.OnClickGoHome += goHome;
			m_menu.OnClickTakePhoto += takeSnapshot;
			break;
		}
		// A static event, so SuperDestroy removes the handler; without that it would stay attached
		// after the page is gone.
		Store.OnStorePurchasedCallback += OnNotityPurchased;
	}

	protected virtual void SuperStart()
	{
		PageNumber page = GetPageNum();
		// The home page P000 gets the heart and level buttons, P100 gets none, and any other page
		// gets the home button.
		if (page == PageNumber.P000)
		{
			m_commonUI.updateMainSceneCommonUI();
			m_commonUI.setHeartBtnActive(true);
			m_commonUI.setLevelBtnActive(true);
		}
		else if (page != PageNumber.P100)
		{
			m_commonUI.setHomeBtnActive(true);
		}
	}

	protected virtual void SuperDestroy()
	{
		Store.OnStorePurchasedCallback -= OnNotityPurchased;
		if (m_menu != null)
		{
			m_menu.OnClickGoHome -= goHome;
			m_menu.OnClickTakePhoto -= takeSnapshot;
		}
	}

	//第一个场景没有加载过程
	private IEnumerator waitLoadingEnd()
	{
		// the first scene has no loading: the page finishes loading once every object of the scene has started
		yield return null;
		// Polls once per frame, so with no loading in progress the page starts one frame after
		// Start.
		while (LoadingScene.IsLoading)
		{
			yield return null;
		}
		OnFinishLoading();
		startGame();
	}

	protected virtual void OnFinishLoading()
	{
		Debug.Log("PBase: " + GetPageNum() + " finished loading");
	}

	public virtual void startGame()
	{
		PageNumber page = GetPageNum();
		// The camera button appears on every page except P000 and P100.
		if (page != PageNumber.P000 && page != PageNumber.P100)
		{
			m_commonUI.showCameraBtn();
		}
	}

	public void gotoScene(PageNumber page)
	{
		string sceneName = Singleton<GameManager>.Instance.GetSceneName(page);
		Debug.Log("PBase: " + GetPageNum() + " goes to " + page + " (scene \"" + sceneName + "\")");
		LoadingScene.GotoScene(sceneName);
	}

	//首页回到欢迎页, 其它页回到首页
	private void goHome()
	{
		if (!WJUtils.CanClick("home", 2f))
		{
			return;
		}
		// Touch is blocked before leaving, and the pending recipe list is dropped so an unfinished
		// game adds no recipes.
		SetSceneTouchEnable(false);
		Singleton<GameManager>.Instance.clearRecipeList();
		// From P000 the target is P100; from any other page it is P000.
		gotoScene(GetPageNum() == PageNumber.P000 ? PageNumber.P100 : PageNumber.P000);
	}

	//场景触摸开关: 一个盖住场景(不盖住弹框)的遮罩; 游戏锁显示时场景一直不能触摸
	public void SetSceneTouchEnable(bool enable)
	{
		if (mTouchMask == null)
		{
			mTouchMask = NGUITools.AddChild(mUIRoot);
			mTouchMask.name = "TouchMask";
			// Panel depth 70000 places the mask above panels of lower depth, and the 9999-unit
			// collider catches taps anywhere beneath it.
			mTouchMask.AddComponent<UIPanel>().depth = 700 * 100;
			UIWidget mask = NGUITools.AddChild<UIWidget>(mTouchMask);
			mask.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999, 9999);
		}
		// Calling SetSceneTouchEnable(true) while the preview exists still leaves the mask active.
		mTouchMask.SetActive(!enable || m_preview != null);
	}

	protected virtual void onClickNextButton()
	{
	}

	public void showNextBtn()
	{
		m_commonUI.showNextBtn();
	}

	public void hideNextBtn()
	{
		m_commonUI.hideNextBtn();
	}

	public void showDecoBtn()
	{
		GameUtils.showCommonButton(m_deco);
	}

	public void hideDecoBtn()
	{
		GameUtils.hideCommonButton(m_deco);
	}

	protected GameObject FindUnderAnchorGameObject(string name, AnchorType anchor)
	{
		return WJUtils.FindGameObjectByNameInAllChildren(mCenter, name);
	}

	//模特完成时的特效
	protected void showEffect(GameObject model, ED_Void callback)
	{
		GameUtils.playParticles("magic", mUIRoot, model.transform.position, 998);
		Common.PlaySoundEffect("Common:016");
		// The callback runs 1.5 seconds after the particles and sound start.
		StartCoroutine(callLater(1.5f, callback));
	}

	private IEnumerator callLater(float delay, ED_Void callback)
	{
		yield return new WaitForSeconds(delay);
		if (callback != null)
		{
			callback();
		}
	}

	#region 拍照
	private void takeSnapshot()
	{
		// Does nothing when no LBSnapshot is current or when WJUtils.CanClick refuses the
		// "snapshot" key.
		if (LBSnapshot.Current != null && WJUtils.CanClick("snapshot", 1f))
		{
			StartCoroutine(snapshot());
		}
	}

	private IEnumerator snapshot()
	{
		OnNotifySnapshotBefore();
		// Waits until the end of the frame, so the capture is taken after the frame with the
		// hidden buttons has been drawn.
		yield return new WaitForEndOfFrame();
		Texture2D texture = WJUtils.ClipCaptureScreenTexture(0, 0, Screen.width, Screen.height);
		WJUtils.CaptureScreenFromFile(GameUtils.saveTexture2dToDisk(texture));
		OnNotifySnapshotAfter();
		Common.PlaySoundEffect("Common:camera");
		Snapshot panel = FindObjectOfType<Snapshot>();
		if (panel != null)
		{
			// Removing before adding keeps a single subscription however many snapshots are taken.
			panel.OnClickClose -= OnNotifySnapshotClose;
			panel.OnClickClose += OnNotifySnapshotClose;
		}
		LBSnapshot.Current.ShowSnapshot(texture);
	}

	protected virtual void OnNotifySnapshotBefore()
	{
		// Visibility is saved before hiding, so OnNotifySnapshotClose can restore each button as
		// it was; a null button is still passed to the save call but is not deactivated.
		foreach (GameObject button in new GameObject[] { m_commonUI.m_home, m_commonUI.m_camera, m_commonUI.m_next })
		{
			GameUtils.saveGameObjectVisiable(button);
			if (button != null)
			{
				button.SetActive(false);
			}
		}
	}

	protected virtual void OnNotifySnapshotAfter()
	{
	}

	protected virtual void OnNotifySnapshotClose()
	{
		GameUtils.restoreGameObjectVisiable(m_commonUI.m_home);
		GameUtils.restoreGameObjectVisiable(m_commonUI.m_camera);
		GameUtils.restoreGameObjectVisiable(m_commonUI.m_next);
	}
	#endregion

	#region 游戏锁
	//StoreTemplate中的锁(p011..p015, desk3): 购买了或者看视频免费得到了才解锁
	public static bool isGameLocked(string key)
	{
		StoreTemplate item = StoreTemplate.Tem(key);
		if (item == null || Common.isInAppPurchasedByKey(key))
		{
			return false;
		}
		// Locked unless bought or unless its get-free key is stored as 1: an entry with an empty
		// GetFreeKey stays locked until bought, and a key that is not in StoreTemplate is never
		// locked.
		return item.GetFreeKey.Length == 0 || PlayerPrefs.GetInt(item.GetFreeKey, 0) != 1;
	}

	public bool isGameLocked()
	{
		return isGameLocked(getGameLockKey());
	}

	public string getGameLockKey()
	{
		// An enum value of 11 gives "p011", the key looked up in StoreTemplate.
		return "p" + ((int)getStartGameNumber()).ToString("D3");
	}

	public static string getGameIapKey(string key)
	{
		StoreTemplate item = StoreTemplate.Tem(key);
		return item == null ? string.Empty : item.IapId;
	}

	public string getGameGetFreeKey()
	{
		return getGameGetFreeKey(getGameLockKey());
	}

	public string getGameGetFreeKey(string key)
	{
		StoreTemplate item = StoreTemplate.Tem(key);
		return item == null ? string.Empty : item.GetFreeKey;
	}

	public int getGameGetFreeNeedCount(string key)
	{
		StoreTemplate item = StoreTemplate.Tem(key);
		return item == null ? 0 : item.GetFreeNeedCount;
	}

	//锁住的游戏显示预览和商店
	protected void showGameLock()
	{
		// Only one preview is made; calling again while it is shown does nothing.
		if (m_preview == null && isGameLocked())
		{
			m_preview = Preview.create(mUIRoot.transform, this, getStartGameNumber());
			m_preview.show();
			SetSceneTouchEnable(false);
		}
	}

	public void removeGameLockAndPlay()
	{
		if (m_preview != null)
		{
			Destroy(m_preview.gameObject);
			m_preview = null;
			// m_preview is cleared before this call, otherwise the mask would stay up.
			SetSceneTouchEnable(true);
			Common.PlaySoundEffect("Common:016");
		}
	}

	protected virtual void OnNotityPurchased()
	{
		// Any purchase rechecks this page's lock and removes the preview once the page's key is
		// bought.
		if (!isGameLocked())
		{
			removeGameLockAndPlay();
		}
	}

	/// <summary>
	/// Empty by default; pages that sell items override it to act on the result that
	/// onItemUnlockEnd passes.
	/// </summary>
	public virtual void clickItemCallback(UnlockType _unlocktype, GameObject item)
	{
	}
	#endregion
}
