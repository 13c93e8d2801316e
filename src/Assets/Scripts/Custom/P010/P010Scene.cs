/*
 * Runs a drag-and-pour step: a glass slides in, then milk, a sesu item and three ice-cream balls
 * slide in. Each of these can be dragged onto the glass once, where a pour animation fills or
 * reveals the matching part inside it. SuperAwake finds and hides the scene objects and wires the
 * touch handlers, and startGame starts the move-in chain, whose last callback enables dragging.
 * Two lists are shared state: an item leaves _fingerTipList when dropped on the glass and leaves
 * _draggingMaterial when its pour or return finishes. Once both lists are empty a machine moves
 * in, and clicking its switch plays the work animation and loads the next page.
 */
using WelneVan;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;
using Extensions;

public class P010Scene : PBase {

	GameObject _milkSpine;
	GameObject _glassPanel;
	GameObject _sesuSpine;
	GameObject _icecreamPanel;
	GameObject _machinePanel;
	SkeletonAnimation _machineAnim;
	GameObject _glassBowl;
	ParticleSystem _fingterTipParticle;

	bool _isToolMovedIn = false;
	bool _isToolOn = false;

	/// <summary>
	/// Counts balls that reached ball_pos; it picks which glass ball (ball001 to ball003) is shown
	/// next, and reaching 3 sends the ball panel out.
	/// </summary>
	int _movedBallCount = 0;
	/// <summary>
	/// Set once any ball has landed; ShowThingInBowl reads it to choose the sesu sprite depth.
	/// </summary>
	bool _hasAddedBall = false;

	float _maxMilkPercent = 0.4f;
	float _baseMilkPercent = 0.4f;

    /// <summary>
    /// Items still waiting to be dragged: milk, sesu and the three balls added in InitState; an
    /// item is removed when it is dropped on the glass.
    /// </summary>
    List<GameObject> _fingerTipList = new List<GameObject>();
	/// <summary>
	/// Items picked up whose drag or pour has not finished; while it is non-empty no move tip is
	/// shown and the machine cannot move in.
	/// </summary>
	List<GameObject> _draggingMaterial = new List<GameObject>();

    public int MaterialDeepth = 10;

	protected override PageNumber GetPageNum() {
		return PageNumber.P010;
	}

    protected override PageNumber getStartGameNumber() {
        return PageNumber.P010;
    }

	/// <summary>
	/// Starts the move-in chain; dragging stays off until MoveInMaterials finishes.
	/// </summary>
	public override void startGame() {
		base.startGame();
		MoveInGlassBowl();
		m_commonUI.showStar (true, 1);
	}

    /// <summary>
    /// Hides the finger-tip panel for the snapshot, and OnNotifySnapshotClose shows it again
    /// afterwards.
    /// </summary>
    protected override void OnNotifySnapshotBefore() {
        base.OnNotifySnapshotBefore();
        Interaction.HideFingerTipPanel();
    }

    protected override void OnNotifySnapshotClose() {
        base.OnNotifySnapshotClose();
        Interaction.ShowFingerTipPanel();
    }

    #region 初始化

    /// <summary>
    /// Order matters: RegisterEvent iterates _fingerTipList, which InitState fills, and both use
    /// objects that FindObject looked up.
    /// </summary>
    protected override void SuperAwake() {
        base.SuperAwake();
        FindObject();
        InitState();
        RegisterEvent();

        
    }

