/*
 * Runs the second step of the activity. A draggable spine character slides in from the left and
 * bobs in place until the child drags it onto the machine panel. A hit moves it to a fixed spot,
 * plays its pour animation and grows a printed copy, then arms the off switch with a blinking tap
 * hint. Tapping the switch runs the machine coroutine while a repeating fade swaps the copy for
 * the cuipi sprite and awards one star, and the page moves to P009_3 seven seconds after the tap.
 * haveCollision and isSuspend carry drag and bobbing state between the touch handlers and Update.
 */
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class P009Make02 : PBase
{
    private GameObject _huhu_spine;
    private GameObject _Screen_Right;
    private GameObject Screen_Left;
    private GameObject _on;
    private GameObject _off;
    private GameObject _huhu005;
    private GameObject _cuipi;
    private GameObject finish05;
    private GameObject smoke02;
    private GameObject tip02;
    private GameObject magic002;
    /// <summary>
    /// Counts hint blinks since the last spoken prompt; starting at 10 makes the first ClickTip
    /// tick speak at once.
    /// </summary>
    private int playSoundIndxe = 10;

    /// <summary>
    /// Set when a drag touches the machine panel; OnDividerTouchEnd reads it to choose between
    /// pouring and going back.
    /// </summary>
    private bool haveCollision = false;

    private GameObject fingerMoveTipGo;
    private GameObject machine_panel;
    private GameObject Top_Ui;
    private GameObject clickTip;

    private GameObject finish02;

    /// <summary>
    /// While true, Update bobs the character around oldPos; touch begin clears it so Update does
    /// not overwrite the drag position.
    /// </summary>
    private bool isSuspend = false;
    /// <summary>
    /// Bobbing phase in radians, advanced by perRadian (0.06) each frame, so one full swing takes
    /// about 2π / 0.06 ≈ 105 frames; radius is the swing height in world units.
    /// </summary>
    private float radian = 0;
    private float perRadian = 0.06f;
    private float radius = 0.03f;
    /// <summary>
    /// Captured before the character is parked off screen, so it matches the saved position the
    /// character later slides back to.
    /// </summary>
    private Vector3 oldPos;

    public P009Make02()
    {
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initGameStart();
    }

    /// <summary>
    /// 游戏初始化
    /// </summary>
    private void initGameStart()
    {
        // Stops every particle system and hides the switch-on state, the hint, the printed copy
        // and the cuipi sprite (alpha 0), so each effect starts only when a later step triggers
        // it.
        haveCollision = false;
        finish02 = GameObject.Find("finish02");
        finish02.GetComponent<ParticleSystem>().Stop();
        Top_Ui = GameObject.Find("Top_Ui");
        _Screen_Right = GameObject.Find("Screen_Right");
        Screen_Left = GameObject.Find("Screen_Left");
        clickTip = GameObject.Find("clickTip");
        clickTip.SetActive(false);

        _huhu_spine = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "huhu_spine");
        // The home position is kept twice, in oldPos for bobbing and through SaveCurrentPosition
        // for MoveIn and going back, before the character is parked one unit left of Screen_Left.
        oldPos = _huhu_spine.transform.position;
        DataManagerShortcuts.SaveCurrentPosition(_huhu_spine);
        _huhu_spine.transform.position = new Vector3(Screen_Left.transform.position.x - 1f, _huhu_spine.transform.position.y, _huhu_spine.transform.position.z);

        machine_panel = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "machine_panel");
        _on = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center/machine_panel") , "on");
        _on.SetActive(false);
        _off = GameObject.Find("off001");
        // The switch gets its tap handler now, but its collider stays off until the pour sequence
        // enables it, so it cannot be tapped early.
        _off.AddComponent<NGUIEventDelegate>().OnSingleClick += new NGUIEventDelegate.EventParams(OnItemClick);
        _off.GetComponent<BoxCollider>().enabled = false;
        _huhu005 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center/machine_panel") , "huhu005");
        // The full scale is saved before the copy is hidden, because the pour shrinks it to zero
        // and grows it back to this value.
        DataManagerShortcuts.SaveCurrentLocalScale(_huhu005);
        _huhu005.SetActive(false);
        _cuipi = GameObject.Find("cuipi");
        _cuipi.GetComponent<UISprite>().alpha = 0f;
        finish05 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center") , "finish05");
        finish05.GetComponent<ParticleSystem>().Stop();
        smoke02 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center") , "smoke02");
        smoke02.GetComponent<ParticleSystem>().Stop();
        tip02 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center") , "p009_tip");
        tip02.GetComponent<ParticleSystem>().Stop();
        magic002 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center") , "magic002");
        magic002.GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// 拉完纸后开关开
    /// </summary>
    /// <param name="sender"></param>
    private void OnItemClick(NGUIEventDelegate sender)
    {
        // Disabling the collider and hiding the tapped switch keeps a second tap from restarting
        // the machine coroutine.
        _off.GetComponent<BoxCollider>().enabled = false;
        Common.PlaySoundEffect("Common:010");
        Common.PlaySoundEffect("P009:009");
        this.Invoke("OnItemClick", 0.2f);
        StopFingerMoveTip();
        CancelInvoke("ClickTip");
        StartCoroutine(PlayMachineAnimation());
        clickTip.SetActive(false);
        sender.gameObject.SetActive(false);
        _on.SetActive(true);
        _cuipi.SetActive(true);
        tip02.GetComponent<ParticleSystem>().Stop();
        // Timed from the tap: the machine coroutine ends about 5.5 s in (0.2 + 0.81 + 4 + 0.2 +
        // 0.3) and the fade near 4.4 s, so 7 s leaves room for both.
        this.Invoke("GameLoading", 7f);
    }

    /// <summary>
    /// 机器动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayMachineAnimation()
    {
        // After a 0.2 s wait, both machine skeletons are driven with the same animation names, so
        // they stay in step.
        yield return new WaitForSeconds(0.2f);
        GameObject machine = GameObject.Find("machine_g_spine");
        GameObject machine_s = GameObject.Find("machine_spine");
        machine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniClose", false);
        machine_s.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniClose", false);

        Common.PlaySoundEffect("P009:010");
        yield return new WaitForSeconds(0.81f);

        // The fade starts 1.01 s after the tap, as the machine switches to its looping work
        // animation.
        InvokeRepeating("Huhushadow", 0.1f, 0.1f);

        smoke02.GetComponent<ParticleSystem>().Play();

        machine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniWork", true);
        machine_s.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniWork", true);
        Common.PlaySoundEffect("P009:011");

        yield return new WaitForSeconds(4f);

        machine.GetComponent<SkeletonAnimation>().StopAllCoroutines();
        machine_s.GetComponent<SkeletonAnimation>().StopAllCoroutines();

        // After 4 s of work the machine opens with a one-shot animation, and the finish particles
        // and sound follow 0.5 s later.
        machine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniOpen", false);
        machine_s.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniOpen", false);

        yield return new WaitForSeconds(0.2f);

        Common.PlaySoundEffect("P009:012");
        yield return new WaitForSeconds(0.3f);

        finish02.GetComponent<ParticleSystem>().Play();

        Common.PlaySoundEffect("P009:013");
    }

    /// <summary>
    /// 打印效果
    /// </summary>
    private void Huhushadow()
    {
        // Runs every 0.1 s: cuipi alpha rises 0.03 per tick and reaches at least 1 after 34 ticks
        // (about 3.4 s), while the copy loses 0.1 per tick only while above 0.3, so from alpha 1
        // it settles near 0.3.
        if (_cuipi.GetComponent<UISprite>().alpha < 1f)
        {
            if (_huhu005.GetComponent<UISprite>().alpha > 0.3f)
            {
                _huhu005.GetComponent<UISprite>().alpha -= 0.1f;
            }
            _cuipi.GetComponent<UISprite>().alpha += 0.03f;
        }
        else
        {
            // Once cuipi is fully shown, the copy is hidden, the smoke stops, the switch object is
            // shown again with its collider still off, one star is awarded and the repeat is
            // cancelled.
            _huhu005.GetComponent<UISprite>().alpha = 0f;
            smoke02.GetComponent<ParticleSystem>().Stop();
            _off.SetActive(true);
            showCommonUIRating(1);
            CancelInvoke("Huhushadow");
        }
    }

    /// <summary>
    /// 星星
    /// </summary>
    /// <param name="ratingIndex"></param>
    private void showCommonUIRating(int ratingIndex)
    {
        // Stores the rating globally and lights stars up to it with effects, unless three stars
        // are already lit.
        myUtils.rating = ratingIndex;
        if (m_commonUI.getLightStarCnt() != 3)
        {
            m_commonUI.lightToStar(myUtils.rating, true, true);
        }
    }

    private void GameLoading()
    {
        gotoScene(PageNumber.P009_3);
    }

    public override void startGame()
    {
        // Stars from earlier pages are shown without effects; the character's entrance waits in
        // the coroutine.
        base.startGame();
        StartCoroutine(showGameStart());
        m_commonUI.lightToStar(myUtils.rating, false, true);
        m_commonUI.showStar(true, 1f, false);
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    //游戏开始
    private IEnumerator showGameStart()
    {
        yield return new WaitForSeconds(0.8f);

        // The drag handlers are attached only after the character starts sliding home, so it
        // cannot be grabbed while parked off screen.
        myUtils.MoveIn(this._huhu_spine, DataManagerShortcuts.GetSavedPositon(this._huhu_spine), false);
        NGUIEventDelegate dividerDelegateEgg = this._huhu_spine.AddComponent<NGUIEventDelegate>();
        dividerDelegateEgg.OnTouchBegin += new NGUIEventDelegate.EventParams(this.OnDividerTouchBegin);
        dividerDelegateEgg.OnMoving += new NGUIEventDelegate.EventParams(this.OnDividerMoving);
        dividerDelegateEgg.OnTouchEnd += new NGUIEventDelegate.EventParams(this.OnDividerTouchEnd);
        this.PlayTimeLoop();

        yield return new WaitForSeconds(0.5f);

        // Bobbing starts 0.5 s after the move-in begins.
        isSuspend = true;
    }

    private void OnDividerTouchBegin(NGUIEventDelegate sender)
    {
        // Bobbing stops first, then the character tweens to the finger over 0.1 s.
        isSuspend = false;
        Common.PlaySoundEffect("Common:010");
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
        StopFingerMoveTip();
        StopFingerMoveTip();
        myUtils.OnclickBool = false;
    }

    private void OnDividerMoving(NGUIEventDelegate sender)
    {
        // Killing the touch-begin tween keeps it from pulling the character while it follows the
        // touch directly.
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);

        // On a hit with machine_panel the flag is set and the current touch is ended through
        // myUtils.
        if(GameTool.RayCastHit2D(machine_panel, sender.gameObject, null)){
            haveCollision = true;
            myUtils.EndCurrentTouch();
        }
    }
    private void OnDividerTouchEnd(NGUIEventDelegate sender)
    {
        if(haveCollision)
        {
            // The collider is disabled so the character cannot be dragged again, and it moves to
            // the "pos" object over 1 s before pouring.
            sender.gameObject.GetComponent<BoxCollider>().enabled= false;
            Sequence tweenSe = DOTween.Sequence();
            GameObject offPos = GameObject.Find("pos");
            tweenSe.Append(_huhu_spine.transform.DOMove(offPos.transform.position, 1f));
            tweenSe.AppendCallback(() =>
            {
                // The pour animation's length sets the wait before the character leaves; the copy
                // appears at zero scale and PlayhuhuAnimation grows it from 1 s to 4 s.
                TrackEntry track = _huhu_spine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniPour", false);
                float duration = track.animation.duration;
                _huhu005.transform.localScale = new Vector3(0, 0, 0);
                _huhu005.SetActive(true);
                StartCoroutine(PlaySoundStop(4.6f));  //声音拉长4.6f
                Invoke("PlayhuhuAnimation", 1f);
                Sequence tweenSe1 = DOTween.Sequence();
                tweenSe1.PrependInterval(duration);
                tweenSe1.AppendCallback(() =>
                {
                    Common.PlaySoundEffect("Common:045");
                    magic002.GetComponent<ParticleSystem>().Play();
                    tip02.GetComponent<ParticleSystem>().Play();
                    myUtils.MoveOut(_huhu_spine, new Vector3(Screen_Left.transform.position.x-1f, _huhu_spine.transform.position.y, _huhu_spine.transform.position.z));
                });
                // Both intervals are prepended, so the callbacks run back to back after 0.4 s plus
                // the pour length: the character leaves with sparkles, and the switch becomes
                // tappable with the blink hint starting 1 s later.
                tweenSe1.PrependInterval(0.4f);
                tweenSe1.AppendCallback(() =>
                {
                    _off.GetComponent<BoxCollider>().enabled = true;
                    GameObject offPos1 = GameObject.Find("offPos");
                    InvokeRepeating("ClickTip", 1f, 1f);
                });
            });
        }
        else
        {
            // Without a hit the character goes back to its saved position in 0.3 s, then bobbing
            // and the finger hint resume.
            Sequence mSequence = DOTween.Sequence();
            mSequence.Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.3f));
            mSequence.InsertCallback(0.3f, () =>
            {
                this.isSuspend = true;
                this.PlayTimeLoop();
            });
        }
    }

    private IEnumerator PlaySoundStop(float time)
    {
        yield return new WaitForSeconds(0.2f);
        Common.PlaySoundEffect("P009:008");
        // With time 4.6 the pour sound plays from 0.2 s and stops at 0.2 + 3.6 = 3.8 s.
        yield return new WaitForSeconds(time - 1f);
        Common.StopSoundEffect("P009:008");
    }

    private void ClickTip()
    {
        // The hint toggles each tick, and the counter grows only on ticks where it is off, so once
        // every 2 s; after a prompt resets it to 0 it reaches 5 again 10 s later, and the prompt
        // is skipped while the sound still plays.
        if (!clickTip.activeSelf)
        {
            playSoundIndxe++; 
        }
        if (!Common.IsPlaySoundEffect("Common:023") && !clickTip.activeSelf && playSoundIndxe >= 5)
        {
            playSoundIndxe = 0;
            Common.PlaySoundEffect("Common:023");
        }
        clickTip.SetActive(!clickTip.activeSelf);
    }

    private void PlayhuhuAnimation()
    {
        _huhu005.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(_huhu005), 3f);
    }

    private void PlayTimeLoop()
    {
        // The hint swipes from the character's home to finish05 after 5 s, repeating with 5 s gaps
        // and 2 s per swipe.
        PlayFingerMoveTip(DataManagerShortcuts.GetSavedPositon(_huhu_spine), finish05.transform.position, 2, 5f, 5f, 2f);
    }
    private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos, int tipCount = 2, float delay = 5, float restart = 5, float duration = 2)
    {
        // One instance is created under Top_Ui and reused, and stopping it first keeps repeated
        // calls from stacking hints.
        StopFingerMoveTip();

        if (fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", Top_Ui, true);
        }
        FingerMoveTip tip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        tip.startDelay = delay;
        tip.tipCount = 2;
        tip.restartDelay = restart;
        tip.repeatForver = true;
        tip.startPos = startPos;
        tip.endPos = endPos;
        tip.duration = duration;
        tip.PlayFingerTip();
    }
    private void StopFingerMoveTip()
    {
        // Does nothing if no hint has been created yet.
        if (fingerMoveTipGo != null)
        {
            FingerMoveTip tip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            tip.StopFingerTip();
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
        if (isSuspend == true)
        {
            // Y is set to oldPos plus cos(radian) × 0.03, a swing of 0.03 units above and below
            // home that replaces the position rather than adding to it.
            radian += perRadian;
            float dy = Mathf.Cos(radian) * radius;
            _huhu_spine.transform.position = oldPos + new Vector3(0, dy, 0);
        }
    }
    protected override void OnNotifySnapshotBefore()
    {
        // Top_Ui, which holds the finger hint, is hidden while a snapshot is taken and shown again
        // when it closes.
        base.OnNotifySnapshotBefore();
        this.Top_Ui.SetActive(false);
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        this.Top_Ui.SetActive(true);
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P009;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P009_2;
    }

}
