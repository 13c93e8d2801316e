/*
 * Runs a two-round drag-and-pour scene: a Spine character slides in from the right, and the player
 * drags it onto the big bowl and then the small bowl. Each successful drop plays a pour animation
 * and reveals the bowl's filled sprite. The pour-completion handler then moves the emptied panel
 * out and either brings in the small bowl or leaves for the next page. The bowl sprites are
 * restored from global data that an earlier step saved. The _isFirst flag and the swapped _tipObj
 * and _currentHuhuInBowl fields tell the code which round it is in.
 */
using UnityEngine;
using WelneVan;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Extensions;
/// <summary>
/// The scene object for page P015_3, which starts the game from page P015.
/// </summary>
public class P015Scene03 : PBase {
	GameObject _bigPanel;
	GameObject _smallPanel;
	GameObject _spineHuhu;
	/// <summary>
	/// Target of the finger-move hint: the big panel in round one, then the small panel.
	/// </summary>
	GameObject _tipObj;
	/// <summary>
	/// Filled-bowl sprite that the pour reveals; MoveInSmallBowl switches it to the small bowl's
	/// sprite.
	/// </summary>
	GameObject _currentHuhuInBowl;
	/// <summary>
	/// Stays true until the big bowl's pour finishes, so MoveOutHuhu knows which panel leaves next.
	/// </summary>
	bool _isFirst = true;
	protected override PageNumber GetPageNum(){
		return PageNumber.P015_3;
	}

