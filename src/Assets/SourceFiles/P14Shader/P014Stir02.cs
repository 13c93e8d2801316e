/*
 * Runs the filling step of a baking mini-game. The player drags a pot onto a dish, which triggers
 * a pour, and then places mould items from a scroll menu into five slots. After setup, `showGame`
 * brings the pot in. The touch handlers either start the pour coroutine or send the pot back, and
 * the pour coroutine then opens the scroll menu. Every mould placed is saved under keys "P014"
 * plus the slot index, and the next scene reads those keys. `BoolGameOver` either replays the hint
 * or shows the next button, and that button leads to the following scene.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P014Stir02 : PBase
{
    //UI
    private GameObject Screen_Center;
    private GameObject Screen_Right;
    /// <summary>
    /// Five slot objects keyed 0 to 4, found as tip01 to tip05. A slot counts as filled once its
    /// name is set to "null". Setting a component's name renames its GameObject, and
    /// `IfElementNull` and `MoldFingerTips` check exactly that name.
    /// </summary>
    private Dictionary<int, GameObject> _dic;
    private GameObject _huhu_spine;
    private GameObject _huhu005;
    private GameObject _dish;
    private GameObject deco01;
    private GameObject finish06;
    private GameObject bigfinish;
    private GameObject fingerMoveTipGo;
    /// <summary>
    /// Set during a drag when the pot overlaps the dish. The touch-end handler reads and clears it
    /// to choose between pouring and sending the pot back.
    /// </summary>
    private bool haveCollision;
    //点心光圈
    private GameObject _c001;
    /// <summary>
    /// Slot that a tap on a scroll item fills. It is recomputed on every tap as the first slot not
    /// yet named "null".
    /// </summary>
    private int tipIndex;
    //Touch提示点
    private GameObject Tip;
    //Top
    protected ScrollLayer m_scrollMenu;
    /// <summary>
    /// Turns on the idle bob in `Update`. It is true only while the pot waits to be picked up, and
    /// it is cleared as soon as a touch begins.
    /// </summary>
    private bool isSuspend;
    private float radian;
    private float perRadian = 0.06f;//鬼畜的每次摆动度数
    private float radius = 0.03f;//鬼畜上下摆动幅度
    /// <summary>
    /// Resting position recorded before the pot is parked off-screen, and the centre the bob
    /// oscillates around.
    /// </summary>
    private Vector3 oldPos;

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initGameStart();
    }

    private void initGameStart()
    {
        tipIndex = 0;
        haveCollision = false;
        _dic = new Dictionary<int, GameObject>();
        Tip = GameObject.Find("Tip");
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        Screen_Right = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Right");
        _dish = Screen_Center.transform.Find("dish").gameObject;
        _huhu_spine = Screen_Center.transform.Find("huhu_spine").gameObject;
        // The saved position is the target for both `MoveIn` and the tween that returns the pot
        // after a missed drop. The pot is then parked one unit beyond the right screen edge.
        _huhu_spine.SaveCurrentPosition();//保存原始位置
        oldPos = _huhu_spine.transform.position;
        _huhu_spine.transform.position = new Vector3(Screen_Right.transform.position.x + 1, _huhu_spine.transform.position.y, _huhu_spine.transform.position.z);
        _huhu005 = Screen_Center.transform.Find("huhu005").gameObject;
        _huhu005.SaveCurrentLocalScale();//保存原始大小
        // Starts at zero scale and grows back to its saved scale while the pour animation plays.
        _huhu005.transform.localScale = new Vector3(0f, 0f, 0f);

        // The slots keep their positions for the stationary tips set up in `MouldGradient`. They
        // stay hidden until then.
        for (int i = 0; i < 5; i++)
        {
            _dic.Add(i, WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "tip0" + (i + 1)));
            _dic[i].SaveCurrentPosition();//保存原始位置
            _dic[i].SetActive(false);
        }

        deco01 = Screen_Center.transform.Find("deco01").gameObject;
        // These particle objects exist in the scene but must not play until a mould is placed.
        deco01.GetComponent<ParticleSystem>().Stop();
        finish06 = Screen_Center.transform.Find("finish06").gameObject;
        finish06.GetComponent<ParticleSystem>().Stop();
        bigfinish = Screen_Center.transform.Find("bigfinish").gameObject;
        bigfinish.GetComponent<ParticleSystem>().Stop();


    }

    public override void startGame()
    {
        base.startGame();
        showGameStart();
        m_commonUI.showStar(true, 1.0f, false);
        m_commonUI.lightToStar(myUtils.rating, false, true);
    }

  
    protected override void SuperStart()
    {
        base.SuperStart();
      
    }

    private void showGameStart()
    {
        StartCoroutine("showGame");
    }

    private void PlaySoundLoop()
    {
       Common.PlaySoundEffect("P014:001");
    }



    private IEnumerator showGame()
    {
        yield return new WaitForSeconds(1);
        // Brings the pot to its saved position, and only after that wires up touch handling, so
        // the pot cannot be grabbed while it is still sliding in.
        myUtils.MoveIn(_huhu_spine, _huhu_spine.GetSavedPositon(), false);
        yield return new WaitForSeconds(0.5f);
        //移动挤奶壶
        var dividerDelegateEgg = _huhu_spine.AddComponent<NGUIEventDelegate>();
        dividerDelegateEgg.OnTouchBegin += OnDividerTouchBegin;
        dividerDelegateEgg.OnMoving += OnDividerMoving;
        dividerDelegateEgg.OnTouchEnd += OnDividerTouchEnd;
        _huhu_spine.GetComponent<BoxCollider>().enabled = true;
        SetSceneTouchEnable(true);
        isSuspend = true;

        // The drag hint runs from the pot to the still invisible target where the content will
        // appear.
        PlayFingerMoveTip(_huhu_spine.transform.position, _huhu005.transform.position);
      
    }

    private void OnDividerTouchBegin(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        isSuspend = false;
        StopFingerMoveTip();
        // Pulls the pot under the finger over 0.1 s instead of snapping it there.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }

    private void OnDividerMoving(NGUIEventDelegate sender)
    {
        // Kills the touch-begin tween so it does not fight the direct positioning on the next
        // line.
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // On the first overlap with the dish, the touch is ended at once. The touch-end handler
        // then sees `haveCollision` as true and starts the pour.
        if (GameTool.RayCastHit2D(_dish, sender.gameObject))
        {
            StopFingerMoveTip();
            haveCollision = true;
            myUtils.EndCurrentTouch();
        }
    }

    private void OnDividerTouchEnd(NGUIEventDelegate sender)
    {
        // The collider is disabled in both branches. After a miss it comes back when the 0.3 s
        // return tween ends, and then the bob and the hint resume.
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (haveCollision == true)
        {
            haveCollision = false;
            StartCoroutine(DividerTouchIE());
        }
        else
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(sender.gameObject.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.3f));
            sequence.InsertCallback(0.3f, () => {
                sender.gameObject.GetComponent<BoxCollider>().enabled = true; 
            });
            sequence.OnComplete(() =>
            {
                isSuspend = true;
                PlayFingerMoveTip(_huhu_spine.transform.position, _huhu005.transform.position);
            });
        }
    }

    private IEnumerator DividerTouchIE()
    {
        yield return new WaitForSeconds(0.1f);
        Vector3 position = GameObject.Find("post").transform.position;
        _huhu_spine.transform.DOMove(position, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // Timing of the pour, with d as the pour animation's length. The sound starts 0.3 s in,
        // and the target starts growing at 1.0 s over d seconds. The sound stops d−2 s later,
        // which is d−1 s after the animation starts. One more second passes, then finish06 plays
        // and the pot moves out, at about the animation's end. For d = 4, the sound stops at 3 s
        // and the particles fire at 4 s.
        Spine.TrackEntry track = _huhu_spine.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniPourall", false);
        float duration01 = track.animation.duration;
        yield return new WaitForSeconds(0.3f);
        Common.PlaySoundEffect("P014:009");
        yield return new WaitForSeconds(0.7f);
        _huhu005.transform.DOScale(_huhu005.GetSavedLocalScale(), duration01);
        yield return new WaitForSeconds(duration01-2f);
        Common.StopSoundEffect("P014:009");
        yield return new WaitForSeconds(1f);
        PlayParticles("finish06");
        Common.PlaySoundEffect("Common:045");
        myUtils.MoveOut(_huhu_spine, new Vector3(Screen_Right.transform.position.x + 1, _huhu_spine.transform.position.y, _huhu_spine.transform.position.z));
        yield return new WaitForSeconds(0.5f);

        // Show Scroll
        m_scrollMenu = ScrollLayer.create(eDirection.eDirectionRight, "p014_muju", GameObject.Find("UI Root/Top_Ui").transform);
        m_scrollMenu.setGameNumberKey("p014_muju");
        m_scrollMenu.setOnClick(dressItemClicked);//点击
        m_scrollMenu.setOnTouchAble(dressItemClickedAble);
        m_scrollMenu.setOnTouchEnded(dressItemClickedEnd);
        m_scrollMenu.updataCloseBtn();
        m_scrollMenu.show(true, 1f, true);
        yield return new WaitForSeconds(1.5f);
        SetSceneTouchEnable(true);

        Common.PlaySoundEffect("P014:001");
        // Replays the reminder sound every 10 s after a 10 s delay. Scroll callbacks cancel it
        // when the player interacts and restart it afterwards, so it only sounds while the player
        // is idle.
        InvokeRepeating("PlaySoundLoop", 10.0f, 10f);

        // Position where the drag hint starts. If it is not found, `MoldFingerTips` plays no hint.
        _c001 = GameObject.Find(myUtils.scrollName);

        // The slots must have the `FingerMoveTip` component that `MouldGradient` adds. Both scroll
        // callbacks fetch it with `GetComponent` and call it without a null check.
        MouldGradient();
        // The automatic drag hint is shown only while the flag is still 0. Any scroll interaction
        // sets the flag to 1.
        if(myUtils.P001401 == 0)
        {
            MoldFingerTips();
            myUtils.P001401 = 1;
        }
    }

    /// <summary>
    /// A tap places the tapped mould into the first empty slot. When every slot is filled, the slot
    /// in `tipIndex` is overwritten, and that index is kept below 5 by the wrap on the next line.
    /// </summary>
    protected bool dressItemClicked(ZJScrollItem item, DragObject sender)
    {
        myUtils.P001401 = 1;
        StopFingerMoveTip();
        Common.PlaySoundEffect("P014:010");
        CancelInvoke("PlaySoundLoop");
        
        if (tipIndex>=5)
        {
            tipIndex = 0;
        }
        // Picks the lowest-numbered slot still unnamed. For example, if slots 0 and 1 are filled,
        // `tipIndex` becomes 2.
        for (int i = 0; i < _dic.Count; i++)
        {
            if (_dic[i].GetComponent<UISprite>().name != "null" )
            {
                tipIndex = i;
                break;
            }
        }

        int skindress = item.getUserTag();
        // The item's user tag chooses the sprite, so tag 3 gives "muju003". Renaming the slot to
        // "null" marks it as filled.
        _dic[tipIndex].GetComponent<UISprite>().spriteName = "muju00" + skindress;
        _dic[tipIndex].GetComponent<UISprite>().name = "null";
        _dic[tipIndex].GetComponent<UISprite>().MakePixelPerfect();
        FingerMoveTip a = _dic[tipIndex].GetComponent<FingerMoveTip>();
        a.StopFingerTip();
        _dic[tipIndex].SetActive(true);
        _dic[tipIndex].GetComponent<UISprite>().alpha = 1;
        deco01.transform.position = _dic[tipIndex].transform.position;
        deco01.GetComponent<ParticleSystem>().Play();

        // Stored under "P014" plus the slot index. The next scene reads these five keys to choose
        // its sprites.
        myUtils.MySaveData("P014" + tipIndex.ToString(), skindress);
        tipIndex++;

        BoolGameOver();
        InvokeRepeating("PlaySoundLoop", 10f, 10f);
        return true;
    }

    protected bool dressItemClickedAble(ZJScrollItem item, DragObject sender)
    {
        CancelInvoke("PlaySoundLoop");
        StopFingerMoveTip();
        return true;
    }

    /// <summary>
    /// A drop fills every slot that the dragged copy overlaps, not only the first one, and then
    /// destroys the dragged copy.
    /// </summary>
    protected bool dressItemClickedEnd(ZJScrollItem item, DragObject sender)
    {
        StopFingerMoveTip();
        myUtils.P001401 = 1;

        for (int i = 0; i < _dic.Count; i++)
        {
            if (GameTool.RayCastHit2D(_dic[i], item.getUserData(), null))
            {
                Common.PlaySoundEffect("P014:010");
                int skindress = item.getUserTag();

                myUtils.MySaveData("P014"+i.ToString(), skindress);
                _dic[i].GetComponent<UISprite>().name = "null";
                _dic[i].GetComponent<UISprite>().spriteName = "muju00" + skindress;
                _dic[i].GetComponent<UISprite>().MakePixelPerfect();
                deco01.transform.position = _dic[i].transform.position;
                deco01.GetComponent<ParticleSystem>().Play();
                FingerMoveTip a = _dic[i].GetComponent<FingerMoveTip>();
                a.StopFingerTip();
                _dic[i].SetActive(true);
                _dic[i].GetComponent<UISprite>().alpha = 1;
            }
        }

        BoolGameOver();
        Destroy(item.getUserData());
        InvokeRepeating("PlaySoundLoop", 10f, 10f);

        
        return true;
    }

    /// <summary>
    /// Replays the hint while any slot is empty, and shows the next button once all five are
    /// filled.
    /// </summary>
    private void BoolGameOver()
    {
        if (!IfElementNull())
        {
            MoldFingerTips();
        }
        else
        {
            showNextBtn();
        }
    }


    private void PlayParticles(string name)
    {
        GameObject newGO = myUtils.InstantiateDump(name);
        myUtils.PlayStopParticles(newGO, Screen_Center.transform.position);
    }


    /// <summary>
    /// A single hint object is reused. It is stopped first, created on first use under Tip, and
    /// then reconfigured with the new endpoints.
    /// </summary>
    private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos)
    {
        StopFingerMoveTip();
        if (fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", Tip);
           
        }
        FingerMoveTip fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        fingerMoveTip.startDelay = 5;
        fingerMoveTip.tipCount = 2;
        fingerMoveTip.restartDelay = 5;
        fingerMoveTip.repeatForver = true;
        fingerMoveTip.startPos = startPos;
        fingerMoveTip.endPos = endPos;
        fingerMoveTip.duration = myUtils.tipTime;
        fingerMoveTip.PlayFingerTip();
    }


    /// <summary>
    /// Does nothing if no hint has been created yet.
    /// </summary>
    private void StopFingerMoveTip()
    {
        if (fingerMoveTipGo != null)
        {
            FingerMoveTip fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        
            fingerMoveTip.StopFingerTip();
        }
    }

    /// <summary>
    /// Each slot gets its own tip with the same start and end position, so the tip stays in place
    /// over the slot instead of moving.
    /// </summary>
    protected void MouldGradient()
    {
        foreach (var d in _dic.Values)
        {
            d.SetActive(true);
            FingerMoveTip a = d.AddComponent<FingerMoveTip>();
            a.startDelay = 2;
            a.tipCount = 1;
            a.restartDelay = 2;
            a.repeatForver = true;
            a.duration = 100f;
            a.alphaTime = 1f;
            a.startPos = d.GetSavedPositon();//开始的位置
            a.endPos = d.GetSavedPositon();
            a.PlayFingerTip();
        }
    }

    /// <summary>
    /// Stops each slot's tip where one exists and hides the slot. Destroyed entries are skipped.
    /// </summary>
    private void StopMouldGradient()
    {
        foreach (var d in _dic.Values)
        {
            if (d != null)
            {
                if (d.GetComponent<FingerMoveTip>() != null)
                {
                    FingerMoveTip a = d.GetComponent<FingerMoveTip>();
                    a.StopFingerTip();
                }
                d.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Every empty slot makes the same call, and each call restarts the single shared hint. The
    /// result is one hint from the scroll to the dish whenever at least one slot is empty.
    /// </summary>
    private void MoldFingerTips()
    {
        foreach (var d in _dic.Values)
        {
            if (d.name != "null" && _c001 != null)
            {
                PlayFingerMoveTip(_c001.transform.position, _dish.transform.position);
            }
        }
    }

    /// <summary>
    /// Returns true only when all five slots are named "null", meaning every slot holds a mould.
    /// </summary>
    private bool IfElementNull()
    {
        foreach (var d in _dic.Values)
        {
            if (d.name != "null")
            {
                return false;
            }
        }
        return true;
    }



    /// <summary>
    /// Plays the big finish effect, then after one second loads P014_3, the page the next scene
    /// reports as its own.
    /// </summary>
    protected override void onClickNextButton()
    {
        base.onClickNextButton();

        PlayParticles("bigfinish");
        Common.PlaySoundEffect("Common:046");
        StartCoroutine(GameOverNext());
    }


    private IEnumerator GameOverNext()
    {
        yield return new WaitForSeconds(1);
        gotoScene(PageNumber.P014_3);
    }


    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
        
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();


    }


    /// <summary>
    /// Hides the hint root and the scroll menu for a snapshot. `OnNotifySnapshotClose` shows them
    /// again.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        if (Tip != null)
        {
            Tip.SetActive(false);
        }


        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(false);
        }
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();

        if (Tip != null)
        {
            Tip.SetActive(true);
        }

        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (isSuspend)
        {
            // Each frame adds 0.06 rad, so one up-and-down cycle takes about 2π/0.06 ≈ 105 frames.
            // The offset stays within ±0.03 of `oldPos`.
            radian += perRadian;
            float y = Mathf.Cos(radian) * radius;
            _huhu_spine.transform.position = oldPos + new Vector3(0f, y, 0f);
        }   
    }

    /// <summary>
    /// Page number P014 is returned as this scene's start page, and P014_2 as its own page.
    /// </summary>
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P014;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P014_2;
    }
}
