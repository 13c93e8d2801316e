/*
 * Runs a two-step bowl pick: the big-bowl panel slides into place, the dish rises from the screen
 * bottom, and only then do the big bowls take clicks. Picking a big bowl jumps it onto the dish
 * slot, saves its sprite name as "bigBowlName" and slides in the small-bowl panel; picking a small
 * bowl saves "smallBowlName" and leaves for P015_3. Either pick can raise the stored star state
 * "p015start" from 1 to 2, at most once. A looping tween tagged with _tweenName bounces a random
 * visible bowl as a hint, and bowl touches stop and restart it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using WelneVan;


public class p015Scene02 :PBase {
	GameObject _dishPanel;
	GameObject _mujuBigPanel;
	GameObject _mujuSmallPanel;
	GameObject _smallPosObj;
	GameObject _bigPosObj;
	GameObject _bigCover;
	GameObject _topPnl;
	Vector3 _particlePos;
	/// <summary>
	/// DOTween id shared by the hint sequence, so StopShakeTip and ShakeTip can find it by id
	/// alone.
	/// </summary>
	string _tweenName = "p015ShakeTip";

	bool _isNeedShowStoreOrVideo = false;
	/// <summary>
	/// Guards the star reward so that matching the tip with both the big and the small bowl still
	/// awards it only once.
	/// </summary>
	bool _haveGainStar = false;

	/// <summary>
	/// Scratch list that ChooseChildTip clears and refills on every call.
	/// </summary>
	List<GameObject> _inScreenItem = new List<GameObject> ();
	protected override PageNumber GetPageNum(){
		return PageNumber.P015_2;
	}

	protected override PageNumber getStartGameNumber ()
	{
		return PageNumber.P015;
	}
	/// <summary>
	/// Lookups must run before InitState, because InitState toggles the objects they find.
	/// </summary>
	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		InitGameObject ();
		InitState();
	}


	public override void startGame(){
		base.startGame ();
		MoveBigPanel ();
		RegisterClickEvent ();
		_topPnl = Interaction.GetOrCreateObjectDragPnl ();
		m_commonUI.showStar (true, 1f, false);
		m_commonUI.lightToStar (1, false, true);
		// Base star state 1; CheckChooseNeed may raise it to 2, and P015Scene03 reads it back.
		DataManager.instance.SaveGlobleData ("p015start", 1);
	}

	void RegisterClickEvent(){
		foreach (Transform child in _mujuBigPanel.transform) {
			// The tag is built from the last character of the child name, e.g. a child named
			// "big3" gets "p015_big_3", the same form CheckChooseNeed tests. The collider stays
			// off until the panel has slid in and EnableChildBoxClider turns it on.
			child.gameObject.SaveUserData(ITEM_KEY,"p015_big_"+child.name.Substring(child.name.Length-1,1));
			NGUIEventDelegate d = child.gameObject.AddComponent<NGUIEventDelegate>();

			d.OnSingleClick += OnBigBowlClick;
			d.OnTouchBegin += OnBigBowlTouchBegin;
			d.OnTouchEnd += OnBigBowlTouchEnd;
			child.GetComponent<BoxCollider>().enabled = false;

			m_scrollItemList.Add (child.gameObject);
		}
		foreach (Transform child in _mujuSmallPanel.transform) {
			child.gameObject.SaveUserData(ITEM_KEY,"p015_small_"+child.name.Substring(child.name.Length-1,1));
			NGUIEventDelegate d = child.gameObject.AddComponent<NGUIEventDelegate>();
			d.OnSingleClick += OnSmallBowlClick;
			// Small bowls also use OnBigBowlTouchBegin, so touching any bowl stops the hint.
			d.OnTouchBegin += OnBigBowlTouchBegin;
			d.OnTouchEnd += OnSmallBowlTouchEnd;
			child.GetComponent<BoxCollider>().enabled = false;

			m_scrollItemList.Add (child.gameObject);
		}
        checkVideoIsReady();
	}

	/// <summary>
	/// Routes the scroll-list pick by name: any item whose name contains "small" is handled as a
	/// small bowl, everything else as a big one.
	/// </summary>
	public override void clickItemCallback (UnlockType _unlocktype, GameObject item)
	{
		base.clickItemCallback (_unlocktype, item);
		if (item.name.Contains ("small")) {
			OnSmallBowlClick (item.GetComponent<NGUIEventDelegate> ());
		} else {
			OnBigBowlClick (item.GetComponent<NGUIEventDelegate> ());
		}

	}
	/// <summary>
	/// If showStoreOrVideo returns true, the pick is abandoned and the bowl stays where it is.
	/// Otherwise every small bowl's collider is turned off, so no second pick can start during the
	/// 0.8 s jump.
	/// </summary>
	void OnSmallBowlClick(NGUIEventDelegate sender){
        _isNeedShowStoreOrVideo = false;
        bool isLoad = showStoreOrVideo(sender.gameObject);
        if (isLoad) {
            _isNeedShowStoreOrVideo = true;
            return;
        }

        foreach (Transform child in _mujuSmallPanel.transform) {
            child.gameObject.ActiveBoxCollider (false);
		}
		StopShakeTip ();
		CheckChooseNeed (sender.gameObject);
		SoundUtil.PlayObjectClick ();
		// Reparented to the dish panel at depth 800 so it draws above the dish while jumping.
		sender.gameObject.transform.parent = _dishPanel.transform;
		NGUITools.MarkParentAsChanged (sender.gameObject);
		sender.gameObject.SetDepth (800);
		SoundUtil.DelayPlaySound("P015:009",0.4f);
		Interaction.DealShadowInChild (sender.gameObject, false);
		 // When the jump lands, the dish slot takes the chosen sprite, the name is saved, and both
		 // the bowl and its whole panel are destroyed before the scene change.
		 sender.gameObject.transform.DOJump (_smallPosObj.transform.position, 1, 1, 0.8f).OnComplete(delegate {
			Interaction.PlayParticle ("choose02", Interaction.GetOrCreateParticlePnl (), _particlePos);
			_smallPosObj.GetComponent<UISprite> ().spriteName = sender.gameObject.GetComponent<UISprite> ().spriteName;
			DataManager.GetInstance ().SaveGlobleData ("smallBowlName", sender.gameObject.GetComponent<UISprite> ().spriteName);
			_mujuSmallPanel.SetActive (false);
			_smallPosObj.gameObject.SetActive (true);
			GameObject.Destroy (sender.gameObject);
			GameObject.Destroy (_mujuSmallPanel);
			GoToNextStep ();
		});
	}

	//选择的碗与本页提示吻合是加星
	void CheckChooseNeed(GameObject go){
		// Only the last character of the name counts, so "big2" and "small2" both map to "2"; the
		// star is given if the tip accepts either the big or the small name for that number.
		string chooseBowlName = go.name.Substring (go.name.Length - 1, 1);
		string nameTarBigBowl = "p015_big_" + chooseBowlName;
		string nameTarSmallBowl = "p015_small_" + chooseBowlName;
		bool need = m_Pettips.isRightItem (nameTarBigBowl) | m_Pettips.isRightItem (nameTarSmallBowl);
		if (need &!_haveGainStar) {
			DataManager.instance.SaveGlobleData ("p015start", 2);
			m_commonUI.lightToStar (2, true, true);
			m_Pettips.complete ();
			_haveGainStar = true;
		}
	}

	void GoToNextStep(){
		SoundUtil.PlayBigStepComplete (0.5f);
		// The 1.5 s delay lets the completion sound play before the scene changes.
		Interaction.DelayExec (1.5f, delegate {
			gotoScene (PageNumber.P015_3);
		});
	}


	/// <summary>
	/// Releasing a big bowl restarts the hint on the big panel; releasing a small bowl restarts it
	/// on the small panel.
	/// </summary>
	void OnBigBowlTouchEnd(NGUIEventDelegate sender){
		BeginShakeTip ();
	}

	void OnSmallBowlTouchEnd(NGUIEventDelegate sender){
		ShakeTip (_mujuSmallPanel);
	}

	void OnBigBowlTouchBegin(NGUIEventDelegate sender){
		StopShakeTip ();
	}
	/// <summary>
	/// Same guard and collider lock as the small-bowl pick, but the bowl rides on the drag panel
	/// while it jumps. On landing its sprite name also drives the cover ("_f" suffix) and a shadow
	/// copy ("_s" suffix), and then the small panel slides in.
	/// </summary>
	void OnBigBowlClick(NGUIEventDelegate sender){
        _isNeedShowStoreOrVideo = false;
        bool isLoad = showStoreOrVideo(sender.gameObject);
        if (isLoad) {
            _isNeedShowStoreOrVideo = true;
            return;
        }

        foreach (Transform child in _mujuBigPanel.transform) {
			child.gameObject.ActiveBoxCollider (false);
		}
		StopShakeTip ();
		SoundUtil.PlayObjectClick ();
		sender.gameObject.transform.parent = _topPnl.transform;
		NGUITools.MarkParentAsChanged(sender.gameObject);
		CheckChooseNeed (sender.gameObject);
		SoundUtil.DelayPlaySound("P015:009",0.4f);
		 Interaction.DealShadowInChild (sender.gameObject, false);
		 sender.gameObject.transform.DOJump (_bigPosObj.transform.position, 1, 1, 0.8f).OnComplete(delegate {
			_mujuBigPanel.SetActive (false);
			_mujuSmallPanel.SetActive (true);
			_bigPosObj.SetActive (true);
			Interaction.PlayParticle ("choose02", null, _particlePos);
			string spriteNameTmp = sender.gameObject.GetComponent<UISprite> ().spriteName;
			_bigPosObj.GetComponent<UISprite> ().spriteName = spriteNameTmp;
			DataManager.GetInstance ().SaveGlobleData ("bigBowlName", spriteNameTmp);
			string spriteNameFTmp = spriteNameTmp + "_f";
			_bigCover.GetComponent<UISprite> ().spriteName = spriteNameFTmp;
			_bigCover.SetActive (true);
			sender.gameObject.SetActive (false);
			GameObject tmpgo = Utility.Show ("big001_s", _dishPanel);
			WelneVan.Utility.ChangeUiSpriteTexture (tmpgo, spriteNameTmp + "_s");
			GameObject.Destroy (sender.gameObject);
			GameObject.Destroy (_mujuBigPanel);
			SetSceneTouchEnable (true);
			MoveSmallPanel ();
		});
	}


	/// <summary>
	/// Only the big-bowl panel starts visible; the dish appears in MoveInPlate and the small panel
	/// once a big bowl is chosen.
	/// </summary>
	void InitState(){
		_mujuSmallPanel.SetActive (false);
		_smallPosObj.SetActive (false);
		_bigPosObj.SetActive (false);
		_bigCover.SetActive (false);
		_mujuBigPanel.SetActive (true);
		_dishPanel.SetActive (false);
	}

	void InitGameObject(){
		_dishPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "dish_panel");
		_mujuBigPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "mujuBig_panel");
		_mujuSmallPanel = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "mujuSmall_panel");
		_smallPosObj = WJUtils.FindGameObjectByNameInAllChildren (_dishPanel, "small001");
		_bigPosObj = WJUtils.FindGameObjectByNameInAllChildren (_dishPanel, "big001");
		_bigCover = WJUtils.FindGameObjectByNameInAllChildren (_dishPanel, "big001_f");
		_particlePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("UI Root"),"particle_pos").transform.position;
	}

	void MoveBigPanel(){
		GameObject referObj = WJUtils.FindGameObjectByNameInAllChildren (_mujuBigPanel, "big006");
		GameObject ScreenEdge = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "Screen_Right");
		// Offset that puts the right edge of "big006" on the right edge of the screen. Example:
		// big006 at x=3, Screen_Right at x=2, half width 0.5 gives toX=1.5, so big006 starts at
		// 1.5, right edge on 2, and then tweens back.
		float toX = referObj.transform.position.x-ScreenEdge.transform.position.x+Interaction.GetUISpriteSize (referObj).x / 2;
		_mujuBigPanel.SaveCurrentPosition ();
		Vector3 outpos = new Vector3 (_mujuBigPanel.transform.position.x-toX, _mujuBigPanel.transform.position.y, _mujuBigPanel.transform.position.z);
		_mujuBigPanel.transform.position = outpos;
		// Touch stays off until MoveInPlate turns it back on after the dish arrives.
		SetSceneTouchEnable (false);
		Interaction.DelayExec (0.5f, delegate {
			_mujuBigPanel.transform.DOMove (_mujuBigPanel.GetSavedPositon (), 1.5f).SetEase(Ease.OutCubic).OnComplete(delegate {
				SoundUtil.PlayChooseStyleSound();
				MoveInPlate ();
			});
		});
		// Runs right away rather than after the slide, so the tips appear while the panel is still
		// moving.
		ShowNeed();
	}

	void ShowNeed(){
		if (m_Pettips.isNeedShowPettips ("p015_big") | m_Pettips.isNeedShowPettips ("p015_small")) {
			m_Pettips.show (SKE_DIR._SKE_DIR_up);
		}
	}

	/// <summary>
	/// Uses the same offset math with "small006", but leaves scene touch alone; the colliders and
	/// the hint start only when the panel arrives.
	/// </summary>
	void MoveSmallPanel(){
		GameObject referObj = WJUtils.FindGameObjectByNameInAllChildren (_mujuSmallPanel, "small006");
		GameObject ScreenEdge = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "Screen_Right");
		float toX = referObj.transform.position.x-ScreenEdge.transform.position.x+Interaction.GetUISpriteSize (referObj).x / 2;
		_mujuSmallPanel.SaveCurrentPosition ();
		Vector3 outpos = new Vector3 (_mujuSmallPanel.transform.position.x-toX, _mujuSmallPanel.transform.position.y, _mujuSmallPanel.transform.position.z);
		_mujuSmallPanel.transform.position = outpos;
		Interaction.DelayExec (0.5f, delegate {
			_mujuSmallPanel.transform.DOMove (_mujuSmallPanel.GetSavedPositon (), 1.5f).SetEase(Ease.OutCubic).OnComplete(delegate {
				EnableChildBoxClider (_mujuSmallPanel);
				ShakeTip (_mujuSmallPanel);
			});
		});
	}

	void MoveInPlate(){
		_dishPanel.SaveCurrentPosition ();
		GameObject gobottom = Interaction.GetScreenBottom ();
		// The dish starts at the screen-bottom y and tweens back up to its saved position over 1
		// s.
		Interaction.ChangePositionY (_dishPanel, gobottom.transform.position.y);
		_dishPanel.SetActive (true);
		_dishPanel.transform.DOMove (_dishPanel.GetSavedPositon (), 1).OnComplete (delegate {
			ShakeTip (_mujuBigPanel);
			SetSceneTouchEnable (true);
			EnableChildBoxClider (_mujuBigPanel);
		});
	}

	/// <summary>
	/// Only direct children that have a BoxCollider are changed; grandchildren are left as they
	/// are.
	/// </summary>
	void EnableChildBoxClider(GameObject parent,bool enable = true){
		foreach (Transform child in parent.transform) {
			BoxCollider childBox = child.GetComponent<BoxCollider> ();
			if (childBox) {
				childBox.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Plays the bounce and returns a fixed 1 s, which no caller uses.
	/// </summary>
	float Shake(GameObject go){
		Interaction.PlayBounceAction (go, 0, 0f);
		float animtime = 1.0f;
		return animtime;
	}

	void StopShakeTip(){
		// Kills every tween with the hint id; having none is fine.
		List<Tween> _tweens = DOTween.TweensById (_tweenName);
		if (_tweens != null) {
			foreach (Tween tween in _tweens) {
				tween.Kill ();
			}
		}
	}

	void BeginShakeTip(){
		ShakeTip (_mujuBigPanel);
	}

	/// <summary>
	/// Keeps a single hint sequence alive: if tweens with the id exist, it kills the first one and
	/// tries again. Each 7 s loop picks a new visible child, waits 1.5 s, bounces it, then waits
	/// 5.5 s, repeating forever. The first callback replaces the child picked before the sequence
	/// was built.
	/// </summary>
	Sequence ShakeTip(GameObject parent){
		List<Tween> _tweens = DOTween.TweensById (_tweenName);
		if (_tweens == null || _tweens.Count == 0) {
			GameObject child = ChooseChildTip (parent);
			Sequence sq = DOTween.Sequence ();
			sq.AppendCallback (() => {
				child = ChooseChildTip (parent);
			});
			sq.AppendInterval (1.5f);
			sq.AppendCallback (delegate {
				Shake (child);
			});
			sq.AppendInterval (5.5f);
			sq.SetId (_tweenName);
			sq.SetLoops (-1);
			return sq;
		} else {
			Tween tween = _tweens [0];
			tween.Kill ();
			return ShakeTip (parent);
		}
	}

	GameObject ChooseChildTip(GameObject parent){
		_inScreenItem.Clear ();
		foreach (Transform child in parent.transform) {
			// Only children whose sprite is on screen can be chosen, so the hint never bounces a
			// bowl out of view.
			bool isVisible = Interaction.CheckUISpriteInScreen (child.gameObject);
			if (isVisible) {
				_inScreenItem.Add (child.gameObject);
			}
		}
		if (_inScreenItem.Count == 0) {
			Debug.LogError ("!!!error no child total visiable in "+parent.name);
		}
		int index = Random.Range (0, _inScreenItem.Count);
		return _inScreenItem [index];
	}

}
