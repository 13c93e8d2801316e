/*
 * Runs the baking page. It reads the cup style saved by P011Scene02, falling back to 1, and
 * reskins the six cups. A blinking arrow then enables the cup dish. Touching the dish slides
 * bakeall back to its saved place, closes the door and offers the oven button. Clicking the button
 * cross-fades the cups through two cake stages over BakingTime, then opens the door, plays finish
 * effects and goes to P011_4. Each step enables only the next collider, so the steps can only
 * happen in this order.
 */
using System;
using DG.Tweening;
using Extensions;
using UnityEngine;
using WelneVan;

public class P011Scene03 : PBase
{
	protected override PageNumber GetPageNum()
	{
		return PageNumber.P011_3;
	}

	protected override PageNumber getStartGameNumber()
	{
		return PageNumber.P011;
	}

	protected override void SuperAwake()
	{
		base.SuperAwake();
		this.InitAllGameObject();
		this.InitCupCakeState();
		this.RegisterEventClick();
	}

	/// <summary>
	/// Starts from 1 and keeps it when the key is missing or the cast throws. A stored 3 turns
	/// every cup into "cup003" and every "_q" cup into "cup003_q". Both cake stages start hidden so
	/// the fades can reveal them.
	/// </summary>
	private void InitCupCakeState()
	{
		int globleData = 1;
		try
		{
			globleData = (int)DataManager.instance.GetGlobleData("P011Scene02CupIndex");
		}
		catch (Exception)
		{
		}
		for (int i = 1; i <= 6; i++)
		{
			GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), this._step1CakePrefex + i);
			gameObject.SetActive(false);
			GameObject gameObject2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), this._step2CakePrefex + i);
			gameObject2.SetActive(false);
			string ui_name = "cup00" + i;
			Utility.ChangeUiSpriteTexture(ui_name, "cup00" + globleData);
			string ui_name2 = "cup00" + i + "_q";
			Utility.ChangeUiSpriteTexture(ui_name2, "cup00" + globleData + "_q");
		}
	}

	/// <summary>
	/// The oven sound is played after 1.5s through PossiblePlay.
	/// </summary>
	public override void startGame()
	{
		base.startGame();
		this.PlayArrowTip();
		this.m_commonUI.showStar(true, 1f, false);
		this.m_commonUI.lightToStar(1, false, true);
		Interaction.DelayExec(1.5f, delegate()
		{
			SoundUtil.PossiblePlay("Common:060", 0.5f);
		});
	}

	/// <summary>
	/// DelayShowTip is called by name through Invoke, so renaming it breaks the tip.
	/// </summary>
	private void PlayArrowTip()
	{
		base.Invoke("DelayShowTip", 1.5f);
	}

	/// <summary>
	/// The cup dish collider, turned off in InitAllGameObject, comes back only once the arrow
	/// starts blinking.
	/// </summary>
	private void DelayShowTip()
	{
		this._tipSequence = Interaction.PlayArrowBlinkTip(this._tipArrow, 3, 6f);
		Utility.ActiveBoxCollider("cupdish", true);
	}

	protected override void OnNotifySnapshotBefore()
	{
		base.OnNotifySnapshotBefore();
		this.HideArrow();
		Interaction.HideFingerTipPanel();
	}

	/// <summary>
	/// Hides the arrow's parent, not the arrow itself. The null check skips the step when no arrow
	/// is found, such as after StopArrowTip has destroyed it.
	/// </summary>
	private void HideArrow()
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "arrow");
		if (gameObject)
		{
			gameObject.transform.parent.Hide<Transform>();
		}
	}

	protected override void OnNotifySnapshotClose()
	{
		base.OnNotifySnapshotClose();
		this.ShowArrow();
		Interaction.ShowFingerTipPanel();
	}

	private void ShowArrow()
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "arrow");
		if (gameObject)
		{
			gameObject.transform.parent.Show<Transform>();
		}
	}

	/// <summary>
	/// The cup dish answers touch-begin and the off button answers single-click. Their colliders
	/// stay off until DelayShowTip and ShowButtonTip turn them on.
	/// </summary>
	private void RegisterEventClick()
	{
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cupdish");
		NGUIEventDelegate nguieventDelegate = gameObject.AddComponent<NGUIEventDelegate>();
		nguieventDelegate.OnTouchBegin += new NGUIEventDelegate.EventParams(this.OnMoveMuzi);
		NGUIEventDelegate nguieventDelegate2 = this._buttonOffState.AddComponent<NGUIEventDelegate>();
		nguieventDelegate2.OnSingleClick += new NGUIEventDelegate.EventParams(this.OnButtonClick);
	}

	/// <summary>
	/// Timeline with BakingTime 4: the cups turn to stage 1 over 2s. At 2s, smoke starts, stage 2
	/// fades in over 3.6s and sound P011:014 is set for 3.2s later. At 6s, the door opens and the
	/// finish effects play. At 8.5s, the game goes to P011_4. The off button's collider is turned
	/// off first, so a second click does nothing.
	/// </summary>
	private void OnButtonClick(NGUIEventDelegate sender)
	{
		SoundUtil.PlayOvenButtonClickSound();
		SoundUtil.PlayOvenWorkSound(0.2f);
		this._buttonAnim.Kill(false);
		this._buttonOffState.SetActive(false);
		this._buttonOffState.GetComponent<BoxCollider>().enabled = false;
		this._buttonOnState.SetActive(true);
		this._buttonParticle.SetActive(false);
		this.StopFingerClickTip();
		Interaction.FadeIn(this._redBg, this.BakingTime, 1.5f);
		this.ShowStep1Cake(2f);
		Interaction.DelayExec(2f, delegate()
		{
			this._smokeParticle.SetActive(true);
			this._smokeParticle.GetComponent<ParticleSystem>().Play();
			this.ShowStep2Cake(this.BakingTime * 0.9f);
			SoundUtil.DelayPlaySound("P011:014", this.BakingTime * 0.8f, false);
			Interaction.DelayExec(this.BakingTime, delegate()
			{
				this.OpenDoor();
				SoundUtil.StopOvenWorkSound();
				SoundUtil.PlayOvenComplete();
				this._redBg.SetActive(false);
				ParticleSystem particleSystem = WJUtils.InstantiatePrefab("Particles/finish03", GameObject.Find("UI Root")).GetComponent<ParticleSystem>();
				GameUtils.ResetTransform(particleSystem.gameObject);
				particleSystem.Play();
				Interaction.PlayParticle("bigfinish02", 1f, null, null);
				SoundUtil.PlayBigStepComplete(1f);
				Interaction.DelayExec(2.5f, delegate()
				{
					this.gotoScene(PageNumber.P011_4);
				});
			});
		});
	}

	/// <summary>
	/// The cup dish collider is turned off so this runs once. The panel glides in 0.8s to the
	/// position saved before InitAllGameObject moved it to muzipanel_pos. The door closes and the
	/// button tip appears 1s after arrival.
	/// </summary>
	private void OnMoveMuzi(NGUIEventDelegate sender)
	{
		this.StopArrowTip();
		sender.gameObject.ActiveBoxCollider(false);
		SoundUtil.PlayObjectClick();
		this._muziPanel.transform.DOMove(DataManagerShortcuts.GetSavedPositon(this._muziPanel), 0.8f, false).OnComplete(delegate
		{
			SoundUtil.PlaySmallStepComplete(0f, false);
			Interaction.DelayExec(1f, delegate()
			{
				this.CloseDoor();
				this.ShowButtonTip();
			});
			ParticleSystem particleSystem = WJUtils.InstantiatePrefab("Particles/finish02", Utility.WJFind("cupdish")).GetComponent<ParticleSystem>();
			GameUtils.ResetTransform(particleSystem.gameObject);
			particleSystem.Play();
		});
	}

	/// <summary>
	/// Cross-fades each filled cup into its stage-1 cake. ShowStep2Cake repeats this from stage 1
	/// to stage 2.
	/// </summary>
	private void ShowStep1Cake(float duration)
	{
		for (int i = 1; i <= 6; i++)
		{
			GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cuphuhu00" + i);
			GameObject gameObject2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), this._step1CakePrefex + i);
			Interaction.FadeIn(gameObject2, duration, 0f);
			Interaction.FadeOut(gameObject, duration, 0f);
		}
	}

	private void ShowStep2Cake(float duration)
	{
		for (int i = 1; i <= 6; i++)
		{
			GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), this._step1CakePrefex + i);
			GameObject gameObject2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), this._step2CakePrefex + i);
			Interaction.FadeIn(gameObject2, duration, 0f);
			Interaction.FadeOut(gameObject, duration, 0f);
		}
	}

	/// <summary>
	/// The off button's collider is turned on 0.5s after the particle. The bounce tween is kept in
	/// _buttonAnim so OnButtonClick can kill it.
	/// </summary>
	private void ShowButtonTip()
	{
		this._buttonParticle.SetActive(true);
		this._buttonParticle.GetComponent<ParticleSystem>().Play();
		Interaction.DelayExec(0.5f, delegate()
		{
			this._buttonOffState.GetComponent<BoxCollider>().enabled = true;
			this._buttonAnim = Interaction.PlayBounceAction(this._buttonOffState, -1, 0f, false);
			this.ShowFingerClickTip(this._buttonOnState);
		});
	}

	private void StopFingerClickTip()
	{
		TipUtil.StopFingerClickTip();
	}

	private void ShowFingerClickTip(GameObject go)
	{
		TipUtil.PlayFingerClickTip(go.transform.position);
	}

	private void CloseDoor()
	{
		this._closedBoor.SetActive(true);
		this._openedDoor.SetActive(false);
		SoundUtil.PlayOvenCloseDoorSound();
	}

	/// <summary>
	/// Also puts the button back to its off look.
	/// </summary>
	private void OpenDoor()
	{
		this._closedBoor.SetActive(false);
		this._openedDoor.SetActive(true);
		SoundUtil.PlayOvenOpenDoorSound();
		this._buttonOnState.Hide<GameObject>();
		this._buttonOffState.Show<GameObject>();
	}

	/// <summary>
	/// Kills the arrow's tweens and blink sequence before destroying it.
	/// </summary>
	private void StopArrowTip()
	{
		this._tipArrow.transform.DOKill(false);
		this._tipSequence.Kill(false);
		this._tipArrow.SetActive(false);
		UnityEngine.Object.Destroy(this._tipArrow);
	}

	/// <summary>
	/// The panel's position is saved before it is moved to muzipanel_pos, and OnMoveMuzi tweens
	/// back to that saved spot. The door, on-state, red background and arrow start hidden, and the
	/// off button and cup dish start without colliders.
	/// </summary>
	private void InitAllGameObject()
	{
		this._closedBoor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "door01");
		this._openedDoor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "door02");
		this._buttonOffState = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "off");
		this._buttonOnState = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "on");
		this._muziPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bakeall");
		this._redBg = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "red");
		this._tipArrow = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "arrow");
		this._buttonParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "tip02");
		this._smokeParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "smoke02");
		this._closedBoor.SetActive(false);
		this._buttonOnState.SetActive(false);
		DataManagerShortcuts.SaveCurrentLocalScale(this._buttonOffState);
		this._buttonOffState.GetComponent<BoxCollider>().enabled = false;
		DataManagerShortcuts.SaveCurrentPosition(this._muziPanel);
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cupdish");
		gameObject.ActiveBoxCollider(false);
		this._muziPanel.transform.position = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "muzipanel_pos").transform.position;
		this._redBg.SetActive(false);
		this._tipArrow.SetActive(false);
	}

	private GameObject _openedDoor;

	private GameObject _closedBoor;

	private GameObject _buttonOffState;

	private GameObject _buttonOnState;

	private GameObject _buttonParticle;

	private GameObject _smokeParticle;

	private GameObject _muziPanel;

	private GameObject _redBg;

	private GameObject _tipArrow;

	private Sequence _tipSequence;

	/// <summary>
	/// A prefix followed by a cup number 1 to 6, so cup 2 is "cupcake01_002". Stage 2 uses the
	/// "cupcake02_00" prefix.
	/// </summary>
	private string _step1CakePrefex = "cupcake01_00";

	private string _step2CakePrefex = "cupcake02_00";

	private Sequence _buttonAnim;

	/// <summary>
	/// Drives the red fade, the stage-2 fade (0.9×), the sound delay (0.8×) and the wait before the
	/// door opens.
	/// </summary>
	public float BakingTime = 4f;

	private GameObject fingerClickTipGo;
}
