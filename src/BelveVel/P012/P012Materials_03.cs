/*
 * Runs the batter-pouring and cooking step for the waffle picked on the previous page. GameStart
 * shows only the boiler, batter and cake that match the chosen index and parks the pouring
 * character off-screen. Then startGame slides it in, makes it bob and shows a drag hint. Dragging
 * it onto panelBox starts the pour sequence, which enables the machine. A tap on the machine runs
 * close, work and open animations, fades the cake in and moves to the next page. The drag handlers
 * share haveCollision. tipIndexSound and the invoked ClickTip drive a blinking tap hint.
 */
using UnityEngine;
using System.Collections;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using DG.Tweening;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using IEnumerator = System.Collections.IEnumerator;
using Random = UnityEngine.Random;
public class P012Materials_03 : PBase
{
	//定义勺子的动画
	private GameObject _huhuAnimation;
	private GameObject _machine;
	/// <summary>
	/// Keyed 0 to 5 for "boiler001" to "boiler006"; only the entry at indexJs is made active.
	/// </summary>
	private Dictionary<int,GameObject> boiler;
	private GameObject huhu;
	private GameObject cake;
	private GameObject _pos;
	private GameObject fingerMoveTipGo;
	private GameObject Top_Ui;
	private GameObject Screen_Left;
	//爆炸粒子
	private ParticleSystem _finish02;
	private ParticleSystem _smoke_p;
	private ParticleSystem _tip_p;
	private GameObject _panelTip;
	/// <summary>
	/// Starting at 10 makes the first ClickTip call play the hint sound at once.
	/// </summary>
	int tipIndexSound = 10;
	/// <summary>
	/// Set by OnDividerMoving when the drag reaches panelBox; OnDividerTouchEnd reads it to choose
	/// between pouring and snapping back.
	/// </summary>
	bool haveCollision = false;
	/// <summary>
	/// A negative value means the saved "matrix" choice is used; otherwise it is taken as the
	/// 1-based choice itself.
	/// </summary>
	public int P012_03_GameIndex;
	private GameObject panelBox;
	private GameObject clickTip;
	private int indexJs;
	private int indexBoiler;
	private GameObject pos;
	//悬浮层
	private bool isSuspend;
	private float radian = 0;
	//悬浮频率
	private float perRadian = 0.06f;
	//悬浮范围 半径
	private float radius = 0.03f;
	//初始位置
	private Vector3 oldPos;

	protected override void SuperAwake()
	{
		base.SuperAwake();
		GameStart();
	}