	void FindObject() {
		// Most lookups search by name under UI Root; the glass and the mix animation are searched
		// inside their own panels.
		_milkSpine = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "milk_spine");
		_glassPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "glass_panel");
		_sesuSpine = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "sesu_spine");
		_icecreamPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "icecream_panel");
		_machinePanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "machine_panel");
		_fingterTipParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "tip02").GetComponent<ParticleSystem>();
		_glassBowl = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, "glass");
		_machineAnim = WJUtils.FindGameObjectByNameInAllChildren(_machinePanel, "mixspine").GetComponent<SkeletonAnimation>();
	}

	void InitState() {
		_milkSpine.SetActive(false);
		_glassPanel.SetActive(false);
		_sesuSpine.SetActive(false);
		_icecreamPanel.SetActive(false);
		_fingerTipList.Add(_milkSpine);
		_fingerTipList.Add(_sesuSpine);
		// Adds ball001 to ball003 from the ice-cream panel as draggable items.
		for (int i = 1; i <= 3; i++) {
			GameObject _ball = WJUtils.FindGameObjectByNameInAllChildren(_icecreamPanel, "ball00" + i);
			_fingerTipList.Add(_ball);
		}
		// The glass panel has its own children with these names; they stay hidden until the
		// matching material is poured.
		string[] ballNames = new string[]{"sesu", "ball001", "ball002", "ball003"};
		Utility.HideGameobjects(_glassPanel, ballNames);
		_machineAnim.Hide();
	}

    /// <summary>
    /// 移入盛装容器
    /// </summary>
	void MoveInGlassBowl() {
		DataManagerShortcuts.SaveCurrentPosition(_glassPanel);
		// The shadow is hidden while the glass slides in and restored in the MoveIn callback,
		// which also starts the materials.
		DealShadow(_glassPanel, false);

		Interaction.SetPnlOutScreen(_glassPanel, Direction.Left);
		Interaction.MoveIn(_glassPanel, ()=> {
			MoveInMaterials();
			DealShadow(_glassPanel, true);
		}, 1.5f, Ease.OutBack, true, true);
	}

	/// <summary>
	/// 当容器放稳之后，再移动三个材料
	/// </summary>
	void MoveInMaterials() {
		// Materials arrive after 0.5, 1 and 1.5 seconds. Only the slowest callback (sesu) enables
		// the colliders and the move tip, so dragging begins once all three have landed.
		DataManagerShortcuts.SaveCurrentPosition(_icecreamPanel);
		DataManagerShortcuts.SaveCurrentPosition(_milkSpine);
		DataManagerShortcuts.SaveCurrentPosition(_sesuSpine);


		Interaction.SetPnlOutScreen(_icecreamPanel, Direction.Right);
		Interaction.SetObjectOutScreen(_milkSpine,  Direction.Right, false);
		Interaction.SetObjectOutScreen(_sesuSpine, Direction.Right, false);

		DealShadow(_icecreamPanel, false);
		DealShadow(_milkSpine, false);
		DealShadow(_sesuSpine, false);

		Interaction.MoveIn(_icecreamPanel, null, 0.5f, Ease.OutBack, true, false).OnComplete(()=> {
			DealShadow(_icecreamPanel, true);
		});
		Interaction.MoveIn(_milkSpine, null, 1f, Ease.OutBack, true, false).OnComplete(()=> {
			DealShadow(_milkSpine, true);
		});
		Interaction.MoveIn(_sesuSpine, ()=> {
			ShowFingerMoveTip();
			DealShadow(_sesuSpine, true);
			foreach(GameObject go in _fingerTipList) {
				go.ActiveBoxCollider(true);
			}
		}, 1.5f, Ease.OutBack, true, false);
	}
    /// <summary>
    /// 注册事件
    /// </summary>
	void RegisterEvent() {

		// Each of the five items gets touch handlers and a GlassTrigger. Each starts with its
		// collider off until MoveInMaterials turns it on.
		foreach(GameObject go in _fingerTipList) {
			NGUIEventDelegate _ui = go.AddComponent<NGUIEventDelegate>();
			_ui.OnTouchBegin += OnThingTouchBegin;
			_ui.OnMoving += OnThingTouchMove;
			_ui.OnTouchEnd += OnThingTouchEnd;
			go.ActiveBoxCollider(false);
			go.AddComponent<GlassTrigger>();
		}
	}

	void PlayPourAnim(GameObject go) {
		// The glass target is chosen by whether the name contains ball, milk or sesu. The item
		// tweens there with a time from GetTimeOfTwoPos, then runs its own branch.
		string posName = string.Empty;
		if(go.name.Contains("ball")) {
			posName = "ball_pos";
		} else if(go.name.Contains("milk")) {
			posName = "milk_pos";
		} else if(go.name.Contains("sesu")) {
			posName = "sesu_pos";
		}
		
		Vector3 targetPos = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, posName).transform.position;
	    go.transform.DOMove(targetPos,Interaction.GetTimeOfTwoPos(targetPos,go.transform.position,1f)).OnComplete(()=> {
			if(posName == "ball_pos") {
				// Balls fill the glass slots in arrival order, not by which ball was dragged, so
				// the second ball to land reveals ball002. The count is copied so the later
				// callback still sees this ball's number if another ball lands meanwhile.
				_movedBallCount++;
				int currentBallCount = _movedBallCount;
				// Renamed before reparenting into the glass panel, so the search for ball00N below
				// cannot match the dragged ball itself.
				go.name = "ball clone";
				go.transform.parent = _glassPanel.transform;
				
				go.SetDepth(14);
				NGUITools.MarkParentAsChanged(go);

				GameObject _iceCream = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, "ball00" + _movedBallCount);

				// The sound is delayed to 60 percent of the drop tween's time, computed the same
				// way as that tween.
				SoundUtil.DelayPlaySound("P010:003", 0.6f * Interaction.GetTimeOfTwoPos(_iceCream.transform.position, go.transform.position, 1f));

				Tweener tw = go.transform.DOMove(_iceCream.transform.position,Interaction.GetTimeOfTwoPos(_iceCream.transform.position,go.transform.position,1f));
					// On landing, the glass's own ball sprite is shown and the dragged ball is
					// destroyed; the third landing also sends the ball panel out.
					tw.SetEase(Ease.InQuad).OnComplete(()=> {
						if(currentBallCount == 3) {
							MoveOutBallPnl();
						}
						_draggingMaterial.Remove(go);
						PlayPourEndParticle();
						_iceCream.SetActive(true);
						_hasAddedBall = true;
						Destroy(go);
						ShowFingerMoveTip();
					});
			} else if(posName == "milk_pos") {
				// Milk and sesu return to their saved parent and sorting order before the Spine
				// pour clip plays.
				go.RestoreSavedParent(false);
				go.RestoreSavedLayerAndOrder();
				SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
				TrackEntry track = anim.Play("aniPour", false);


				SoundUtil.DelayPlaySound("P010:005", 0.35f);

				// The fill starts at 30 percent of the pour and runs for the remaining 70 percent,
				// so it ends with the clip. For a 2 s pour the fill starts at 0.6 s and lasts 1.4
				// s, and the pour sound is cut at 1.45 s.
				Interaction.DelayExec(track.animation.duration * 0.3f, ()=> {
					ShowThingInBowl(go, track.animation.duration * 0.7f);
				});
				Interaction.DelayExec(track.animation.duration - 0.55f, ()=> {
					Common.StopSoundEffect("P010:005");
				});

				// Completion runs in two stages: finishing aniPour plays aniIdle and the particle,
				// and finishing aniIdle moves the item out to the right and destroys it.
				anim.state.Complete += (TrackEntry entry) => {
					if(entry.animation.name == "aniPour") {
						anim.Play("aniIdle", false);
						PlayPourEndParticle();
					} else if(entry.animation.name == "aniIdle") {
						Interaction.MoveOut(go, Direction.Right, ()=> {
							_draggingMaterial.Remove(go);
							Destroy(go);
							ShowFingerMoveTip();
						});
					}
				};
			} else {
				go.RestoreSavedParent(false);
				go.RestoreSavedLayerAndOrder();
				SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
				TrackEntry track = anim.Play("aniPour", false);
				// Here the reveal spans the whole pour clip, and the item leaves right after
				// aniPour with no idle stage.
				ShowThingInBowl(go, track.animation.duration);
				Interaction.DelayExec(0.25f, ()=> {
					Common.PlaySoundEffect("P010:004");
				});
				anim.state.Complete += (TrackEntry entry) => {
					if(entry.animation.name == "aniPour") {
						PlayPourEndParticle();
						Interaction.MoveOut(go, Direction.Right, ()=> {
							_draggingMaterial.Remove(go);
							Destroy(go);
							ShowFingerMoveTip();
						});
					}
				};
			}
		});
	}

	void PlayPourEndParticle() {
		// The particle position is looked up from particle_pos under UI Root on each call.
		Vector3 particlePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "particle_pos").transform.position;
		SoundUtil.PlaySmallStepComplete();
		Interaction.PlayParticle("click003", null, particlePos);
	}

	/// <summary>
	/// Adds maxPercent / (duration * 60) each frame, so the sprite reaches maxPercent after about
	/// duration * 60 frames; for example, duration 2 and maxPercent 1 add 1/120 per frame for about
	/// 120 frames.
	/// </summary>
	IEnumerator IncreaseMilk(FillData data) {
		UISprite sp = data.sp;

		float des = data.duration * 60;
		while(true) {
			sp.fillAmount += data.maxPercent / des;
			yield return new WaitForEndOfFrame();
			if(sp.fillAmount >= data.maxPercent) {
				StopCoroutine("IncreaseMilk");
				break;
			}
		}
	}

	void ShowThingInBowl(GameObject go, float duration) {
		// Milk fills the milk01 sprite from 0 to full over duration. Anything else reveals the
		// glass's sesu sprite through ShowThing, with the duration split 90/10 between its two
		// timing arguments.
		if(go.name.Contains("milk")) {
			GameObject basePos = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, "milk01");
			UISprite sp = basePos.GetComponent<UISprite>();
			sp.fillAmount = 0;
            FillData data;
            data.duration = duration;
            data.sp = sp;
            data.maxPercent = 1f;
            StartCoroutine("IncreaseMilk", data);
		} else {

			GameObject _sesu = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, "sesu");
			// Depth 15 instead of 10 is used when sesu is poured after at least one ball, so its
			// draw order depends on the pour order.
			int depth = 10;
			if(_hasAddedBall) {
				depth = 15;
			}
			_sesu.GetComponent<UISprite>().depth = depth;
			Interaction.ShowThing(_sesu, duration * 0.9f, duration * 0.1f);
		}
	}

    /// <summary>
    /// 移出冰淇淋球列表
    /// </summary>
	void MoveOutBallPnl() {
		// The ball panel leaves to the right and then re-shows the move tip; its shadow is hidden
		// half a second in.
		Interaction.MovePanelOut(_icecreamPanel, Direction.Right, ShowFingerMoveTip);
		Interaction.DelayExec(0.5f, () => {
			DealShadow(_icecreamPanel, false);
		});
	}

	void OnThingTouchBegin(NGUIEventDelegate sender) {
		// Spine items save their sorting order and jump to 999 so they draw above the rest while
		// dragged.
		SkeletonAnimation anim = sender.gameObject.GetComponent<SkeletonAnimation>();
		if(anim != null) {
			sender.gameObject.SaveCurrentLayerAndOrder();
			sender.GetComponent<MeshRenderer>().sortingOrder = 999;
		}
		SoundUtil.PlayFingerAttatch();
		DealShadow(sender.gameObject, false);
        // The position and parent are stored so OnThingTouchEnd can send the item back if it
        // misses the glass.
        DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);
        TipUtil.StopFingerMoveTip();
        // Marked as in flight until its pour or return finishes; this blocks the move tip and the
        // machine move-in.
        _draggingMaterial.Add(sender.gameObject);
		sender.transform.parent = Interaction.GetOrCreateObjectDragPnl().transform;
		NGUITools.MarkParentAsChanged(sender.gameObject);	
		// Other scene touches are off during the drag and come back on at the drop.
		SetSceneTouchEnable(false);
		// Kills any running tween, then glides the item to the finger over 0.1 s.
		sender.DOKill();
		sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
	}

	void OnThingTouchMove(NGUIEventDelegate sender) {
		// Kills the 0.1 s glide from touch begin so it does not fight the direct position set.
		sender.transform.DOKill();
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
	}

	void OnThingTouchEnd(NGUIEventDelegate sender) {
        // A drop counts only if the touch point lies inside the glass bowl's bounds; the item then
        // leaves the draggable list for good and loses its collider.
        if (Utility.CheckTouchPointInBound(_glassBowl))
        {
			SetSceneTouchEnable(true);
			PlayPourAnim(sender.gameObject);
			sender.gameObject.ActiveBoxCollider(false);
			_fingerTipList.Remove(sender.gameObject);
		} else {
			// A miss tweens the item back to its saved spot over 0.2 s, then restores its sorting
			// order, shadow, parent and collider before re-enabling touch.
			sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject),0.2f).OnComplete(()=> {
				SkeletonAnimation anim = sender.gameObject.GetComponent<SkeletonAnimation>();
				if(anim != null) {
					sender.GetComponent<MeshRenderer>().sortingOrder = sender.gameObject.GetSavedOrderInLayer();
				}
				DealShadow(sender.gameObject, true);
                sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
				sender.gameObject.GetComponent<BoxCollider>().enabled = true;
				NGUITools.MarkParentAsChanged(sender.gameObject);
				_draggingMaterial.Remove(sender.gameObject);
				ShowFingerMoveTip();
				SetSceneTouchEnable(true);
				sender.gameObject.GetComponent<BoxCollider>().enabled = true;
			});
		}
	}

	void ShowFingerMoveTip() {
		TipUtil.StopFingerMoveTip();
		// When nothing is left to drag or in flight, the machine move-in is scheduled 1.5 s later.
		// The flag is set before the delay, so repeated calls cannot schedule it twice.
		if(_fingerTipList.Count == 0 && _draggingMaterial.Count == 0 && !_isToolMovedIn) {
            _isToolMovedIn = true;
            Interaction.DelayExec(1.5f, MoveInTool);
		} else {
			// Otherwise, unless an item is in flight, a random remaining item's TipPos child (or
			// the item itself) is animated toward the glass.
			if(_draggingMaterial.Count > 0) {
				return;
			}
			if(_fingerTipList.Count != 0) {
				int index = Random.Range(0, _fingerTipList.Count);
				GameObject _tipPosObj = WJUtils.FindGameObjectByNameInAllChildren(_fingerTipList[index], "TipPos");
				Vector3 _tipPos = _fingerTipList[index].transform.position;
				if(_tipPosObj) {
					_tipPos = _tipPosObj.transform.position;
				}
				TipUtil.PlayFingerMoveTip(_tipPos, _glassPanel.transform.position, 1.5f);
			}
		}
	}

	void MoveInTool() {
		// Slides the glass aside. Then machine_g moves to cap_pos and on to cap_pos2 in sequence
		// while the machine base moves to base_pos, and after one more second the switch gets its
		// click tip, handler and particle.
		Interaction.DealPanelChildShadow(_glassPanel, false);
		GameObject movedToPos = Utility.WJFind("GlassMoveToPos");
        Interaction.DelayExec(0.55f, () => {
			Common.PlaySoundEffect("Common:022");
		});
		_glassPanel.transform.DOMove(movedToPos.transform.position, 0.5f).OnComplete(()=> {
			GameObject _machine_g = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "machine_g");
			GameObject _machine = WJUtils.FindGameObjectByNameInAllChildren(_machinePanel, "machine");
			_machine_g.SetActive(true);
			_machine.SetActive(true);

			Vector3 glass_pos = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, "cap_pos").transform.position;
			Vector3 base_pos = WJUtils.FindGameObjectByNameInAllChildren(_glassPanel, "base_pos").transform.position;

			Sequence mySequence = DOTween.Sequence();
			mySequence.Append(_machine_g.transform.DOMove(glass_pos, 0.5f));
			mySequence.Append(_machine_g.transform.DOMove(Utility.WJFind("cap_pos2").transform.position, 0.3f));


			Interaction.DelayExec(0.5f, ()=> {
				SoundUtil.PlayCloseCapSound();
			});
			_machine.transform.DOMove(base_pos, 0.5f);
			Interaction.PlayParticle("cover", 0.4f);
			SoundUtil.RepeatPlaySound("P010:001", 13.5f, 0);
			Interaction.DelayExec(1f, ()=> {
				PlayFingerClickTip();
                RegisterToolClickEvent();
				_fingterTipParticle.Play();
			});
		});
	}

	void RegisterToolClickEvent() {
		// The switch's click handler is added only here, after the machine is in place.
		GameObject _switch = WJUtils.FindGameObjectByNameInAllChildren(_machinePanel, "on");
		NGUIEventDelegate _ui = _switch.AddComponent<NGUIEventDelegate>();
		_ui.OnSingleClick += (NGUIEventDelegate sender) => {
			OnClickToolSwitch(sender);
		};
	}

	void OnClickToolSwitch(NGUIEventDelegate sender) {
		// Disables the switch so the sequence runs once, then swaps the static machine and glass
		// for the animated machine. It plays aniWork and, after that clip's length, aniStop, then
		// loads P010_2 1.5 s later.
		SoundUtil.StopRepeatPlay("P010:001", true);
		SoundUtil.PlaySound("P010:007");
		SoundUtil.DelayPlaySound("P010:008", 0.1f);
		Interaction.SetEnable(sender.gameObject, false);
		sender.gameObject.ActiveBoxCollider(false);
		_fingterTipParticle.Stop();
		TipUtil.StopFingerClickTip();
		_isToolOn = !_isToolOn;
        m_commonUI.lightToStar(1, true, true);
        Interaction.PlayParticle("cover");
		_machineAnim.gameObject.Parent(_machinePanel);
		NGUITools.MarkParentAsChanged(_machineAnim.gameObject);
		_machineAnim.Show();
		_machinePanel.transform.Find("machine").Hide();
		_glassPanel.Hide();
		Interaction.Hide("machine_cap_panel");

		TrackEntry track = _machineAnim.Play("aniWork");

		Interaction.DelayExec(track.animation.duration, ()=> {
			SoundUtil.StopSoundPlay("P010:008");
			_machineAnim.Play("aniStop", false);
			Interaction.PlayParticle("finish06");
			SoundUtil.PlayBigStepComplete(0.1f);
			Interaction.DelayExec(1.5f, ()=> {
                gotoScene(PageNumber.P010_2);
			});
		});
	}

	void PlayFingerClickTip() {
		Vector3 _tipPos = WJUtils.FindGameObjectByNameInAllChildren(_machinePanel, "fingerTip_pos").transform.position;
		TipUtil.PlayFingerClickTip(_tipPos);
	}

	void TurnOnTool(bool turnOn) {
		
		// Shows or hides the machine's on object.
		GameObject _on = WJUtils.FindGameObjectByNameInAllChildren(_machinePanel, "on");
        _on.SetActive(turnOn);
	}

    /// <summary>
    /// 跳转下一个场景
    /// </summary>
	void GoToNextScene() {
		// Loads the scene for P010_2 by name through the loading scene after 1.5 s.
		Interaction.DelayExec(1.5f, ()=> {
            LoadingScene.GotoScene(Singleton<GameManager>.Instance.GetSceneName(PageNumber.P010_2), "loading");
		});
	}

	void DealShadow(GameObject go, bool enable) {
		// Uses the text before the first underscore as a key (glass_panel gives glass) and toggles
		// direct children whose names contain both the key and _s; a name without an underscore is
		// used whole.
		string spStr = go.name.Split('_')[0];
		foreach(Transform _tran in go.transform) {
			if(_tran.name.Contains(spStr) && _tran.name.Contains("_s")) {
				_tran.gameObject.SetActive(enable);
			}
		}
	}
    #endregion

    /// <summary>
    /// Arguments for IncreaseMilk packed into one value, since StartCoroutine by name passes a
    /// single parameter.
    /// </summary>
    private struct FillData {
        public UISprite sp;
        public float duration;
        public float maxPercent;
    }
}
