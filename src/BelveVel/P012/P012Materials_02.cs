/*
 * Runs the waffle-choice step: six grid icons slide in, the player picks one, and the pick is
 * recorded before moving on to the next page. The init step wires click handlers and hides touch
 * until showGameStart's two-stage slide finishes, which then starts a periodic hint bounce and
 * looping sound. A click either stops at showStoreOrVideo or records the recipe key and the
 * "matrix" value, plays the selection effect and changes scene after two seconds. saveGameObj
 * carries the clicked icon over to clickItemCallback.
 */
using UnityEngine;
using System.Collections;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using DG.Tweening;
using System.Collections.Generic;
public class P012Materials_02 : PBase
{
	private GameObject _gid;
	private GameObject screen_Left;
	private GameObject _choose;
	private GameObject ScrollView;
	/// <summary>
	/// Icons "001" to "006" in grid order, so index i holds the icon named "00" + (i+1).
	/// </summary>
	private List<GameObject> _gidSprite;
	/// <summary>
	/// Last clicked icon; clickItemCallback reads it because it is set before showStoreOrVideo can
	/// divert the click.
	/// </summary>
	private GameObject saveGameObj;

	protected override void SuperAwake()
	{
		base.SuperAwake();
		initGameStart();
	}

	//初始化数据
	private void initGameStart()
	{
		// Positions are saved before showGameStart tweens the ScrollView away from them.
		ScrollView=WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"),"ScrollView");
		DataManagerShortcuts.SaveCurrentPosition(ScrollView);
		_gidSprite = new List<GameObject>();
		_gid= WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center/ScrollView"),"Grid");
		DataManagerShortcuts.SaveCurrentPosition(_gid);
		screen_Left=GameObject.Find("Screen_Left");
		_choose = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "choose");
		_choose.GetComponent<ParticleSystem>().Stop();
		for (int i = 0; i < 6; i++)
		{
			_gidSprite.Add(WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center/ScrollView/Grid"), "00"+(i+1)));
			_gidSprite[i].AddComponent<NGUIEventDelegate>().OnSingleClick +=  OnToolIconClick;
			// Each icon goes into m_scrollItemList and gets an ITEM_KEY entry, so list index i
			// must line up with key "p012_waffle_" + (i+1).
			m_scrollItemList.Add(_gidSprite[i]);
			string key = "p012_waffle_"+(i+1);
			DataManagerShortcuts.SaveUserData(m_scrollItemList[i],ITEM_KEY,key);
		}
		// Touch stays off until showGameStart's slide completes.
		SetSceneTouchEnable(false);
	}

	private void OnToolIconClick(NGUIEventDelegate sender)
	{
		// Any click stops the random hint, even one that showStoreOrVideo then handles.
		CancelInvoke("RandClick");
		Common.PlaySoundEffect("P012:011");
		saveGameObj = sender.gameObject;
		// When showStoreOrVideo returns true, the selection is not made here and the looping sound
		// keeps playing.
		if (showStoreOrVideo(sender.gameObject))
		{
			return;
		}
		sender.GetComponent<BoxCollider>().enabled = false;
		CancelInvoke("PlaySoundLoop");
		// Icon names are numeric, e.g. "003" parses to 3, giving key "p012_waffle_3" and a saved
		// "matrix" of 3.
		int index = int.Parse(sender.gameObject.name);
		string key = "p012_waffle_" + index;
		Singleton<GameManager>.Instance.addKeyToRecipeList(key);
		_choose.transform.position = sender.gameObject.transform.position;
		_choose.GetComponent<ParticleSystem>().Play();
		HfAnimationUtils.ShowScaleHint(sender.gameObject, 0.05f, 0f, false, 5f);
		SetSceneTouchEnable(false);
		// The next page reads "matrix" as a 1-based index to pick which boiler and batter to show.
		myUtils.MySaveData("matrix",int.Parse(sender.name));
		Debug.Log(int.Parse(sender.name));
		StartCoroutine(GameOver());
	}

	public override void clickItemCallback(UnlockType _unlocktype, GameObject item)
	{
		// A store close ends here, leaving the icon clickable.
		if(_unlocktype == UnlockType._storeclose)
		{
			return;
		}
		item.GetComponent<BoxCollider>().enabled = false;
		string key = "p012_waffle_" + int.Parse(saveGameObj.name);
		Singleton<GameManager>.Instance.addKeyToRecipeList(key);
		_choose.transform.position = saveGameObj.transform.position;
		_choose.GetComponent<ParticleSystem>().Play();
		HfAnimationUtils.ShowScaleHint(saveGameObj, 0.05f, 0f, false, 5f);
		SetSceneTouchEnable(false);
		myUtils.MySaveData("matrix",int.Parse(saveGameObj.name));
		Debug.Log(int.Parse(saveGameObj.name));
		gotoScene(PageNumber.P012_3);
		StartCoroutine(GameOver());
	}

	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(2.0f);
		gotoScene(PageNumber.P012_3);
	}

	private void RandClick()
	{
		// The int overload of Random.Range excludes the upper bound, so only indices 0 to 3 (icons
		// "001" to "004") get the hint.
		int _int = Random.Range(0, 4);
		Debug.Log(_int);
		HfAnimationUtils.ShowScaleHint(_gidSprite[_int], 0.1f, 0f, false, 5f);
	}

	public override void startGame()
	{
 		base.startGame();
		showGameStart();
		m_commonUI.showStar(true, 1.0f, false);
		m_commonUI.lightToStar(myUtils.rating, false, true);
	}

	protected override void SuperStart()
	{
		base.SuperStart();
	}

	private void showGameStart()
	{
		Sequence _gameStart = DOTween.Sequence();
		// Moves the ScrollView to 6 units left of Screen_Left over 2 s, then to 0.5 units right of
		// it over another 2 s; only x changes.
		_gameStart.Append(ScrollView.transform.DOMove(new Vector3(screen_Left.transform.position.x-6.0f, ScrollView.transform.position.y, ScrollView.transform.position.z), 2.0f));
		_gameStart.Append(ScrollView.transform.DOMove(new Vector3(screen_Left.transform.position.x + 0.5f, ScrollView.transform.position.y, ScrollView.transform.position.z), 2.0f));
		// After the 4 s slide: hint right away and every 6 s, touch on, and the loop sound now and
		// then every 10 s.
		_gameStart.OnComplete(() =>
		{
			InvokeRepeating("RandClick", 0.0f, 6.0f);
			SetSceneTouchEnable(true);
			PlaySoundLoop();
			InvokeRepeating("PlaySoundLoop", 10.0f, 10.0f);
		});
	}

	public void PlaySoundLoop()
	{
		Common.PlaySoundEffect("P012:001");
	}

	protected override void OnFinishLoading()
	{
		base.OnFinishLoading();
		checkVideoIsReady();
	}

	protected override void SuperDestroy()
	{
		base.SuperDestroy();
	}

	protected override PageNumber getStartGameNumber()
	{
		return PageNumber.P012;
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P012_2;
	}

}
