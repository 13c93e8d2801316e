/*
 * A drag-and-drop cooking step in four phases. First, four ingredient panels slide in from the
 * right; dragging each onto the bowl plays its pour animation and reveals its layer in the bowl.
 * After four pours, a tool panel drops in; tapping it plays a mixing animation. Next, the mixed
 * character is dragged into the pot, and tapping the machine's off button runs the heating
 * animation and loads the next page. The drag handlers share the haveCollision flag: the moving
 * handler sets it and the touch-end handler consumes it. Used ingredients are marked by renaming
 * their _dic entry to "null", which keeps PlayTip's hint away from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Spine;

/// <summary>
/// Page stage built on PBase's lifecycle hooks: SuperAwake prepares the scene with touch disabled,
/// and startGame begins the slide-in sequence.
/// </summary>
public class P013ChooseStyle02 : PBase
{
	GameObject _tool_panel;
	GameObject _huhu_spine;
	GameObject Screen_Right;
	GameObject Screen_Top;
	GameObject bowl_panel;
	GameObject Screen_Left;
	GameObject Screen_Center;
	GameObject fingerMoveTipGo;
	GameObject off;
	/// <summary>
	/// Ingredient panels keyed 0 milk, 1 sugar, 2 cream, 3 egg; a panel's name is overwritten with
	/// "null" once it has been poured.
	/// </summary>
	Dictionary<int,GameObject> _dic;
	/// <summary>
	/// Bowl content sprites, keyed in a different order from _dic: 0 milk, 1 cream, 2 sugar, 3 egg.
	/// </summary>
	Dictionary<int,GameObject> _bowl;
	int indexLayer;
	/// <summary>
	/// Set by a moving handler when the dragged object reaches its target, then read and cleared by
	/// the matching touch-end handler.
	/// </summary>
	bool haveCollision;
	GameObject milkAnimation;
	GameObject sugarAnimation;
	GameObject creamAnimation;
	GameObject eggAnimation;
	GameObject toolAnimation;
	GameObject _machine;
	GameObject _pot;
	GameObject huhu005;
	GameObject toolPos;
	GameObject toolButterTip;
	/// <summary>
	/// Blink counter for LoopTipT's sound: the sound plays when the counter is 2 or more. Starting
	/// at 10 makes the first blink audible.
	/// </summary>
	int tipIndex = 10;
	/// <summary>
	/// Only the Count is used; the fourth completed ingredient makes it 4 and starts the tool
	/// phase.
	/// </summary>
	List<int> jsIndex;
	GameObject pos;
	GameObject pos2;
	/// <summary>
	/// UISprite depth given to newly shown bowl layers; milk and egg raise it first, so their
	/// layers draw above those shown earlier.
	/// </summary>
	int foodIndexLayer;
	GameObject creambowl_s;
	GameObject bowl001;
	GameObject particleFinish;
	GameObject offPartic;
	GameObject Top_Ui;
	GameObject smoke02;
	GameObject offPosTip;
	GameObject mixing_p012;
	GameObject milk_mat;
	GameObject whitehuhu02;
	/// <summary>
	/// Set once the off button is tapped, silencing LoopTipT's blink sound for the rest of the
	/// page.
	/// </summary>
	bool stopSound;
	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		initStartGame ();
	}

	/// <summary>
	/// Home positions and scales must be saved before objects are parked offscreen, because later
	/// tweens return them to the saved values. Touch stays off until IntScreen finishes sliding
	/// everything in.
	/// </summary>
	void initStartGame ()
	{
		haveCollision = false;
		indexLayer = 8000;
		foodIndexLayer = 5;
		whitehuhu02 = GameObject.Find ("whitehuhu02");
		whitehuhu02.SetActive (false);
		toolPos = GameObject.Find ("toolPos");
		toolPos.SaveCurrentPosition ();
		Top_Ui = GameObject.Find ("Top_Ui");
		offPosTip = GameObject.Find ("offPosTip");
		mixing_p012 = GameObject.Find ("mixing_p012");
		mixing_p012.GetComponent<ParticleSystem> ().Stop ();
		jsIndex = new List<int> ();
		_dic = new Dictionary<int,GameObject> ();
		_bowl = new Dictionary<int,GameObject> ();
		particleFinish = GameObject.Find ("finish04");
		particleFinish.GetComponent<ParticleSystem> ().Stop ();

		Screen_Top = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Top");
		Screen_Right = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Right");
		Screen_Left = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Left");
		Screen_Center = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Center");
		milk_mat = GameObject.Find ("milk_mat");
		milk_mat.SaveCurrentPosition ();
		// Parks the milk mat one unit past the right screen edge; IntScreen moves it back
		// alongside the milk panel.
		milk_mat.transform.position = new Vector3 (Screen_Right.transform.position.x + 1f, milk_mat.transform.position.y, milk_mat.transform.position.z);


		_tool_panel = GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("tool_panel");
		_tool_panel.SaveCurrentPosition ();
		// Parks the tool panel one unit above the top edge; MtoolpanelShow tweens it back to the
		// saved position.
		_tool_panel.transform.position = new Vector3 (_tool_panel.transform.position.x, Screen_Top.transform.position.y + 1, _tool_panel.transform.position.z);
		toolAnimation = _tool_panel.transform.Find ("tool_spine").gameObject;
		toolAnimation.SetActive (false);
		smoke02 = GameObject.Find ("smoke02");
		smoke02.GetComponent<ParticleSystem> ().Stop ();
		bowl_panel = GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("bowl_panel");

		_huhu_spine = GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("huhu_spine");
		_huhu_spine.SetActive (false);
		_dic.Add (0, GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("milk_panel"));
		_dic.Add (1, GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("sugar_panel"));
		_dic.Add (2, GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("cream_panel"));
		_dic.Add (3, GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("egg_panel"));

		_bowl.Add (0, GameObject.Find ("UI Root/Screen_Center/bowl_panel").FindGameObjectByName ("milk01"));
		_bowl.Add (1, GameObject.Find ("UI Root/Screen_Center/bowl_panel").FindGameObjectByName ("cream01"));
		_bowl.Add (2, GameObject.Find ("UI Root/Screen_Center/bowl_panel").FindGameObjectByName ("sugar01"));
		_bowl.Add (3, GameObject.Find ("UI Root/Screen_Center/bowl_panel").FindGameObjectByName ("egg01"));

		_machine = GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("machine");
		_pot = GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("pot");
		_pot.SaveCurrentPosition ();
		_machine.SaveCurrentPosition ();
		_pot.transform.position = new Vector3 (Screen_Right.transform.position.x + 1.5f, _pot.transform.position.y, _pot.transform.position.z);
		_machine.transform.position = new Vector3 (Screen_Right.transform.position.x + 1.5f, _machine.transform.position.y, _machine.transform.position.z);
		off = _machine.transform.Find ("off").gameObject;
		huhu005 = _pot.transform.Find ("huhu005").gameObject;
		huhu005.SaveCurrentLocalScale ();
		// The pot's filling starts at zero scale and grows back to its saved scale in
		// OnHuhuTouchEnd.
		huhu005.transform.localScale = new Vector3 (0, 0, 0);

		foreach (GameObject obj in _dic.Values) {
			obj.SaveCurrentPosition ();
			// Each panel is parked only after its own position is saved, so GetSavedPositon later
			// returns the on-screen spot.
			obj.transform.position = new Vector3 (Screen_Right.transform.position.x + 1, obj.transform.position.y, obj.transform.position.z);
		}
		// Bowl layers are hidden. Their scale is saved because milk and sugar later grow from zero
		// up to it.
		foreach (GameObject obj in _bowl.Values) {
			obj.SaveCurrentLocalScale ();
			obj.SaveCurrentPosition ();
			obj.SetActive (false);
		}

		milkAnimation = _dic [0].transform.Find ("milk_ani").gameObject;
		sugarAnimation = _dic [1].transform.Find ("sugar_spine").gameObject;
		creamAnimation = _dic [2].transform.Find ("cream_spine").gameObject;
		creambowl_s = _dic [2].transform.Find ("creambowl_s").gameObject;
		eggAnimation = _dic [3].transform.Find ("egg_spine").gameObject;
		pos = GameObject.Find ("pos");
		pos2 = GameObject.Find ("pos2");
		bowl001 = GameObject.Find ("bowl001");
		bowl001.SetActive (false);

		SetSceneTouchEnable (false);
	}

	public override void startGame ()
	{
		base.startGame ();
		showStartGame ();
		// Shows the star bar and lights it up to the current shared rating.
		m_commonUI.showStar (true, 1.0f, false);
		m_commonUI.lightToStar (myUtils.rating, false, true);
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();
	}

	void showStartGame ()
	{
		StartCoroutine (IntScreen ());
	}

	/// <summary>
	/// Slides the panels in 0.3 s apart, then waits one second before enabling touch and attaching
	/// drag handlers.
	/// </summary>
	IEnumerator IntScreen ()
	{
		yield return new WaitForSeconds (1);

		foreach (GameObject obj in _dic.Values) {
			myUtils.MoveIn (obj, obj.GetSavedPositon (), false);
			if (obj.name == "milk_panel") {
				// The milk mat enters with the milk panel, since the milk pour later moves it out
				// separately.
				myUtils.MoveIn (milk_mat, milk_mat.GetSavedPositon (), false);
			}	
			yield return new WaitForSeconds (0.3f);
		}
		yield return new WaitForSeconds (1);
		SetSceneTouchEnable (true);

		GameObject yy = null;
		foreach (GameObject obj in _dic.Values) {
			yy = obj;
			// For cream and egg the draggable object is the spine child, not the panel. That is
			// why SetControlLevel and MoveControlLevel switch on "cream_spine" and "egg_spine" but
			// on "milk_panel" and "sugar_panel".
			if (obj.name == "cream_panel") {
				yy = obj.transform.Find ("cream_spine").gameObject;
			}
			if (obj.name == "egg_panel") {
				yy = obj.transform.Find ("egg_spine").gameObject;
			}
			// This saved position is where a failed drop returns in OnDividerTouchEnd.
			yy.SaveCurrentPosition ();
			NGUIEventDelegate dividerDelegate = yy.AddComponent<NGUIEventDelegate> ();
			dividerDelegate.OnTouchBegin += OnDividerTouchBegin;
			dividerDelegate.OnMoving += OnDividerMoving;
			dividerDelegate.OnTouchEnd += OnDividerTouchEnd;
		}

		StartCoroutine ("PlayTip");

	}

	/// <summary>
	/// Raises the object above the others and eases it to the finger over 0.1 s; OnDividerMoving
	/// then takes over direct placement.
	/// </summary>
	void OnDividerTouchBegin (NGUIEventDelegate sender)
	{
		Common.PlaySoundEffect ("Common:010");
		StopFingerMoveTip ();
		SetControlLevel (sender.gameObject, sender.gameObject.name, 1);
		sender.transform.DOMove (UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos), 0.1f);
		myUtils.OnclickBool = false;
	}

	void OnDividerMoving (NGUIEventDelegate sender)
	{
		// Kills the 0.1 s ease from touch begin so it cannot fight the direct position set on each
		// move.
		sender.transform.DOKill ();
		SetControlLevel (sender.gameObject, sender.gameObject.name, 1);
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);

		// A 2D raycast hit against the bowl marks the drop as successful and ends the touch right
		// away, so OnDividerTouchEnd takes the pour path.
		if (GameTool.RayCastHit2D (bowl_panel, sender.gameObject, null)) {
			haveCollision = true;
			myUtils.EndCurrentTouch ();
		}
	}

	void OnDividerTouchEnd (NGUIEventDelegate sender)
	{
		// The collider is disabled on both paths, so the object cannot be grabbed while it pours
		// or while it returns. On the return path, OnDividerEnd re-enables it.
		sender.gameObject.GetComponent<BoxCollider> ().enabled = false;
		if (haveCollision) {
			haveCollision = false;
			MoveControlLevel (sender.gameObject, sender.gameObject.name);
		} else {

			// Failed drop: a 0.5 s tween back to the saved position, matched by the 0.5 s wait in
			// OnDividerEnd.
			var s = DOTween.Sequence ();
			s.Append (sender.gameObject.transform.DOMove (sender.gameObject.GetSavedPositon (), 0.5f));
			StartCoroutine (OnDividerEnd (sender.gameObject));

		}

	}


	/// <summary>
	/// Runs after the return tween has finished, then restores the collider and normal sorting, and
	/// restarts the hint after a further 0.3 s.
	/// </summary>
	IEnumerator OnDividerEnd (GameObject obj)
	{
		yield return new WaitForSeconds (0.5f);
		obj.GetComponent<BoxCollider> ().enabled = true;
		SetControlLevel (obj, obj.name, 2);
		yield return new WaitForSeconds (0.3f);
		StartCoroutine ("PlayTip");
	}

	/// <summary>
	/// Index 1 lifts the panel's UIPanel to sort order 100 and its spine renderer to 10 while
	/// dragging. Any other index restores 0 and 6 and shows the companion sprite again. A name
	/// outside the four cases, such as "null", changes nothing.
	/// </summary>
	void SetControlLevel (GameObject obj, string objName, int index)
	{
		switch (objName) {
		case "milk_panel":
			if (index == 1) {
				obj.GetComponent<UIPanel> ().sortingOrder = 100;
				obj.GetComponent<UIPanel> ().useSortingOrder = true;
				obj.transform.Find ("milk_s").gameObject.SetActive (false);
				indexLayer++;
				milkAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 10;
			} else {
				obj.GetComponent<UIPanel> ().sortingOrder = 0;
				obj.GetComponent<UIPanel> ().useSortingOrder = false;
				obj.transform.Find ("milk_s").gameObject.SetActive (true);
				milkAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 6;
			}
			break;
		case "cream_spine":
			if (index == 1) {
				_dic [2].GetComponent<UIPanel> ().sortingOrder = 100;
				_dic [2].GetComponent<UIPanel> ().useSortingOrder = true;
				creamAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 10;
				creambowl_s.SetActive (false);
			} else {
				_dic [2].GetComponent<UIPanel> ().sortingOrder = 0;
				_dic [2].GetComponent<UIPanel> ().useSortingOrder = false;
				creamAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 6;
				creambowl_s.SetActive (true);
			}
			break;
		case "sugar_panel":
			if (index == 1) {
				_dic [1].GetComponent<UIPanel> ().sortingOrder = 100;
				_dic [1].GetComponent<UIPanel> ().useSortingOrder = true;
				_dic [1].transform.Find ("sugar_s").gameObject.SetActive (false);
				indexLayer++;
				sugarAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 10;
			} else {
				_dic [1].GetComponent<UIPanel> ().sortingOrder = 0;
				_dic [1].GetComponent<UIPanel> ().useSortingOrder = false;
				_dic [1].transform.Find ("sugar_s").gameObject.SetActive (true);
				sugarAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 6;
			}
			break;
		case "egg_spine":
			if (index == 1) {
				_dic [3].GetComponent<UIPanel> ().sortingOrder = 100;
				_dic [3].GetComponent<UIPanel> ().useSortingOrder = true;
				indexLayer++;
				eggAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 10;
			} else {
				_dic [3].GetComponent<UIPanel> ().sortingOrder = 0;
				_dic [3].GetComponent<UIPanel> ().useSortingOrder = false;
				eggAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 6;
			}
			break;
		}
	}

	/// <summary>
	/// Runs the pour sequence for the dropped ingredient. Each branch renames its panel to "null"
	/// and ends by re-enabling touch and calling DetermineComplete, so the completion count rises
	/// once per ingredient.
	/// </summary>
	void MoveControlLevel (GameObject obj, string objName)
	{
		switch (objName) {
		
		case "milk_panel":
			obj.GetComponent<BoxCollider> ().enabled = false;
			obj.name = "null";
			// The timeline is a 0.5 s move, a 3 s interval and a 0.5 s rotation, so OnComplete
			// fires at 4 s. The InsertCallback times of 0.5, 0.7 and 2 s are absolute positions
			// inside that span.
			var sa = DOTween.Sequence ();
			sa.Append (obj.transform.DOMove (pos.transform.position, 0.5f));

			sa.AppendInterval (3f);
			sa.InsertCallback (0.5f, () => {
				myUtils.MoveOut (milk_mat, new Vector3 (Screen_Right.transform.position.x + 1, milk_mat.transform.position.y, milk_mat.transform.position.z));
				milkAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniStart", false);
			});
			sa.InsertCallback (0.7f, () => {
				milkAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniPour", false);
				Common.PlaySoundEffect ("P013:005");
				foodIndexLayer ++;
				// The milk layer grows from zero to its saved scale over 2.8 s, at a depth one
				// above the previous layer.
				_bowl [0].transform.localScale = new Vector3 (0, 0, 0);
				_bowl [0].SetActive (true);

				_bowl [0].GetComponent<UISprite> ().depth = foodIndexLayer;
				_bowl [0].transform.DOScale (_bowl [0].GetSavedLocalScale (), 2.8f);
				// The pour sound is stopped at about 2 s both by this Invoke and by the callback
				// inserted at 2 s.
				Invoke ("StopSoundMailk", 2);
			});

			sa.Append (obj.transform.DORotate (new Vector3 (0, 0, 0), 0.5f));

			sa.InsertCallback (2f, () => {
				Common.StopSoundEffect ("P013:005");
				milkAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniEnd", false);
			});

			sa.OnComplete (() => {
				// sb holds only a 0.5 s delayed callback, so touch comes back once the panel has
				// begun moving out.
				var sb = DOTween.Sequence ();
				myUtils.MoveOut (obj, new Vector3 (Screen_Right.transform.position.x + 1, obj.transform.position.y, obj.transform.position.z));


				sb.InsertCallback (0.5f, () => {
					SetSceneTouchEnable (true);
					DetermineComplete ();
				});
			
			});

			break;
		// Here obj is the cream spine, while the panel renamed is _dic[2]. foodIndexLayer is not
		// incremented, so the cream layer takes the current depth.
		case "cream_spine":
			_dic [2].name = "null";
			obj.GetComponent<BoxCollider> ().enabled = false;
			var sz = DOTween.Sequence ();
			sz.Append (obj.transform.DOMove (GameObject.Find ("pos3").transform.position, 0.5f));
			sz.InsertCallback (0.5f, () => {
				_bowl [1].GetComponent<UISprite> ().depth = foodIndexLayer;
				obj.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniPour", false);
				// The cream sound starts 1.1 s after the pour begins, i.e. 1.6 s into the
				// sequence.
				Invoke ("PlaySoundCamer", 1.1f);
			});
			// At 2 s the cream layer appears with a bounce, the spine loops its idle pose and the
			// cream panel leaves to the right.
			sz.InsertCallback (2f, () => {
				_bowl [1].SetActive (true);
				_bowl [1].playBounceAction (1, false);
				obj.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniIdle2", true);
				myUtils.MoveOut (_dic [2], new Vector3 (Screen_Right.transform.position.x + 2, _bowl [2].transform.position.y, _bowl [2].transform.position.z));

				SetSceneTouchEnable (true);
				DetermineComplete ();
			});
			break;
		// The sugar timeline depends on the Spine clip length. A nested sequence waits for aniPour
		// to finish, moves the panel out, and 0.5 s later re-enables touch.
		case "sugar_panel":
			_dic [1].name = "null";
			var so = DOTween.Sequence ();
			so.Append (obj.transform.DOMove (pos.transform.position, 0.5f));
			so.InsertCallback (0.5f, () => {
				Common.PlaySoundEffect ("Common:081");
				TrackEntry trackEntry = sugarAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniPour", false);
				Invoke ("PlaySoundSugar", 0.5f);
				// For example, if aniPour lasts 2 s and starts at 0.5 s, the panel leaves at 2.5 s
				// and completion is reported at 3 s.
				float time = trackEntry.animation.duration;
				Invoke ("StopSoundSugar", 1.4f);


				var sr = DOTween.Sequence ();
				sr.PrependInterval (time);

				sr.OnComplete (() => {
					Common.PlaySoundEffect ("Common:082");
					myUtils.MoveOut (obj, new Vector3 (Screen_Right.transform.position.x + 1, obj.transform.position.y, obj.transform.position.z));

					var qqq = DOTween.Sequence ();
					qqq.InsertCallback (0.5f, () => {
						SetSceneTouchEnable (true);
						DetermineComplete ();

					});
				});
			});

			// One second in, the sugar layer grows from zero to its saved scale over 1 s.
			so.InsertCallback (1f, () => {
				_bowl [2].transform.localScale = new Vector3 (0, 0, 0);
				_bowl [2].SetActive (true);
				_bowl [2].GetComponent<UISprite> ().depth = foodIndexLayer;
				_bowl [2].transform.DOScale (_bowl [2].GetSavedLocalScale (), 1f);
			});

			break;
		// The egg spine is reparented to pos2 at once while its move tween runs. After aniEgg2 it
		// moves to posEgg, shows bowl001 for the aniEggduan clip, then hides both and reveals the
		// egg layer.
		case "egg_spine":
			_dic [3].name = "null";
			var sq = DOTween.Sequence ();
			
			sq.Append (obj.transform.DOMove (pos2.transform.position, 0.5f));
			obj.transform.parent = pos2.transform;
			sq.AppendCallback (() => {
				// Drops the egg spine back to sorting order 6 once it is in place over the bowl.
				eggAnimation.GetComponent<SkeletonAnimation> ().GetComponent<MeshRenderer> ().sortingOrder = 6;
				var eqw = DOTween.Sequence ();
				TrackEntry track = eggAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniEgg2", false);
				Common.PlaySoundEffect ("P013:006");
				float time = track.animation.duration;
				myUtils.MoveOut (_dic [3], new Vector3 (Screen_Right.transform.position.x + 1.5f, _dic [3].transform.position.y, _dic [3].transform.position.z));
				eqw.AppendInterval (time);
				eqw.Append (obj.transform.DOMove (GameObject.Find ("posEgg").transform.position, 0.5f));
				eqw.AppendCallback (() => {
					var ss = DOTween.Sequence ();
					bowl001.transform.position = GameObject.Find ("bowl_f").gameObject.transform.position;
					bowl001.SetActive (true);
					TrackEntry track01 = eggAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniEggduan", false);
					Common.PlaySoundEffect ("P013:007");
					float time01 = track.animation.duration;
					ss.AppendInterval (time01);
					ss.AppendCallback (() => {
						obj.SetActive (false);
						bowl001.SetActive (false);
						foodIndexLayer ++;
						_bowl [3].GetComponent<UISprite> ().depth = foodIndexLayer;
						_bowl [3].SetActive (true);
						eggAnimation.SetActive (false);
						SetSceneTouchEnable (true);
						DetermineComplete ();
						_dic [3].name = "null";
					});
				
				});
			});

			break;
		}
	}

	void StopSoundMailk ()
	{
		Common.StopSoundEffect ("P013:005");
	}

	void PlaySoundSugar ()
	{
		Common.PlaySoundEffect ("P013:004");
	}

	void StopSoundSugar ()
	{
		Common.StopSoundEffect ("P013:004");
	}

	void PlaySoundCamer ()
	{
		Common.PlaySoundEffect ("P012:020");
	}

	/// <summary>
	/// Called once per finished ingredient. It plays the finish effect, re-arms the hint and
	/// records a completion.
	/// </summary>
	void DetermineComplete ()
	{
		particleFinish.GetComponent<ParticleSystem> ().Play ();
		Common.PlaySoundEffect ("Common:045");
		StartCoroutine ("PlayTip");
		// For example, with three entries already added, this call adds a fourth, Count becomes 4
		// and the tool phase starts.
		var i = jsIndex.Count;
		jsIndex.Add (i++);
		if (jsIndex.Count >= 4) {
			StopFingerMoveTip ();
			StartCoroutine (MtoolpanelShow ());	
		}
	
	}

	/// <summary>
	/// Two seconds after the last ingredient, the tool panel slides back in. It becomes a tap
	/// target, and the blinking click tip starts at toolPos.
	/// </summary>
	IEnumerator MtoolpanelShow ()
	{
		yield return new WaitForSeconds (2f);
		_tool_panel.SetActive (true);
		var s7 = DOTween.Sequence (); 
		Common.PlaySoundEffect ("Common:007");
		s7.Append (_tool_panel.transform.DOMove (_tool_panel.GetSavedPositon (), 0.5f));
		NGUIEventDelegate dividerDelegate = _tool_panel.AddComponent<NGUIEventDelegate> ();
		dividerDelegate.OnTouchBegin += OnToolTouchBegin;
		dividerDelegate.OnMoving += OnToolMoving;
		dividerDelegate.OnTouchEnd += OnToolTouchEnd;
		StartCoroutine (PlayToolAnimator ());
		LoopMoveTipT (toolPos.GetSavedPositon ());

	}

	/// <summary>
	/// Half a second later, the static tool sprite is swapped for the tool spine in its stop pose,
	/// with a cover particle effect over the bowl.
	/// </summary>
	IEnumerator PlayToolAnimator ()
	{
		yield return new WaitForSeconds (0.5f);
		GameObject par = Common.InstantiateDump ("Particles/cover", GameObject.Find ("Top_Ui2"), true);
		Common.PlaySoundEffect ("Common:045");
		par.transform.position = bowl_panel.transform.position;
		toolAnimation.SetActive (true);
		toolAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniStop", false);
		_tool_panel.transform.Find ("tool").gameObject.SetActive (false);
	}

	void OnToolTouchBegin (NGUIEventDelegate sender)
	{
		StopLoopTip ();
	}

	void OnToolMoving (NGUIEventDelegate sender)
	{
		// Ending the touch on any move stops the tool from being dragged; only touch end acts.
		myUtils.EndCurrentTouch ();
	}

	/// <summary>
	/// The tap hides the bowl, loops the tool's work animation and plays the character's mix clip
	/// with particles. ToolAnimationStop ends this phase after a fixed 3 s, independent of the clip
	/// length.
	/// </summary>
	void OnToolTouchEnd (NGUIEventDelegate sender)
	{
		sender.gameObject.GetComponent<BoxCollider> ().enabled = false;
		toolAnimation.SetActive (true);
		bowl_panel.SetActive (false);
		toolAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniWork", true);
		_tool_panel.transform.Find ("tool").gameObject.SetActive (false);
		_huhu_spine.SetActive (true);
		Common.PlaySoundEffect ("P013:009");
		TrackEntry track = _huhu_spine.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniMix", false);

		float time = track.animation.duration;
		mixing_p012.GetComponent<ParticleSystem> ().Play ();
		var st = DOTween.Sequence ();
		st.AppendInterval (time);
		StartCoroutine (ToolAnimationStop ());
		st.AppendCallback (() => {
		});
	}

	/// <summary>
	/// Swaps the mixing sound for the finish sound and adds a rating star. It then restores the
	/// static tool sprite, sends the tool panel back above the top edge and starts Pancake.
	/// </summary>
	IEnumerator ToolAnimationStop ()
	{
		yield return new WaitForSeconds (3f);
		Common.StopSoundEffect ("P013:009");
		Common.PlaySoundEffect ("P013:010");
		showCommonUIRating (-1);
		GameObject magic002 = Common.InstantiateDump ("Particles/magic002", GameObject.Find ("Top_Ui2"), true);
		magic002.transform.position = bowl_panel.transform.position;
		toolAnimation.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniStop", false);
		_huhu_spine.GetComponent<SkeletonAnimation> ().StopAllCoroutines ();
		_huhu_spine.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniIdle", false);
		_tool_panel.transform.Find ("tool").gameObject.SetActive (true);
		bowl_panel.SetActive (false);
		toolAnimation.SetActive (false);
		mixing_p012.GetComponent<ParticleSystem> ().Stop ();
		GameObject par = Common.InstantiateDump ("Particles/cover", GameObject.Find ("Top_Ui2"), true);
		par.transform.position = bowl_panel.transform.position;
		myUtils.MoveOut (_tool_panel, new Vector3 (_tool_panel.transform.position.x, Screen_Top.transform.position.y + 1, _tool_panel.transform.position.z));
		StartCoroutine ("Pancake");
	}

	/// <summary>
	/// Creates the click tip once and reuses it after that. LoopTipT is started by name so
	/// StopCoroutine("LoopTipT") can end it.
	/// </summary>
	void LoopMoveTipT (Vector3 postion)
	{
		if (toolButterTip == null) {
			toolButterTip = Common.InstantiateDump ("prefab/Tip/clickTip", Top_Ui, true);
		}
		toolButterTip.transform.position = postion;
		toolButterTip.SetActive (false);
		StartCoroutine ("LoopTipT");
		
	}

	/// <summary>
	/// Starting from hidden, each cycle toggles visibility every 0.8 s: on at 0.8, off at 1.6, on
	/// at 2.4, off at 3.2. Then it restarts. With tipIndex at 2 the sound plays and the counter
	/// drops to 1; the next cycle raises it to 2 silently, so the sound plays every other cycle.
	/// </summary>
	IEnumerator LoopTipT ()
	{
		StopFingerMoveTip ();
		// If no tip object exists, nothing is scheduled and the chain ends here.
		if (toolButterTip == null) {
			StopCoroutine ("LoopTipT");
		} else {
			
			yield return new WaitForSeconds (0.8f);
			if (toolButterTip != null) {
				if (tipIndex >= 2 && !stopSound) {
					Common.PlaySoundEffect ("Common:023");
					tipIndex = 0;
				}
				tipIndex ++;
				toolButterTip.SetActive (!toolButterTip.activeSelf);
			}
			yield return new WaitForSeconds (0.8f);
			if (toolButterTip != null) {
				toolButterTip.SetActive (!toolButterTip.activeSelf);
			}
			yield return new WaitForSeconds (0.8f);
			if (toolButterTip != null) {
				toolButterTip.SetActive (!toolButterTip.activeSelf);
			}
			yield return new WaitForSeconds (0.8f);
			if (toolButterTip != null) {
				toolButterTip.SetActive (!toolButterTip.activeSelf);
			}
			// Restarting by name, rather than looping, keeps the chain stoppable with the same
			// string name.
			StartCoroutine ("LoopTipT");
		}






	}

	/// <summary>
	/// Requires LoopMoveTipT to have created toolButterTip first, since it is hidden without a null
	/// check.
	/// </summary>
	void StopLoopTip ()
	{
		StopCoroutine ("LoopTipT");
		toolButterTip.SetActive (false);
	}

	/// <summary>
	/// Brings the machine and pot back to their saved positions. After 1.5 s it makes the character
	/// draggable from where it now stands and hints a drag toward the pot.
	/// </summary>
	IEnumerator Pancake ()
	{
		yield return new WaitForSeconds (2f);
		_machine.transform.DOMove (_machine.GetSavedPositon (), 0.5f);
		Common.PlaySoundEffect ("Common:006");

		_pot.transform.DOMove (_pot.GetSavedPositon (), 0.5f);
		yield return new WaitForSeconds (1.5f);

		_huhu_spine.SaveCurrentPosition ();
		NGUIEventDelegate dividerDelegate = _huhu_spine.AddComponent<NGUIEventDelegate> ();
		dividerDelegate.OnTouchBegin += OnHuhuTouchBegin;
		dividerDelegate.OnMoving += OnHuhuMoving;
		dividerDelegate.OnTouchEnd += OnHuhuTouchEnd;	
		PlayFingerMoveTip (_huhu_spine.transform.position, _pot.transform.position);
	}

	void OnHuhuTouchBegin (NGUIEventDelegate sender)
	{
		if (fingerMoveTipGo != null) {
			fingerMoveTipGo.SetActive (false);
		}
		Common.PlaySoundEffect ("Common:010");
		// Clears any leftover click result so that only contact during this drag counts as
		// reaching the pot.
		myUtils.OnclickBool = false;
		haveCollision = false;
		StopFingerMoveTip ();
		sender.transform.DOMove (UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos), 0.1f);
	}

	/// <summary>
	/// Unlike the ingredient raycast, contact with the pot is detected through myUtils: the pot is
	/// registered as the target, and OnclickBool is polled on each move.
	/// </summary>
	void OnHuhuMoving (NGUIEventDelegate sender)
	{
		sender.transform.DOKill ();
		myUtils.m_OnclickObj = _pot.gameObject;
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
		if (myUtils.OnclickBool) {
			haveCollision = true;
			myUtils.OnclickBool = false;
			myUtils.EndCurrentTouch ();
		}
	}

	/// <summary>
	/// On success, the character moves to potPos and pours while the filling grows over 2 s. After
	/// the clip it leaves to the left. One second later the machine and pot slide to the centre and
	/// the off button becomes clickable; at 2 and 3 s the click tip starts at offPosTip.
	/// </summary>
	void OnHuhuTouchEnd (NGUIEventDelegate sender)
	{
		
		if (fingerMoveTipGo != null) {
			fingerMoveTipGo.SetActive (false);
		}
		if (haveCollision) {
			sender.gameObject.GetComponent<BoxCollider> ().enabled = false;

			var s = DOTween.Sequence ();
			GameObject yes = GameObject.Find ("potPos");
			s.Append (sender.gameObject.transform.DOMove (yes.transform.position, 0.5f));
			s.InsertCallback (0.5f, () => {
				TrackEntry track04 = sender.gameObject.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniPour", false);
				var w = DOTween.Sequence ();
				StartCoroutine (OnToolTouchEndSound ());
				float time04 = track04.animation.duration;
				w.AppendInterval (time04);
				// The pour sound starts 0.5 s in and PlaySoundFlour stops it at 3.6 s, so it plays
				// for about 3.1 s.
				StartCoroutine (PlaySoundFlour (4));
				w.AppendCallback (() => {
					GameObject finish06 = Common.InstantiateDump ("Particles/finish06", GameObject.Find ("Top_Ui2"), true);
					Common.PlaySoundEffect ("Common:045");
					finish06.transform.position = _machine.transform.position;
					myUtils.MoveOut (sender.gameObject, new Vector3 (Screen_Left.transform.position.x - .5f, sender.gameObject.transform.position.y, sender.gameObject.transform.position.z));
				});

				w.InsertCallback (time04 + 1, () => {
					_machine.transform.DOMove (new Vector3 (Screen_Center.transform.position.x, _machine.transform.position.y, _machine.transform.position.z), 0.5f);
					_pot.transform.DOMove (new Vector3 (Screen_Center.transform.position.x, _pot.transform.position.y, _pot.transform.position.z), 0.5f);
					off.AddComponent<NGUIEventDelegate> ().OnSingleClick += OnItemClick;
				});
				w.InsertCallback (time04 + 2, () => {
					offPartic = Common.InstantiateDump ("Particles/caidai/tip02", GameObject.Find ("Top_Ui2"), true);
					myUtils.PlayStopParticles (offPartic, off.transform.position, true);
					tipIndex = 2;
					LoopMoveTipT (offPosTip.transform.position);
				});
				w.InsertCallback (time04 + 3, () => {
					tipIndex = 2;
					LoopMoveTipT (offPosTip.transform.position);
				});
			
			
			});
			s.InsertCallback (1, () => {
				huhu005.transform.DOScale (huhu005.GetSavedLocalScale (), 2);  	
			});

		} else {	
			// On a miss, the character returns over 0.3 s. The collider is re-enabled at the end
			// of that tween, and the finger hint is shown and restarted.
			var c = DOTween.Sequence ();
			c.Append (sender.gameObject.transform.DOMove (sender.gameObject.GetSavedPositon (), 0.3f));
			c.InsertCallback (0.3f, () => {
				sender.gameObject.GetComponent<BoxCollider> ().enabled = true;
			});
			c.OnComplete (() => {
				if (fingerMoveTipGo != null) {
					fingerMoveTipGo.SetActive (true);
				}
				PlayFingerMoveTip (_huhu_spine.transform.position, _pot.transform.position);
			});
		}
	}

	IEnumerator OnToolTouchEndSound ()
	{
		yield return new WaitForSeconds (0.5f);
		Common.PlaySoundEffect ("P013:011");
	}

	/// <summary>
	/// Waits 0.4 s less than the given time, e.g. 3.6 s for an argument of 4.
	/// </summary>
	IEnumerator PlaySoundFlour (float time)
	{
		yield return new WaitForSeconds (time - 0.4f);
		Common.StopSoundEffect ("P013:011");
	}

	/// <summary>
	/// The off button's tap ends the page: tips are stopped for good, the button is hidden, smoke
	/// starts and the ending coroutine runs.
	/// </summary>
	void OnItemClick (NGUIEventDelegate sender)
	{
		
		stopSound = true;
		sender.gameObject.GetComponent<BoxCollider> ().enabled = false;
		StopLoopTip ();
		StopCoroutine (LoopTipT ());
		whitehuhu02.SetActive (true);
		tipIndex = 0;
		// Setting alpha to zero keeps the tip invisible even if the object is activated again
		// later.
		toolButterTip.GetComponent<UISprite> ().alpha = 0;
		sender.gameObject.SetActive (false);
		Common.PlaySoundEffect ("P013:012");
		smoke02.GetComponent<ParticleSystem> ().Play ();
		StartCoroutine (GameOverLoadingScene (smoke02));
	}

	/// <summary>
	/// Plays the heating clip for 4 s, then switches to idle, stops the smoke and plays the finish
	/// effect. After 1.5 s more it moves to page P013_3.
	/// </summary>
	IEnumerator GameOverLoadingScene (GameObject obj)
	{
		yield return new WaitForSeconds (0.1f);
		whitehuhu02.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniHeat", false);
		Common.PlaySoundEffect ("P013:013");
		yield return new WaitForSeconds (4f);
		whitehuhu02.GetComponent<SkeletonAnimation> ().state.SetAnimation (0, "aniIdle2", false);
		obj.GetComponent<ParticleSystem> ().Stop ();
		Common.PlaySoundEffect ("P013:014");
		Common.StopSoundEffect ("P013:013");
		GameObject finish05 = Common.InstantiateDump ("Particles/finish05", GameObject.Find ("Top_Ui2"), true);
		myUtils.PlayStopParticles (finish05, _machine.transform.position, true);
		yield return new WaitForSeconds (1.5f);
		gotoScene (PageNumber.P013_3);
	}

	/// <summary>
	/// After 3 s, hints a drag from the first panel in _dic's enumeration that has not been poured
	/// to the bowl. When every panel is renamed "null", no hint is shown.
	/// </summary>
	IEnumerator PlayTip ()
	{
		yield return new WaitForSeconds (3);
		foreach (GameObject obj in _dic.Values) {
			if (obj.name != "null") {
				PlayFingerMoveTip (obj.transform.position, bowl_panel.transform.position);
				break;
			}
		}
	}

	/// <summary>
	/// One finger tip object is created on demand and reused. Each call stops the current tip and
	/// replays it with a 3 s start delay, two moves per round and a 3 s restart, repeating until
	/// stopped.
	/// </summary>
	void PlayFingerMoveTip (Vector3 startPos, Vector3 endPos)
	{
		StopFingerMoveTip ();
		if (fingerMoveTipGo == null) {
			fingerMoveTipGo = Common.InstantiateDump ("prefab/Tip/FingerMoveTip", Top_Ui, true);
		}
		FingerMoveTip fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
		fingerMoveTip.startDelay = 3f;
		fingerMoveTip.tipCount = 2;
		fingerMoveTip.restartDelay = 3;
		fingerMoveTip.repeatForver = true;
		fingerMoveTip.startPos = startPos;
		fingerMoveTip.endPos = endPos;
		fingerMoveTip.duration = myUtils.tipTime;
		fingerMoveTip.PlayFingerTip ();
	}

	/// <summary>
	/// A pending PlayTip is also cancelled here, but only once the tip object exists.
	/// </summary>
	void StopFingerMoveTip ()
	{
		if (fingerMoveTipGo != null) {
			FingerMoveTip fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
			fingerMoveTip.StopFingerTip ();
			StopCoroutine ("PlayTip");
		}
	}

	/// <summary>
	/// Raises the shared rating, and lights stars up to it unless three are already lit.
	/// </summary>
	void showCommonUIRating (int ratingIndex)
	{
		myUtils.rating++;
		if (m_commonUI.getLightStarCnt () != 3)
			m_commonUI.lightToStar (myUtils.rating, true, true);
		
	}

	/// <summary>
	/// The top UI and finger tip are hidden before a snapshot and shown again when it closes.
	/// </summary>
	protected override void OnNotifySnapshotBefore ()
	{
		base.OnNotifySnapshotBefore ();
		Top_Ui.SetActive (false);
		if (fingerMoveTipGo != null) {
			fingerMoveTipGo.SetActive (false);
		}


	}

	protected override void OnNotifySnapshotClose ()
	{
		base.OnNotifySnapshotClose ();
		Top_Ui.SetActive (true);
		if (fingerMoveTipGo != null) {
			fingerMoveTipGo.SetActive (true);
		}

	}

	protected override void OnFinishLoading ()
	{
		base.OnFinishLoading ();
	}

	protected override void SuperDestroy ()
	{
		base.SuperDestroy ();
	}

	/// <summary>
	/// Returns the page number this stage reports as its start page.
	/// </summary>
	protected override PageNumber getStartGameNumber ()
	{
		return PageNumber.P013;
	}

	/// <summary>
	/// Returns this stage's own page number.
	/// </summary>
	protected override PageNumber GetPageNum ()
	{
		return PageNumber.P013_2;
	}
}
