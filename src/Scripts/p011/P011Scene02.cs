/*
 * Runs the page where the player picks a cup style and then fills the six cups. SuperAwake looks
 * up the scene objects, hides them, builds the scroll bar and wires the touch and Spine handlers,
 * and startGame slides the cup panel in from the left. Picking a style by click or by dropping it
 * on the cup dish reskins all six cups and stores the style number in global data for P011Scene03.
 * The next button brings in the draggable spine object. Dropping it on the dish starts the timed
 * pour through points StartPour01 to StartPour06, then the spine moves out and the game goes to
 * P011_3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Extensions;
using Spine;
using Spine.Unity;
using UnityEngine;
using WelneVan;

public class P011Scene02 : PBase
{
	protected override PageNumber GetPageNum()
	{
		return PageNumber.P011_2;
	}

	protected override PageNumber getStartGameNumber()
	{
		return PageNumber.P011;
	}

	/// <summary>
	/// The order matters: FindGameObject fills the fields that InitState hides and that
	/// RegisterHuhuEvent hooks, so it has to run first.
	/// </summary>
	protected override void SuperAwake()
	{
		base.SuperAwake();
		this.FindGameObject();
		this.InitState();
		this.CreateUIBar();
		this.RegisterHuhuEvent();
	}

	public override void startGame()
	{
		base.startGame();
		this.MoveInCupDish();
		this.m_commonUI.showStar(true, 1f, false);
		this.m_commonUI.lightToStar(1, false, true);
	}

	/// <summary>
	/// Hides the finger tips and scroll bar when a snapshot starts. OnNotifySnapshotClose shows
	/// them again.
	/// </summary>
	protected override void OnNotifySnapshotBefore()
	{
		base.OnNotifySnapshotBefore();
		Interaction.HideFingerTipPanel();
		this._scrollLayer.HideGracefully<ScrollLayer>();
	}

	protected override void OnNotifySnapshotClose()
	{
		base.OnNotifySnapshotClose();
		Interaction.ShowFingerTipPanel();
		this._scrollLayer.ShowGracefully<ScrollLayer>();
	}

	/// <summary>
	/// Hides every child of bakeall. ShowAllCupDishPart later shows only the children whose names
	/// contain "cupdish", so any other children stay hidden.
	/// </summary>
	private void InitState()
	{
		this._huhuSpine.Hide<GameObject>();
		this._currentPourCount = 0;
		this._cupDish.Hide<GameObject>();
		GameObject gameObject = Utility.WJFind("bakeall");
		foreach (object obj in gameObject.transform)
		{
			Transform transform = (Transform)obj;
			transform.Hide<Transform>();
		}
	}

	private void FindGameObject()
	{
		this._cupPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bakeall");
		this._cupDish = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cupdish");
		this._huhuSpine = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "huhu_spine");
		this._huhuLinePoint = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "huhu_line");
	}

	/// <summary>
	/// Saves the panel's resting position before putting it off screen, so MoveIn has a place to
	/// return to. The scroll bar, pet tip and finger tip appear only after the 1.5s OutBack slide
	/// ends. The choose-style sound plays a further 2.5s later.
	/// </summary>
	private void MoveInCupDish()
	{
		DataManagerShortcuts.SaveCurrentPosition(this._cupPanel);
		Interaction.SetPnlOutScreen(this._cupPanel, Direction.Left);
		this.ShowAllCupDishPart();
		Interaction.MoveIn(this._cupPanel, delegate
		{
			if (this.m_Pettips.isNeedShowPettips("p011_cup"))
			{
				this.m_Pettips.show(SKE_DIR._SKE_DIR_up);
			}
			Utility.Show("cupdish_s", null);
			this._scrollLayer.show(true, 1f, true);
			Interaction.DelayExec(2.5f, delegate()
			{
				SoundUtil.PlayChooseStyleSound();
			});
			P011Scene02.PlayCakeUiFingerTip();
		}, 1.5f, Ease.OutBack, true, true);
	}

	private void ShowAllCupDishPart()
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bakeall");
		foreach (object obj in gameObject.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.name.Contains("cupdish"))
			{
				transform.Show<Transform>();
			}
		}
	}

	/// <summary>
	/// The collider starts off and is turned on only by MoveInHuhu. The Complete handler chains the
	/// animations: when the pour-start clip ends, the looping pour clip plays. When the pour-end
	/// clip ends, _isPouring is cleared.
	/// </summary>
	private void RegisterHuhuEvent()
	{
		this._huhuSpine.ActiveBoxCollider(false);
		NGUIEventDelegate nguieventDelegate = this._huhuSpine.AddComponent<NGUIEventDelegate>();
		nguieventDelegate.OnTouchBegin += new NGUIEventDelegate.EventParams(this.OnHuhuTouchBegin);
		nguieventDelegate.OnMoving += new NGUIEventDelegate.EventParams(this.OnHuhuTouchMove);
		nguieventDelegate.OnTouchEnd += new NGUIEventDelegate.EventParams(this.OnHuhuTouchEnd);
		SkeletonAnimation skeletonAnimation = this._huhuSpine.GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.Complete += delegate(TrackEntry entry)
		{
			if (entry.animation.name == this._huhuPourStart)
			{
				skeletonAnimation.Play(this._huhuContinuePour, true);
				return;
			}
			if (entry.animation.name == this._huhuPourEnd)
			{
				this._isPouring = false;
				Debug.Log("_huhuPourEnd");
			}
		};
	}

	/// <summary>
	/// Moves the spine through StartPour02 to StartPour06 and shows each cup's filling when a move
	/// arrives. Each step waits its move time plus 1s. Point 4 takes 0.6s and the others 0.3s, so
	/// the loop lasts 1.3+1.3+1.6+1.3+1.3 = 6.8s. The 0.4f starting value is always overwritten.
	/// </summary>
	private IEnumerator PlayPour()
	{
		float duration = 0.4f;
		for (int i = 2; i <= 6; i++)
		{
			GameObject endPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "StartPour0" + i);
			if (i == 4)
			{
				duration = 0.6f;
			}
			else
			{
				duration = 0.3f;
			}
			// Copies the loop variable so the OnComplete closure keeps this step's cup number.
			int index = i;
			this._huhuSpine.transform.DOMove(endPos.transform.position, duration, false).OnComplete(delegate
			{
				this.ShowCake(index, 1f);
			});
			yield return new WaitForSeconds(duration + 1f);
		}
		// Stops the looping pour sound that OnHuhuTouchEnd started.
		Interaction.DelayExec(0.15f, delegate()
		{
			Common.StopSoundEffect("P011:009");
		});
		// Clears track 0 so the looping pour clip stops before the end clip plays. The move-out
		// waits for the end clip's length plus 0.15s.
		this._huhuSpine.GetComponent<SkeletonAnimation>().state.ClearTrack(0);
		TrackEntry trackEntry = this._huhuSpine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, this._huhuPourEnd, false);
		float duration2 = trackEntry.animation.duration;
		Interaction.DelayExec(duration2 + 0.15f, delegate()
		{
			this.MoveOutBowl();
		});
		yield break;
	}

	/// <summary>
	/// Once the spine has left to the right, the game moves on to P011_3.
	/// </summary>
	private void MoveOutBowl()
	{
		SoundUtil.PlayBigStepComplete(0.5f);
		Interaction.MoveOut(this._huhuSpine, Direction.Right, delegate
		{
			this.GotoNextStep();
		}, 1f, true, true, false);
	}

	private void GotoNextStep()
	{
		this.gotoScene(PageNumber.P011_3);
	}

	/// <summary>
	/// Saves the position and parent so a missed drop can restore both. The object is re-parented
	/// to the drag panel, and NGUI is told about the new parent. Any running tween is killed, and
	/// the object snaps to the finger in 0.1s.
	/// </summary>
	private void OnHuhuTouchBegin(NGUIEventDelegate sender)
	{
		AnimationHelper.StopSuspenAnim();
		DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
		DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);
		sender.transform.parent = Interaction.GetOrCreateObjectDragPnl().transform;
		NGUITools.MarkParentAsChanged(sender.gameObject);
		this.StopFingerMoveTip();
		sender.DOKill(false);
		sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f, false);
		sender.gameObject.ActiveBoxCollider(false);
	}

	/// <summary>
	/// Kills the 0.1s snap tween so it does not fight the direct position set that follows.
	/// </summary>
	private void OnHuhuTouchMove(NGUIEventDelegate sender)
	{
		sender.transform.DOKill(false);
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
	}

	/// <summary>
	/// A drop inside the cup dish's bounds moves the spine to StartPour01 in 0.4s. There it starts
	/// the looping pour sound and the pour-start clip. After the clip's length it shows cup 1, and
	/// 0.6s later it starts PlayPour. On this path the collider stays off and the parent is not
	/// restored, so the spine cannot be dragged again.
	/// </summary>
	private void OnHuhuTouchEnd(NGUIEventDelegate sender)
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cupdish");
		if (Utility.CheckTouchPointInBound(gameObject))
		{
			GameObject gameObject2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "StartPour0" + 1);
			this._huhuSpine.transform.DOMove(gameObject2.transform.position, 0.4f, false).OnComplete(delegate
			{
				Common.PlaySoundEffect("P011:009", 0.5f, true, 1f, false, null);
				TrackEntry trackEntry = this._huhuSpine.GetComponent<SkeletonAnimation>().Play(this._huhuPourStart, false);
				Interaction.DelayExec(trackEntry.animation.duration, delegate()
				{
					this.ShowCake(1, 1f);
					Interaction.DelayExec(0.6f, delegate()
					{
						// The coroutine is started by its string name, so renaming PlayPour would
						// break this call.
						base.StartCoroutine("PlayPour");
					});
				});
			});
			return;
		}
		// A missed drop sends the spine back in 0.2s, restores the saved parent and collider, and
		// restarts the floating animation and the finger tip.
		sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f, false).OnComplete(delegate
		{
			AnimationHelper.PlaySuspenAnim(this._huhuSpine);
			sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
			sender.gameObject.GetComponent<BoxCollider>().enabled = true;
			NGUITools.MarkParentAsChanged(sender.gameObject);
			this.ShowFingerMoveTip();
		});
	}

	/// <summary>
	/// Every 0.05s, checks all six cups for whether the huhu_line point is inside the cup's
	/// collider while _isPouring is set. Each cup fills once, and the "Poured" user-data flag
	/// tracks this. Reading the flag before it is saved throws, and the catch treats that as not
	/// poured. When _pouredCount reaches 6, the touch ends, the spine collider turns off and the
	/// coroutine stops itself.
	/// </summary>
	private IEnumerator CheckPourHuhu()
	{
		for (;;)
		{
			for (int i = 1; i <= 6; i++)
			{
				string cupName = "cup00" + i;
				BoxCollider boxCollider = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, cupName).GetComponent<BoxCollider>();
				bool flag = false;
				try
				{
					flag = (bool)DataManagerShortcuts.GetUserData(boxCollider.gameObject, "Poured");
				}
				catch (Exception)
				{
				}
				Debug.Log("_isPouring :" + this._isPouring);
				if (boxCollider.ContainsPoint(this._huhuLinePoint.transform.position) && !flag && this._isPouring)
				{
					DataManagerShortcuts.SaveUserData(boxCollider.gameObject, "Poured", true);
					this.ShowCake(i, 1f);
					this._pouredCount++;
				}
				if (this._pouredCount == 6)
				{
					Interaction.EndThisTouch();
					this._huhuSpine.ActiveBoxCollider(false);
					base.StopCoroutine("CheckPourHuhu");
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Fades in the sprite "cuphuhu00" + index. The magic particle and sound fire after
	/// animationDuration. With the default 1f, the particle comes at 1s, and ShowThing gets 0.9f
	/// and 0.1f.
	/// </summary>
	private void ShowCake(int index, float animationDuration = 1f)
	{
		UISprite ui = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "cuphuhu00" + index).GetComponent<UISprite>();
		Interaction.DelayExec(animationDuration, delegate()
		{
			ParticleSystem particleSystem = Interaction.PlayParticle("magic", ui.gameObject, null, false);
			particleSystem.gameObject.Layer("default");
			particleSystem.gameObject.Order(98);
			SoundUtil.PlaySmallStepComplete(0f, true);
			GameUtils.ResetTransform(particleSystem.gameObject);
		});
		Interaction.ShowThing(ui.gameObject, animationDuration * 0.9f, animationDuration * 0.1f, null, 0.2f);
	}

	/// <summary>
	/// Points the finger tip from the spine to the first of cups 1 to 5 whose filling is not yet
	/// active. Cup 6 is never checked. If all five are filled, no tip is shown.
	/// </summary>
	private void ShowFingerMoveTip()
	{
		for (int i = 1; i <= 5; i++)
		{
			string text = "cup00" + i;
			string text2 = "cuphuhu00" + i;
			GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), text2);
			if (!gameObject.activeInHierarchy)
			{
				GameObject gameObject2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), text);
				TipUtil.PlayFingerMoveTip(this._huhuSpine, gameObject2, 1.5f, 2f, 6f);
				break;
			}
		}
	}

	private void StopFingerMoveTip()
	{
		TipUtil.StopFingerMoveTip();
	}

	/// <summary>
	/// Builds the right-side scroll bar of "p011_cup" items. A drag-out first clears the selection
	/// with tag -1 and then marks the dragged item. A click applies the style at once. A touch end
	/// applies it only if the finger is over the cup dish, and it destroys the dragged copy in
	/// either case.
	/// </summary>
	private void CreateUIBar()
	{
		this._scrollLayer = ScrollLayer.create(eDirection.eDirectionRight, "p011_cup", GameObject.Find("UI Root/UI_panel").transform);
		this._scrollLayer.updataCloseBtn();
		this._scrollLayer.OnDragOut += delegate(ZJScrollItem item, DragObject sender)
		{
			TipUtil.StopUiFingerMoveTip();
			string userString = item.getUserString();
			int userTag = item.getUserTag();
			this._scrollLayer.setItemIsSelected(userString, -1, false, string.Empty);
			this._scrollLayer.setItemIsSelected(userString, userTag, true, string.Empty);
			return true;
		};
		this._scrollLayer.OnClick += delegate(ZJScrollItem item, DragObject sender)
		{
			TipUtil.StopUiFingerMoveTip();
			string userString = item.getUserString();
			int userTag = item.getUserTag();
			// The item key is userString + "_" + userTag. For example, a string "a" with tag 3
			// gives "a_3". The pet tip checks this key, and the config lookup returns the sprite
			// name to show.
			string key = userString + "_" + userTag;
			string key2 = ScrollItemsConfig.Tem(new object[]
			{
				userString + "_" + userTag
			}).contentFile;
			this.ShowRightCup(key2);
			this.CheckIsNeed(key);
			this.PlayChooseParticle();
			TipUtil.StopUiFingerMoveTip();
			return true;
		};
		this._scrollLayer.OnTouchEnd += delegate(ZJScrollItem item, DragObject sender)
		{
			Vector3 vector = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
			string userString = item.getUserString();
			int userTag = item.getUserTag();
			string key = userString + "_" + userTag;
			GameObject gameObject = item.getUserData();
			if (null != gameObject)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			TipUtil.StopUiFingerMoveTip();
			string key2 = ScrollItemsConfig.Tem(new object[]
			{
				userString + "_" + userTag
			}).contentFile;
			if (Utility.CheckTouchPointInBound(this._cupDish))
			{
				this.CheckIsNeed(key);
				this.ShowRightCup(key2);
				this.PlayChooseParticle();
			}
			return true;
		};
	}

	/// <summary>
	/// Static so it can run from the MoveIn callback. It aims the UI finger tip at cup002.
	/// </summary>
	public static void PlayCakeUiFingerTip()
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cup002");
		TipUtil.PlayUiFingerMoveTip(gameObject.transform.position, "P011Scene02", 3f);
	}

	/// <summary>
	/// Completes the pet tip only when the chosen key is the item it asks for. Empty keys are
	/// ignored.
	/// </summary>
	private void CheckIsNeed(string key)
	{
		if (!string.IsNullOrEmpty(key) && this.m_Pettips.isRightItem(key))
		{
			this.m_Pettips.complete();
		}
	}

	/// <summary>
	/// Plays one of four random particles at particle_pos and multiplies its local scale by
	/// particleScale.
	/// </summary>
	private void PlayChooseParticle()
	{
		Vector3 vector = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "particle_pos").transform.position;
		ParticleSystem particleSystem = Interaction.PlayRandomParticle(null, new Vector3?(vector), new string[]
		{
			"bigdeco001",
			"bigdeco002",
			"bigdeco003",
			"bigdeco004"
		});
		Vector3 vector2 = particleSystem.gameObject.transform.localScale;
		particleSystem.gameObject.transform.localScale = vector2 * this.particleScale;
	}

	private bool PanelContainsPoint(Vector3 point)
	{
		BoxCollider component = this._cupDish.GetComponent<BoxCollider>();
		return component.ContainsPoint(point);
	}

	/// <summary>
	/// Shows the next button and gives all six cups the chosen sprite, with each "_q" sprite
	/// getting name + "_q". The number parsed from the name is saved under P011Scene02CupIndex.
	/// P011Scene03 rebuilds "cup00" + that number, so the two must match.
	/// </summary>
	private void ShowRightCup(string name)
	{
		this.showNextBtn();
		for (int i = 1; i <= 6; i++)
		{
			UISprite uisprite = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "cup00" + i).GetComponent<UISprite>();
			UISprite component = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "cup00" + i + "_q").GetComponent<UISprite>();
			uisprite.gameObject.SetActive(true);
			uisprite.spriteName = name;
			component.gameObject.SetActive(true);
			component.spriteName = name + "_q";
		}
		Common.PlaySoundEffect("P011:008");
		int numberInName = Utility.GetNumberInName(name, 1);
		DataManager.instance.SaveGlobleData("P011Scene02CupIndex", numberInName);
	}

	/// <summary>
	/// Leaving the style step hides the scroll bar and pet tip, then brings the spine in.
	/// </summary>
	protected override void onClickNextButton()
	{
		base.onClickNextButton();
		TipUtil.StopUiFingerMoveTip();
		this._scrollLayer.hide(true, true, 0f, true, false);
		this.m_Pettips.hide();
		this.MoveInHuhu();
	}

	/// <summary>
	/// The spine's collider turns on only after its 1.5s slide-in ends, so it can't be grabbed
	/// while moving.
	/// </summary>
	private void MoveInHuhu()
	{
		DataManagerShortcuts.SaveCurrentPosition(this._huhuSpine);
		Interaction.SetObjectOutScreen(this._huhuSpine, Direction.Right, false);
		Interaction.MoveIn(this._huhuSpine, delegate
		{
			AnimationHelper.PlaySuspenAnim(this._huhuSpine);
			this.ShowFingerMoveTip();
			this._huhuSpine.ActiveBoxCollider(true);
		}, 1.5f, Ease.OutBack, true, true);
	}

	private GameObject _cupPanel;

	private GameObject _cupDish;

	private GameObject _huhuSpine;

	private ScrollLayer _scrollLayer;

	/// <summary>
	/// Set to 0 in InitState.
	/// </summary>
	private int _currentPourCount;

	/// <summary>
	/// The global-data key for the chosen cup style. P011Scene03 reads it by the same literal
	/// string.
	/// </summary>
	public const string P011Scene02CupIndex = "P011Scene02CupIndex";

	private GameObject _huhuLinePoint;

	/// <summary>
	/// Counted up by CheckPourHuhu, which stops at 6.
	/// </summary>
	private int _pouredCount;

	/// <summary>
	/// Gates CheckPourHuhu's filling. The Complete handler clears it when the pour-end clip
	/// finishes.
	/// </summary>
	private bool _isPouring;

	/// <summary>
	/// The three Spine clip names are compared by the Complete handler, so they must match the
	/// clips in the skeleton data.
	/// </summary>
	private string _huhuPourStart = "aniPourstart";

	private string _huhuContinuePour = "aniPour";

	private string _huhuPourEnd = "aniPourover";

	/// <summary>
	/// A multiplier on the chosen particle's existing local scale.
	/// </summary>
	public float particleScale = 1f;
}
