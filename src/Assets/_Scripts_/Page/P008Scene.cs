/*
 * Runs a mixing page. A tip board asks for one randomly chosen ingredient at a time, the player
 * drags that ingredient from a shelf board into the bowl, and each correct drop plays its own pour
 * animation before the next ingredient is asked for. SuperAwake prepares objects and touch
 * handlers, and startGame slides the tip board in. After that, the touch handlers, the
 * per-ingredient animations, ShowThingInBowl and MoveMaterialOut form a loop that empties
 * _remainMaterialNames. Once the list is empty, the desk slides to the centre and a blender panel
 * enters; clicking it plays the mixing animation and then loads P008_2. Flags such as
 * _isChooseWrong, _isRightDrag and _isButterEnd carry state between touch callbacks and animation
 * callbacks.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Extensions;
using Spine;
using Spine.Unity;
using UnityEngine;
using WelneVan;
using SoundUtil = WelneVan.SoundUtil;

public class P008Scene : PBase
{
    private GameObject _blenderToolPnl;

    private GameObject _huhuSpine;

    private GameObject _tipBoard;

    private GameObject _bowlPnl;

    private GameObject _particleFinish03;

    private GameObject _particleFinish02;

    private GameObject _particleFinishAll;

    private GameObject _particleCover;

    /// <summary>
    /// Name of the ingredient the tip board is asking for; CheckChooseResult compares the names of
    /// dragged objects against it.
    /// </summary>
    private string _currentTipNameInBoard;

    /// <summary>
    /// Shelf board (one of za1, za2, za3) that InitTipBg activated; every shelf lookup and touch
    /// registration goes through it, so it must be set before RegisterTouchEvent runs.
    /// </summary>
    private GameObject _currentBoard;

    private int _currentBoardIndex;

    /// <summary>
    /// Parent under which the animated pouring copies of the ingredients are found.
    /// </summary>
    private GameObject _allmaterialPos;

    /// <summary>
    /// All six ingredient names; they are also the shelf object names and the keys in PlayPureAnim,
    /// so renaming one means renaming the scene object too. This list is never shrunk; each round
    /// works on the copy in _remainMaterialNames.
    /// </summary>
    private List<string> _materiaNames = new List<string>
    {
        "milk", "butter", "egg", "sugar", "flour", "baking"
    };


    private int MaterialSeq = 5;

    /// <summary>
    /// Next NGUI depth given to an ingredient layer in the bowl; each use increments it, so
    /// starting at 1 the first layer gets 1 and the next gets 2, and newer layers cover older ones.
    /// </summary>
    public int MaterialInBowlDepthBegin = 1;

    /// <summary>
    /// Ingredients not yet asked for; ShowChooseTip removes one per round and returns false once
    /// the list is empty, which ends the ingredient phase.
    /// </summary>
    private List<string> _remainMaterialNames;

    private GameObject _topPanel;

    /// <summary>
    /// Shelf position of the requested ingredient and the bowl position; these are the two ends of
    /// the finger drag hint.
    /// </summary>
    private Vector3 _startPos;

    private Vector3 _endPos;

    /// <summary>
    /// On the first move-in the prompt sound is delayed by one second; later move-ins play it
    /// straight away.
    /// </summary>
    private bool _isFirstMoveIn = true;

    /// <summary>
    /// Set when the butter animation finishes, so the next MoveMaterialOut delays its completion
    /// sound by 0.4 s; MoveMaterialOut resets it.
    /// </summary>
    private bool _isButterEnd;

    private int _tipBgIndex;

    /// <summary>
    /// World units per second for ingredients flying from the shelf; duration = distance / speed,
    /// so at 1 a 1.5-unit trip takes 1.5 s.
    /// </summary>
    private float _materialMoveSpeed = 1f;

    /// <summary>
    /// Seconds the egg takes to rise to EggPosition before it cracks.
    /// </summary>
    public float EggMoveToTopTime = 0.4f;

    /// <summary>
    /// True from the touch-begin on a wrong ingredient until the next touch-begin; it stops the
    /// return-to-shelf path from replaying the prompt sound.
    /// </summary>
    private bool _isChooseWrong = false;

    /// <summary>
    /// True while the correct ingredient is being dragged. It is cleared when that ingredient is
    /// dropped outside the bowl or when the next tip board has moved in, and it decides whether the
    /// finger hint may restart.
    /// </summary>
    private bool _isRightDrag = false;

    private BoxCollider _drawBoxCollider;

    // methods
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P008;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P008;
    }

    /// <summary>
    /// Order matters: FindObject must run before HideObject uses the objects it found, and
    /// InitTipBg must choose _currentBoard before RegisterTouchEvent attaches handlers to that
    /// board's children.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();

        // A copy, so removing requested names never touches _materiaNames, which shelf enabling
        // and touch registration still loop over.
        _remainMaterialNames = new List<string>(_materiaNames);
        FindObject();
        HideObject();
        InitTipBg();
        RegisterTouchEvent();
    }

    /// <summary>
    /// InitData runs before MoveInTipBoard so that the tip board's position is saved before it is
    /// moved off screen, and so that _endPos is ready for the finger hint.
    /// </summary>
    public override void startGame()
    {
        base.startGame();
        m_commonUI.showStar(true, 1);
        InitData();
        MoveInTipBoard();
        // The prompt loop starts 1.5 s after the board begins to slide in.
        1.5f.DelayExec(() => { SoundUtil.RepeatPlaySound("P008:001", 14); });
    }

    private void PlayTipSound()
    {
        SoundUtil.RepeatPlaySound("P008:001", 13, 10);
    }

    private void StopTipSound()
    {
        SoundUtil.StopRepeatPlay("P008:001");
    }

    /// <summary>
    /// Hides the finger hint panel while a snapshot is taken; OnNotifySnapshotClose shows it again.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        Interaction.HideFingerTipPanel();
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        Interaction.ShowFingerTipPanel();
    }

    private void InitData()
    {
        _tipBoard.SaveCurrentPosition();
        // The bowl's world position is the end point of the finger drag hint.
        _endPos = _bowlPnl.transform.position;
    }

    private void FindObject()
    {
        _blenderToolPnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("tool");
        _huhuSpine = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Spine GameObject (huhu)");
        _tipBoard = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("circle");
        _bowlPnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("bowl");
        _allmaterialPos = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("material");
        // Panel that dragged and flying ingredients are reparented to, so they draw above the
        // shelf.
        _topPanel = WelneVan.Interaction.GetOrCreateObjectDragPnl();
    }

    private void HideObject()
    {
        _tipBoard.SetActive(false);
        _blenderToolPnl.SetActive(false);
        _huhuSpine.SetActive(false);

        // The butter container starts hidden; OnButterClick shows it and triggers its Animator.
        WelneVan.Interaction.Hide("p008_butter", null);
        HideThingsInBowl();
    }

    /// <summary>
    /// Hides the five bowl layers that ShowThingInBowl later reveals; butter has no layer here
    /// because it uses its own container.
    /// </summary>
    private void HideThingsInBowl()
    {
        var names = new string[] {"milk01", "baking01", "flour01", "egg01", "sugar01"};
        for (int i = 0; i < names.Length; i++)
        {
            _bowlPnl.FindGameObjectByNameInAllChildren(names[i]).SetActive(false);
        }
    }

    /// <summary>
    /// ShowChooseTip runs first, so the icon already shows the new ingredient while the board
    /// slides in from the left; the finger hint starts once the board lands.
    /// </summary>
    private void MoveInTipBoard()
    {
        ShowChooseTip();
        _tipBoard.SetObjectOutScreen(Direction.Left);
        _tipBoard.MoveIn(ShowFingerMoveTip, 1, Ease.OutBack);
        if (_isFirstMoveIn)
        {
            SoundUtil.DelayPlaySound("P008:007", 1, false);
            _isFirstMoveIn = false;
        }
        else
        {
            Common.PlaySoundEffect("P008:007");
        }
    }

    private void MoveOutTipBoard()
    {
        _tipBoard.MoveOut(Direction.Left, () => { }, 0.2f, false);
    }

    /// <summary>
    /// Picks a random remaining ingredient, removes it so it is not asked for again, and sets the
    /// tip icon to its sprite. The sprite name is built from the ingredient name: "milk" becomes
    /// "milkicon", while "baking" first gains "powder" to give "bakingpowdericon". Returns false
    /// without changing anything when no ingredient remains, which MoveMaterialOut treats as the
    /// end of the ingredient phase.
    /// </summary>
    private bool ShowChooseTip()
    {
        if (_remainMaterialNames.Count == 0)
        {
            return false;
        }
        string s = _remainMaterialNames[UnityEngine.Random.Range(0, _remainMaterialNames.Count)];
        _remainMaterialNames.Remove(s);
        _currentTipNameInBoard = s;
        // _startPos is read from the shelf item here, before it is dragged, because the finger
        // hint starts there.
        _startPos = _currentBoard.FindGameObjectByNameInAllChildren(_currentTipNameInBoard).transform.position;

        switch (s)
        {
            case "baking":
                s += "powder";
                break;
        }

        s += "icon";
        GameObject tip = _tipBoard.FindGameObjectByName("icon");
        tip.GetComponent<UISprite>().spriteName = s;
        tip.GetComponent<UISprite>().MakePixelPerfect();
        GameObject correctIcon = _tipBoard.FindGameObjectByName("correct");
        // Hides the check mark left from the previous correct drop.
        correctIcon.SetActive(false);

        return true;
    }

    private bool CheckChooseResult(string name)
    {
        return name == _currentTipNameInBoard;
    }

    /// <summary>
    /// Rotates the shelf board across loads: the stored index picks za1, za2 or za3, the other two
    /// are hidden, and the index is advanced and saved. With no stored value the first load shows
    /// za1 and stores 2; after za3 the index wraps back to 1.
    /// </summary>
    private void InitTipBg()
    {
        _tipBgIndex = PlayerPrefs.GetInt("tipBgIndex", 1);
        
        for (var i = 1; i <= 3; i++)
        {
            var bgName = "za" + i;
            var tempBoard = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(bgName);
            if (i == _tipBgIndex)
            {
                _currentBoard = tempBoard;
                _currentBoardIndex = i;
                tempBoard.SetActive(true);
            }
            else
            {
                tempBoard.SetActive(false);
            }
        }

        _tipBgIndex++;

        if (_tipBgIndex > 3)
        {
            _tipBgIndex = 1;
        }

        PlayerPrefs.SetInt("tipBgIndex", _tipBgIndex);
    }

    /// <summary>
    /// Each ingredient on the active board gets drag handlers and a ColliderEventTrigger, whose
    /// IsInCollider tells OnThingTouchEnd whether the item was dropped on the target. Children
    /// whose names contain "za" get a collider sized to their sprite and only shake when touched.
    /// </summary>
    private void RegisterTouchEvent()
    {
        foreach (var name in _materiaNames)
        {
            var go = _currentBoard.FindGameObjectByNameInAllChildren(name);
            var t = go.AddComponent<NGUIEventDelegate>();
            t.OnTouchBegin += OnThingTouchBegin;
            t.OnMoving += OnThingTouchMove;
            t.OnTouchEnd += OnThingTouchEnd;
            go.AddComponent<ColliderEventTrigger>();
        }

        foreach (Transform trans in _currentBoard.transform)
        {
            if (trans.name.Contains("za"))
            {
                trans.gameObject.AddComponent<BoxCollider>();
                var t = trans.gameObject.AddComponent<NGUIEventDelegate>();
                trans.gameObject.GetComponent<UISprite>().ResizeCollider();
                trans.gameObject.GetComponent<UISprite>().MarkAsChanged();
                t.OnTouchBegin += (sender) =>
                {
                    PlayShake(trans);
                };
            }
        }
    }

    /// <summary>
    /// Ends the butter step: the flying shelf butter is hidden and the bowl's butter container
    /// plays its Animator. After 0.5 s every sprite in the container takes the same bowl depth, and
    /// the depth counter then advances once. OnButterAnimComplete drives the next step.
    /// </summary>
    private void OnButterClick(GameObject go)
    {
        go.SetActive(false);
        var butterContiner = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("p008_butter");
        butterContiner.SetActive(true);
        butterContiner.GetComponent<Animator>().SetTrigger("play");

        0.5f.DelayExec(() =>
        {
            foreach (Transform trans in butterContiner.transform)
            {
                trans.gameObject.GetComponent<UISprite>().depth = MaterialInBowlDepthBegin;
            }

            PlayTipSound();
            MaterialInBowlDepthBegin++;
        });
    }

    /// <summary>
    /// Handles every press on a shelf ingredient. The position and parent are saved first because
    /// either outcome may need to return the item. A wrong ingredient is disabled, shaken and has
    /// its touch ended at once through ProcessTouch, so it cannot be dragged. The correct one moves
    /// to _topPanel, eases to the finger within 0.1 s, and the prompt sound stops.
    /// </summary>
    private void OnThingTouchBegin(NGUIEventDelegate sender)
    {
        _isChooseWrong = false;
        sender.gameObject.SaveCurrentPosition();
        // The parent is kept as user data so OnThingTouchEnd can restore it after a failed drop.
        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);
        DealShadow(sender.gameObject, false);
        StopFingerMoveTip();
        if (!CheckChooseResult(sender.gameObject.name))
        {
			_isChooseWrong = true;
            sender.SetEnable(false);
            PlayShake(sender.transform);
            UICamera.current.ProcessTouch(false, true);
            return;
        }
		_isRightDrag = true;
        SoundUtil.PlayFingerAttatch();
        // Reparenting to the top panel keeps the dragged item above the shelf; MarkParentAsChanged
        // makes NGUI pick up the new panel.
        sender.transform.parent = _topPanel.transform;
        sender.gameObject.MarkParentAsChanged();
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
       StopTipSound();
    }

    /// <summary>
    /// A shadow is named after its owner plus "_s", for example "egg_s" under "egg"; a missing
    /// shadow is ignored.
    /// </summary>
    private void DealShadow(GameObject go, bool enable)
    {
        string shadowName = go.name + "_s";
        var shadow = go.FindGameObjectByNameInAllChildren(shadowName);
        if (shadow)
        {
            shadow.SetActive(enable);
        }
    }

    /// <summary>
    /// Killing tweens first stops the 0.1 s move from touch-begin from fighting the finger
    /// position.
    /// </summary>
    private void OnThingTouchMove(NGUIEventDelegate sender)
    {
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }

    /// <summary>
    /// The collider is switched off at once so the item cannot be grabbed again during the pour or
    /// the return. A drop inside the target ticks the tip board, slides the board out after 0.6 s
    /// and starts the ingredient's animation. Otherwise the item eases back over 0.2 s and gets its
    /// parent, collider and shadow back, and, unless the choice was wrong, the prompt sound
    /// resumes. The finger hint restarts only when no correct drag is in progress.
    /// </summary>
    private void OnThingTouchEnd(NGUIEventDelegate sender)
    {
        var trigger = sender.gameObject.GetComponent<ColliderEventTrigger>();
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (trigger.IsInCollider)
        {
			SetCorrectTipBoard(true);
            0.6f.DelayExec(() =>
            {
                MoveOutTipBoard();
            });
            PlayPureAnim(sender.gameObject);
        }
        else
        {
            sender.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.2f).OnComplete(() =>
            {
                sender.transform.parent = (Transform) sender.GetUserData("parent");
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                sender.gameObject.MarkParentAsChanged();
                sender.gameObject.ActiveBoxCollider(true);
                DealShadow(sender.gameObject, true);
				if (!_isChooseWrong)
                {
					_isRightDrag = false;	
					PlayTipSound();
                }
				if (!_isRightDrag)
				{
					ShowFingerMoveTip();
				}
            });
        }
    }

    /// <summary>
    /// Split() with no arguments splits on whitespace, so only the first word of the name is
    /// matched; a name outside the six ingredients plays nothing.
    /// </summary>
    private void PlayPureAnim(GameObject go)
    {
        switch (go.name.Split()[0])
        {
            case "milk":
                PlayMilkPourAnim(go);
                break;
            case "butter":
                PlayButterPourAnim(go);
                break;
            case "egg":
                PlayEggAnim(go);
                break;
            case "sugar":
                PlaySugarAnim(go);
                break;
            case "flour":
                PlayFlourAnim(go);
                break;
            case "baking":
                PlayBakingAnim(go);
                break;
        }
    }

    /// <summary>
    /// As in the other pours, the pouring copy is placed at its rest spot and DOMove(...).From()
    /// makes it fly there from the dragged item's position. Baking tilts 60 degrees and plays its
    /// particle system, and the particle duration sets both the bowl layer timing and the sound
    /// length. It then tilts back and leaves to the right.
    /// </summary>
    private void PlayBakingAnim(GameObject go)
    {
        GameObject destBaking = _allmaterialPos.FindGameObjectByNameInAllChildren("baking");
        var dist = Vector3.Distance(go.transform.position, destBaking.transform.position);
        Sequence seq = DOTween.Sequence();
        destBaking.SetActive(true);
        destBaking.transform.parent.gameObject.SetActive(true);
        go.SetActive(false);
        ParticleSystem bakingAni = destBaking.GetComponentInChildren<ParticleSystem>();
        bakingAni.gameObject.SetActive(false);
        destBaking.SaveCurrentPatent();
        destBaking.ChangeParent(_topPanel, true);
        seq.Append(destBaking.transform.DOMove(go.transform.position, dist / _materialMoveSpeed).From());
        seq.Append(destBaking.transform.DORotate(new Vector3(0, 0, 60), 0.4f));
        seq.AppendCallback(() =>
        {
            bakingAni.gameObject.SetActive(true);
            bakingAni.Play();
            // Passing the particle duration lets ShowThingInBowl fade the layer in during the
            // pour, starting at 40% of that duration.
            ShowThingInBowl("baking", bakingAni.main.duration);
            Common.PlaySoundEffect("P008:005");
            var seq1 = DOTween.Sequence();
            seq1.AppendInterval(bakingAni.main.duration);
            seq1.AppendCallback(() =>
            {
                Common.StopSoundEffect("P008:005");
                bakingAni.gameObject.SetActive(false);
            });
            seq1.Append(destBaking.transform.DORotate(new Vector3(0, 0, 0), 0.4f));
            seq1.AppendCallback(() =>
            {
                PlayTipSound();
                MoveMaterialOut(destBaking, 0.1f);
            });
            seq1.Play();
        });
        seq.Play();
    }
    
    /// <summary>
    /// Same flow as baking, except that the pour is the Spine "aniPour" track and the tilt takes
    /// 0.3 s. The track's Complete event stops the sound, tilts the flour back and sends it out.
    /// </summary>
    private void PlayFlourAnim(GameObject go)
    {
        GameObject destFlour = _allmaterialPos.FindGameObjectByNameInAllChildren("flour");
        var dist = Vector3.Distance(go.transform.position, destFlour.transform.position);
        Sequence seq = DOTween.Sequence();
        destFlour.SetActive(true);
        destFlour.transform.parent.gameObject.SetActive(true);
        go.SetActive(false);
        SkeletonAnimation flourAni = destFlour.GetComponentInChildren<SkeletonAnimation>();
        flourAni.gameObject.SetActive(false);
        destFlour.SaveCurrentPatent();
        destFlour.ChangeParent(_topPanel, true);
        seq.Append(destFlour.transform.DOMove(go.transform.position, dist / _materialMoveSpeed).From());
        seq.Append(destFlour.transform.DORotate(new Vector3(0, 0, 60), 0.3f));
        seq.AppendCallback(() =>
        {
            flourAni.gameObject.SetActive(true);
            var trackEntry = flourAni.Play("aniPour", false);
            flourAni.Initialize(false);
            Common.PlaySoundEffect("P008:005");
            ShowThingInBowl("flour", trackEntry.animation.duration);
            // Complete fires for every finished track, so the animation name is checked before
            // acting.
            flourAni.state.Complete += delegate(TrackEntry entry)
            {
                if (entry.animation.name == "aniPour")
                {
                    Common.StopSoundEffect("P008:005");
                    PlayTipSound();
                    destFlour.transform.DORotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
                    {
                        MoveMaterialOut(destFlour, 0.1f);
                    });
                }
            };
        });
        seq.Play();
    }

    /// <summary>
    /// Sugar has no tilt; its Spine "aniPour" track does the pouring. The pour sound starts 0.3 s
    /// in and is stopped 0.3 s before the track ends, for example at 1.7 s for a 2 s track.
    /// </summary>
    private void PlaySugarAnim(GameObject go)
    {
        GameObject destSugar = _allmaterialPos.FindGameObjectByNameInAllChildren("Spine GameObject (sugar)");
        var dist = Vector3.Distance(go.transform.position, destSugar.transform.position);
        Sequence seq = DOTween.Sequence();
        destSugar.SetActive(true);
        destSugar.transform.parent.gameObject.SetActive(true);
        go.SetActive(false);
        seq.Append(destSugar.transform.DOMove(go.transform.position, dist / _materialMoveSpeed).From());
        seq.AppendCallback(() =>
        {
            SkeletonAnimation sugarAni = destSugar.GetComponentInChildren<SkeletonAnimation>();
            sugarAni.Initialize(false);
            TrackEntry trackEntry = sugarAni.Play("aniPour", false);
            SoundUtil.PlayOpenCapSound ();
            SoundUtil.DelayPlaySound ("P008:004", 0.3f, false);
            ShowThingInBowl("sugar", trackEntry.animation.duration);
            (trackEntry.animation.duration - 0.3f).DelayExec(() =>{ Common.StopSoundEffect ("P008:004");});
            sugarAni.state.Complete += delegate(TrackEntry entry)
            {
                if (entry.animation.name == "aniPour")
                {
                    SoundUtil.PlayCloseCapSound ();
                    PlayTipSound();
                    // GetComponentInChildren also returns a component on the object itself, so
                    // this moves the sugar animation object out.
                    MoveMaterialOut(sugarAni.GetComponentInChildren<SkeletonAnimation>().gameObject, 0.1f);
                }
            };
        });
        seq.Play();
    }

    /// <summary>
    /// Milk plays "aniPour" and then "aniIdle", and it leaves only after the idle track completes;
    /// the pour sound ends 0.6 s before the pour track does.
    /// </summary>
    private void PlayMilkPourAnim(GameObject go)
    {
        GameObject destMilk = _allmaterialPos.FindGameObjectByNameInAllChildren("Spine GameObject (milk)");
        var dist = Vector3.Distance(go.transform.position, destMilk.transform.position);
        Sequence seq = DOTween.Sequence();
        destMilk.SetActive(true);
        destMilk.transform.parent.gameObject.SetActive(true);
        go.SetActive(false);
        seq.Append(destMilk.transform.DOMove(go.transform.position, dist/_materialMoveSpeed).From());
        seq.AppendCallback(() =>
        {
            SkeletonAnimation milkAni = destMilk.GetComponentInChildren<SkeletonAnimation>();
            milkAni.Initialize(false);

            TrackEntry trackEntry = milkAni.Play("aniPour", false);
            ShowThingInBowl("milk", trackEntry.animation.duration);
            Common.PlaySoundEffect ("P008:002");
            (trackEntry.animation.duration-0.6f).DelayExec(() =>
            {
                Common.StopSoundEffect ("P008:002");
            });
            milkAni.state.Complete += delegate(TrackEntry entry)
            {
                if (entry.animation.name == "aniPour")
                {
                    milkAni.Play("aniIdle", false);
                }
                else if (entry.animation.name == "aniIdle")
                {
                    MoveMaterialOut(destMilk.GetComponentInChildren<SkeletonAnimation>().gameObject, 0.1f);
                    PlayTipSound();
                }
            };
        });
        seq.Play();
    }

    /// <summary>
    /// The egg flies to its spot, plays "aniEgg2", rises to EggPosition and cracks with
    /// "aniEggduan". During the crack the panel above bowl_f gets sortingOrder 99, so the egg draws
    /// in front of the bowl front. When the crack ends the egg is hidden and MoveMaterialOut
    /// receives null, so the next round starts without an exit tween.
    /// </summary>
    private void PlayEggAnim(GameObject go)
    {
        string eggName = "Spine GameObject (egg)";
        GameObject destegg = _allmaterialPos.FindGameObjectByNameInAllChildren(eggName);
        var dist = Vector3.Distance(go.transform.position, destegg.transform.position);
        Sequence seq = DOTween.Sequence();
        go.SetActive(false);
        destegg.SetActive(true);
        var transformParent = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("bowl_f").transform.parent;
        seq.Append(destegg.transform.DOMove(go.transform.position, dist/_materialMoveSpeed).From());
        seq.AppendCallback(() =>
        {
            var anim = destegg.GetComponent<SkeletonAnimation>();
            anim.Initialize(false);
            anim.Play("aniEgg2", false);
            SoundUtil.DelayPlaySound("P008:003", 0.2f, false);

            anim.state.Complete += delegate(TrackEntry entry)
            {
                if (entry.animation.name == "aniEgg2")
                {
                    Vector3 eggEndPostion = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("EggPosition").transform.position;
                    destegg.transform.DOMove(eggEndPostion, EggMoveToTopTime).OnComplete(() =>
                    {
                        TrackEntry trackEntry = anim.Play("aniEggduan", false);
                        Common.PlaySoundEffect("P008:020");
                        transformParent.GetComponent<UIPanel>().sortingOrder = 99;
                        ShowThingInBowl("egg", trackEntry.animation.duration);
                    });
                }
                else if (entry.animation.name == "aniEggduan")
                {
                    destegg.SetActive(false);
                    MoveMaterialOut(null, 0.1f);
                    PlayTipSound();
                }
            };
        });
    }

    /// <summary>
    /// Butter moves the shelf item itself rather than a pouring copy. It travels to the bowl
    /// butter's position at _materialMoveSpeed, and then OnButterClick takes over.
    /// </summary>
    private void PlayButterPourAnim(GameObject go)
    {
        GameObject dest = _bowlPnl.FindGameObjectByNameInAllChildren("p008_butter");
        Sequence seq = DOTween.Sequence();
        var dist = Vector3.Distance(go.transform.position, dest.transform.position);
        seq.Append(go.transform.DOMove(dest.transform.position, dist/_materialMoveSpeed));
        seq.AppendCallback(() =>
        {
            OnButterClick(go);
        });
    }

    private void ShowFingerClickTip(GameObject go)
    {
        WelneVan.TipUtil.PlayFingerClickTip(go.transform.position);
    }

    private void StopFingerClickTip()
    {
        WelneVan.TipUtil.StopFingerClickTip();
    }

    /// <summary>
    /// Reveals an ingredient's bowl layer over the given pour time. The layer stays hidden for a
    /// fraction of that time (milk 0, sugar 0.3, flour and baking 0.4, egg 0.8), then grows from
    /// 0.2 scale and fades up from 0.2 alpha over the rest. For example, flour with a 2 s pour
    /// appears at 0.8 s and finishes growing 1.2 s later. Each call takes the next
    /// MaterialInBowlDepthBegin value, and only these five names map to a layer.
    /// </summary>
    private void ShowThingInBowl(string name, float time)
    {
        GameObject go = null;
        var delay = 0f;
        if (name == "milk")
        {
            go = _bowlPnl.FindGameObjectByNameInAllChildren("milk01");
        }
        else if (name == "egg")
        {
            go = _bowlPnl.FindGameObjectByNameInAllChildren("egg01");
            delay = time * 0.8f;
        }
        else if (name == "sugar")
        {
            go = _bowlPnl.FindGameObjectByNameInAllChildren("sugar01");
            delay = time * 0.3f;
        }
        else if (name == "flour")
        {
            go = _bowlPnl.FindGameObjectByNameInAllChildren("flour01");
            delay = time * 0.4f;
        }
        else if (name == "baking")
        {
            go = _bowlPnl.FindGameObjectByNameInAllChildren("baking01");
            delay = time * 0.4f;
        }

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delay);
        seq.OnComplete(() =>
        {
            go.SetActive(true);
            go.transform.DOScale(new Vector3(0.2f, 0.2f, 1), time -delay).From();
            var sprite = go.GetComponent<UISprite>();
            sprite.depth = MaterialInBowlDepthBegin++;
            DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0.2f, time - delay).From();
            seq.Kill();
        });
    }

    /// <summary>
    /// Public, for the butter animation to call when it ends. It re-enables the shelf colliders,
    /// marks the butter as finished so the chime is delayed, and moves on without an exit tween.
    /// </summary>
    public void OnButterAnimComplete()
    {
        _isButterEnd = true;
        EnableShelfEvent();
        MoveMaterialOut(null, 0.1f);
    }

    /// <summary>
    /// Public, called by the butter animation; plays the same drop sound three times, at 0.01, 0.1
    /// and 0.25 s.
    /// </summary>
    public void OnButterDropDownSound()
    {
        SoundUtil.DelayPlaySound("P008:006", 0.01f, false);
        SoundUtil.DelayPlaySound("P008:006", 0.1f, false);
        SoundUtil.DelayPlaySound("P008:006", 0.25f, false);
    }

    /// <summary>
    /// Closes one ingredient round and opens the next. It plays the completion chime and finish
    /// particle. Then it either slides the tip board in with a newly chosen ingredient or, once all
    /// six are done, stops the prompt loop, plays the big finish, lights the star and starts the
    /// desk move. If go is given, go first leaves to the right and the round change runs when that
    /// move completes; with null the change happens at once.
    /// </summary>
    public void MoveMaterialOut(GameObject go, float delay = 0.1f)
    {
        if (_isButterEnd)
        {
            SoundUtil.PlaySmallStepComplete(0.4f,false);
            _isButterEnd = false;
        }
        else
        {
            SoundUtil.PlaySmallStepComplete(0f, false);
        }
       
        Interaction.PlayParticle("finish03", (GameObject)null);
        
        Action MoveOut = () =>
        {
            // ShowChooseTip both checks for remaining ingredients and picks the next one.
            if (ShowChooseTip())
            {
                _tipBoard.Show();
                _tipBoard.MoveIn(() =>
                {
                    // The new request is active once the board lands, so the drag flag is reset
                    // and the hint restarts toward the new _startPos.
                    _isRightDrag = false;
                    ShowFingerMoveTip();
                },0.5f, Ease.OutBack, true);
            }
            else
            {
                SoundUtil.StopRepeatPlay("P008:001", true);
                Interaction.PlayParticle("bigfinish", (GameObject)null);
                m_commonUI.lightToStar(1, true, true);
                MoveDeskToCenter();
                CloseOtherMaterialBoxcollider();
            }
        };

        if (go != null)
        {
            Interaction.MoveOut(go, Direction.Right, MoveOut, delay, true, true, false);
        }
        else
        {
            MoveOut();
        }
    }

    /// <summary>
    /// Turns off the first BoxCollider under each child of the board, including the "za" parts, so
    /// nothing can be dragged or shaken during the blender phase.
    /// </summary>
    private void CloseOtherMaterialBoxcollider()
    {
        foreach (Transform tempTrans in _currentBoard.transform)
        {
            var collider = tempTrans.GetComponentInChildren<BoxCollider>();
            if (collider)
            {
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// After 0.5 s the tool and bowl are reparented to the desk so they move with it. The desk
    /// slides to local x 0 in 0.5 s, and the blender enters 0.5 s after that, about 1.5 s in all.
    /// </summary>
    private void MoveDeskToCenter()
    {
        GameObject deskPnl = Utility.WJFind("desk_panel");
        GameObject toolPnl = Utility.WJFind("tool");
        GameObject bowlPnl = Utility.WJFind("bowl");
        0.5f.DelayExec(() =>
        {
            toolPnl.Parent(deskPnl);
            toolPnl.MarkParentAsChanged();
            bowlPnl.Parent(deskPnl);
            bowlPnl.MarkParentAsChanged();
            deskPnl.transform.DOLocalMoveX(0, 0.5f).OnComplete(() => { 0.5f.DelayExec(() => { MoveInBlender(); });});
        });
    }

    /// <summary>
    /// Moves the blender panel off screen to the right and slides it in; when it arrives, the tool
    /// sprite switches to "tool_half" and the click hint points at BlenderTipPos. The Spine version
    /// stays hidden until the click, and shelf colliders are switched off so only the blender
    /// reacts.
    /// </summary>
    private void MoveInBlender()
    {
        _blenderToolPnl.SaveCurrentPosition();
        _blenderToolPnl.SetPnlOutScreen(Direction.Right);
        GameObject tool = _blenderToolPnl.FindGameObjectByNameInAllChildren("tool");
        tool.SetActive(true);

        Action MoveToToolComplete = () =>
        {
            SoundUtil.PossiblePlay("Common:057",0.5f);
            tool.GetComponent<UISprite>().spriteName = "tool_half";
            GameObject mark =
                GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("BlenderTipPos");
            ShowFingerClickTip(mark);
        };

        Interaction.Hide("Spine GameObject (tool)", null);
        _blenderToolPnl.MoveIn(MoveToToolComplete, 0, Ease.Linear).SetEase(Ease.Linear);
        SoundUtil.DelayPlaySound("P008:009", 0.2f);
        0.4f.DelayExec(() =>
        {
            Interaction.PlayParticle("cover",(GameObject)null);
        });
        tool.GetComponent<BoxCollider>().enabled = true;
        NGUIEventDelegate t = tool.AddComponent<NGUIEventDelegate>();
        t.OnSingleClick += OnBlenderClick;
        DisableShelfEvent();
    }

    /// <summary>
    /// Swaps the static tool for the Spine blender playing "aniWork", hides the bowl, and shows the
    /// character looping "aniMix" while the mixing particle runs. bowl_s gets depth 1 and is
    /// parented to the desk so it stays visible. When "aniWork" ends, the stop animation plays, the
    /// sound and particle are removed, the character idles, and MoveOutBlender leaves the page.
    /// </summary>
    private void OnBlenderClick(NGUIEventDelegate sender)
    {
        Utility.Show("Spine GameObject (tool)", null);
        Common.PlaySoundEffect("P008:021");
        var particle = Interaction.PlayParticle("mixing_p008",(GameObject)null);
        GameObject blendAni = _blenderToolPnl.FindGameObjectByNameInAllChildren("Spine GameObject (tool)");
        StopFingerClickTip();
        blendAni.SetActive(true);
        // The collider is disabled and the clicked object hidden, so a second click cannot start
        // the mix again.
        _blenderToolPnl.GetComponentInChildren<BoxCollider>().enabled = false;
        sender.gameObject.SetActive(false);
        _bowlPnl.SetActive(false);
        _huhuSpine.SetActive(true);
        _huhuSpine.GetComponent<SkeletonAnimation>().Play("aniMix", true);
        SkeletonAnimation anim = blendAni.GetComponent<SkeletonAnimation>();
        anim.Play("aniWork", false);
        GameObject bowlSPanl = Utility.WJFind("bowl_s");
        bowlSPanl.SetDepth(1);
        bowlSPanl.Parent(Utility.WJFind("desk_panel"));
        bowlSPanl.MarkParentAsChanged();

        anim.state.Complete += delegate(TrackEntry entry)
        {
            if (entry.animation.name=="aniWork")
            {
                anim.Play("aniStop",false);
                Common.StopSoundEffect ("P008:021");
                particle.Stop();
                MonoBehaviour.Destroy(particle.gameObject);
                _huhuSpine.GetComponent<SkeletonAnimation>().Play("aniIdle", false);
                MoveOutBlender();
            }
        };
    }

    /// <summary>
    /// Restores the static tool sprite, hides the Spine blender and slides the panel out over 0.8
    /// s; loading P008_2 waits until that move completes.
    /// </summary>
    private void MoveOutBlender()
    {
        GameObject tool = _blenderToolPnl.FindGameObjectByNameInAllChildren("tool");
        GameObject toolAni = _blenderToolPnl.FindGameObjectByNameInAllChildren("Spine GameObject (tool)");
        tool.GetComponent<UISprite>().spriteName = "tool";
        tool.SetActive(true);
        toolAni.SetActive(false);
        0.1f.DelayExec(() =>
        {
            Interaction.PlayParticle("cover", (GameObject)null);
        });
        Interaction.MovePanelOut(_blenderToolPnl, Direction.Right,
            () => { gotoScene(PageNumber.P008_2); }, 0.8f);
       
        SoundUtil.DelayPlaySound("P008:009", 0.8f);
        0.1f.DelayExec(() => { SoundUtil.PlayBigStepComplete(0); });
    }

	/// <summary>
	/// Plays the correct-answer sound and punches the check mark's scale; the argument decides
	/// whether the check mark is shown.
	/// </summary>
	void SetCorrectTipBoard(bool b)
	{
        Common.PlaySoundEffect("P008:008");
        var correctIcon = _tipBoard.FindGameObjectByName("correct");
		correctIcon.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 1), 0.6f, 10, 0.1f);
		correctIcon.SetActive(b);
    }

    /// <summary>
    /// The true argument lets GetComponentInChildren include inactive children; names not found on
    /// the board are skipped.
    /// </summary>
    private void DisableShelfEvent()
    {
        foreach (var name in _materiaNames)
        {
            var go = _currentBoard.FindGameObjectByNameInAllChildren(name);
            if (go)
            {
                go.GetComponentInChildren<BoxCollider>(true).enabled = false;
            }
        }
    }

    private void EnableShelfEvent()
    {
        foreach (var name in _materiaNames)
        {
            var go = _currentBoard.FindGameObjectByNameInAllChildren(name);
            if (go)
            {
				go.GetComponentInChildren<BoxCollider>(true).enabled = true;
            }
        }
    }

    private void StopFingerMoveTip()
    {
        TipUtil.StopFingerMoveTip();
    }

    /// <summary>
    /// Restarts the hint rather than stacking it: any running hint is stopped before a new one runs
    /// from _startPos to _endPos.
    /// </summary>
    private void ShowFingerMoveTip()
    {
      TipUtil.StopFingerMoveTip();
        TipUtil.PlayFingerMoveTip(_startPos, _endPos, 1.5f, 2, 6);
    }

	/// <summary>
	/// The tween id joins the object's name and hash code, so each object has its own id; a tap
	/// during a running 0.4 s shake is ignored instead of adding another shake.
	/// </summary>
	private void PlayShake(Transform trans)
	{
		string id = trans.gameObject.name + trans.gameObject.GetHashCode();
		if (!DOTween.IsTweening(id, true))
		{
			trans.DOShakePosition(0.4f, 4.0f, 20, 90, false, true).SetId(id);
		}
	}
}