	private void GameStart()
	{
		haveCollision = false;
		Top_Ui = GameObject.Find("Top_Ui");
		panelBox = GameObject.Find("panelBox");
		clickTip = GameObject.Find("clickTip");
		pos = GameObject.Find("pos");
		clickTip.SetActive(false);
		boiler = new Dictionary<int, GameObject>();
		_huhuAnimation = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"),"huhuAnimation");
		_machine = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "machine");
		_machine.AddComponent<NGUIEventDelegate>().OnSingleClick += new NGUIEventDelegate.EventParams(OnItemClick);
		_machine.GetComponent<BoxCollider>().enabled = false;
		for (int i = 0; i < 6; i++)
		{
			boiler.Add(i,GameObject.Find("boiler00"+(i+1)));
			boiler[i].SetActive(false);
		}
		// "matrix" is stored 1-based, so a saved 3 gives indexBoiler 2, which shows "boiler003"
		// and uses "huhu003", "cake003", "pos003" and "tip003".
		indexBoiler = myUtils.MyGetDataInt("matrix");
		indexBoiler--;
		if (P012_03_GameIndex < 0)
		{
			boiler[indexBoiler].SetActive(true);
			initHuhu(indexBoiler+1);
			indexJs = indexBoiler;
		}
		else
		{
			boiler[P012_03_GameIndex-1].SetActive(true);
			initHuhu(P012_03_GameIndex);
			indexJs = P012_03_GameIndex - 1;
		}
		_pos = GameObject.Find("pos00"+(indexJs+1));
		_panelTip = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "panelTip");
		_finish02 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "bigdeco001").GetComponent<ParticleSystem>();
		_finish02.Stop();
		_smoke_p = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "smoke02").GetComponent<ParticleSystem>();
		_smoke_p.Stop();
		_tip_p = GameObject.Find("tip00"+(indexJs+1)).GetComponent<ParticleSystem>();
		_tip_p.Stop();
		Screen_Left = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Left");
		// oldPos is the on-screen spot that Update bobs around. The saved position is where
		// ShowGameStart moves it back in from 1 unit left of Screen_Left.
		oldPos = _huhuAnimation.transform.position;
		DataManagerShortcuts.SaveCurrentPosition(_huhuAnimation);
		_huhuAnimation.transform.position = new Vector3(Screen_Left.transform.position.x - 1f, _huhuAnimation.transform.position.y, _huhuAnimation.transform.position.z);
		SetSceneTouchEnable(false);
	}

	private void initHuhu(int index)
	{
		huhu = GameObject.Find("huhu00"+(index));
		DataManagerShortcuts.SaveCurrentLocalScale(huhu);
		// The batter starts at zero scale and the cake fully transparent; PlayhuhuAnimation and
		// StartGameOver later restore them.
		huhu.transform.localScale = new Vector3(0, 0, 0);
		cake = GameObject.Find("cake00"+(index));
		(cake.GetComponent<UISprite>()).alpha = 0;
	}

	public override void startGame()
	{
 		base.startGame();
		StartCoroutine(ShowGameStart());
		m_commonUI.showStar(true, 1.0f, false);
		m_commonUI.lightToStar(myUtils.rating, false, true);
	}

	protected override void SuperStart()
	{
		base.SuperStart();
	}

	private IEnumerator ShowGameStart()
	{
		myUtils.MoveIn(_huhuAnimation,DataManagerShortcuts.GetSavedPositon(_huhuAnimation),false);
		// Drag handlers are added only after the slide-in starts, so the character can't be
		// dragged before startGame.
		NGUIEventDelegate dividerDelegateEgg = _huhuAnimation.AddComponent<NGUIEventDelegate>();
		dividerDelegateEgg.OnTouchBegin += OnDividerTouchBegin;
		dividerDelegateEgg.OnMoving += OnDividerMoving;
		dividerDelegateEgg.OnTouchEnd += OnDividerTouchEnd;
		yield return new WaitForSeconds(0.5f);
		// Bobbing starts after 0.5 s, and the finger hint points from the character to "pos".
		isSuspend = true;
		PlayFingerMoveTip(_huhuAnimation.transform.position, pos.transform.position);
		SetSceneTouchEnable(true);
	}

	private void OnDividerTouchBegin(NGUIEventDelegate sender)
	{
		Common.PlaySoundEffect("Common:010");
		isSuspend = false;
		// Stops the bobbing and tweens the character to the touch point over 0.1 s.
		sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos),0.1f);
		StopFingerMoveTip();

	}

	private void OnDividerMoving(NGUIEventDelegate sender)
	{
		// Kills the touch-begin tween so it doesn't fight the direct follow below.
		sender.transform.DOKill();
		myUtils.m_OnclickObj = sender.gameObject;
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		// On reaching panelBox the collider is disabled and the touch ended, so the drag happens
		// only once and touch-end takes the pour branch.
		if (GameTool.RayCastHit2D(panelBox, sender.gameObject))
		{
			haveCollision = true;
			sender.gameObject.GetComponent<BoxCollider>().enabled = false;
			myUtils.EndCurrentTouch();
		}
	}

	private void OnDividerTouchEnd(NGUIEventDelegate sender)
	{
		if (haveCollision)
		{
			Sequence _huhuMove = DOTween.Sequence();
			// Moves to the chosen pos00N over 1 s, then starts "aniPour". Batter scaling starts 1
			// s later, its sound at 0.5 s, and that sound stops at 4 s.
			_huhuMove.Append(_huhuAnimation.transform.DOMove(_pos.transform.position, 1));
			_huhuMove.AppendCallback(() =>
			{
				Invoke("PlaySoundTouchEnd",0.5f);
				TrackEntry takeT = _huhuAnimation.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniPour", false);
				float takeTime = takeT.animation.duration;
				Invoke("PlayhuhuAnimation",1.0f);
				Sequence _particlePlay = DOTween.Sequence();
				StartCoroutine(PlaySoundFlour(4f));
				_particlePlay.PrependInterval(takeTime);
				StartCoroutine(ParticleSystemPlay(takeTime));
				_particlePlay.AppendCallback(() =>
				{
					myUtils.MoveOut(_huhuAnimation,new Vector3(Screen_Left.transform.position.x - 1f, _huhuAnimation.transform.position.y, _huhuAnimation.transform.position.z));
				});
				// Prepending puts 1 s ahead of the pour duration, so both callbacks run at pour
				// duration + 1 s: the character leaves, the machine becomes tappable and the tap
				// hint starts. The burst particle fires earlier, when the pour duration ends.
				_particlePlay.PrependInterval(1.0f);
				_particlePlay.AppendCallback(() =>
				{
					SetSceneTouchEnable(true);
					_machine.GetComponent<BoxCollider>().enabled = true;
					_tip_p.Play();
					TipHand();
				});
			});
		}
		else
		{
			Sequence _huhuMove = DOTween.Sequence();
			// A miss returns the character to its saved position in 0.3 s, then bobbing and the
			// finger hint resume.
			_huhuMove.Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.3f));
			_huhuMove.InsertCallback(0.3f, () =>
			{
				isSuspend = true;
				PlayFingerMoveTip(_huhuAnimation.transform.position, pos.transform.position);
			});
		}
	}

	private void PlaySoundTouchEnd()
	{
		Common.PlaySoundEffect("P012:012");
	}

	private void TipHand()
	{
		// Puts the hand slightly right of and below the tip particle.
		Vector3 _v3 = _tip_p.gameObject.transform.position;
		_v3.x += 0.05f;
		_v3.y -= 0.1f;
		clickTip.transform.position = _v3;
		InvokeRepeating("ClickTip", 0.0f, 1f);
	}

	private void ClickTip()
	{
		// The toggle runs every second, so the count rises once per two-second blink. After a
		// reset the sound plays again on the 5th rise, about every 10 s.
		if (!clickTip.activeSelf)
		{
			tipIndexSound++;
		}
		if (tipIndexSound >= 5)
		{
			Common.PlaySoundEffect("Common:023");
			tipIndexSound = 0;
		}
		clickTip.SetActive(!clickTip.activeSelf);
	}

	IEnumerator PlaySoundFlour(float time)
	{
		yield return new WaitForSeconds(time);
		Common.StopSoundEffect("P012:012");
	}

	IEnumerator ParticleSystemPlay(float js)
	{
		yield return new WaitForSeconds(js);
		Common.PlaySoundEffect("Common:045");
		_finish02.Play();
	}

	private void OnItemClick(NGUIEventDelegate sender)
	{
		// Stops the tap hint and disables the machine collider so the cooking sequence runs once.
		CancelInvoke("ClickTip");
		clickTip.SetActive(false);
		_machine.GetComponent<BoxCollider>().enabled = false;
		_smoke_p.Play();
		_tip_p.Stop();
		Common.PlaySoundEffect("P012:013");
		TrackEntry takeT = boiler[indexJs].transform.Find("001").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniClose", false);
		float takeTime = takeT.animation.duration;
		boiler[indexJs].transform.Find("001_g").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniClose", false);
		// Both skeletons play "aniClose", but the wait uses only the "001" duration.
		StartCoroutine(PlayAnimation(takeTime));
	}

	IEnumerator PlayAnimation(float takeTime)
	{
		yield return new WaitForSeconds(0.3f);
		Common.PlaySoundEffect("P012:014");
		yield return new WaitForSeconds(takeTime-0.3f);
		// The cake fades in while the boiler works; huhu is hidden at the same moment.
		InvokeRepeating("StartGameOver", 0.0f, 0.1f);
		huhu.SetActive(false);
		TrackEntry takeT = boiler[indexJs].transform.Find("001").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniWork", false);
		float takeTime01 = takeT.animation.duration;
		boiler[indexJs].transform.Find("001_g").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniWork", true);
		Common.PlaySoundEffect("P012:015");
		// "001_g" loops "aniWork" while "001" plays it once; the wait is that single duration plus
		// 3 s before "aniOpen".
		yield return new WaitForSeconds(takeTime01 + 3.0f);
		boiler[indexJs].transform.Find("001_g").GetComponent<SkeletonAnimation>().StopAllCoroutines();
		TrackEntry takeT01 = boiler[indexJs].transform.Find("001").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniOpen", false);
		float takeTime02 = takeT01.animation.duration;
		boiler[indexJs].transform.Find("001_g").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniOpen", false);
		Common.PlaySoundEffect("P012:016");
		yield return new WaitForSeconds(0.5f);
		_smoke_p.Stop();
		_finish02.Play();
		Common.PlaySoundEffect("P012:017");
		yield return new WaitForSeconds(takeTime02);
		StartCoroutine(GameOVer());
	}

	private void StartGameOver()
	{
		// Adds 0.1 alpha every 0.1 s, then clamps to 1 and cancels itself, so the fade-in takes
		// about one second.
		if (cake.GetComponent<UISprite>().alpha < 1.0f)
		{
			cake.GetComponent<UISprite>().alpha += 0.1f;
		}
		else
		{
			cake.GetComponent<UISprite>().alpha = 1.0f;
			CancelInvoke("StartGameOver");
		}
	}

	private IEnumerator GameOVer()
	{
		yield return new WaitForSeconds(2.0f);
		gotoScene(PageNumber.P012_4);
	}

	private void PlayhuhuAnimation()
	{
		huhu.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(huhu), 3.0f);
	}

	/*播放提示动画*/
	void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos)
	{
		StopFingerMoveTip();
		if (fingerMoveTipGo == null)
		{
			// The hint object is created once under Top_Ui and reused, so later calls only
			// reconfigure and restart it.
			fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip",Top_Ui,true);
		}
		FingerMoveTip fing = fingerMoveTipGo.GetComponent<FingerMoveTip>();
		// Sets the shared settings: a 5 s start delay, a tip count of 2, a 5 s restart delay,
		// repeating, and a duration taken from myUtils.tipTime.
		fing.startDelay = 5f;
		fing.tipCount = 2;
		fing.restartDelay = 5f;
		fing.repeatForver = true;
		fing.startPos = startPos;
		fing.endPos =  endPos;
		fing.duration = (myUtils.tipTime);
		fing.PlayFingerTip();
	}
	void StopFingerMoveTip()
	{
		if (fingerMoveTipGo != null)
		{
			FingerMoveTip fing = fingerMoveTipGo.GetComponent<FingerMoveTip>();
			fing.StopFingerTip();
		}
	}

	protected override void OnFinishLoading()
	{
		base.OnFinishLoading();
	}

	protected override void SuperDestroy()
	{
		base.SuperDestroy();
	}

	void Update()
	{
		if(isSuspend)
		{
			// Advances 0.06 rad per frame and offsets y by cos(radian) times 0.03, so the
			// character bobs within 0.03 units above and below oldPos at a frame-rate-dependent
			// speed.
			radian += perRadian;
			float dy = Mathf.Cos(radian) * radius;
			_huhuAnimation.transform.position = oldPos + new Vector3(0, dy, 0);
		}
	}

	protected override void OnNotifySnapshotBefore()
	{
		base.OnNotifySnapshotBefore();
		// The top UI and tap hand are hidden for the snapshot. The hand's alpha is set back to 1
		// afterwards whatever it was before.
		Top_Ui.SetActive(false);
		clickTip.GetComponent<UISprite>().alpha = 0;
	}

	protected override void OnNotifySnapshotClose()
	{
		base.OnNotifySnapshotClose();
		Top_Ui.SetActive(true);
		clickTip.GetComponent<UISprite>().alpha = 1;
	}

	protected override PageNumber getStartGameNumber()
	{
		return PageNumber.P012;
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P012_3;
	}
}
