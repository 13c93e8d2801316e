/*
 * Runs a baking step. 1.5 s after the start, an arrow blinks and muzipanel becomes tappable;
 * tapping it tweens the panel back to its saved scene position, closes the door 1 s later and
 * shows a tip on the button. Clicking the off button starts a red fade, then smoke and a
 * huhu04-to-cake01 crossfade after 2 s, and the door opens BakingTime seconds after that. It then
 * shows a finish particle, lights star 2 and moves to P008_4 1.5 s later. Each tip's tween or
 * object is kept in a field, so the next input can stop it.
 */
using DG.Tweening;
using Extensions;
using UnityEngine;
using WelneVan;

/// <summary>
/// 蛋糕制作 -- 烤蛋糕
/// </summary>
public class P008Scene03 : PBase
{

    private GameObject _openedDoor;         //开着的门

    private GameObject _closedBoor;         //关着的门

    private GameObject _buttonOffState;     //门按钮初始状态（关闭）

    private GameObject _buttonOnState;      //按下后的状态

    private GameObject _buttonParticle;     //门按钮粒子

    private GameObject _smokeParticle;      //烟雾特效

    private GameObject _muziPanel;          //拖动的对象

    private GameObject _redBg;              //红色背景

    private GameObject _tipArrow;            //指向箭头的提示

    private Sequence _tipSequence;          //箭头Tween

    private Sequence _buttonAnim;           //按钮闪烁的动画

    private GameObject fingerClickTipGo;    //点击的手指动画

    /// <summary>
    /// Drives the red fade, the wait before the door opens and the bake-complete sound at 90%; with
    /// 4, that sound is scheduled at 3.6 s, and the door opens 2 + 4 = 6 s after the click.
    /// </summary>
    public float BakingTime = 4f;          //烤蛋糕的时间

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P008_3;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P008;
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        InitAllGameObject();

