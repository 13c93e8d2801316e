/*
 * Runs a two-phase balloon-decorating page. First the player picks one of six bottom scenes from a
 * scroll menu. Then the player repeatedly picks a balloon style, inflates it by pressing the
 * machine button and drags it onto a rope, up to three balloons. initGameStart caches scene
 * objects, saves their start positions and wires touch handlers; startGame runs the showGameStart
 * intro. onClickNextButton uses the gameOver flag to switch from the scene phase to the balloon
 * phase (BalloonStyle) and, on a later press, to saving and leaving (NextScene). Inflation state
 * is shared by onClickCloseBtn, BalloonScaleLoop and GoodBlowBalloon through the balloon's scale
 * and the judge, judgeIndex and jsX fields, while rope fill order is tracked by renaming ropes to
 * "-1" and by styleTagList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class P006SelectBase : PBase {

	protected GameObject Screen_Center, Screen_Left, Screen_Right;
	protected GameObject _machine, _balloon, balloon_s, _bottom, fingerMoveTipGo;
	protected GameObject _c001, _mabotton, _tip01, tip02, _tip03, rope001, rope002, rope003, _light, ropeBox, ropeBoxT;
	/// <summary>
	/// Set by OnToolMoving when the dragged balloon overlaps ropeBox, then read and cleared by
	/// OnToolTouchEnd to choose between attaching the balloon and sending it back.
	/// </summary>
	protected bool haveCollision;
	protected ScrollLayer m_scrollMenu, m_scrollStyle;
	protected GameObject gameObj;
	/// <summary>
	/// Style number of the balloon in progress; it builds the sprite names in ModifyTheBalloon and
	/// the fail skin name, and is appended to styleTagList once the balloon reaches a rope.
	/// </summary>
	private int styleTag;
	/// <summary>
	/// Styles of attached balloons in rope order; entries 0 and 1 redraw the first two slots when
	/// later ropes fill, and NextScene saves every entry.
	/// </summary>
	private List<int> styleTagList;
	/// <summary>
	/// Phase flag: false while choosing the scene, set true when Next starts the balloon phase, so
	/// the following Next press goes to NextScene.
	/// </summary>
	private bool gameOver;
	/// <summary>
	/// judge turns true once the balloon first grows past scale 1 and switches onClickCloseBtn to
	/// counting overinflation in jsX; judgeIndex stays true only until a burst, and GoodBlowBalloon
	/// checks it to know the balloon survived.
	/// </summary>
	protected bool judge, judgeIndex;
	/// <summary>
	/// Overinflation counter that starts from the balloon's x scale when it first passes 1 and
	/// grows by 0.08 per press; past 1.2 the balloon bursts.
	/// </summary>
	private float jsX;
	protected GameObject balloonPanel;
	protected GameObject bigfinish04;
	private GameObject sysTip02;
	private GameObject finish05;
	private GameObject Tip;
	/// <summary>
	/// The six bottom scenes, keyed 0 to 5 from objects bottom001 to bottom006; a menu tag t
	/// selects key t - 1.
	/// </summary>
	private Dictionary<int, GameObject> moreBottom;
	private GameObject recordBottom,choose02,deco05,click002;
	/// <summary>
	/// Tag of the chosen scene, saved by NextScene under the current save slot.
	/// </summary>
	private int pedestal;
	private GameObject light01;

	private GameObject failspine;

	protected override void SuperAwake() {
		base.SuperAwake();
		initGameStart();
	}

	/// <summary>
	/// Resets page state and caches scene objects by name; GameObject.Find only returns active
	/// objects, so each object is found first and hidden afterwards.
	/// </summary>
	protected void initGameStart() {
		haveCollision = false; gameOver = false; judge = false; judgeIndex = false; styleTag = 0;
		myUtils.rating = 0; myUtils.P006BalloonTip = 1;

		styleTagList = new List<int>();
		Tip = GameObject.Find("Tip");
		choose02 = GameObject.Find("choose02");
		deco05 = GameObject.Find("deco05");
		click002 = GameObject.Find ("click002");
		failspine = GameObject.Find ("failspine");
		failspine.SetActive(false);
		click002.GetComponent<ParticleSystem>().Stop();
		deco05.GetComponent<ParticleSystem>().Stop();
		choose02.GetComponent<ParticleSystem>().Stop();
		finish05 = GameObject.Find("finish05");
		finish05.GetComponent<ParticleSystem>().Stop();
		moreBottom = new Dictionary<int,GameObject>();
		Screen_Center = WJUtils.FindGameObjectByName (GameObject.Find ("UI Root"), "Screen_Center");
		Screen_Left = WJUtils.FindGameObjectByName (GameObject.Find ("UI Root"), "Screen_Left");
		Screen_Right = WJUtils.FindGameObjectByName (GameObject.Find ("UI Root"), "Screen_Right");
		gameObj = GameObject.Find ("gameObj");

		ropeBox = Screen_Center.transform.Find("ropeBox").gameObject;
		ropeBoxT = Screen_Center.transform.Find("ropeBoxT").gameObject;

		_machine = Screen_Center.transform.Find("machine").gameObject;
		// The machine's layout position is saved before it is parked just right of Screen_Right;
		// BalloonStyle later slides it back to this saved position.
		DataManagerShortcuts.SaveCurrentPosition(_machine);
		_machine.transform.position = new Vector3(Screen_Right.transform.position.x + 1, _machine.transform.position.y, _machine.transform.position.z);

		_tip01 = _machine.transform.Find("tip01").gameObject;	//箭头提示
		_tip01.SetActive(false);
		tip02 = _machine.transform.Find("tip02").gameObject;
		tip02.SetActive(false);
		_tip03 = _machine.transform.Find("tip03").gameObject;	//钢球提示
		_tip03.SetActive(false);

		_mabotton = _machine.transform.Find("bottonup").gameObject;		//mabotton
		sysTip02 = _mabotton.transform.Find("tip02").gameObject;
		sysTip02.GetComponent<ParticleSystem>().Stop();

		// Press and release on the machine button drive inflation; its collider stays off until
		// StyleEnded enables it after a style is chosen.
		_mabotton.AddComponent<NGUIEventDelegate>().OnTouchBegin += onClickCloseBtn;
		_mabotton.AddComponent<NGUIEventDelegate>().OnTouchEnd += onClickCloseEnd;
		_mabotton.GetComponent<BoxCollider>().enabled = false;

		balloonPanel = Screen_Center.transform.Find("balloonPanel").gameObject;	//气球
		DataManagerShortcuts.SaveCurrentPosition(balloonPanel);
		_balloon = GameObject.Find("balloon3344").gameObject;
		DataManagerShortcuts.SaveCurrentLocalScale(_balloon);
		DataManagerShortcuts.SaveCurrentLocalScale(_balloon);
		DataManagerShortcuts.SaveCurrentPosition(_balloon);

		// Dragging the balloon panel carries the balloon to the ropes; its collider stays off
		// until GoodBlowBalloon enables it once the balloon is full size.
		NGUIEventDelegate controller = balloonPanel.AddComponent<NGUIEventDelegate>();
		controller.OnTouchBegin += OnToolTouchBegin;
		controller.OnMoving += OnToolMoving;
		controller.OnTouchEnd += OnToolTouchEnd;

		balloonPanel.GetComponent<BoxCollider>().enabled = false;

		balloon_s = balloonPanel.transform.Find("balloon_s").gameObject;		//影子

		DataManagerShortcuts.SaveCurrentPosition(balloon_s);
		balloon_s.SetActive (false);

		_balloon.SetActive(false);

		// First menu holds the scene choices, with tap (DressItemClicked), drag start and drop
		// (DressItemClickedEnded) callbacks.
		m_scrollMenu = ScrollLayer.create(eDirection.eDirectionRight, "p006_bottom", GameObject.Find("UI Root/Top_Ui").transform);
		m_scrollMenu.setGameNumberKey("p006_balloon");
		m_scrollMenu.setOnClick(DressItemClicked);
		m_scrollMenu.setOnTouchAble(DressItemClickedAble);
		m_scrollMenu.setOnTouchEnded(DressItemClickedEnded);
		m_scrollMenu.updataCloseBtn();
		// Each of the six scenes has its ropes hidden, its layout position saved for BalloonStyle,
		// and is deactivated; only scene 0 is shown again, parked left of Screen_Left, for
		// showGameStart to slide in.
		for(int i = 0;i < 6;i++){	//背景
			moreBottom.Add(i,GameObject.Find("bottom00" + (i+1)));
			GameObject _rope001 = moreBottom[i].transform.Find("rope001").gameObject;
			_rope001.SetActive(false);
			GameObject _rope002 = moreBottom[i].transform.Find("rope002").gameObject;
			_rope002.SetActive(false);
			GameObject _rope003 = moreBottom[i].transform.Find("rope003").gameObject;
			_rope003.SetActive(false);
			DataManagerShortcuts.SaveCurrentPosition(moreBottom[i]);
			moreBottom[i].SetActive(false);
		}
		light01 = GameObject.Find("light");
		light01.SetActive(false);
		moreBottom[0].SetActive(true);
		moreBottom[0].transform.position =new Vector3(Screen_Left.transform.position.x - 1,moreBottom[0].transform.position.y,moreBottom[0].transform.position.z);
	}

	/// <summary>
	/// Shows or hides all six scenes together; callers hide them all before activating the chosen
	/// one.
	/// </summary>
	private void MoreBottomSetVisi(bool visi = false)
	{
		foreach(GameObject _bottomTip in moreBottom.Values)
		{
			_bottomTip.SetActive(visi);
		}
	}

	/// <summary>
	/// Looks up the three ropes inside recordBottom, so it needs a scene pick to have set
	/// recordBottom first. Ropes keep their own names here, which OnToolTouchEnd reads as empty
	/// slots.
	/// </summary>
	private void initBottom() {
		rope001 = WJUtils.FindGameObjectByName(recordBottom,"rope001");
		rope001.SetActive(false);
		rope002 = WJUtils.FindGameObjectByName(recordBottom,"rope002");
		rope002.SetActive(false);
		rope003 = WJUtils.FindGameObjectByName(recordBottom,"rope003");
		rope003.SetActive(false);

		// The shared light object becomes the one GameOver shows and rotates.
		_light = light01;
		_light.SetActive(false);
	}

	//背景
	bool itemClickedEnded = false;

	/// <summary>
	/// Tap on a scene item. The itemClickedEnded flag ignores further taps for 0.5 s until
	/// ItemClickedEnded clears it, and ignored taps return false.
	/// </summary>
	protected bool DressItemClicked(ZJScrollItem item, DragObject sender) {	
		if(itemClickedEnded) {
			return false;
		}
		itemClickedEnded = true;
		// Tag t maps to moreBottom[t - 1], so tag 3 shows moreBottom[2], placed where scene 0
		// stood after sliding in.
		int tag  = (int)item.getUserTag();
		pedestal = tag;

		MoreBottomSetVisi (false);

		moreBottom[tag - 1].transform.position = moreBottom[0].transform.position;
		moreBottom[tag - 1].SetActive(true);
		recordBottom = moreBottom[tag - 1];
		recordBottom.name = tag.ToString();
		Vector3 onceBottomPos = recordBottom.transform.position;
		// The selection particles sit 0.5 units left of and below the scene's position.
		onceBottomPos.x = onceBottomPos.x - .5f;
		onceBottomPos.y = onceBottomPos.y - .5f;
		choose02.transform.position = onceBottomPos;
		choose02.GetComponent<ParticleSystem>().Play ();

		Common.PlaySoundEffect ("P006:003");
		Common.PlaySoundEffect("Common:045");

		GameObject bottomP = GameObject.Find ("bottom_panel");
		if (bottomP != null) {
			DataManagerShortcuts.SaveCurrentLocalScale (bottomP);
			GameUtils.playBounceAction (bottomP, 1.0f);
		}
		GameObject bottomfP = GameObject.Find ("bottom_f_panel");
		if (bottomfP != null) {
			DataManagerShortcuts.SaveCurrentLocalScale (bottomfP);
			GameUtils.playBounceAction (bottomfP,1.0f);
		}
		StartCoroutine (ItemClickedEnded ());
		// Showing Next lets the player leave the scene phase, and the rating is set to one star.
		showNextBtn();
		StopFingerMoveTip ();
		showCommonUIRating (1);
		return true;
	}

	/// <summary>
	/// Clears the tap debounce half a second after a scene pick.
	/// </summary>
	IEnumerator ItemClickedEnded() {
		yield return new WaitForSeconds(0.5f);
		itemClickedEnded = false;	
	}

	protected bool DressItemClickedAble(ZJScrollItem item, DragObject sender) {
		StopFingerMoveTip ();
		return true;
	}

	/// <summary>
	/// Drop of a dragged scene item: the choice only counts when the dragged copy overlaps
	/// ropeBoxT, and the copy is destroyed whether or not it hit. No tap debounce applies here.
	/// </summary>
	protected bool DressItemClickedEnded(ZJScrollItem item, DragObject sender) {
		GameObject _suSelect = item.getUserData();
		int tag = (int)item.getUserTag();
		if (GameTool.RayCastHit2D (ropeBoxT, _suSelect, null)) {
			MoreBottomSetVisi (false);

			pedestal = tag;			
			moreBottom[tag - 1].transform.position = moreBottom[0].transform.position;
			moreBottom[tag - 1].SetActive(true);
			recordBottom = moreBottom[tag - 1];
			recordBottom.name = tag.ToString();
			Vector3 _recordBottom = recordBottom.transform.position;
			_recordBottom.x = _recordBottom.x - .5f;
			_recordBottom.y = _recordBottom.y - .5f;
			choose02.transform.position = _recordBottom;
			choose02.GetComponent<ParticleSystem>().Play ();

			Common.PlaySoundEffect ("P011:016");
			Common.PlaySoundEffect("Common:045");
			GameObject bottomP = GameObject.Find ("bottom_panel");
			GameObject bottomfP = GameObject.Find ("bottom_f_panel");
			if (bottomP != null) {
				DataManagerShortcuts.SaveCurrentLocalScale (bottomP);
				GameUtils.playBounceAction (bottomP, 1.0f);
			}
			if (bottomfP != null) {
				DataManagerShortcuts.SaveCurrentLocalScale (bottomfP);
				GameUtils.playBounceAction (bottomfP, 1.0f);
			}

			showNextBtn();
			showCommonUIRating (1);
		}
		Destroy (_suSelect);
		return true;
	}

	public override void startGame() {
		base.startGame();
		// Started by name so onClickNextButton can stop it with StopCoroutine("showGameStart").
		StartCoroutine("showGameStart");
		m_commonUI.showStar();	
	}

	protected override void SuperStart()
	{
		base.SuperStart(); 
	}

	/// <summary>
	/// Intro timeline: after 1.5 s scene 0 slides to 0.5 units right of center, after 1 s more the
	/// scene menu opens, and 4 s later a drag hint runs, only while myUtils.P00601 is 0.
	/// </summary>
	protected IEnumerator showGameStart() {

		yield return new WaitForSeconds (1.5f);

		myUtils.MoveIn (moreBottom[0], new Vector3(Screen_Center.transform.position.x + 0.5f,moreBottom[0].transform.position.y,moreBottom[0].transform.position.z), false);

		yield return new WaitForSeconds (1.0f);
		m_scrollMenu.show();
		yield return new WaitForSeconds (4.0f);
		if (myUtils.P00601 == 0)
		{
			ScrollMenuTip();
			myUtils.P00601 = 1;
		}
	}


	/// <summary>
	/// Finger hint from the menu item named by myUtils.scrollName to 0.5 units left of scene 0,
	/// starting after 5 s; nothing is shown if that item is not found.
	/// </summary>
	private void ScrollMenuTip()
	{
		_c001 = GameObject.Find(myUtils.scrollName);
		if (_c001 != null) {
			Vector3 startPos = moreBottom [0].transform.position;
			startPos.x = startPos.x - .5f;
			PlayFingerMoveTip(_c001.transform.position, startPos, 5);
		}
	}

	/// <summary>
	/// First Next press ends the scene phase: it hides the menu and hints, stops the intro if still
	/// running so its delayed hint cannot fire later, and starts BalloonStyle. Any later press
	/// saves and leaves through NextScene.
	/// </summary>
	protected override void onClickNextButton()
	{
		base.onClickNextButton();	
		if (!gameOver)
		{		
			m_scrollMenu.hide (true);	
			StopFingerMoveTip();
			StopTip02Flicker ();
			StopCoroutine ("showGameStart");
			StartCoroutine(BalloonStyle());		
			gameOver = true;
		}
		else
		{
			StartCoroutine(NextScene()); 
		}
	}

	/// <summary>
	/// P006Index counts up but stops at 10, while P006IndexTwo picks a save slot cycling 1 to 10: a
	/// stored 0 gives slot 1, a stored 4 gives slot 5, a stored 10 wraps to slot 1.
	/// </summary>
	protected IEnumerator NextScene()
	{
		if (myUtils.MyGetDataInt ("P006Index") < 10) {
			int _index = myUtils.MyGetDataInt ("P006Index");
			_index++;
			myUtils.MySaveData ("P006Index", _index);
		}
		int index;
		if (myUtils.MyGetDataInt ("P006IndexTwo") < 10) {
			index = myUtils.MyGetDataInt ("P006IndexTwo");
			index++;
			myUtils.MySaveData ("P006IndexTwo", index);
		}
		else {
			index = 1;
			myUtils.MySaveData ("P006IndexTwo", index);
		}

		// Styles are saved as P006balloon01_<slot>, P006balloon02_<slot> and so on in rope order;
		// with slot 5 and styles 2 and 4 this writes P006balloon01_5 = 2 and P006balloon02_5 = 4.
		for(int i = 0;i < styleTagList.Count;i++){	
			myUtils.MySaveData("P006balloon0" + (i + 1) + "_" + index, styleTagList[i]);
		}
		myUtils.MySaveData("P006pedestal_" + index, pedestal);
		SaveIceCream();		
		yield return new WaitForSeconds(0.5f);
		PageNumber _pageNumber = getStartGameNumber();
		GameObject TextureP = GameObject.Find("TextureP");
		string filename = "p" + ((int)_pageNumber).ToString ("D3");
		string fullPath = Application.persistentDataPath + "/" + "p006_cream_01.png";
		GameTool.SetTexture2UITexture(TextureP, fullPath);

		yield return new WaitForSeconds(1.5f);

		GameObject captureCamera = WJUtils.FindGameObjectByNameInAllChildren (mUIRoot, "CapCameraTwo");
		captureCamera.SetActive (true);
		TransparentBackgroundScreenshotRecorder captureScript = 
			captureCamera.GetComponent<TransparentBackgroundScreenshotRecorder> ();
		// Second capture is named by slot: slot 5 gives p006_cream_05_s and slot 10 gives
		// p006_cream_010_s.
		captureScript.fileName =  "p006_cream_0"+ index + "_s";
		captureScript.CaptureScreen ();

		yield return new WaitForSeconds(2);
		// After three stars are shown the page returns to P000.
		showStar(3,
			delegate{
				gotoScene (PageNumber.P000);
			}
		);
	}

	//save
	public void SaveIceCream()
	{
		// Capture through CapCamera, named from the start page number padded to three digits; page
		// 6 gives p006_cream_01.
		PageNumber _pageNumber = getStartGameNumber ();
		string filename = "p" + ((int)_pageNumber).ToString ("D3");
		GameObject captureCamera = WJUtils.FindGameObjectByNameInAllChildren (mUIRoot, "CapCamera");
		captureCamera.SetActive (true);
		TransparentBackgroundScreenshotRecorder captureScript = captureCamera.GetComponent<TransparentBackgroundScreenshotRecorder> ();
		captureScript.fileName = filename + "_cream_01";
		captureScript.CaptureScreen ();
		StartCoroutine (_snapshotClose ());
	}

	IEnumerator _snapshotClose()
	{
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Starts the balloon phase: the chosen scene slides back to its saved layout position, the
	/// machine slides in, the scene's ropes are looked up and the style menu opens. A hint from
	/// item c001 to the arrow tip follows, only while myUtils.P00602 is 0.
	/// </summary>
	protected IEnumerator BalloonStyle() {
		yield return new WaitForSeconds (0.1f);	
		myUtils.MoveIn(recordBottom, DataManagerShortcuts.GetSavedPositon(recordBottom), true);
		yield return new WaitForSeconds (1.5f);
		myUtils.MoveIn(_machine, DataManagerShortcuts.GetSavedPositon(_machine), false);
		yield return new WaitForSeconds (1.0f);
		initBottom();
		m_scrollStyle = ScrollLayer.create(eDirection.eDirectionRight,"p006_balloon", GameObject.Find("UI Root/Top_Ui").transform);
		m_scrollStyle.setGameNumberKey("p006_balloon");
		m_scrollStyle.setOnClick(StyleClicked);
		m_scrollStyle.setOnTouchAble(StyleClickedAble);
		m_scrollStyle.setOnTouchEnded(StyleClickedEnded);
		m_scrollStyle.updataCloseBtn();
		m_scrollStyle.show();
		m_scrollStyle.getCategoryScroll();
		SetSceneTouchEnable(true);
		yield return new WaitForSeconds (2.0f);	
		if (myUtils.P00602 == 0)
		{
			_c001 = GameObject.Find("c001");
			if (_c001 != null) {
				PlayFingerMoveTip(_c001.transform.position, _tip01.transform.position, 1);
			}
			myUtils.P00602 = 1;
		}
	}

	/// <summary>
	/// Press on the machine button inflates the balloon. It stops the hint, the blowing sound and
	/// the repeating cheer (P006CheerSound = 1 keeps JudgeCheerSound silent), dims the button until
	/// release, and kills the shrink tween so growth starts from the current size.
	/// </summary>
	private void onClickCloseBtn(NGUIEventDelegate sender){		
		StopFingerMoveTip ();
		CancelInvoke ("stopSoundPlayBalloon");
		CancelInvoke ("SoundPlayBalloon");
		Common.StopSoundEffect ("P006:009");
		myUtils.P006CheerSound = 1;
		CancelInvoke("JudgeCheerSound");
		Common.PlaySoundEffect("P006:005");
		click002.GetComponent<ParticleSystem>().Play ();
		sysTip02.GetComponent<ParticleSystem>().Stop ();
		_mabotton.GetComponent<UISprite>().alpha = 0.0f;	
		_balloon.transform.DOKill();
		StopCoroutine("BalloonScaleLoop");
		// Below scale 1 each press adds 0.08 to x and 0.1 to y while y is under 0.8, else 0.06,
		// then restarts the slow shrink; from the 0.2 start, ten presses with no shrinking in
		// between bring x to about 1.0.
		if(_balloon.transform.localScale.x < 1){
			if(_balloon.transform.localScale.y < 0.8f){
				_balloon.transform.localScale = new Vector3(_balloon.transform.localScale.x + 0.08f,_balloon.transform.localScale.y + 0.1f,_balloon.transform.localScale.z);
			}else{
				_balloon.transform.localScale = new Vector3(_balloon.transform.localScale.x + 0.08f,_balloon.transform.localScale.y + 0.06f,_balloon.transform.localScale.z);
			}
			StartCoroutine("BalloonScaleLoop");		
		}
		// The first time x passes 1 the balloon counts as full: tip03 shows, shrinking stays
		// stopped, and GoodBlowBalloon waits 1.5 s before making it draggable. From here jsX, not
		// the real scale, tracks further presses.
		if (_balloon.transform.localScale.x > 1f && judge == false) {
			StopTip02Flicker();
			_tip03.SetActive(true);
			StopCoroutine("BalloonScaleLoop");	
			Common.PlaySoundEffect ("Common:045");		
			judgeIndex = true;
			judge = true;	
			StartCoroutine("GoodBlowBalloon");
			jsX = _balloon.transform.localScale.x;		//保存当前scale
			_balloon.GetComponent<UISprite>().MakePixelPerfect();
		}
		// Once full, every press, including the one that just made it full, adds 0.08 to jsX; full
		// at x = 1.02 gives 1.10 on that press, then 1.18, and the next press reaches 1.26 and
		// bursts it.
		if(judge == true){
			jsX += 0.08f;
			if(jsX > 1.2f){
				CancelInvoke ("SoundPlayBalloon");		//播放吹气球声音
				Common.StopSoundEffect ("P006:009");
				Common.playSoundFadeIn("P006:002",false,0.8f);
				Common.playSoundFadeIn("P006:006",false,0.8f);
				// Burst: the fail animation uses skin fail0<style>, judgeIndex is cleared so the
				// waiting GoodBlowBalloon does nothing, the balloon returns to its saved scale and
				// is hidden with its shadow and tips, and BalloonFailure reopens the style menu.
				failspine.SetActive(true);
				failspine.GetComponent<SkeletonAnimation>().skeleton.SetSkin("fail0"+styleTag);
				failspine.GetComponent<SkeletonAnimation>().state.SetAnimation(7,"aniFail",false);

				judgeIndex = false;		
				StartCoroutine(BalloonFailure());
				StopTip02Flicker();
				_balloon.GetComponent<UISprite>().MakePixelPerfect();
				_balloon.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(_balloon);		//气球爆，比例恢复初始状态
				_balloon.SetActive(false);
				balloon_s.SetActive(false);
				_mabotton.GetComponent<BoxCollider> ().enabled = false;
				StopTip02Flicker();
				_tip03.SetActive(false);
				SetActiveFales (false);
			}
		}
	}

	/// <summary>
	/// Release restores the button; while the balloon is not yet full (tip03 hidden) the blowing
	/// sound is retriggered every 0.5 s until stopSoundPlayBalloon or the next press cancels it.
	/// </summary>
	private void onClickCloseEnd (NGUIEventDelegate sender)
	{
		Debug.Log("++++++++++----------------");
		_mabotton.GetComponent<UISprite>().alpha = 1.0f;
		if (_tip03.activeSelf == false) {
			InvokeRepeating ("SoundPlayBalloon", 0.1f, 0.5f);		//播放吹气球声音		
		}
	}
	/// <summary>
	/// Shrinks the balloon back to 0.2 over x * 10 seconds and fades the blowing sound after x * 8
	/// seconds; at x = 0.6 that is 6 s and 4.8 s. It is started by name so onClickCloseBtn can stop
	/// it.
	/// </summary>
	protected IEnumerator BalloonScaleLoop()
	{
		yield return new WaitForSeconds (0.0f);
		_balloon.transform.DOScale (new Vector3(0.2f,0.2f,0.2f), _balloon.transform.localScale.x * 10);
		Invoke ("stopSoundPlayBalloon", _balloon.transform.localScale.x *8);
	}
	//声音播放
	private void SoundPlayBalloon()
	{
		// Starts the blowing sound only if it is not already playing, so the 0.5 s repeat does not
		// stack copies.
		if(!Common.IsPlaySoundEffect("P006:009"))
		{
			Common.PlaySoundEffect ("P006:009");
		}
	}

	private void stopSoundPlayBalloon()
	{
		// Ends the repeating trigger and fades the blowing sound out over 0.8 s.
		CancelInvoke ("SoundPlayBalloon");		//播放吹气球声音
		Common.stopSoundFadeOut("P006:009",0.8f);
	}
	/// <summary>
	/// Runs 1.5 s after the balloon becomes full. Only if it has not burst meanwhile does it hide
	/// the tips, allow dragging the balloon panel, lock the machine button and show the drag hint.
	/// </summary>
	protected IEnumerator GoodBlowBalloon()
	{
		yield return new WaitForSeconds (1.5f);
		if (judgeIndex == true) {
			_tip01.SetActive(false);	
			tip02.SetActive(false);
			_tip03.SetActive(false);
			balloonPanel.GetComponent<BoxCollider>().enabled = true;		//可放到滑轨
			_mabotton.GetComponent<BoxCollider> ().enabled = false;
			BalloonTip ();
		}
	}

	private void BalloonTip()
	{
		// Hint from gameObj to 0.5 units left of the chosen scene, with no start delay.
		Vector3 startPos = recordBottom.transform.position;
		startPos.x = startPos.x - .5f;
		PlayFingerMoveTip(gameObj.transform.position, startPos, 0);
		myUtils.P006BalloonTip = 2;
	}
	/// <summary>
	/// Stores the rating and passes it to lightToStar unless the common UI already shows three lit
	/// stars.
	/// </summary>
	private void showCommonUIRating(int ratingIndex)
	{
		myUtils.rating = ratingIndex;
		if (m_commonUI.getLightStarCnt() != 3) {
			m_commonUI.lightToStar(myUtils.rating);
		}
	}
	/// <summary>
	/// Plays the cheer sound while myUtils.P006CheerSound is 0 and schedules itself every 10 s; the
	/// IsInvoking check keeps a single schedule when several style picks call it.
	/// </summary>
	private void JudgeCheerSound()
	{
		if (myUtils.P006CheerSound == 0 )
		{
			Common.PlaySoundEffect("P006:001");
			if (!IsInvoking("JudgeCheerSound"))
				InvokeRepeating("JudgeCheerSound",10f,10f);
		}
	}
	/// <summary>
	/// Tap on a balloon style: resets the balloon to that style at scale 0.2, hides the menu and
	/// shows the arrow tip, blocks scene touch until StyleEnded enables the machine button 1 s
	/// later, and sets the rating to two stars.
	/// </summary>
	protected bool StyleClicked(ZJScrollItem item, DragObject sender) {
		Common.PlaySoundEffect("P006:004");
		Common.PlaySoundEffect("Common:045");
		JudgeCheerSound();
		StopFingerMoveTip();
		StopTip02Flicker();
		styleTag = (int)item.getUserTag();
		ModifyTheBalloon();
		_balloon.SetActive (true);
		balloon_s.SetActive (true);
		m_scrollStyle.setItemIsSelected("p006_balloon", -1,false,string.Empty);
		m_scrollStyle.hide (true);
		_tip01.SetActive (true);
		StartCoroutine(StyleEnded());
		SetSceneTouchEnable(false);	
		showCommonUIRating (2);
		sysTip02.GetComponent<ParticleSystem>().Play ();
		return true;
	}

	protected bool StyleClickedAble(ZJScrollItem item, DragObject sender) {
		// Drag start on a style item cancels both hints.
		StopFingerMoveTip ();
		StopTip02Flicker();
		return true;
	}

	/// <summary>
	/// Drop of a dragged style item: it counts only when the copy overlaps gameObj, and the copy is
	/// destroyed either way. StyleEnded is started by name here and by reference in StyleClicked.
	/// </summary>
	protected bool StyleClickedEnded(ZJScrollItem item, DragObject sender) {
		GameObject _suSelect = item.getUserData();
		styleTag = (int)item.getUserTag();
		if (GameTool.RayCastHit2D (gameObj, _suSelect, null)) {
			m_scrollStyle.setItemIsSelected("p006_balloon", -1, false, string.Empty); 
			Common.PlaySoundEffect("P006:004");
			Common.PlaySoundEffect("Common:045");
			JudgeCheerSound ();
			sysTip02.GetComponent<ParticleSystem> ().Play ();
			ModifyTheBalloon();
			_balloon.SetActive (true);
			balloon_s.SetActive (true);
			m_scrollStyle.hide (true);
			_tip01.SetActive (true);

			SetSceneTouchEnable (false);
			StartCoroutine ("StyleEnded");
			showCommonUIRating (2);
		}
		Destroy (_suSelect);
		return true;
	}
	/// <summary>
	/// Applies styleTag to the balloon, shadow and three tip sprites (style 3 gives ball003,
	/// ball_s_003, ball_a_003, ball_b_003, ball_c_003) and resizes them to their sprites. It then
	/// sets the balloon to 0.2 and moves the panel, balloon and shadow back to their saved
	/// positions for a fresh attempt.
	/// </summary>
	protected void ModifyTheBalloon()
	{
		{
			_balloon.GetComponent<UISprite>().spriteName = "ball00" + styleTag;
			_balloon.GetComponent<UISprite>().spriteName = "ball00" + styleTag;
			balloon_s.GetComponent<UISprite>().spriteName = "ball_s_00" + styleTag;
			_tip01.GetComponent<UISprite>().spriteName = "ball_a_00" + styleTag;
			tip02.GetComponent<UISprite>().spriteName = "ball_b_00" + styleTag; 
			_tip03.GetComponent<UISprite>().spriteName = "ball_c_00" + styleTag; 			

			_balloon.GetComponent<UISprite>().MakePixelPerfect();
			balloon_s.GetComponent<UISprite>().MakePixelPerfect();
			_tip01.GetComponent<UISprite>().MakePixelPerfect();
			tip02.GetComponent<UISprite>().MakePixelPerfect();
			_tip03.GetComponent<UISprite>().MakePixelPerfect();
			// Clearing judge makes onClickCloseBtn look for the full-size point again for this new
			// balloon.
			judge = false;

			deco05.GetComponent<ParticleSystem>().Play ();

			_balloon.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
		}
		balloonPanel.transform.position = DataManagerShortcuts.GetSavedPositon(balloonPanel);
		_balloon.transform.position = DataManagerShortcuts.GetSavedPositon(_balloon);
		balloon_s.transform.position = DataManagerShortcuts.GetSavedPositon(balloon_s);
	}
	/// <summary>
	/// Shows or hides the balloon, its shadow and all three tips together.
	/// </summary>
	protected void SetActiveFales(bool isBool)
	{
		_balloon.SetActive(isBool);
		balloon_s.SetActive(isBool);
		_tip01.SetActive(isBool);
		tip02.SetActive(isBool);
		_tip03.SetActive (isBool);
	}
	/// <summary>
	/// After 1 s it re-enables touch and the machine button and starts the tip02 flicker over the
	/// arrow tip.
	/// </summary>
	protected IEnumerator StyleEnded() {	
		yield return new WaitForSeconds (1.0f);

		SetSceneTouchEnable(true);
		_mabotton.GetComponent<BoxCollider> ().enabled = true;
		sysTip02.GetComponent<ParticleSystem>().Play ();

		Tip02Flicker ();
		yield return new WaitForSeconds (1f);
	}
	/// <summary>
	/// 吹气球失败
	/// </summary>
	protected IEnumerator BalloonFailure()
	{
		// Also started after a balloon is attached to the first or second rope, so it is the way
		// back to the style menu: it stops the blowing sound, reopens the menu 0.5 s in, enables
		// touch, and fades sounds P006:002 and P006:006.
		yield return new WaitForSeconds (0.3f);	
		CancelInvoke("SoundPlayBalloon");		//播放吹气球声音
		Common.StopSoundEffect ("P006:009");
		yield return new WaitForSeconds (0.2f);
		m_scrollStyle.show();
		yield return new WaitForSeconds (0.5f);	
		SetSceneTouchEnable(true);
		yield return new WaitForSeconds (0f);	
		Common.stopSoundFadeOut("P006:002",0.8f);
		Common.stopSoundFadeOut("P006:006",0.8f);
		yield return new WaitForSeconds (1.1f);	
	}
	#region finger tip
	/// <summary>
	/// Plays tip02 as a FingerMoveTip whose start and end are both the arrow tip's position, so it
	/// pulses in place and repeats until StopTip02Flicker.
	/// </summary>
	protected void Tip02Flicker() {
		StopTip02Flicker();
		tip02.SetActive(true);
		FingerMoveTip tip = tip02.GetComponent<FingerMoveTip>();
        tip.startDelay = 1f;
		tip.tipCount = 1;
		tip.restartDelay = 1f;
		tip.duration = 2;
		tip.repeatForver = true;
        tip.startPos = _tip01.transform.position;
        tip.endPos = _tip01.transform.position;
        tip.PlayFingerTip();
	}

	private void StopTip02Flicker() {
		if (tip02 != null) {
			FingerMoveTip tip = tip02.GetComponent<FingerMoveTip>();
			tip.StopFingerTip();
		}
	}
	#endregion finger tip
	/// <summary>
	/// Touch on the balloon panel pulls it to the finger over 0.1 s and the shadow almost at once.
	/// </summary>
	private void OnToolTouchBegin(NGUIEventDelegate sender){
		StopFingerMoveTip ();
		Common.PlaySoundEffect("Common:010");
		sender.transform.DOMove (UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos),0.1f);
		balloon_s.transform.DOMove (UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos),0.01f);
	}
	/// <summary>
	/// Dragging kills the pull tween so it cannot fight the direct positioning, and the shadow
	/// follows. Once the balloon overlaps ropeBox, haveCollision is set, scene touch is blocked and
	/// the touch is ended through myUtils.
	/// </summary>
	private void OnToolMoving(NGUIEventDelegate sender)
	{
		StopFingerMoveTip();
		sender.transform.DOKill ();
		myUtils.m_OnclickObj = sender.gameObject;
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		balloon_s.transform.position = sender.transform.position;

		if (GameTool.RayCastHit2D (ropeBox, _balloon, null)) {	//ropeBox 碰撞
			haveCollision = true;
			SetSceneTouchEnable(false);
			myUtils.EndCurrentTouch();
		}
	}
	private void OnToolTouchEnd(NGUIEventDelegate sender){
		// The collider goes off first; every branch below either re-enables it through the return
		// tween or leaves it for GoodBlowBalloon.
		sender.gameObject.GetComponent<BoxCollider>().enabled = false;	//不可点击
		balloon_s.transform.position = sender.transform.position;
		if (haveCollision)
		{
			haveCollision = false;
			showCommonUIRating (3);			
			Common.PlaySoundEffect ("P006:007");
			_mabotton.GetComponent<BoxCollider>().enabled = false;
			Common.PlaySoundEffect("Common:045");
			// A rope renamed to "-1" is taken. Ropes fill in order 1, 2, 3, and each filled slot
			// shows its style from styleTagList or the current style.
			if (rope001.name == "-1") {
				if (rope002.name == "-1") {
					// Third rope: slots 1 and 2 are redrawn from styleTagList, the current style
					// is added, and the balloon phase ends through GameOver, returning before the
					// shared reset below.
					if (rope003.name != "-1") {
						//已获得1,2
						SetActiveFales (false);
						rope001.SetActive (false); rope002.SetActive (false); rope003.SetActive (true);
						rope003.name = "-1";
						rope003.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniIdle",true);

						//获得第一个气球

						GameObject _balloonqiqiu001 = GameObject.Find ("balloonqiqiu001").gameObject;
						_balloonqiqiu001.GetComponent<UISprite>().spriteName = "ball00" + styleTagList[0];
						
						GameObject _balloonqiqiu001s = GameObject.Find ("balloonqiqiu001_s").gameObject;
						_balloonqiqiu001s.GetComponent<UISprite>().spriteName =  "ball_s_00" + styleTagList[0];

						GameObjectScale(_balloonqiqiu001);
						GameObjectScale(_balloonqiqiu001s);
						//获得第二个气球
						GameObject _balloonqiqiu002 = GameObject.Find ("balloonqiqiu002").gameObject;
						_balloonqiqiu002.GetComponent<UISprite>().spriteName ="ball00" + styleTagList[1];
						GameObject _balloonqiqiu002_s = GameObject.Find ("balloonqiqiu002_s").gameObject;
						_balloonqiqiu002_s.GetComponent<UISprite>().spriteName = "ball_s_00" + styleTagList[1];
						GameObjectScale(_balloonqiqiu002);
						GameObjectScale(_balloonqiqiu002_s);

						//获得第三个气球
						GameObject _balloonqiqiu003 = GameObject.Find ("balloonqiqiu003").gameObject;
						_balloonqiqiu003.GetComponent<UISprite>().spriteName = "ball00" + styleTag;
						DataManagerShortcuts.SaveCurrentLocalScale(_balloonqiqiu003);
						GameUtils.playBounceAction(_balloonqiqiu003,1.0f,false);
						finish05.transform.position = _balloonqiqiu002.transform.position;
						finish05.GetComponent<ParticleSystem>().Play ();
						GameObject _balloonqiqiu003_s = GameObject.Find ("balloonqiqiu003_s").gameObject;
						_balloonqiqiu003_s.GetComponent<UISprite>().spriteName =  "ball_s_00" + styleTag;
						styleTagList.Add(styleTag);
						SetSceneTouchEnable(true);
						GameObjectScale(_balloonqiqiu003);
						GameObjectScale(_balloonqiqiu003_s);
						StopTip02Flicker ();

						StartCoroutine (GameOver ());
						return;
					}
				} else {      //已获得1
					// Second rope: slot 1 is redrawn from styleTagList[0] and slot 2 takes the
					// current style.
					rope001.SetActive (false); rope002.SetActive (true);
					rope002.name = "-1";
					rope002.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniIdle",true);

					//获得第一个气球
					GameObject _balloonqiqiu001 = GameObject.Find ("balloonqiqiu001").gameObject;
					_balloonqiqiu001.GetComponent<UISprite>().spriteName = "ball00" + styleTagList[0];
					GameObject _balloonqiqiu001s = GameObject.Find ("balloonqiqiu001_s").gameObject;
					_balloonqiqiu001s.GetComponent<UISprite>().spriteName = "ball_s_00" + styleTagList[0];
					GameObjectScale(_balloonqiqiu001);
					GameObjectScale(_balloonqiqiu001s);

					GameObject _balloonqiqiu002 = GameObject.Find ("balloonqiqiu002").gameObject;
					_balloonqiqiu002.GetComponent<UISprite>().spriteName =  "ball00" + styleTag;
					DataManagerShortcuts.SaveCurrentLocalScale(_balloonqiqiu002);
					GameUtils.playBounceAction(_balloonqiqiu002,1.0f,false);
					finish05.transform.position = _balloonqiqiu002.transform.position;
					finish05.GetComponent<ParticleSystem>().Play ();
					GameObject _balloonqiqiu002_s = GameObject.Find ("balloonqiqiu002_s").gameObject;
					_balloonqiqiu002_s.GetComponent<UISprite>().spriteName = "ball_s_00" + styleTag;
					GameObjectScale(_balloonqiqiu002);
					GameObjectScale(_balloonqiqiu002_s);
					styleTagList.Add(styleTag);
				}
			} else {   //没获得
				// First rope: slot 1 takes the current style.
				rope001.name = "-1";
				rope001.SetActive (true); 
				rope001.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniIdle",true);
				GameObject _balloonqiqiu001 = GameObject.Find ("balloonqiqiu001").gameObject;
				_balloonqiqiu001.GetComponent<UISprite>().spriteName = "ball00" + styleTag;
				DataManagerShortcuts.SaveCurrentLocalScale(_balloonqiqiu001);
				GameUtils.playBounceAction(_balloonqiqiu001,1.0f,false);
				finish05.transform.position = _balloonqiqiu001.transform.position;
				finish05.GetComponent<ParticleSystem>().Play ();
				GameObject _balloonqiqiu001_s = GameObject.Find("balloonqiqiu001_s").gameObject;
				_balloonqiqiu001_s.GetComponent<UISprite>().spriteName = "ball_s_00" + styleTag;
				styleTagList.Add(styleTag);
				GameObjectScale(_balloonqiqiu001);
				GameObjectScale(_balloonqiqiu001_s);
			}

			// Shared reset after the first or second rope: the balloon goes back to its saved
			// scale and position and is hidden, both colliders go off, and BalloonFailure reopens
			// the style menu. If all three ropes were already taken, only this reset runs.
			_balloon.GetComponent<UISprite>().MakePixelPerfect();
			_balloon.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(_balloon);
			_balloon.transform.position = DataManagerShortcuts.GetSavedPositon(_balloon);
			_balloon.SetActive (false);
			balloon_s.SetActive (false);
			_mabotton.GetComponent<BoxCollider> ().enabled = false;
			balloonPanel.GetComponent<BoxCollider>().enabled = false;
			StopTip02Flicker ();
			_tip03.SetActive (false);
			StartCoroutine ("BalloonFailure");
			SetActiveFales (false);
		}
		else
		{
			// Missed the ropes: the panel eases back to its saved position over 0.5 s, becomes
			// grabbable again at 0.5 s, and the drag hint restarts when the sequence completes.
			Sequence mySequence = DOTween.Sequence();
			mySequence.Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject),0.5f));
			mySequence.InsertCallback(0.5f, delegate{
				sender.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			);
			mySequence.OnComplete (delegate {
				BalloonTip();
			}
			            );
		}
	}

	/// <summary>
	/// Sizes a slot sprite to its image, then sets its scale to 0.01.
	/// </summary>
	void GameObjectScale(GameObject obj)
	{
		obj.GetComponent<UISprite>().MakePixelPerfect();
		obj.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
	}

	/// <summary>
	/// End sequence: the machine slides off right, the ropes are parented to the scene so they move
	/// with it, the scene slides to 0.5 units right of center and the light rotates. After 1.5 s
	/// touch and the Next button return, now leading to NextScene because gameOver is true.
	/// </summary>
	protected IEnumerator GameOver()
	{
		yield return new WaitForSeconds(0.5f);

		myUtils.MoveOut (_machine, new Vector3(Screen_Right.transform.position.x + 1, _machine.transform.position.y, _machine.transform.position.z));
		yield return new WaitForSeconds(1.5f);

		rope001.transform.parent = recordBottom.transform;
		rope002.transform.parent = recordBottom.transform;
		rope003.transform.parent = recordBottom.transform;

		recordBottom.transform.DOMove(new Vector3(Screen_Center.transform.position.x + 0.5f,recordBottom.transform.position.y,recordBottom.transform.position.z),0.5f);
		yield return new WaitForSeconds(0.5f);

		Common.PlaySoundEffect ("P006:008");

		_light.SetActive (true);
		_light.transform.DORotate (new Vector3 (0,0,-99999),9999f);

		yield return new WaitForSeconds(1.5f);
		SetSceneTouchEnable(true);
		showNextBtn();

		GameObject StageHorn = myUtils.InstantiateDump ("StageHorn");

		myUtils.PlayStopParticles (StageHorn, GameObject.Find ("Screen_Top").transform.position, true);
		StageHorn.GetComponent<ParticleSystem> ().Play ();
		Common.PlaySoundEffect ("P012:008");
	}

	/// <summary>
	/// Keeps one finger-hint instance under Tip, created on first use. It stops any running hint,
	/// then plays two passes from startPos to endPos after start seconds, restarting 6 s later and
	/// repeating.
	/// </summary>
	private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos, float start = 5)
	{
		StopFingerMoveTip ();
		if (fingerMoveTipGo == null) {
			fingerMoveTipGo = Common.InstantiateDump ("prefab/Tip/FingerMoveTip", Tip, true);
		}
		FingerMoveTip st = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
		st.startDelay = start;	
		st.tipCount = 2;
		st.restartDelay = 6;
		st.duration = 2;
		st.repeatForver = true;
		st.startPos = startPos;
		st.endPos = endPos;
		st.PlayFingerTip ();
	}
	private void StopFingerMoveTip()
	{
		if (fingerMoveTipGo != null) {
			FingerMoveTip st = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
			st.StopFingerTip ();
		}
	}

	#region	snapshot ignored objecst

	/// <summary>
	/// Before a capture the hint container, finger hint and both menus are hidden so they stay out
	/// of the image; OnNotifySnapshotClose shows them again.
	/// </summary>
	protected override void OnNotifySnapshotBefore()
	{
		base.OnNotifySnapshotBefore ();
		if (Tip != null) {
			Tip.SetActive (false);
		}
		if (fingerMoveTipGo != null) {
			fingerMoveTipGo.SetActive (false);
		}
		if (m_scrollMenu != null) {
			m_scrollMenu.gameObject.SetActive (false);
		}
		if (m_scrollStyle != null) {
			m_scrollStyle.gameObject.SetActive (false);
		}
	}

	protected override void OnNotifySnapshotClose()
	{
		base.OnNotifySnapshotClose ();
		if (Tip != null) {
			Tip.SetActive (true);
		}
		if (fingerMoveTipGo != null) {
			fingerMoveTipGo.SetActive (true);
		}
		if (m_scrollMenu != null) {
			m_scrollMenu.gameObject.SetActive (true);
		}
		if (m_scrollStyle != null) {
			m_scrollStyle.gameObject.SetActive (true);
		}
	}

	#endregion

	protected override void OnFinishLoading()
	{
		base.OnFinishLoading ();
	}

	protected override void SuperDestroy()
	{
		base.SuperDestroy ();
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P006;
	}
}
