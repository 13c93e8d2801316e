/*
 * Runs a four-step touch cleaning page: the player drags a random set of trash pieces into a trash
 * can, mops a dirty floor texture, sprays three ash spots with a bottle, then wipes the wet marks
 * that spraying reveals with a towel. Each step slides its tool in from off screen, turns on the
 * colliders it needs and plays a finger tip. Completion is checked in the touch handlers and leads
 * into the next tool's move-in callback, and the last step jumps to page P007_2. _tipObjects is
 * the shared to-do list for the active step: it is refilled when a step starts and shrinks as
 * items are finished. A dragged object is moved under the top drag panel while held, then either
 * consumed or tweened back to its saved position and parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using WelneVan;
using DG.Tweening;
using Extensions;

/// <summary>
/// Page controller for P007; both page-number overrides report P007.
/// </summary>
public class P007Scene : PBase
{
    /// <summary>
    /// Ash spots the bottle sprays; their trailing digit links each to its water00N and ashwater00N
    /// objects.
    /// </summary>
    private GameObject _ash001;
    private GameObject _ash002;
    private GameObject _ash003;
    private GameObject _toolPanel;
    private GameObject _trashPanel;
    private GameObject _mop;
    private GameObject _towel;
    private GameObject _bottle;
    /// <summary>
    /// Drop target for the trash step; a drop counts only if the touch point is inside its
    /// BoxCollider bounds.
    /// </summary>
    private GameObject _trashCan;

    /// <summary>
    /// Plays only while the mop is held.
    /// </summary>
    private ParticleSystem _mopParticle;    
    /// <summary>
    /// Brush point for the mop: the floor canvas is painted at this object's world position, not at
    /// the raw touch position.
    /// </summary>
    private GameObject _cleanPos;
    /// <summary>
    /// Brush point for the towel, used the same way as _cleanPos on each ash canvas.
    /// </summary>
    private GameObject _towelCleanPos;

    private ParticleSystem _towelParticle;

    /// <summary>
    /// Floor brush scale passed to every BeginDraw/DrawPoint call on the floor canvas.
    /// </summary>
    [Tooltip("地板清洁笔刷的scale")]
    public Vector3 FloorDrawPointScale = Vector3.one * 2;
    /// <summary>
    /// Threshold passed to IsFinishDraw for the floor; the mop step ends once the canvas reports
    /// this fraction done.
    /// </summary>
    [Tooltip("地板清洁的默认完成度")]
    public float FloorFillPercent = 0.9f;
    [Tooltip("毛巾清洁笔刷的scale")]
    public Vector3 TowelDrawPointScale = Vector3.one;
    /// <summary>
    /// Threshold passed to IsFinishDraw for each ash canvas in the towel step.
    /// </summary>
    [Tooltip("毛巾清洁的默认完成度")]
    public float TowelFillPercent = 0.8f;

    /// <summary>
    /// A spray hits an ash spot when that spot's BoxCollider contains this point.
    /// </summary>
    private GameObject _sprayPos;
    private bool _isSprayWaterEnd;

    /// <summary>
    /// Ash canvases still left to wipe; each is removed and destroyed once it passes
    /// TowelFillPercent, and an empty list ends the towel step.
    /// </summary>
    private List<CandyCanvas3D> _ashCanvases = new List<CandyCanvas3D>();

    /// <summary>
    /// To-do list for the active step: chosen trash, then the three ash objects, then the three
    /// ashwater objects.
    /// </summary>
    private List<GameObject> _tipObjects = new List<GameObject>();
    /// <summary>
    /// Copy of the chosen trash taken in InitState; it is not pruned when pieces are destroyed, so
    /// it is only walked before any piece is dragged.
    /// </summary>
    private List<GameObject> _trashs = new List<GameObject>();
    /// <summary>
    /// Trash pieces being held or still tweening; while it is non-empty PlayTrashMoveTip does
    /// nothing.
    /// </summary>
    private List<GameObject> _dragTrashs = new List<GameObject>();
    /// <summary>
    /// Set in OnMopTouchMove when the floor passes its threshold, and read in OnMopTouchEnd to
    /// choose between finishing and returning the mop.
    /// </summary>
    private bool _isCleanFloorEnd;

    /// <summary>
    /// Dirty floor overlay painted by the mop; its collider stays off until the trash can leaves.
    /// </summary>
    private GameObject _drawTexture;
    private CandyCanvas3D _canvas;
    private GameObject _topPanel;
    /// <summary>
    /// How many of the eight trash pieces are shown.
    /// </summary>
    private int _trashCount = 5;

    public float FocusScale = 1.5f;

    private List<GameObject> _hintMatchs = new List<GameObject>();

    /// <summary>
    /// Wet-ash overlays that become visible after spraying and are wiped by the towel.
    /// </summary>
    private GameObject _ashDrawTexture1;
    private GameObject _ashDrawTexture2;
    private GameObject _ashDrawTexture3;

    private CandyCanvas3D _canvas1;
    private CandyCanvas3D _canvas2;
    private CandyCanvas3D _canvas3;

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P007;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P007;
    }

    protected override void SuperAwake()
    {
        // Order matters: references must be found before InitState uses them, and InitState fills
        // _trashs, which RegisterEvent iterates.
        base.SuperAwake();
        FindGameObject();
        InitState();
        RegisterEvent();
    }

    public override void startGame()
    {
        base.startGame();
        // Only the trash can is started here; each later tool is brought in when the step before
        // it ends.
        MoveInTrashCan();
        m_commonUI.showStar(true, 1f, false);
    }

    protected override void OnNotifySnapshotBefore()
    {
        // The finger tip panel is hidden while a snapshot is taken and shown again when the
        // snapshot closes.
        base.OnNotifySnapshotBefore();
        Interaction.HideFingerTipPanel();
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        Interaction.ShowFingerTipPanel();
    }

    private void FindGameObject()
    {
        _trashPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "trash_panel");
        // Picks _trashCount values from 1–8; each value N selects the objects trash00N and
        // trash00N_s.
        int[] rdnums = Utility.RandomChoose(_trashCount, new int[] { 1, 2, 3, 4, 5, 6, 7, 8 });
        // All eight pieces and their shadows are hidden first, so only the chosen ones remain
        // visible.
        for (int i = 1; i <= 8; i++)
        {
            GameObject go = WJUtils.FindGameObjectByNameInAllChildren(_trashPanel, "trash00" + i);
            GameObject go1 = WJUtils.FindGameObjectByNameInAllChildren(_trashPanel, "trash00" + i + "_s");
            go.Hide();
            go1.Hide();
        }
        // For example, if rdnums holds 2, 5, 7, 1 and 8, then trash002, trash005, trash007,
        // trash001 and trash008 are shown with their shadows and become the to-do list.
        foreach (int i in rdnums)
        {
            GameObject go = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "trash00" + i);
            go.Show();
            GameObject go2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "trash00" + i + "_s");
            go2.Show();
            _tipObjects.Add(go);
        }

        _mop = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "mop");
        _towel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "towel");
        _bottle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bottle");
        _trashCan = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "trash");
        _mopParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "p007_mop").GetComponent<ParticleSystem>();
        _towelParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "p007_towel").GetComponent<ParticleSystem>();
        _sprayPos = WJUtils.FindGameObjectByNameInAllChildren(_bottle, "SprayPos");

        _topPanel = Interaction.GetOrCreateObjectDragPnl();

        _drawTexture = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "dirty001");
        _canvas = _drawTexture.GetComponent<CandyCanvas3D>();
        // Loads the dirty floor image and its clean counterpart into the material's _MainTex and
        // _TargetTex slots before the canvas is reset.
        _canvas.gameObject.GetComponent<UITexture>().material.SetTexture("_MainTex", Resources.Load<Texture>("UI/P007/dirty001"));
        _canvas.gameObject.GetComponent<UITexture>().material.SetTexture("_TargetTex", Resources.Load<Texture>("UI/P007/dirty001_none"));
        _canvas.SetDefaultCanvasMaterial();
        _canvas.ClearDrawRender();
        _cleanPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "clean_pos");

        _ash001 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ash001");
        _ash002 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ash002");
        _ash003 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ash003");
        _ashDrawTexture1 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ashwater001");
        _ashDrawTexture2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ashwater002");
        _ashDrawTexture3 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "ashwater003");

        _toolPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "tool_panel");

        // These three canvases are the towel's wipe targets.
        _canvas1 = _ashDrawTexture1.GetComponent<CandyCanvas3D>();
        _canvas2 = _ashDrawTexture2.GetComponent<CandyCanvas3D>();
        _canvas3 = _ashDrawTexture3.GetComponent<CandyCanvas3D>();

        _ashCanvases.Add(_canvas1);
        _ashCanvases.Add(_canvas2);
        _ashCanvases.Add(_canvas3);

        _towelCleanPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "towelClean_pos");

        // Each ash canvas is reset so wiping starts from zero.
        foreach(var one in _ashCanvases)
        {
            one.SetDefaultCanvasMaterial();
            one.ClearDrawRender();
        }


    }

    private void InitState()
    {
        // Every tool starts hidden and is shown only when its step begins.
        _mop.SetActive(false);
        _towel.SetActive(false);
        _bottle.SetActive(false);
        _trashCan.SetActive(false);

        _drawTexture.ActiveBoxCollider(false);

        // _tipObjects is copied here because it shrinks as trash is binned, while _trashs keeps
        // every chosen piece for event registration.
        _trashs.AddRange(_tipObjects);
    }

    private void MoveInTrashCan()
    {
        // Saves the on-screen position, parks the can off screen to the right, then tweens it back
        // in over 1.5 s with a bounce.
        _trashCan.SaveCurrentPosition();
        _trashCan.SetObjectOutScreen(Direction.Right,false);
        _trashCan.MoveIn( ()=> {
            // Trash colliders turn on only after the can has arrived, so no piece can be dragged
            // before then.
            foreach(var one in _trashs)
            {
                one.ActiveBoxCollider(true);
            }
            PlayTrashMoveTip();

        },1.5f,Ease.OutBounce,true,true);
    }

    private void PlayTrashMoveTip()
    {
        // No tip is shown while a piece is held or still moving; the tip is tried again when that
        // piece lands or returns.
        if(_dragTrashs.Count > 0)
        {
            return;
        }
        // An empty list means every chosen piece is binned: the can leaves and the first star
        // lights.
        if(_tipObjects.Count == 0)
        {
            MoveOutTrashCan();
            m_commonUI.lightToStar(1, true);
            return;
        }
        // The tip points from a random remaining piece to the can.
        int index = UnityEngine.Random.Range(0, _tipObjects.Count);
        GameObject one = _tipObjects[index];
        TipUtil.PlayFingerMoveTip(one, _trashCan, 1.5f, 2f, 6f);
        _trashCan.PlayShakeAnim(6.0f);
    }

    private void MoveOutTrashCan()
    {
        // When the can has left, the floor collider turns on and the mop comes in.
        _trashCan.MoveOut( Direction.Right,()=> {

            _drawTexture.ActiveBoxCollider(true);
            MoveInMop();
        }, 1.5f, true, true);
    }

    private void MoveInMop()
    {
        _mop.SaveCurrentPosition();

        _mop.SetObjectOutScreen(Direction.Right, false);
        _mop.MoveIn(() =>
        {

            _mop.ActiveBoxCollider(true);
            PlayMopMoveTip();
        }, 1.5f, Ease.OutBounce, true, true);
    }

    private void PlayMopMoveTip()
    {
        GameObject tipPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "mopTip_pos");
        // The mop tip points from the mop to the mopTip_pos marker.
        TipUtil.PlayFingerMoveTip(_mop, tipPos, 1.5f, 2f, 6f);
        _mop.PlayShakeAnim(6f);

    }

    private void PlayTowelMoveTip()
    {
        // Guard for an empty list, since indexing an empty _tipObjects would throw.
        if(_tipObjects.Count == 0)
        {
            return;
        }
        int index = UnityEngine.Random.Range(0, _tipObjects.Count);
        TipUtil.PlayFingerMoveTip(_towel, _tipObjects[index], 1.5f, 2f, 6f);
    }

    private void PlayBottleMoveTip()
    {
        // No empty-list guard; callers reach this only when the list holds items: right after
        // MoveInCleanBottle fills it, or from OnBottleTouchEnd's non-empty branch.
        int index = UnityEngine.Random.Range(0, _tipObjects.Count);

        GameObject sprayTipPos = WJUtils.FindGameObjectByNameInAllChildren(_bottle, "TipPos");

        TipUtil.PlayFingerMoveTip(sprayTipPos, _tipObjects[index], 1.5f, 2f, 6f);
    }

    private void MoveOutBootle()
    {
        // The bottle leaves downward and is destroyed, then the towel comes in.
        _bottle.MoveOut( Direction.Down,()=> {
            GameObject.Destroy(_bottle);
            MoveInTowel();
        }, 1f, true, true);
    }

    private void MoveInTowel()
    {
        // The towel's to-do list becomes the three wet-ash overlays, so tips point at them.
        _tipObjects.Clear();
        _tipObjects.Add(_ashDrawTexture1);
        _tipObjects.Add(_ashDrawTexture2);
        _tipObjects.Add(_ashDrawTexture3);

        _towel.SaveCurrentPosition();

        _towel.SetObjectOutScreen(Direction.Right,false);
        _towel.MoveIn(()=> {

            _towel.ActiveBoxCollider(true);

            PlayTowelMoveTip();

            _towel.PlaySuspenAnim();

        }, 1f, Ease.OutBounce, true, true);
    }

    private void RegisterEvent()
    {
        // Every chosen piece gets touch handlers now, with its collider off until the can arrives.
        foreach (var one in _trashs)
        {
            one.ActiveBoxCollider(false);
            NGUIEventDelegate eventD = one.AddComponent<NGUIEventDelegate>();
            eventD.OnTouchBegin += OnTrashTouchBegin;
            eventD.OnMoving += OnTrashTouchMove;
            eventD.OnTouchEnd += OnTrashTouchEnd;
        }

        // The tools are inactive at this point but still get their handlers; their colliders stay
        // off until each tool's MoveIn callback turns them on.
        _mop.ActiveBoxCollider(false);
        NGUIEventDelegate mopevent = _mop.AddComponent<NGUIEventDelegate>();
        mopevent.OnTouchBegin += OnMopTouchBegin;
        mopevent.OnMoving += OnMopTouchMove;
        mopevent.OnTouchEnd += OnMopTouchEnd;

        _bottle.ActiveBoxCollider(false);
        NGUIEventDelegate bottleEvent = _bottle.AddComponent<NGUIEventDelegate>();
        bottleEvent.OnTouchBegin += OnBottleTouchBegin;
        bottleEvent.OnMoving += OnBottleTouchMove;
        bottleEvent.OnTouchEnd += OnBottleTouchEnd;

        _towel.ActiveBoxCollider(false);
        NGUIEventDelegate towelEvent = _towel.AddComponent<NGUIEventDelegate>();
        towelEvent.OnTouchBegin += OnTowelTouchBegin;
        towelEvent.OnMoving += OnTowelTouchMove;
        towelEvent.OnTouchEnd += OnTowelTouchEnd;
    }

    private void OnTowelTouchBegin(NGUIEventDelegate sender)
    {
        // Particles run only while the towel is held.
        _towelParticle.Play();
        AnimationHelper.StopSuspenAnim();
        // Collider stays off while held; the return tween turns it back on if wiping is not
        // finished.
        sender.gameObject.ActiveBoxCollider(false);
        sender.gameObject.SaveCurrentPosition();
        // The original parent is saved so a returning towel can be put back under it.
        sender.SaveUserData("parent", sender.transform.parent);
        SoundUtil.PlayFingerAttatch();
        StopFingerMoveTip();
        // Moving the towel under the top drag panel keeps it above the scene while dragged;
        // MarkParentAsChanged makes NGUI refresh the widget after reparenting.
        sender.transform.parent = _topPanel.transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);
        // Any running tween is killed, and the towel glides to the finger over 0.1 s.
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);

        // Drawing starts on every remaining ash canvas at the towel's brush point, whichever spot
        // it is over.
        foreach (var one in _ashCanvases)
        {
            one.BeginDraw(_towelCleanPos.transform.position, Color.red, TowelDrawPointScale);
        }
    }

    private void OnTowelTouchMove(NGUIEventDelegate sender)
    {
        // Kills the 0.1 s tween from touch begin so it cannot override the direct position set.
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        foreach(var one in _ashCanvases)
        {
            one.DrawPoint(_towelCleanPos.transform.position, Color.red, TowelDrawPointScale);
            // The wiping sound starts only while the brush point is inside a spot and the sound is
            // not already playing, so it does not restart each frame.
            if (one.GetComponent<BoxCollider>().ContainsPoint(_towelCleanPos.transform.position) && 
                !Common.IsPlaySoundEffect("P007:005"))
            {
                Common.PlaySoundEffect("P007:005");
            }
        }
      
        // Once all spots are wiped, the collider stays off and the touch is ended, so the towel
        // cannot be picked up again.
        if (IsTowelCleanComplete())
        {
            sender.gameObject.ActiveBoxCollider(false);
            Interaction.EndThisTouch();
        }
    }

    /// <summary>
    /// Checks each canvas against TowelFillPercent, runs the finish effects for every one that
    /// passed, and removes it from the to-do list.
    /// </summary>
    private bool IsTowelCleanComplete()
    {
        int drawCount = 0;
        CandyCanvas3D destoryCanvas = null;
        foreach (var one in _ashCanvases)
        {
            if (one.IsFinishDraw(TowelFillPercent))
            {
                drawCount++;
                destoryCanvas = one;
                one.EndDraw();
                one.gameObject.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/P007/ashwater001_none");
                Interaction.PlayParticle("finish04", null, one.gameObject.transform.position);
                _tipObjects.Remove(one.gameObject);
                SoundUtil.PlaySmallStepComplete();
            }
        }
        // Only the last canvas that passed in this pass is removed and destroyed, after the loop
        // rather than during it; any other that passed stays in the list for the next call.
        // Example: with three spots left, if the second passes, drawCount is 1, two canvases
        // remain and false is returned.
        if(destoryCanvas)
        {
            _ashCanvases.Remove(destoryCanvas);
            destoryCanvas.gameObject.Destroy();
        }
        // True when all three pass in one call or no canvas is left.
        if(drawCount == 3 || _ashCanvases.Count == 0)
        {
            return true;
        }
       
        return false ;
    }

    private void OnTowelTouchEnd(NGUIEventDelegate sender)
    {   
        _towelParticle.Stop();
        // Drawing ends on every remaining canvas whether or not the step is done.
        foreach( var one in _ashCanvases)
        {
            one.EndDraw();
        }

        // With no canvases left, the second star lights and the towel leaves; otherwise the towel
        // tweens back, regains its parent and collider, and the tip and float animation restart.
        if(_ashCanvases.Count == 0)
        {
            m_commonUI.lightToStar(2, true);
            Interaction.PlayParticle("p007finish", "ashcleanparticle_pos");
            MoveOutTowel();
        }
        else
        {
            sender.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.2f).OnComplete(() => {
                _isSprayWaterEnd = false;
                sender.transform.parent = sender.GetUserData("parent") as Transform;
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                PlayTowelMoveTip();
                _towel.PlaySuspenAnim();
            });
        }
    }

    private void MoveOutTowel()
    {
        // The big-step sound plays, the towel leaves downward and is destroyed, and the page
        // switches to P007_2.
        SoundUtil.PlayBigStepComplete();
        _towel.MoveOut( Direction.Down,()=> {
            GameObject.Destroy(_towel);
            gotoScene(PageNumber.P007_2);
        }, 1f, true, true);
    }

    private void OnBottleTouchBegin(NGUIEventDelegate sender)
    {
        AnimationHelper.StopSuspenAnim();
        sender.gameObject.ActiveBoxCollider(false);
        sender.gameObject.SaveCurrentPosition();
        sender.SaveUserData("parent", sender.transform.parent);
        // The Spine "aniSpray" animation plays while the bottle is held and is cleared on release.
        sender.gameObject.GetComponent<SkeletonAnimation>().Play("aniSpray");
        StopFingerMoveTip();
        sender.transform.parent = _topPanel.transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }

    private void OnBottleTouchMove(NGUIEventDelegate sender)
    {

        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // Spraying is tested on every move, so a spot is hit as soon as the spray point passes
        // over it.
        SprayCleanWater(sender.gameObject);      
        // The touch ends as soon as the last ash spot is sprayed.
        if (_tipObjects.Count == 0)
        {
            Interaction.EndThisTouch();
        }
    }

    private void SprayCleanWater(GameObject sender)
    {
        // At most one spot is handled per call.
        foreach(var one in _tipObjects)
        {
            if(one.GetComponent<BoxCollider>().ContainsPoint(_sprayPos.transform.position))
            {
                // The break right after Remove is needed: continuing the foreach over a modified
                // list would throw.
                _tipObjects.Remove(one);
                ShowCleanWater(one);
                SoundUtil.SinglePlaySound("P007:004");
                break;
            }
        }
    }

    private void ShowCleanWater(GameObject tipObject)
    {
        // The spot's number is taken from its name; e.g. ash002 gives 2, which selects water002
        // and ashwater002.
        int index = Utility.GetNumberInName(tipObject.name);
      
        GameObject go = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "water00" + index);

        // The water object fades in first; after 1 s the ash and water objects are destroyed and
        // the matching wet-ash overlay is shown with a particle.
        Interaction.ShowThing(go,1f,0.1f,null,0.2f);

        Interaction.DelayExec(1f, () =>
        {
            Utility.Destroy("ash00" + index);
            Utility.Destroy("water00" + index);
            GameObject ashwater = Utility.Show("ashwater00" + index);
            Interaction.PlayParticle("finish02", ashwater);
            SoundUtil.PlaySmallStepComplete();
        });
    }

    private void OnBottleTouchEnd(NGUIEventDelegate sender)
    {
        SkeletonAnimation a = sender.gameObject.GetComponent<SkeletonAnimation>();
        // Replaces track 0 with an empty animation (mix duration 0), stopping the spray animation
        // at once.
        a.state.SetEmptyAnimation(0, 0);
        // An empty list means all three spots are sprayed: the collider stays off and the bottle
        // leaves; otherwise it tweens back and the float animation and tip restart.
        if (_tipObjects.Count == 0)
        {
            _bottle.ActiveBoxCollider(false);
            MoveOutBootle();
        }
        else
        {
            sender.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.2f).OnComplete(() => {
                _bottle.PlaySuspenAnim();
                _isSprayWaterEnd = false;
                sender.transform.parent = sender.GetUserData("parent") as Transform;
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                PlayBottleMoveTip();
            });
        }
    }

    private void OnMopTouchBegin(NGUIEventDelegate sender)
    {
        
        // Same pick-up sequence as the towel: collider off, position and parent saved, moved under
        // the drag panel, glides to the finger.
        sender.gameObject.ActiveBoxCollider(false);
        sender.gameObject.SaveCurrentPosition();
        sender.SaveUserData("parent", sender.transform.parent);
        SoundUtil.PlayFingerAttatch();
        StopFingerMoveTip();
        _mopParticle.Play();
        AnimationHelper.StopShakeAnim();
        sender.transform.parent = _topPanel.transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);

        // Floor drawing starts at the mop's brush point.
        _canvas.BeginDraw(_cleanPos.transform.position, Color.red, FloorDrawPointScale);
    }

    private void OnMopTouchMove(NGUIEventDelegate sender)
    {

        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        _canvas.DrawPoint(_cleanPos.transform.position, Color.red, FloorDrawPointScale);
        // The mopping sound starts only when the brush point is over the floor and the sound is
        // not already playing.
        if(_canvas.GetComponent<BoxCollider>().ContainsPoint(_cleanPos.transform.position) && !Common.IsPlaySoundEffect("P007:003"))
        {
            Common.PlaySoundEffect("P007:003");
        }
        // Passing FloorFillPercent sets the flag read in OnMopTouchEnd, disables the mop and ends
        // the touch.
        if (IsFloorDrawComplete())
        {
            _isCleanFloorEnd = true;
            _mop.ActiveBoxCollider(false);
            Interaction.EndThisTouch();
        }
    }

    private void OnMopTouchEnd(NGUIEventDelegate sender)
    {
        _canvas.EndDraw();
        _mopParticle.Stop();
        // When the floor is done, the dirty overlay is destroyed, the mop leaves and a finish
        // particle plays at dirtycleanparticle_pos; otherwise the mop returns and its tip plays
        // again.
        if (_isCleanFloorEnd)
        {
            GameObject.Destroy(_drawTexture.gameObject);
            MoveOutMop();
            SoundUtil.PlaySmallStepComplete();
            Vector3 pos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "dirtycleanparticle_pos").transform.position;
            Interaction.PlayParticle("p007finish", null, pos);
        }
        else
        {
            sender.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.2f).OnComplete(() => {
                sender.transform.parent = sender.GetUserData("parent") as Transform;
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                PlayMopMoveTip();
            });
        }
    }

    private void MoveOutMop()
    {
        // The mop leaves downward and is destroyed, then the bottle comes in.
        _mop.MoveOut( Direction.Down,()=> {
            GameObject.Destroy(_mop);
            MoveInCleanBottle();
        }, 1f, true, true);
    }

    private void MoveInCleanBottle()
    {
        // The bottle's to-do list becomes the three ash objects; their trailing digits drive
        // ShowCleanWater.
        _tipObjects.Clear();
        _tipObjects.Add(_ash001);
        _tipObjects.Add(_ash002);
        _tipObjects.Add(_ash003);

        _bottle.SaveCurrentPosition();

        _bottle.SetObjectOutScreen(Direction.Right,false);
        _bottle.MoveIn(()=> {

            _bottle.ActiveBoxCollider(true);
            _bottle.PlaySuspenAnim();
            PlayBottleMoveTip();

        }, 1.5f, Ease.OutBounce, true, true);
    }

    private void OnTrashTouchBegin(NGUIEventDelegate sender)
    {
        // Collider off and the piece added to _dragTrashs, so tips stay suppressed while it is
        // held.
        sender.gameObject.ActiveBoxCollider(false);
        _dragTrashs.Add(sender.gameObject);
        sender.gameObject.SaveCurrentPosition();
        sender.SaveUserData("parent", sender.transform.parent);
        // The piece's shadow is hidden while held and shown again only if the piece goes back.
        DealShadow(sender.gameObject, false);
        StopFingerMoveTip();
        SoundUtil.PlayFingerAttatch();
      
        sender.transform.parent = _topPanel.transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }

    private void OnTrashTouchMove(NGUIEventDelegate sender)
    {
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }

    private void OnTrashTouchEnd(NGUIEventDelegate sender)
    {
        // The drop test uses the touch point, not the piece's bounds, against the can's collider
        // bounds.
        Bounds trashCanBounds= _trashCan.GetComponent<BoxCollider>().bounds;
        Vector3 touchPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        if (trashCanBounds.Contains(touchPos))
        {
            Vector3 pos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "trash_pos").transform.position;
            _trashCan.PlayBounceAction(1,0,false);
            Common.PlaySoundEffect("P007:002");
            // Partway through the 0.5 s jump, the piece is reparented under the can at depth 40.
            Interaction.DelayExec(0.25f, () =>
            {
                sender.gameObject.SetDepth(40);
                sender.gameObject.Parent(_trashCan);
                NGUITools.MarkParentAsChanged(sender.gameObject);
            });

            // Jumps to trash_pos (power 0.4, one jump, 0.5 s). The piece is removed from both
            // lists before PlayTrashMoveTip, so binning the last piece ends the step.
            sender.gameObject.transform.DOJump(pos, 0.4f, 1, 0.5f).OnComplete(()=> {
                _dragTrashs.Remove(sender.gameObject);   
                _tipObjects.Remove(sender.gameObject);

                GameObject.Destroy(sender.gameObject);
                PlayTrashMoveTip();
                PlayTrashEndParticle();            
            });

        }
        else
        {
            // A miss tweens the piece back; it leaves _dragTrashs only when the tween is done, so
            // tips stay suppressed until it is home.
            sender.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.2f).OnComplete(() => {
                _dragTrashs.Remove(sender.gameObject);
                sender.transform.parent = sender.GetUserData("parent") as Transform;
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                PlayTrashMoveTip();
                DealShadow(sender.gameObject, true);
            });
        }
    }

    private void PlayTrashEndParticle()
    {
        // Finish particle at particle_pos plus a sound after each binned piece.
        Vector3 pos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "particle_pos").transform.position;
        Interaction.PlayParticle("finish03", null, pos);
        SoundUtil.PlaySound("Common:045");
    }

    private bool IsFloorDrawComplete()
    {
        // Floor step completion: true once the floor canvas reports FloorFillPercent done.
        return _canvas.IsFinishDraw(FloorFillPercent);
    }

    private void DealShadow(GameObject go, bool enable)
    {
        // A piece's shadow is its name plus "_s" under the trash panel; e.g. trash003 uses
        // trash003_s.
        GameObject shadow = WJUtils.FindGameObjectByNameInAllChildren(_trashPanel, go.name + "_s");
        shadow.SetActive(enable);
    }

    private void StopFingerMoveTip()
    {
        // Stops both the finger tip and any shake animation started with it.
        TipUtil.StopFingerMoveTip();
        AnimationHelper.StopShakeAnim();
    }


}
