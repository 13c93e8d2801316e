/*
 * Runs a drag-and-drop ingredient step on one page: flour, milk, butter and egg slide in from the
 * right, the player drags each onto the bowl, and each drop plays its own tweened pour or crack
 * sequence. Drag handlers on every ingredient share the touch state; the object's name picks its
 * layering and pour behaviour, and used ingredients are renamed "null" so the finger hint skips
 * them. Each finished pour calls DetermineComplete, which counts steps and, after the fourth,
 * brings in a mixing tool. Tapping that tool plays the mixing animation, awards the rating and
 * loads the next page.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Page controller built on PBase; SuperAwake sets everything up, startGame unlocks dragging, and
/// SuperStart starts the slide-in and the first hint.
/// </summary>
public class P012Materials :PBase
{
    /// <summary>
    /// Ingredient panels keyed 0 to 2 in tag order materials_1..3; index 0 holds the flour sprite,
    /// 1 the milk, and 2 the butter panel.
    /// </summary>
    private Dictionary<int, GameObject> _materials;
    /// <summary>
    /// Sprites inside the bowl, hidden at start and later grown from zero to their saved scale:
    /// index 0 by the milk pour, index 1 by the flour pour, index 2 when the egg finishes.
    /// </summary>
    private Dictionary<int, GameObject> _milk;
    /// <summary>
    /// Butter piece sprites, hidden until the butter's second step shows them all.
    /// </summary>
    private Dictionary<int, GameObject> _butterAnima;
    private GameObject screen_Left;
    private GameObject screen_Right;
    private GameObject m_egg;
    private GameObject m_huhu;
    private GameObject screen_Center;
    private GameObject screen_Top;
    private GameObject m_butterpiece;
    private GameObject fingerMoveTipGo;
    private GameObject m_bowlpanel;
    private GameObject m_toolpanel;
    private GameObject toolButterTip;
    private GameObject bowl_f;
    private GameObject eggAnimation;
    private GameObject sugarAnimation;
    private GameObject milkAnimation;
    private GameObject m_pos01;
    private GameObject m_pos02;
    private ParticleSystem m_finish;
    
    /// <summary>
    /// Spine animation under the flour panel that plays the pour; its object stays hidden until the
    /// flour is dropped.
    /// </summary>
    private Spine.Unity.SkeletonAnimation _flourAnima;
    /// <summary>
    /// Start delay for the first finger hint only; MaterialsOneTip sets it to 5 after the first
    /// use.
    /// </summary>
    private int tipIndex=3;
    /// <summary>
    /// True while hints still walk the ingredient panels; once every panel is renamed "null" it
    /// turns false and hints move to the egg.
    /// </summary>
    private bool tipBool;
    /// <summary>
    /// Set by OnDividerMoving when the dragged object touches the bowl, read and cleared by
    /// OnDividerTouchEnd to choose drop or snap-back.
    /// </summary>
    private bool haveCollision;
    /// <summary>
    /// Keeps the butter drop from running a second time.
    /// </summary>
    private bool tipLoopBool;
    private int indexLayer;
    /// <summary>
    /// Running depth for bowl contents so each new layer draws above the last: starts at 5, +10 for
    /// each pour and +1 for the butter.
    /// </summary>
    private int foodIndexLayer;
    /// <summary>
    /// Record of finished steps; only its Count is read, as the step counter.
    /// </summary>
    private List<int> jsIndex;
    private GameObject jsGameObj;
    private GameObject deco05;
    private GameObject Top_Ui;
    private GameObject bowl_f001;
    private GameObject mixing_p012;
    private GameObject bowl_panel;
    private GameObject egg_s;
    private GameObject toolPos;

    /// <summary>
    /// Every draggable object; their colliders start disabled and StartGame enables them all at
    /// once.
    /// </summary>
    List<GameObject> dicObj;
    /// <summary>
    /// Once set, Update disables the milk panel's collider every frame.
    /// </summary>
    private bool milkBool;
    public P012Materials()
    {
    }

    protected override void SuperAwake()
    {
        // The base awake runs first, then all scene lookups and initial state are done here before
        // any start or touch callback can use them.
        base.SuperAwake();
        initModule();
    }
    public override void startGame()
    {
        base.startGame();
        StartGame();
    }
    protected override void SuperStart()
    {
        base.SuperStart();
        m_commonUI.showStar(true, 1f);
        // The slide-in runs as a coroutine, so the first hint below is scheduled while ingredients
        // are still off-screen.
        StartCoroutine(IntScreen());
        MaterialsOneTip();
        // The lock hint appears five seconds after start.
        Invoke("showGameLockGame", 5f);
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }
    public void initModule()
    {
        tipBool = true;
        tipLoopBool = false;
        // Shared utility flags are reset on every load, since they outlive this page.
        myUtils.OnclickBool = false;
        myUtils.rating = 0;
        haveCollision = false;
        // This counter is raised by the milk and egg lift but is not read anywhere in this class.
        indexLayer = 8000;
        foodIndexLayer = 5;
        dicObj = new List<GameObject>();
        toolPos = GameObject.Find("toolPos");
        egg_s = GameObject.Find("egg_s");
        bowl_panel = GameObject.Find("bowl_panel");
        Top_Ui = GameObject.Find("Top_Ui");
        mixing_p012 = GameObject.Find("mixing_p012");
        // The mixing particles stay stopped until the tool is tapped.
        mixing_p012.GetComponent<ParticleSystem>().Stop();
        jsIndex = new List<int>();
        _materials = new Dictionary<int, GameObject>();
        _milk = new Dictionary<int, GameObject>();
        _butterAnima = new Dictionary<int, GameObject>();
        screen_Left = GameObject.FindGameObjectWithTag("Screen_Left");
        screen_Right = GameObject.FindGameObjectWithTag("Screen_Right");
        screen_Center = GameObject.FindGameObjectWithTag("Screen_Center");
        m_bowlpanel = GameObject.FindGameObjectWithTag("bowlpanel");
        m_pos01 = GameObject.FindGameObjectWithTag("pos1");
        m_pos02 = GameObject.FindGameObjectWithTag("pos2");
        screen_Top = GameObject.FindGameObjectWithTag("Screen_Top");
        m_toolpanel = GameObject.FindGameObjectWithTag("toolpanel");
        // The tool panel's on-screen position is saved first, then it is parked 0.5 above the top
        // edge; MtoolpanelShow later tweens it back to the saved spot.
        DataManagerShortcuts.SaveCurrentPosition(m_toolpanel);
        m_toolpanel.transform.position = new Vector3(m_toolpanel.transform.position.x, screen_Top.transform.position.y + 0.5f,
                    m_toolpanel.transform.position.z);
        bowl_f = WJUtils.FindGameObjectByName(GameObject.Find("bowl_panel"), "bowl_f003");
        m_toolpanel.SetActive(false);
        // The bowl takes no touches during setup.
        m_bowlpanel.GetComponent<BoxCollider>().enabled = false;

        for (var i = 0; i < 3; i++)
        {
            // Finds butter01, butter02 and butter03 by name for keys 0, 1 and 2.
            _butterAnima.Add(i, GameObject.Find("butter0" + (i + 1)).gameObject);
            _butterAnima[i].SetActive(false);
        }

        for (var i = 0; i < 3; i++)
        {
            // Positions are saved before initOnClick moves the panels off-screen, so the slide-in
            // and the snap-back after a missed drop both return to the layout position.
            _materials.Add(i, GameObject.FindGameObjectWithTag("materials_" + (i + 1)));
            DataManagerShortcuts.SaveCurrentPosition(_materials[i]);
            // Panels start without their own sorting order; SetControlLevel switches it on only
            // while one is being dragged.
            _materials[i].GetComponent<UIPanel>().useSortingOrder = false;
            _milk.Add(i, GameObject.FindGameObjectWithTag("milk0" + (i + 1)));
            // Scale is saved before hiding so the pours can grow each sprite from zero back to
            // this size.
            DataManagerShortcuts.SaveCurrentLocalScale(_milk[i]);
            _milk[i].SetActive(false);
        }
        m_egg = GameObject.FindGameObjectWithTag("egg");
        DataManagerShortcuts.SaveCurrentPosition(m_egg);
        eggAnimation = m_egg.transform.Find("eggAnimation").gameObject;
        DataManagerShortcuts.SaveCurrentPosition(eggAnimation);
        // Must run after _materials and eggAnimation are filled, since it hooks drag events on
        // both and then moves the panels off-screen.
        initOnClick();

        sugarAnimation = GameObject.FindGameObjectWithTag("sugarAnimation");
        milkAnimation = GameObject.FindGameObjectWithTag("milkAnimation");
        _materials[0].transform.Find("flour").transform.Find("flourAnima").gameObject.SetActive(false);
        _flourAnima = _materials[0].transform.Find("flour").transform.Find("flourAnima").GetComponent<Spine.Unity.SkeletonAnimation>();
        m_butterpiece = GameObject.Find("butterpiece");
        m_butterpiece.SetActive(false);
        // The egg is parked one unit right of the right screen edge, like the panels, so IntScreen
        // can slide it in.
        m_egg.transform.position = new Vector3(screen_Right.transform.position.x + 1f, m_egg.transform.position.y, m_egg.transform.position.z);
        m_huhu = GameObject.FindGameObjectWithTag("huhuAnimation");
        m_huhu.SetActive(false);
        
        m_finish = GameObject.Find("finish").GetComponent<ParticleSystem>();
        m_finish.Stop();

        bowl_f001 = GameObject.Find("bowl_f001");
        bowl_f001.SetActive(false);
    }
    /// <summary>
    /// 开始游戏按钮开启
    /// </summary>
    public void StartGame()
    {
        // Unlocks dragging for every registered object and the bowl only when the game-start
        // signal arrives.
        for (var i = 0; i < dicObj.Count; i++)
        {
            dicObj[i].GetComponent<BoxCollider>().enabled = true;
        }
        bowl_panel.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// 播放游戏提示语
    /// </summary>
    void showGameLockGame()
    {
        showGameLock();
    }

    IEnumerator IntScreen()
    {
        yield return new WaitForSeconds(1f);
        int index = 0;
        // Slides in panels 0 and 1, 0.3 s apart, then the egg, then panel 2 (butter) last, 0.2 s
        // after the egg.
        foreach (var c in _materials.Values)
        {
            if (index <= 1)
            {
                myUtils.MoveIn(c, DataManagerShortcuts.GetSavedPositon(c), false);
                yield return new WaitForSeconds(0.3f);
            }
            index++;
        }
        // The zero-second and final two-second waits add no visible step since nothing runs after
        // them.
        yield return new WaitForSeconds(0f);
        myUtils.MoveIn(m_egg, DataManagerShortcuts.GetSavedPositon(m_egg), false);
        yield return new WaitForSeconds(0.2f);
        myUtils.MoveIn(_materials[2], DataManagerShortcuts.GetSavedPositon(_materials[2]), false);
        yield return new WaitForSeconds(2f);
    }

    private void initOnClick()
    {

        foreach (var c in _materials.Values)
        {
            var obj = c;
            // For the butter the drag handle is the inner "butter" child, not the panel, so drops
            // are matched on the name "butter".
            if (obj.name == "butter_panel")
            {
                obj = c.transform.Find("butter").gameObject;
            }
            DataManagerShortcuts.SaveCurrentPosition(obj);
            // Each object gets its own event delegate, and all share the same three handlers; the
            // sender tells them which object moved.
            var dividerDelegate = obj.AddComponent<NGUIEventDelegate>();
            dividerDelegate.OnTouchBegin += OnDividerTouchBegin;
            dividerDelegate.OnMoving += OnDividerMoving;
            dividerDelegate.OnTouchEnd += OnDividerTouchEnd;
            dicObj.Add(obj);
            obj.GetComponent<BoxCollider>().enabled = false;
        }
        // The egg drag uses its animation child, so drops are matched on the name "eggAnimation".
        var dividerDelegate1 = eggAnimation.AddComponent<NGUIEventDelegate>();
        dividerDelegate1.OnTouchBegin += OnDividerTouchBegin;
        dividerDelegate1.OnMoving += OnDividerMoving;
        dividerDelegate1.OnTouchEnd += OnDividerTouchEnd;
        eggAnimation.GetComponent<BoxCollider>().enabled = false;
        dicObj.Add(eggAnimation);
        for (var i = 0; i < 3; i++)
        {
            // Panels are parked one unit past the right screen edge after their layout positions
            // were saved.
            _materials[i].transform.position = new Vector3(screen_Right.transform.position.x + 1f, _materials[i].transform.position.y, _materials[i].transform.position.z);
        }
    }

    private void OnDividerTouchBegin(NGUIEventDelegate sender)
    {
        // A new touch clears the running hint and cancels any pending one; the drop or the
        // snap-back schedules the next.
        StopFingerMoveTip();
        Common.PlaySoundEffect("Common:010");
        CancelInvoke("MaterialsOneTip");
        SetControlLevel(sender.gameObject, sender.gameObject.name, 1);
        // A short tween pulls the object to the finger rather than jumping; OnDividerMoving kills
        // it once the finger moves.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }

    /// <summary>
    /// Second half of the butter drop, called 0.5 s after the butter lands in the bowl.
    /// </summary>
    private void ButterSecondClick(GameObject sender)
    {
        sender.gameObject.SetActive(false);
        StopLoopTipT();
        foodIndexLayer++;
        // Panels other than the butter panel are made touchable again.
        foreach (var c in _materials.Values)
        {
            var obj = c;
            if (obj.name != "butter_panel")
            {
                obj.GetComponent<BoxCollider>().enabled = true;
            }
        }
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        m_butterpiece.SetActive(true);
        myUtils.MoveOut(_materials[2], new Vector3(screen_Right.transform.position.x + 1f, _materials[2].transform.position.y, _materials[2].transform.position.z));
        foreach (var c in _butterAnima.Values)
        {
            c.GetComponent<UISprite>().depth = foodIndexLayer;
            c.SetActive(true);
        }
        // The posButter animator's "play" trigger runs the butter-cutting animation while
        // PlayMaterialsSound plays three cuts 0.3 s apart.
        GameObject.Find("posButter").GetComponent<Animator>().SetTrigger("play");
        StartCoroutine(PlayMaterialsSound());
        Invoke("MaterialsOneTip", 3f);
        // The step is counted 1.3 s later, once the cutting has had time to play.
        Invoke("PlayDetermine",1.3f);
        // Renaming the butter panel to "null" drops it from the hint rotation in MaterialsOneTip.
        _materials[2].name = "null";
    }

    IEnumerator PlayMaterialsSound()
    {
        yield return new WaitForSeconds(0.1f);
        Common.PlaySoundEffect("P012:004");
        yield return new WaitForSeconds(0.3f);
        Common.PlaySoundEffect("P012:004");
        yield return new WaitForSeconds(0.3f);
        Common.PlaySoundEffect("P012:004");
    }

    void PlayDetermine() {
        DetermineComplete();
    }

    private void OnDividerMoving(NGUIEventDelegate sender)
    {
        // Kills the pull-in tween from touch begin so it cannot fight the direct follow below.
        sender.transform.DOKill();
        SetControlLevel(sender.gameObject, sender.gameObject.name, 1);
        myUtils.m_OnclickObj = sender.gameObject;
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // As soon as the dragged object overlaps the bowl the touch is ended in code, so the drop
        // happens without the finger being lifted.
        if (GameTool.RayCastHit2D(bowl_panel, sender.gameObject))
        {
            haveCollision = true;
            myUtils.OnclickBool = false;
            myUtils.EndCurrentTouch();
        }
    }

    private void OnDividerTouchEnd(NGUIEventDelegate sender)
    {
        // The collider goes off on every release; a miss re-enables it after the return tween,
        // while a hit leaves the used ingredient untouchable.
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (haveCollision)
        {
            haveCollision = false;
            MoveControlLevel(sender.gameObject, sender.gameObject.name);
        }
        else
        {
            // Missed drop: tween back to the saved layout position in 0.3 s, then restore layering
            // and touch at the same moment the tween ends.
            var s = DOTween.Sequence();
            s.Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.3f));
            StartCoroutine(SetContolLayer(0.3f, sender.gameObject));
            Invoke("MaterialsOneTip", 3f);
        }
    }
    IEnumerator SetContolLayer(float js,GameObject obj)
    {
        yield return new WaitForSeconds(js);
        SetControlLevel(obj,obj.name,2);
        obj.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Moves a dragged object above or below the rest: index 1 lifts it to sorting order 100 and
    /// hides its shadow sprite, any other index restores order 0 and the shadow. The case is chosen
    /// by the object's name, so an object renamed "null" matches no case.
    /// </summary>
    private void SetControlLevel(GameObject obj, string objName, int index)
    {
        switch (objName)
        {
            case "baking_panel":
                if (index == 1)
                {
                    obj.GetComponent<UIPanel>().sortingOrder = 100;
                    obj.GetComponent<UIPanel>().useSortingOrder = true;
                    obj.transform.Find("baking").transform.Find("baking_s").gameObject.SetActive(false);
                }
                else
                {
                    obj.GetComponent<UIPanel>().sortingOrder = 0;
                    obj.GetComponent<UIPanel>().useSortingOrder = false;
                    obj.transform.Find("baking").transform.Find("baking_s").gameObject.SetActive(true);

                }
                break;
            // The butter sprite's own depth goes to 1000 while dragged and back to 52; the panel
            // it belongs to is lifted with it.
            case "butter":
                if (index == 1)
                {
                    obj.GetComponent<UISprite>().depth = 1000;
                    _materials[2].GetComponent<UIPanel>().sortingOrder = 100;
                    _materials[2].GetComponent<UIPanel>().useSortingOrder = true;
                }
                else
                {
                    _materials[2].GetComponent<UIPanel>().sortingOrder = 0;
                    _materials[2].GetComponent<UIPanel>().useSortingOrder = false;
                    obj.GetComponent<UISprite>().depth = 52;
                }
                break;
            case "sugar_panel":

                break;
            case "milk_panel":
                if (index == 1)
                {
                    _materials[1].GetComponent<UIPanel>().sortingOrder = 100;
                    _materials[1].GetComponent<UIPanel>().useSortingOrder = true;
                    _materials[1].transform.Find("milk_s").gameObject.SetActive(false);
                    indexLayer = indexLayer + 1;
                    // The milk's Spine mesh goes from order 6 to 10 while lifted so it stays
                    // visible above the raised panel.
                    milkAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
                }
                else
                {
                    _materials[1].GetComponent<UIPanel>().useSortingOrder = false;
                    _materials[1].GetComponent<UIPanel>().sortingOrder = 0;
                    _materials[1].transform.Find("milk_s").gameObject.SetActive(true);
                    milkAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 6;
                }
                break;
            case "flour_panel":
                if (index == 1)
                {
                    _materials[0].GetComponent<UIPanel>().useSortingOrder = true;
                    _materials[0].GetComponent<UIPanel>().sortingOrder = 100;
                    _materials[0].transform.Find("flour").transform.Find("flour_s").gameObject.SetActive(false);
                }
                else
                {
                    _materials[0].GetComponent<UIPanel>().useSortingOrder = false;
                    _materials[0].GetComponent<UIPanel>().sortingOrder = 0;
                    _materials[0].transform.Find("flour").transform.Find("flour_s").gameObject.SetActive(true);
                }

                break;
            case "eggAnimation":
                if (index == 1)
                {
                    m_egg.GetComponent<UIPanel>().sortingOrder = 100;
                    m_egg.GetComponent<UIPanel>().useSortingOrder = true;
                    indexLayer = indexLayer + 1;
                    egg_s.SetActive(false);
                    // The egg panel is lifted with its Spine mesh and its shadow egg_s is hidden.
                    eggAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 10;
                }
                else
                {
                    egg_s.SetActive(true);
                    m_egg.GetComponent<UIPanel>().useSortingOrder = false;
                    m_egg.GetComponent<UIPanel>().sortingOrder = 0;
                    eggAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = 6;
                }
                break;
        }
    }

    /// <summary>
    /// Plays the drop sequence for the object that touched the bowl, chosen by name. Each branch
    /// disables the object, tweens it to a pour position, shows the poured content, moves the
    /// source off-screen right and ends by calling DetermineComplete and scheduling the next hint.
    /// </summary>
    private void MoveControlLevel(GameObject obj, string objName)
    {
        CancelInvoke("MaterialsOneTip");
        switch (objName)
        {
            case "baking_panel":
                // Marks panel 2 as used so hints skip it.
                _materials[2].name = "null";
                obj.GetComponent<BoxCollider>().enabled = false;
                var s = DOTween.Sequence();
                s.Append(obj.transform.DOMove(m_pos02.transform.position, 0.5f));
                // Tilts the object 50 degrees about Z for the pour; the callback at 0.5 s grows
                // milk sprite 1 over 2.8 s while the tilt and the three-second hold play.
                s.Append(obj.transform.DORotate(new Vector3(0, 0, 50), 0.5f));
                s.AppendInterval(3f);
                s.InsertCallback(0.5f, () => {
                    foodIndexLayer = foodIndexLayer + 10;
                    _milk[1].transform.localScale = new Vector3(0f, 0f, 0f);
                    _milk[1].SetActive(true);
                    _milk[1].GetComponent<UISprite>().depth = foodIndexLayer;
                    _milk[1].transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(_milk[1]), 2.8f);
                });
                s.Append(obj.transform.DORotate(new Vector3(0, 0, 0), 0.5f));
                s.InsertCallback(2.8f, () => {
        
                });
                // After the tilt back, the step is counted 0.5 s later and the next hint comes 2 s
                // later.
                s.OnComplete(() =>
                {
                    var s1 = DOTween.Sequence();
                    s1.InsertCallback(0.5f, () =>
                    {
                        DetermineComplete();
                    });
                    myUtils.MoveOut(obj, new Vector3(screen_Right.transform.position.x + 1f, obj.transform.position.y, obj.transform.position.z));
                    Invoke("MaterialsOneTip", 2f);
                });
                break;
            case "butter":
                if (!tipLoopBool)
                {
                    tipLoopBool = true;
                    StopFingerMoveTip();
                    var s2 = DOTween.Sequence();
                    s2.Append(obj.transform.DOMove(m_butterpiece.transform.position, 0.5f));
                    // Starts the blink hint on the butter; ButterSecondClickTor runs the second
                    // step after 0.5 s.
                    InvokeRepeating("LoopMoveTip", 1f, 3f);
                    obj.GetComponent<BoxCollider>().enabled = false;
                    StartCoroutine(ButterSecondClickTor(obj));
                    // The butter is reparented under the bowl panel and placed at its centre.
                    obj.transform.parent = m_bowlpanel.transform;
                    obj.transform.position = m_bowlpanel.transform.position;
                }
                break;
            case "sugar_panel":

                break;
            case "milk_panel":
                _materials[1].name = "null";
                // The milk panel's collider is kept off by Update from here on.
                milkBool = true;
                obj.GetComponent<BoxCollider>().enabled = false;
                var s3 = DOTween.Sequence();
                s3.Append(obj.transform.DOMove(m_pos02.transform.position, 0.5f));
                // At 0.5 s, once the carton reaches the pour spot, a nested sequence times the
                // pour: sound and pour animation at 0.3 s, the bowl milk growing from 0.5 s over 2
                // s, and at 2 s idle, exit and step count.
                s3.InsertCallback(0.5f, () =>
                {
                    var s4 = DOTween.Sequence();
                    s4.InsertCallback(0.3f, () =>
                    {
                        Common.PlaySoundEffect("P012:007");
                        milkAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniPour", false);
                        // Stops the pour sound one second after it starts.
                        Invoke("StopMilkSound", 1f);
                    });
                    s4.InsertCallback(0.5f, () =>
                    {
                        _milk[0].transform.localScale = new Vector3(0f, 0f, 0f);
                        _milk[0].SetActive(true);
                        foodIndexLayer = foodIndexLayer + 10;
                        _milk[0].GetComponent<UISprite>().depth = foodIndexLayer;
                        _milk[0].transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(_milk[0]), 2f);
                    });
                    s4.InsertCallback(2f, () =>
                    {
                        milkAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", false);
                    });
                    s4.InsertCallback(2f, () =>
                    {
                        myUtils.MoveOut(obj, new Vector3(screen_Right.transform.position.x + 1f, obj.transform.position.y, obj.transform.position.z));
                        var s5 = DOTween.Sequence();
                        s5.InsertCallback(0.5f, () =>
                        {
                            DetermineComplete();
                        });
                        Invoke("MaterialsOneTip", 2f);
                    });
                });
                break;
            case "flour_panel":
                _materials[0].name = "null";
                obj.GetComponent<BoxCollider>().enabled = false;
                var s6 = DOTween.Sequence();
                s6.Append(obj.transform.DOMove(m_pos02.transform.position, 0.5f));
                // Tilts the flour 50 degrees; at 0.5 s the flour Spine plays its pour and the tilt
                // back waits for that animation's own length before the step is counted.
                s6.Append(obj.transform.DORotate(new Vector3(0, 0, 50), 0.5f));
                s6.InsertCallback(0.5f, () =>
                {
                    _materials[0].transform.Find("flour").transform.Find("flourAnima").gameObject.SetActive(true);
                    var a = _flourAnima.state.SetAnimation(0, "aniPour", false);
                    Common.PlaySoundEffect("P012:003");
                    float duration01 = a.animation.duration;
                    var s9 = DOTween.Sequence();
                    s9.AppendInterval(duration01);
                    // The flour sound is stopped 1.5 s into the pour.
                    StartCoroutine(PlaySoundFlour(1.5f));
                    s9.Append(obj.transform.DORotate(new Vector3(0, 0, 0), 0.5f));
                    s9.OnComplete(() =>
                    {
                        var s7 = DOTween.Sequence();
                        s7.InsertCallback(0.5f, () =>
                        {
                            DetermineComplete();
                        });
                        Invoke("MaterialsOneTip", 2f);
                        myUtils.MoveOut(obj, new Vector3(screen_Right.transform.position.x + 1f, obj.transform.position.y, obj.transform.position.z));
                    });
                });
                // At 1 s the bowl sprite in slot 1 starts growing over 2 s while the flour pours.
                s6.InsertCallback(1f, () =>
                {
                    _milk[1].transform.localScale = new Vector3(0f, 0f, 0f);
                    _milk[1].SetActive(true);
                    foodIndexLayer = foodIndexLayer + 10;
                    _milk[1].GetComponent<UISprite>().depth = foodIndexLayer;
                    _milk[1].transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(_milk[1]), 2f);
                });
                break;
            case "eggAnimation":
                // Renaming the egg container to "null" ends egg hints in MaterialsOneTip.
                m_egg.name = "null";
                obj.GetComponent<BoxCollider>().enabled = false;
                var s10 = DOTween.Sequence();
                s10.Append(obj.transform.DOMove(m_pos01.transform.position, 0.5f));
                // The egg is reparented to the first pour spot while it tweens there.
                obj.transform.parent = m_pos01.transform;
                s10.AppendCallback(()=> {
                    var s15 = DOTween.Sequence();
                    Common.PlaySoundEffect("P012:005");
                    var track = eggAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniEgg2", false);
                    myUtils.MoveOut(m_egg, new Vector3(screen_Right.transform.position.x + 1f, m_egg.transform.position.y, m_egg.transform.position.z));
                    float duration01 = track.animation.duration;
                    // Waits for the aniEgg2 animation's length, then lifts the egg 0.2 above the
                    // butter piece.
                    s15.AppendInterval(duration01);
                    var endPos = m_butterpiece.transform.position;
                    endPos.y = endPos.y + 0.2f;
                    s15.Append(obj.transform.DOMove(endPos, 0.5f));
                    s15.AppendCallback(()=> {
                        // The bowl_f001 sprite is placed over bowl_f003 and shown while the egg
                        // cracks, then hidden with the egg once the wait ends.
                        bowl_f001.transform.position = bowl_f.transform.position;
                        bowl_f001.SetActive(true);
                        var s16 = DOTween.Sequence();
                        Common.PlaySoundEffect("P012:006");
                        var track1 = eggAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniEggduan", false);
                        float a1 = track.animation.duration;
                        s16.AppendInterval(a1);
                        s16.AppendCallback(() =>
                        {
                            obj.SetActive(false);
                            bowl_f001.SetActive(false);
                            Invoke("MaterialsOneTip", 2f);
                            // The yolk sprite in slot 2 is shown at the next depth and the step is
                            // counted.
                            foodIndexLayer = foodIndexLayer + 10;
                            _milk[2].GetComponent<UISprite>().depth = foodIndexLayer;
                            _milk[2].SetActive(true);
                            eggAnimation.SetActive(false);
                            DetermineComplete();
                        });
                    });
                });
                break;
        }
    }

    private void Update()
    {
        // Re-disables the milk collider every frame once the milk has been poured.
        if (milkBool)
        {
            _materials[1].GetComponent<BoxCollider>().enabled = false;
        }
    }

    IEnumerator EggAnimation(float duration01, GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        
    }

    private void StopMilkSound()
    {
        Common.StopSoundEffect("P012:007");
    }


    IEnumerator PlaySoundFlour(float time)
    {
        yield return new WaitForSeconds(time);
        Common.StopSoundEffect("P012:003");
    }

    IEnumerator ButterSecondClickTor(GameObject sender)
    {
        yield return new WaitForSeconds(0.5f);
        ButterSecondClick(sender);
    }

    /// <summary>
    /// Shows the next drag hint: the first ingredient panel not renamed "null", or the egg once all
    /// panels are used. It cancels itself once six steps are recorded.
    /// </summary>
    private void MaterialsOneTip()
    {
        if (jsIndex.Count >= 6)
        {
            CancelInvoke("MaterialsOneTip");
        }
        else
        {
            if (tipBool)
            {
                foreach (var s in _materials.Values)
                {
                    if (s.name != "null")
                    {
                        // Only one panel hint runs at a time, so the loop returns after the first
                        // usable panel; e.g. the first call uses delay 3, every later one delay 5.
                        PlayFingerMoveTip(DataManagerShortcuts.GetSavedPositon(s), m_bowlpanel.transform.position,tipIndex);
                        tipIndex = 5;
                        return;
                    }
                }
                // No panel is left, so hints switch to the egg for good.
                tipBool = false;
            }
            if (!tipBool&&m_egg.name!="null")
            {
                PlayFingerMoveTip(m_egg.transform.position, m_bowlpanel.transform.position, 5);
            }
        }
    }
    /// <summary>
    /// Reuses a single hint object, creating it under Top_Ui on first use, and restarts it with the
    /// new path; it repeats forever, two passes per round, 5 s between rounds.
    /// </summary>
    private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos,int startDelay=5)
    {
        StopFingerMoveTip();
        if (fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", Top_Ui);
        }
        var fingerTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        fingerTip.startDelay = startDelay;
        fingerTip.tipCount = 2;
        fingerTip.restartDelay = 5;
        fingerTip.repeatForver = true;
        fingerTip.startPos = startPos;
        fingerTip.endPos = endPos;
        fingerTip.duration = myUtils.tipTime;
        fingerTip.PlayFingerTip();
    }
    private void StopFingerMoveTip()
    {
        if (fingerMoveTipGo != null)
        {
            var fingerTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            fingerTip.StopFingerTip();
        }
    }

    /// <summary>
    /// Counts one finished step with particles and a sound; once four are recorded the tool panel
    /// is shown.
    /// </summary>
    private void DetermineComplete()
    {
        PlayParticleSystem();
        Common.PlaySoundEffect("Common:045");
        int c = jsIndex.Count;
        // Post-increment adds the old count, e.g. with two entries it adds 2 and Count becomes 3;
        // the stored values are never read.
        jsIndex.Add(c++);
        // Steps of flour, milk, butter and egg reach four; every later call would start another
        // tool reveal.
        if (jsIndex.Count >= 4)
        {
            m_toolpanel.SetActive(true);
            StartCoroutine(MtoolpanelShow());
        }
    }

    /// <summary>
    /// Slides the tool panel down to its saved position 2 s after the last step, then attaches tap
    /// handlers and keeps its collider off until the reveal particles play 0.5 s later.
    /// </summary>
    IEnumerator MtoolpanelShow()
    {
        yield return new WaitForSeconds(2f);
        var s7 = DOTween.Sequence();
        Common.PlaySoundEffect("Common:007");
        s7.Append(m_toolpanel.transform.DOMove(DataManagerShortcuts.GetSavedPositon(m_toolpanel), 0.5f));
        s7.InsertCallback(0.5f, () =>
        {
            m_toolpanel.transform.Find("toolAnimation").GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniStop", true);
            m_toolpanel.transform.Find("tool").gameObject.SetActive(false);
        });
        var dividerDelegate = m_toolpanel.AddComponent<NGUIEventDelegate>();

        dividerDelegate.OnTouchBegin += OnToolTouchBegin;
        dividerDelegate.OnMoving += OnToolMoving;
        dividerDelegate.OnTouchEnd += OnToolTouchEnd;
        m_toolpanel.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        var partic=Common.InstantiateDump("Particles/finish02", GameObject.Find("Top_Ui2"));
        Common.PlaySoundEffect("Common:045");
        myUtils.PlayStopParticles(partic, m_toolpanel.transform.Find("toolAnimation").transform.position,true);
        // Blinks a tap hint at toolPos every second until the tool is touched.
        InvokeRepeating("LoopMoveTipT", 1f,1f);
        m_toolpanel.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Places the tap hint just below the butter and starts one blink.
    /// </summary>
    void LoopMoveTip()
    {
        if (toolButterTip==null)
        {
            toolButterTip = Common.InstantiateDump("prefab/Tip/clickTip", Top_Ui); 
        }
        var endPos = GameObject.Find("butter").transform.position;
        endPos.y = endPos.y - 0.1f;
        toolButterTip.transform.position = endPos;
        toolButterTip.SetActive(false);
        StartCoroutine("LoopTipT");
    }
    /// <summary>
    /// Places the tap hint on the tool position and starts one blink.
    /// </summary>
    void LoopMoveTipT()
    {
        if (toolButterTip == null)
        {
            toolButterTip = Common.InstantiateDump("prefab/Tip/clickTip", Top_Ui);
        }
        toolButterTip.transform.position = toolPos.transform.position;
        StartCoroutine("LoopTipT");
    }
    /// <summary>
    /// One blink: toggles visibility twice, 0.5 s apart, leaving it as it started.
    /// </summary>
    IEnumerator LoopTipT()
    {
        yield return new WaitForSeconds(0.5f);
        toolButterTip.SetActive(!toolButterTip.activeSelf);
        yield return new WaitForSeconds(0.5f);
        toolButterTip.SetActive(!toolButterTip.activeSelf);
    }
    /// <summary>
    /// Stops the blink and both repeating hint loops, then hides the hint if it exists.
    /// </summary>
    void StopLoopTipT()
    {
        StopCoroutine("LoopTipT");
        CancelInvoke("LoopMoveTipT");
        CancelInvoke("LoopMoveTip");
        if (toolButterTip != null)
        {
            toolButterTip.SetActive(false);
        }
    }
    private void OnToolTouchBegin(NGUIEventDelegate sender)
    {
        if (toolButterTip != null)
        {
            toolButterTip.SetActive(false);
        }
        Common.PlaySoundEffect("Common:010");
        StopLoopTipT();
        CancelInvoke("LoopMoveTipT");
        StopCoroutine("LoopTipT");
    }
    /// <summary>
    /// Ends the touch at once so the tool cannot be dragged; releasing it acts as a tap.
    /// </summary>
    private void OnToolMoving(NGUIEventDelegate sender)
    {
        myUtils.EndCurrentTouch();
    }

    /// <summary>
    /// Tapping the tool runs the mix: hides the bowl, plays the tool's work loop and the mixing
    /// animation, then GameOver.
    /// </summary>
    private void OnToolTouchEnd(NGUIEventDelegate sender)
    {
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        mixing_p012.GetComponent<ParticleSystem>().Play();
        bowl_panel.SetActive(false);
        Common.PlaySoundEffect("P012:009");
        m_toolpanel.transform.Find("toolAnimation").GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniWork", true);
        m_toolpanel.transform.Find("tool").gameObject.SetActive(false);
        m_huhu.SetActive(true);
        var track = m_huhu.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniMix", false);
        StartCoroutine(GameOver());
    }
    /// <summary>
    /// One decoration particle is created under Top_Ui2 on first use and replayed at the bowl on
    /// each completed step.
    /// </summary>
    private void PlayParticleSystem() {
        if (deco05 == null)
        {
            deco05 = Common.InstantiateDump("Particles/deco05", GameObject.Find("Top_Ui2"));
        }
        deco05.transform.position = m_bowlpanel.transform.position;
        deco05.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Ends the page: after 3 s of mixing it stops the mix and sounds, plays the finish effect,
    /// sends the tool off above the screen, lights the rating and loads P012_2 2 s later.
    /// </summary>
    protected IEnumerator GameOver()
    {
        var partic = myUtils.InstantiateDump("finish02", false);
        yield return new WaitForSeconds(3f);
        mixing_p012.GetComponent<ParticleSystem>().Stop();
        m_toolpanel.transform.Find("toolAnimation").GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniStop", false);
        m_toolpanel.transform.Find("toolAnimation").gameObject.SetActive(false);
        m_toolpanel.transform.Find("tool").gameObject.SetActive(true);
        m_huhu.GetComponent<Spine.Unity.SkeletonAnimation>().StopAllCoroutines();
        m_huhu.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", false);
        m_finish.Play();
        Common.StopSoundEffect("Common:045");
        Common.StopSoundEffect("P012:009");
        yield return new WaitForSeconds(0.5f);
        Common.PlaySoundEffect("P012:010");
        myUtils.PlayStopParticles(partic, m_toolpanel.transform.Find("toolAnimation").transform.position, true);
        myUtils.MoveOut(m_toolpanel,new Vector3(m_toolpanel.transform.position.x,screen_Top.transform.position.y+1.5f,m_toolpanel.transform.position.z));
        showCommonUIRating(1);
        yield return new WaitForSeconds(2f);
        gotoScene(PageNumber.P012_2);
    }
    /// <summary>
    /// Stars are lit only when fewer or more than three are already lit.
    /// </summary>
    private void showCommonUIRating(int ratingIndex)
    {
        myUtils.rating = ratingIndex;
        if(m_commonUI.getLightStarCnt()!=3)
            m_commonUI.lightToStar(myUtils.rating, true);
    }

    /// <summary>
    /// The top UI, which holds the hints, is hidden during a snapshot and restored when it closes.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        Top_Ui.SetActive(false);
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        Top_Ui.SetActive(true);
    }
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P012;
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P012;
    }
}
