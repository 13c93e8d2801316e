/*
 * Runs a drag-to-pour step. The muzi object slides in from the left, then butter01 slides in from
 * the right with a finger-drag hint. Dragging the butter paints onto a CandyCanvas texture until
 * the canvas reports the fill threshold; then the butter leaves and the huhu spine slides in.
 * Dropping huhu inside muzi's bounds tweens it to "pos", plays aniPour and, once that finishes,
 * loads P008_3. The move handler sets _isDrawEnd and the end handler reads it, while _startPos and
 * _endPos feed the shared drag hint.
 */
using DG.Tweening;
using Extensions;
using WelneVan;
using UnityEngine;

/// <summary>
/// 蛋糕制作 -- 倒奶油
/// </summary>
public class P008Scene02 : PBase {

    private GameObject _huhuSpine;              //呼呼

    private GameObject _muzi;                   //木子

    private GameObject _butter;                 //黄油

    private GameObject _huhuInBowl;             //碗里的呼呼

    private GameObject _fingerTipEndPos;        //手指拖拽动画的终点

    private GameObject _topPanel;               //用于拖拽其他界面物体的图层

    /// <summary>
    /// Set to butter's resting spot in MoveInButter and replaced by huhu's resting spot in
    /// MoveInHuhu, while _endPos keeps fingerTipPos, so both drag hints end at the same point.
    /// </summary>
    private Vector3 _startPos;                  //开始位置

    private Vector3 _endPos;                    //结束位置

    /// <summary>
    /// Paint points are taken from this object's position rather than the raw touch point; during a
    /// move it has just been placed at the touch, so the stroke follows the finger.
    /// </summary>
    private GameObject _collisionGo;            //黄油容器

    private float _fillPercent = 0.9f;          //倒到黄油容器的90%就算完成

    /// <summary>
    /// Written only in OnThingTouchMove and read in OnThingTouchEnd, where it decides between
    /// snapping back and finishing the pour.
    /// </summary>
    private bool _isDrawEnd;                    //黄油是否被画满

    private ParticleSystem _butterParticle;     //黄油容器的粒子特效

    private GameObject _drawTexture;            //用于画的UITexture