        RegisterEventClick();
    }

    public override void startGame()
    {
        base.startGame();

        PlayArrowTip();

        m_commonUI.showStar(true);

        m_commonUI.lightToStar(1, false, true);

        // Runs alongside the Invoke in PlayArrowTip, so the voice line and the arrow both start
        // 1.5 s after start.
        Interaction.DelayExec(1.5f, () => {
            SoundUtil.PossiblePlay("Common:060");
        });
    }

    private void PlayArrowTip()
    {
        // The method is called by its string name, so renaming DelayShowTip would silently break
        // this call.
        Invoke("DelayShowTip", 1.5f);
    }

    private void DelayShowTip()
    {
        _tipSequence = Interaction.PlayArrowBlinkTip(_tipArrow, tipCount: 3);

        // The panel only becomes tappable here, so it cannot be tapped before the arrow shows.
        _muziPanel.GetComponent<BoxCollider>().enabled = true;
    }

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();

        // StopArrowTip destroys the arrow, and Unity's object test is false after that, so this
        // guard skips the hide.
        if (_tipArrow)
        {
            _tipArrow.transform.parent.Hide();
        }

        WelneVan.Interaction.HideFingerTipPanel();
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();

        if (_tipArrow)
        {
           _tipArrow.transform.parent.Show();
        }

        WelneVan.Interaction.ShowFingerTipPanel();
    }

    private void RegisterEventClick()
    {
        NGUIEventDelegate listener = _muziPanel.AddComponent<NGUIEventDelegate>();
        // The panel responds on touch begin, not on a click; the button uses a single click.
        listener.OnTouchBegin += OnMoveMuzi;

        NGUIEventDelegate buttonListener = _buttonOffState.AddComponent<NGUIEventDelegate>();
        buttonListener.OnSingleClick += OnButtonClick;
    }

    private void OnButtonClick(NGUIEventDelegate sender)
    {
        // Stops the bounce started in ShowButtonTip, and turns off the collider so the button
        // cannot be clicked again.
        _buttonAnim.Kill(false);

        _buttonOffState.SetActive(false);
        _buttonOffState.GetComponent<BoxCollider>().enabled = false;

        _buttonOnState.SetActive(true);

        _buttonParticle.SetActive(false);

        SoundUtil.PlayOvenButtonClickSound();

        SoundUtil.PlayOvenWorkSound(0.2f);

        StopFingerClickTip();

        //变红
        Interaction.FadeIn(_redBg, BakingTime, 1.5f);

        Interaction.DelayExec(2f, () => {
            _smokeParticle.SetActive(true);
            _smokeParticle.GetComponent<ParticleSystem>().Play();

            ShowBakeCake(3f);

            SoundUtil.PlayOvenBakeComplete(BakingTime * 0.9f);

            // This delay is nested inside the 2 s one, so the door opens 2 s plus BakingTime after
            // the click.
            Interaction.DelayExec(BakingTime, () => {
                SoundUtil.StopOvenWorkSound();

                SoundUtil.PlayOvenComplete();

                //成功了
                OpenDoor();

                _redBg.SetActive(false);

                // The particle is created under muzi and its transform is reset, so it plays at
                // muzi's origin.
                var muzi = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "muzi");
                var particle = WJUtils.InstantiatePrefab("Particles/finish03", muzi).GetComponent<ParticleSystem>();
                particle.gameObject.ResetTransform();
                particle.Play();

                m_commonUI.lightToStar(2, true, true);

                SoundUtil.PlayBigStepComplete(0.5f);

                Interaction.DelayExec(1.5f, () => {
                    //去下一步
                    gotoScene(PageNumber.P008_4);
                });
            });
        });
    }


    private void OnMoveMuzi(NGUIEventDelegate sender)
    {
        // The collider is disabled first, so a second touch cannot restart the tween.
        sender.gameObject.ActiveBoxCollider(false);

        StopArrowTip();

        SoundUtil.PlayObjectClick();

        // The target is the position saved in InitAllGameObject, before the panel was moved to
        // muzipanel_pos.
        _muziPanel.transform.DOMove(DataManagerShortcuts.GetSavedPositon(_muziPanel), 0.8f)

            .OnComplete(() => {

                SoundUtil.PlaySmallStepComplete(0f, false);

                _muziPanel.GetComponent<BoxCollider>().enabled = false;

                Interaction.DelayExec(1f, () => {

                    CloseDoor();

                    ShowButtonTip();
                });

                var particle = WJUtils.InstantiatePrefab("Particles/finish02", Utility.WJFind("muzi"))
                           .GetComponent<ParticleSystem>();
                particle.gameObject.ResetTransform();
                particle.Play();
            });
    }

    private void ShowButtonTip()
    {
        _buttonParticle.SetActive(true);
        _buttonParticle.GetComponent<ParticleSystem>().Play();

        Interaction.DelayExec(0.5f, () => {
            // The button becomes clickable 0.5 s after its particle starts. The bounce sequence is
            // kept so OnButtonClick can kill it, and the finger hint is placed at _buttonOnState's
            // position.
            _buttonOffState.GetComponent<BoxCollider>().enabled = true;

            _buttonAnim = Interaction.PlayBounceAction(_buttonOffState);

            ShowFingerClickTip(_buttonOnState);
        });
    }

    private void StopFingerClickTip()
    {
        // The hint object exists only after ShowButtonTip, so this guard covers clicks that arrive
        // before it.
        if (fingerClickTipGo != null)
        {
            var fingerClickTip = fingerClickTipGo.GetComponent<FingerClickTip>();
            fingerClickTip.StopClickTip();
        }
    }

    private void ShowFingerClickTip(GameObject go)
    {
        fingerClickTipGo = TipUtil.PlayFingerClickTip(go.transform.position);
    }

    private void CloseDoor()
    {
        _closedBoor.SetActive(true);
        _openedDoor.SetActive(false);

        WelneVan.SoundUtil.PlayOvenCloseDoorSound();
    }

    private void OpenDoor()
    {
        _closedBoor.SetActive(false);
        _openedDoor.SetActive(true);

        SoundUtil.PlayOvenOpenDoorSound();

        // Restores the off visual of the button once baking ends.
        _buttonOnState.Hide();
        _buttonOffState.Show();
    }

    private void StopArrowTip()
    {
        // The sequence is killed without completing, then the arrow is destroyed; later code must
        // check _tipArrow before using it.
        _tipSequence.Kill(false); 
        if (_tipArrow)
        {
            _tipArrow.transform.DOKill();
            _tipArrow.SetActive(false);
            Object.Destroy(_tipArrow);
        }
    }


    private void InitAllGameObject()
    {
        _closedBoor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "door01");
        _openedDoor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "door02");
        _buttonOffState = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "off");
        _buttonOnState = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "on");
        _muziPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "muzipanel");
        _redBg = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "red");
        _tipArrow = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "arrow");
        _buttonParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "tip02");
        _smokeParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "smoke02");

        _closedBoor.SetActive(false);

        _buttonOnState.SetActive(false);
        // The button's scale and the panel's position are saved before any bounce or move changes
        // them.
        DataManagerShortcuts.SaveCurrentLocalScale(_buttonOffState);
        _buttonOffState.GetComponent<BoxCollider>().enabled = false;

        DataManagerShortcuts.SaveCurrentPosition(_muziPanel);
        _muziPanel.GetComponent<BoxCollider>().enabled = false;

        // The panel starts at muzipanel_pos; OnMoveMuzi tweens it back to the saved scene
        // position.
        _muziPanel.transform.position =
            WJUtils.FindGameObjectByNameInAllChildren(
                GameObject.Find("UI Root"), "muzipanel_pos").transform.position;

        _redBg.SetActive(false);
        _tipArrow.SetActive(false);
    }

    private void ShowBakeCake(float time)
    {
        // Both objects are looked up inside the panel; huhu04 fades out while cake01 fades in over
        // the same time.
        var huhu = WJUtils.FindGameObjectByNameInAllChildren(_muziPanel, "huhu04");
        var cake = WJUtils.FindGameObjectByNameInAllChildren(_muziPanel, "cake01");

        Interaction.FadeOut(huhu, time, 0);
        Interaction.FadeIn(cake,  time, 0);
    }
}