	protected override PageNumber getStartGameNumber ()
	{
		return PageNumber.P015;
	}
	public override void startGame(){
		base.startGame ();
		MoveInHuhu ();
		m_commonUI.showStar (true, 1f, false);
		// If the global "p015start" entry is missing or is not an int, the catch leaves the star
		// state at 0.
		int _starstate = 0;
		try{
			 _starstate = (int)DataManager.instance.GetGlobleData ("p015start");
		}catch(System.Exception e){
		}
		m_commonUI.lightToStar (_starstate, false, true);
	}

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		FindObjects ();
		InitState ();
	}
		
	
	/// <summary>
	/// Hides the small panel, the character and both filled sprites. It then applies the bowl
	/// sprites saved under "bigBowlName" and "smallBowlName". If either key is missing, the scene's
	/// default sprites stay.
	/// </summary>
	void InitState(){
		_smallPanel.SetActive (false);
		_spineHuhu.SetActive (false);
		Interaction.Hide ("bighuhu001");
		Interaction.Hide ("smallhuhu001");
		_currentHuhuInBowl = _bigPanel.FindGameObjectByNameInAllChildren ("bighuhu001");
		_currentHuhuInBowl.Hide ();
		if (DataManager.instance.ContainsGlobleData ("smallBowlName") && DataManager.instance.ContainsGlobleData ("bigBowlName")) {

			string bigname = (string)DataManager.instance.GetGlobleData ("bigBowlName");
			string smallname = (string)DataManager.instance.GetGlobleData ("smallBowlName");
			UISprite bigBowl = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("big001").GetComponent<UISprite> ();
			GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("big001_f").GetComponent<UISprite> ().spriteName = bigname + "_f";
			// The number that Utility.GetNumberInName takes from the bowl name picks the matching
			// filled sprite "bighuhu00" plus that number.
			int i = Utility.GetNumberInName (bigname, 1);
			string ihuhuName = "bighuhu00" + i;
			Utility.ChangeUiSpriteTexture ("big001_s", bigname + "_s");
			Utility.ChangeUiSpriteTexture ("bighuhu001", ihuhuName);

			UISprite smallBowl = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("small001").GetComponent<UISprite> ();
			GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("small001_f").GetComponent<UISprite> ().spriteName = smallname + "_f";
			string ipeppername = "smallhuhu00"+ Utility.GetNumberInName (smallname, 1);
			Utility.ChangeUiSpriteTexture ("smallhuhu001", ipeppername);
			Utility.ChangeUiSpriteTexture ("small001_s", smallname + "_s");
			bigBowl.spriteName = bigname;
			smallBowl.spriteName = smallname;
		}
	}

	void FindObjects(){
		_bigPanel = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("big_panel");
		_smallPanel = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("small_panel");
		_spineHuhu = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("spine_huhu");

	}

	void MoveInHuhu(){
		// Saves the on-screen spot before moving the character off screen; the pour flow later
		// returns it there. The collider stays off until the slide-in ends, so the character can't
		// be dragged early.
		_spineHuhu.SaveCurrentPosition ();
		_spineHuhu.SetObjectOutScreen (Direction.Right);
		_spineHuhu.ActiveBoxCollider (false);
		Interaction.MoveIn (_spineHuhu, delegate {
			_tipObj = _bigPanel;
			_spineHuhu.PlaySuspenAnim();
			ShowFingerMoveTip ();
			RegisterHuhuEvent ();
			_spineHuhu.ActiveBoxCollider (true);
		});
	}

	void RegisterHuhuEvent(){

		// These handlers are added only once. The small-bowl round reuses them with a new
		// GlassTrigger target.
		NGUIEventDelegate d = _spineHuhu.AddComponent<NGUIEventDelegate> ();
		d.OnTouchBegin+= OnHuhuTouchBegin;
		d.OnMoving += OnHuhuTouchMove;
		d.OnTouchEnd += OnHuhuTouchEnd;
		GlassTrigger trigger = _spineHuhu.AddComponent<GlassTrigger> ();
		trigger.GoName = "big001";
	}

	void OnHuhuTouchBegin(NGUIEventDelegate sender){
		AnimationHelper.StopSuspenAnim ();
		sender.gameObject.SaveCurrentPosition ();
		// The original parent is stored so a missed drop can reattach the character. Reparenting
		// to the drag panel is followed by MarkParentAsChanged so NGUI redraws it under its new
		// panel.
		sender.SaveUserData ("parent", sender.gameObject.transform.parent);
		sender.gameObject.transform.parent = Interaction.GetOrCreateObjectDragPnl ().transform;
		NGUITools.MarkParentAsChanged (sender.gameObject);
		StopFingerMoveTip ();
		SoundUtil.PlayFingerAttatch ();
		sender.DOKill ();
		sender.transform.DOMove (UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos), 0.1f);
		// The collider is off while dragging. A miss turns it back on, and a hit leaves it off
		// until MoveInSmallBowl.
		sender.gameObject.ActiveBoxCollider (false);
	}

	void StopFingerMoveTip(){
		TipUtil.StopFingerMoveTip ();
	}

	void OnHuhuTouchMove(NGUIEventDelegate sender){
		// Kills the 0.1 s snap tween from touch begin so it doesn't fight the direct position set.
		sender.transform.DOKill ();
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
	}

	void OnHuhuTouchEnd(NGUIEventDelegate sender){
		GameObject bowlBig = _bigPanel.FindGameObjectByNameInAllChildren ("big001");
		bool isInBound = false;
		// After the big panel is destroyed or hidden, the drop is tested against the small bowl
		// instead.
		if (bowlBig && bowlBig.activeInHierarchy) {
			isInBound = Utility.CheckTouchPointInBound (bowlBig);
		} else {
			 GameObject bowlSmall = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("small001");
			isInBound = Utility.CheckTouchPointInBound (bowlSmall);
		}

		if (isInBound) {
			Vector3 dropPos = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("huhu_pos").transform.position;
			sender.transform.DOMove (dropPos, Interaction.GetTimeOfTwoPos (dropPos, sender.transform.position, 1f)).OnComplete (delegate {
				SkeletonAnimation anim = sender.GetComponent<SkeletonAnimation> ();
				anim.ClearState ();
				TrackEntry te = anim.Play ("aniPour", false);
				Common.PlaySoundEffect ("P015:010",0.3f);
				// Reveal timing uses 80% and 20% of the pour length. A 2 s pour gives 1.6 and 0.4,
				// and the pour sound stops at 1.6 s.
				_currentHuhuInBowl.ShowThing (te.animation.duration * 0.8f, te.animation.duration * 0.2f);
				Interaction.DelayExec(te.animation.duration*0.8f,delegate{
					SoundUtil.StopSoundPlay("P015:010");
				});
				if (_isFirst) anim.state.Complete += delegate(TrackEntry entry) { // one handler serves both bowls
					if (entry.animation.name == "aniPour") {
						anim.Play ("aniIdle", false);
						Interaction.PlayParticle ("finish04", null, GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("particle_pos").transform.position);
					} else if (entry.animation.name == "aniIdle") {
						// MoveOutHuhu runs while _isFirst is still true in round one, then clears
						// it. The second drop therefore adds no second handler.
						MoveOutHuhu ();
						_spineHuhu.transform.DOMove (_spineHuhu.GetSavedPositon (), 0.3f).OnComplete (delegate {
							sender.gameObject.PlaySuspenAnim ();
						});
					} 
				};
			});
		} else {
			// On a miss the character flies back to its saved spot and is reattached to its old
			// parent. Touch and the hint are then turned back on.
			sender.transform.DOMove (sender.gameObject.GetSavedPositon (), 0.2f).OnComplete (delegate {
				sender.gameObject.PlaySuspenAnim ();
				sender.transform.parent = (Transform)sender.GetUserData ("parent");
				sender.GetComponent<BoxCollider> ().enabled = true;
				NGUITools.MarkParentAsChanged (sender.gameObject);
				SetSceneTouchEnable (true);
				ShowFingerMoveTip ();
			});
		}
	}

	void MoveOutHuhu(){
		if (_isFirst) {
			_isFirst = false;
			SoundUtil.PlaySmallStepComplete (0f);
			// The big panel is destroyed only after it has slid out, and only then does the small
			// bowl come in.
			_bigPanel.MovePanelOut (Direction.Left, delegate {
				GameObject.Destroy (_bigPanel);
				MoveInSmallBowl ();
			}, 0.5f);
		} else {
            SoundUtil.PlaySmallStepComplete(0f);
            _smallPanel.MovePanelOut (Direction.Left, delegate {
				GameObject.Destroy (_smallPanel);
				_spineHuhu.MoveOut (Direction.Right, delegate {
					GoToNextScene();
				});
			}, 0.5f);
		}
	}

	void GoToNextScene(){
		SoundUtil.PlayBigStepComplete (0.1f);
		Interaction.DelayExec (1f, delegate {
			gotoScene (PageNumber.P015_4);
		});
	}

	void MoveInSmallBowl(){
		// Points the trigger and the hint at the small bowl before the panel slides in from the
		// left. Touch is re-enabled when the slide ends.
		_spineHuhu.GetComponent<GlassTrigger> ().GoName = "small001";
		_tipObj = _smallPanel;
		_currentHuhuInBowl = _smallPanel.FindGameObjectByNameInAllChildren ("smallhuhu001");
		_smallPanel.SaveCurrentPosition ();
		_smallPanel.SetPnlOutScreen (Direction.Left);
		_smallPanel.MoveIn (delegate{
			SetSceneTouchEnable (true);
			_spineHuhu.ActiveBoxCollider (true);
			ShowFingerMoveTip ();
		}, 0.5f);
	}

	void ShowFingerMoveTip(){
		TipUtil.PlayFingerMoveTip(_spineHuhu, _tipObj);
	}

	/// <summary>
	/// Hides the finger hint while a snapshot is taken and shows it again when the snapshot closes.
	/// </summary>
	protected override void OnNotifySnapshotBefore ()
	{
		base.OnNotifySnapshotBefore ();
		Interaction.HideFingerTipPanel ();
	}

	protected override void OnNotifySnapshotClose ()
	{
		base.OnNotifySnapshotClose ();
		Interaction.ShowFingerTipPanel ();
	}

}