    private CandyCanvas _mCanvas;               //用于画

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P008_2;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P008;
    }

    /// <summary>
    /// The lookups must run first, because InitState, InitTouch and InitDraw all dereference the
    /// fields FindGameObject fills.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();

        FindGameObject();

        InitState();

        InitTouch();

        InitDraw();
    }

    public override void startGame()
    {
        base.startGame();

        // Starts the chain: muzi slides in, its completion brings in the butter, and touch is
        // enabled only after the butter lands.
        MoveInMuzi();

        m_commonUI.showStar(true);

        m_commonUI.lightToStar(1, false, true);
    }

    private void InitDraw()
    {
        // Clears the flag and the render, so the canvas starts empty each time the scene wakes.
        _isDrawEnd = false;

        _collisionGo = _butter;

        _drawTexture = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "Texture");

        _mCanvas = _drawTexture.GetComponent<CandyCanvas>();

        _mCanvas.SetDefaultCanvasMaterial();

        _mCanvas.ClearDrawRender();
    }


    private bool IsDrawComplete()
    {
        return _mCanvas.IsFinishDraw(_fillPercent);
    }


    /// <summary>
    /// Both draggable objects use the same pattern: touch begin lifts the object onto _topPanel,
    /// each move pins it to the touch, and touch end either accepts the drop or restores it.
    /// </summary>
    private void InitTouch()
    {
        NGUIEventDelegate listenerButter = _butter.AddComponent<NGUIEventDelegate>();
        listenerButter.OnTouchBegin += OnThingTouchBegin;
        listenerButter.OnMoving += OnThingTouchMove;
        listenerButter.OnTouchEnd += OnThingTouchEnd;

        ColliderEventTrigger triggerButter = _butter.AddComponent<ColliderEventTrigger>();
        triggerButter.triggerName = "muzi";

        NGUIEventDelegate listenerHukhu = _huhuSpine.AddComponent<NGUIEventDelegate>();
        listenerHukhu.OnTouchBegin += OnHuhuTouchBegin;
        listenerHukhu.OnMoving += OnHuhuTouchMove;
        listenerHukhu.OnTouchEnd += OnHuhuTouchEnd;

        ColliderEventTrigger triggerHuhu = _huhuSpine.AddComponent<ColliderEventTrigger>();
        triggerHuhu.triggerName = "muzi";
    }


    private void OnHuhuTouchBegin(NGUIEventDelegate sender)
    {
        SoundUtil.PlayFingerAttatch();

        AnimationHelper.StopSuspenAnim();
        // Position and parent are saved here so a failed drop can put the object back exactly
        // where it was.
        DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);

        StopFingerMoveTip();

        // Reparenting to the drag panel keeps the object in one layer while it moves;
        // MarkParentAsChanged lets NGUI refresh its widgets for the new parent.
        sender.transform.parent = _topPanel.transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);

        sender.gameObject.ActiveBoxCollider(false);

        // Earlier tweens are killed, then a short 0.1 s tween glides the object to the touch point
        // instead of jumping.
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos),
            0.1f);
    }

    private void OnHuhuTouchMove(NGUIEventDelegate sender)
    {
        // Kills the begin tween, so it cannot pull the object away from the position set on the
        // next line.
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }

    private void OnHuhuTouchEnd(NGUIEventDelegate sender)
    {
        //判断是否落入碗中
        bool inBound = Utility.CheckTouchPointInBound(_muzi);
        if (inBound)
        {
            sender.gameObject.GetComponent<BoxCollider>().enabled = false;

            // "pos" is looked up on every successful drop; the travel time comes from the two
            // positions with a factor of 1.0.
            Vector3 targetPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "pos").transform.position;

            float time = Interaction.GetTimeOfTwoPos(targetPos, sender.gameObject.transform.position, 1.0f);

            sender.gameObject.transform.DOMove(
                targetPos, time).OnComplete(PlayHuhuPureAnim);

        }
        else
        {
            // After the 0.2 s return tween, parent, collider, idle float and hint are all
            // restored, so the object can be dragged again.
            sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f).OnComplete(() =>
            {
                AnimationHelper.PlaySuspenAnim(sender.gameObject);
                sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
                sender.gameObject.ActiveBoxCollider(true);

                NGUITools.MarkParentAsChanged(sender.gameObject);

                ShowFingerMoveTip();
            });
        }
    }


    private void PlayHuhuPureAnim()
    {
        // Plays aniPour once; the pour sound starts 0.35 s in and stops 0.7 s before the clip
        // ends. For a 2 s clip, huhu04 gets timings of 1.6 s and 0.4 s, and the sound runs from
        // 0.35 s to 1.3 s.
        var spine = _huhuSpine.GetComponent<Spine.Unity.SkeletonAnimation>();

        Spine.TrackEntry trackEntry = spine.Play("aniPour", false);

        Interaction.DelayExec(0.35f, () =>
        {
            Common.PlaySoundEffect("P008:011");
        });

        float time = trackEntry.animation.duration;
        Interaction.ShowThing(_huhuInBowl, time * 0.8f, time * 0.2f, null, 0.2f);

        Interaction.DelayExec(trackEntry.animation.duration - 0.7f, () =>
        {
            Common.StopSoundEffect("P008:011");
        });

        // The name check ignores completions of other clips. A zero TimeScale freezes the skeleton
        // on its last pose while it moves out right over 1.5 s, after which GoNextScene runs.
        spine.state.Complete += (Spine.TrackEntry entry) =>
        {
            if (entry.animation.name == "aniPour")
            {
                spine.state.TimeScale = 0;

                Interaction.MoveOut(_huhuSpine, Direction.Right, GoNextScene, 1.5f);

                //完成结束的特效
                Interaction.PlayParticle("finish");

                SoundUtil.PlayBigStepComplete();
            }
        };
    }

    private void OnThingTouchBegin(NGUIEventDelegate sender)
    {
        AnimationHelper.StopSuspenAnim();

        DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);

        StopFingerMoveTip();

        // The particle runs only while the butter is held; OnThingTouchEnd stops it on every
        // release.
        _butterParticle.Play();

        SoundUtil.PlayFingerAttatch();

        sender.transform.parent = _topPanel.transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);

        sender.GetComponentInChildren<BoxCollider>().enabled = false;

        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos),
            0.1f);

        // The stroke starts at the butter's pre-drag position, because the 0.1 s tween has only
        // just begun.
        _mCanvas.BeginDraw(_collisionGo.transform.position, Color.red, Vector3.one);
    }

    private void OnThingTouchMove(NGUIEventDelegate sender)
    {
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        _mCanvas.DrawPoint(_collisionGo.transform.position, Color.red, Vector3.one);

        // The pour sound starts only while the touch is over the texture, and only if it is not
        // already playing, so repeated move events do not restart it.
        if (Utility.CheckTouchPointInBound(_drawTexture))
        {
            if (!Common.IsPlaySoundEffect("P008:010"))
            {
                Common.PlaySoundEffect("P008:010");
            }
        }

        // Once the fill threshold is reached, ProcessTouch(false, true) makes NGUI release the
        // current touch, so OnThingTouchEnd runs with _isDrawEnd already true without the finger
        // lifting.
        if (IsDrawComplete())
        {
            _isDrawEnd = true;

            if (UICamera.current)
            {
                UICamera.current.ProcessTouch(false, true);
            }

            Interaction.PlayParticle("finish02");
        }
    }

    private void OnThingTouchEnd(NGUIEventDelegate sender)
    {
        // The stroke is closed and the particle stopped on every release, whether or not the pour
        // is finished.
        _mCanvas.EndDraw();
        _butterParticle.Stop();

        if (!_isDrawEnd)
        {
            sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f).OnComplete(() =>
            {
                AnimationHelper.PlaySuspenAnim(sender.gameObject);
                sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;

                NGUITools.MarkParentAsChanged(sender.gameObject);

                ShowFingerMoveTip();
            });
        }
        else
        {
            // On success the painted texture is replaced by the butter02 resource. The butter's
            // collider is turned off so it cannot be grabbed while leaving, and MoveInHuhu runs
            // once it has moved out.
            _drawTexture.GetComponent<UITexture>().mainTexture =
              Resources.Load<Texture>("UI/P008/butter02");

            SoundUtil.PlaySmallStepComplete(0f, false);

            _butter.GetComponent<BoxCollider>().enabled = false;

            Interaction.MoveOut(_butter, Direction.Right, MoveInHuhu, 0.5f);
        }
    }


    private void InitState()
    {
        // Positions are saved while the objects are still at their scene positions, before later
        // code moves them off-screen.
        DataManagerShortcuts.SaveCurrentPosition(_butter);
        DataManagerShortcuts.SaveCurrentPosition(_muzi);

        _butter.SetActive(false);
        _huhuSpine.SetActive(false);

        DataManagerShortcuts.SaveCurrentPosition(_huhuSpine);

        _huhuInBowl.SetActive(false);
        _fingerTipEndPos.SetActive(false);
        _muzi.SetActive(false);

        // Sorting order 901 is given to the particle, and it is stopped until the first drag
        // starts it.
        _butterParticle.gameObject.Order(901);
        _butterParticle.Stop();
    }


    private void FindGameObject()
    {
        _huhuSpine = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "Spine GameObject (huhu)");
        _muzi = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "muzi");
        _butter = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "butter01");
        // huhu04 is searched inside muzi only; every other object is searched by name under UI
        // Root.
        _huhuInBowl = WJUtils.FindGameObjectByNameInAllChildren(_muzi, "huhu04");
        _fingerTipEndPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "fingerTipPos");
        _topPanel = Interaction.GetOrCreateObjectDragPnl();

        _butterParticle = _butter.GetComponentInChildren<ParticleSystem>();
    }

    private void MoveInMuzi()
    {
        System.Action onCompleted = () =>
        {
            MoveInButter();
        };

        // muzi is placed off-screen on the left and moves in over 1 s; the butter is brought in
        // only after that.
        Interaction.SetObjectOutScreen(_muzi, Direction.Left, false);
        Interaction.MoveIn(_muzi, onCompleted, 1f, Ease.OutBack, true, true);
    }

    private void MoveInButter()
    {
        Interaction.SetObjectOutScreen(_butter, Direction.Right, false);
        // The collider stays off during the slide-in, so the butter cannot be grabbed mid-tween.
        // The hint positions are captured only after it lands.
        _butter.ActiveBoxCollider(false);

        System.Action runAnim = () =>
        {
            AnimationHelper.PlaySuspenAnim(_butter);

            _startPos = _butter.transform.position;
            _endPos = _fingerTipEndPos.transform.position;

            SetSceneTouchEnable(true);

            _butter.ActiveBoxCollider(true);

            ShowFingerMoveTip();
        };

        Interaction.MoveIn(_butter, runAnim, 0.5f, Ease.OutBack, true, true);
    }

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        // Hides the finger hint panel while a snapshot is taken; OnNotifySnapshotClose shows it
        // again.
        WelneVan.Interaction.HideFingerTipPanel();
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        WelneVan.Interaction.ShowFingerTipPanel();
    }

    private void StopFingerMoveTip()
    {
        TipUtil.StopFingerMoveTip();
    }

    private void ShowFingerMoveTip()
    {
        // Scene touch is enabled again on every call, including after a failed drop.
        SetSceneTouchEnable(true);
        TipUtil.PlayFingerMoveTip(_startPos, _endPos);
    }

    private void MoveInHuhu()
    {
        System.Action runAnimation = () =>
        {
            AnimationHelper.PlaySuspenAnim(_huhuSpine);

            _startPos = _huhuSpine.transform.position;

            ShowFingerMoveTip();

            AnimationHelper.PlaySuspenAnim(_huhuSpine);

            _huhuSpine.ActiveBoxCollider(true);
        };

        // huhu is not touchable until its 1 s slide-in ends. _startPos becomes its landing spot,
        // so the hint now runs from huhu to fingerTipPos.
        _huhuSpine.ActiveBoxCollider(false);
        WelneVan.Interaction.SetObjectOutScreen(_huhuSpine, Direction.Right, false);
        WelneVan.Interaction.MoveIn(_huhuSpine, runAnimation, 1f, Ease.OutBack, true, true);
    }

    private void GoNextScene()
    {
        gotoScene(PageNumber.P008_3);
    }
}
