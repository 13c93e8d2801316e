/*
 * Runs one decorating step in three stages driven by touch. First the player drags a cream piece
 * so a canvas fills a pattern. Then the player drags numbered parts onto slots with matching
 * names. Last, the player places decorations from a scroll menu. initStartGame reads the saved
 * "P013" choice into m_p013Data, which picks the pattern, sprites and materials used in every
 * stage. Each stage's completion handler starts the next: OnThingTouchEnd starts AssembleModule,
 * and OnPartTouchEnd starts showNextScroll. Update bobs whichever objects the isSuspend flags mark
 * as idle, and onClickNextButton acts twice: first to capture a photo, then to leave the scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class P013ChooseStyle05 : PBase
{
    /// <summary>
    /// Screen anchors found under "UI Root"; their positions are used to park the cream off the
    /// right edge and as the target of the drag hint.
    /// </summary>
    private GameObject Screen_Center;
    private GameObject Screen_Right;
    private GameObject Screen_Left;
    private GameObject _tip_panel;
    private GameObject _part_panel;
    private GameObject creamPos;
    //蛋糕奶油

    private GameObject _cream;
    //绘制脚本
    CandyCanvas mCanvas;

    //需要Cache的图片的Go 

    private GameObject drawTexture;
    /// <summary>
    /// Fill threshold passed to mCanvas.IsFinishDraw by IsDrawComplete.
    /// </summary>
    private const float _fillPercent = 0.9f;
    /// <summary>
    /// Set by OnThingTouchMove once the fill threshold is reached; OnThingTouchEnd reads it to
    /// choose between returning the cream and moving on to assembly.
    /// </summary>
    private bool _isDrawEnd = false;
    /// <summary>
    /// While true, Update bobs the cream around oldPos; it is cleared on touch begin so a dragged
    /// cream is not moved by Update.
    /// </summary>
    private bool isSuspend;//悬浮操作

    /// <summary>
    /// Turned on by AssembleModule after the part panel slides in, so parts only bob once they are
    /// in place.
    /// </summary>
    private bool isSuspendPart;//悬浮操作
    /// <summary>
    /// False until GameOverNext has run; the next button then leaves the scene instead of taking
    /// the photo again.
    /// </summary>
    private bool nextBool = false;
    /// <summary>
    /// Cream bob: radian grows by perRadian each frame and the offset is cos(radian)*radius, so at
    /// 0.03 per frame one full cycle takes about 210 frames with a 0.03 unit swing.
    /// </summary>
    private float perRadian = 0.03f;
    private float radius = 0.03f;
    private float radian = 0.0f;
    /// <summary>
    /// Centre of the cream bob, captured in IEGameStart after the cream has moved in.
    /// </summary>
    private Vector3 oldPos;

    /// <summary>
    /// Part bob: a single radianPart is shared and advanced once per bobbing part per frame, so the
    /// cycle speeds up with more parts; OnPartTouchEnd also raises perRadianPart, e.g. 0.01 becomes
    /// 0.014 after the first placement and 0.022 after the second.
    /// </summary>
    private float perRadianPart = 0.01f;
    private float radiusPart = 0.03f;
    private float radianPart = 0.0f;
    /// <summary>
    /// Rest position of each part, keyed by the part object and recorded before the panel is moved
    /// above the screen, which matches where the panel returns after MoveIn.
    /// </summary>
    private Dictionary<GameObject, Vector3> oldPosPart;


    /// <summary>
    /// Parts already snapped into place; its count sets how much perRadianPart grows on each
    /// placement.
    /// </summary>
    private List<GameObject> parte;
    /// <summary>
    /// Number of parts placed so far; assembly is finished when it reaches indexJs.
    /// </summary>
    private int jsIndex = 0;

    //彩带
    private int sysTreamIndex;
    private GameObject cream001;
    /// <summary>
    /// Set during a drag when the part overlaps the slot with its own name; OnPartTouchEnd reads it
    /// and clears it.
    /// </summary>
    private bool haveCollision;
    /// <summary>
    /// Slots keyed by part index; their objects are renamed to the index string so names can be
    /// matched.
    /// </summary>
    Dictionary<int, GameObject> _tipDic;
    /// <summary>
    /// Draggable parts, keyed the same way as _tipDic.
    /// </summary>
    Dictionary<int, GameObject> _partDic;
    /// <summary>
    /// Holds the same part objects as _partDic; Update iterates it to bob them.
    /// </summary>
    Dictionary<int, GameObject> _partDicPart;
    /// <summary>
    /// Six pre-made decoration effects reused by PlayParticles.
    /// </summary>
    Dictionary<int, GameObject> _dicSystem;
    protected ScrollLayer m_scrollMenu;
    protected DecorationLayer m_decorationLayer;
    protected GameObject decorate;
    /// <summary>
    /// Saved style choice; initNextGetParts indexes pattern with m_p013Data - 1, so it must be 1 to
    /// 6.
    /// </summary>
    protected int m_p013Data = 0;
    Dictionary<int, GameObject> pattern;
    /// <summary>
    /// Number of parts for the chosen pattern, set in initNextGetParts.
    /// </summary>
    private int indexJs;
    /// <summary>
    /// Name of the part being dragged, so Update does not bob it; reset to "null" after a missed
    /// drop returns.
    /// </summary>
    private string partName;
    /// <summary>
    /// Hint object created on first use in PlayFingerMoveTip and reused afterwards.
    /// </summary>
    private GameObject fingerMoveTipGo;
    private GameObject Top_Ui;
    private GameObject Tip;
    private GameObject Tip002;
    private GameObject creamPanle;
    private GameObject Screen_Top;
    private GameObject deocPlayTip;
    private GameObject bigdeco002;

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initStartGame();
    }

    void initStartGame()
    {
        isSuspend = false;
        haveCollision = false;
        isSuspendPart = false;
        bigdeco002 = GameObject.Find("bigdeco002");
        bigdeco002.GetComponent<ParticleSystem>().Stop();
        Top_Ui = GameObject.Find("Top_Ui");
        Tip = GameObject.Find("Tip");
        creamPanle = GameObject.Find("creamPanle");
        Tip002 = GameObject.Find("Tip002");

        // The collections must exist before initNextGetParts runs, because it fills _tipDic,
        // _partDic, _partDicPart and oldPosPart.
        oldPosPart = new Dictionary<GameObject, Vector3>();

        _tipDic = new Dictionary<int, GameObject>();
        _partDic = new Dictionary<int, GameObject>();
        _dicSystem = new Dictionary<int, GameObject>();
        _partDicPart = new Dictionary<int, GameObject>();
        parte = new List<GameObject>();

        Screen_Top = GameObject.Find("Screen_Top");
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        Screen_Right = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Right");
        Screen_Left = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Left");
        // Read before initNextGetParts, which uses it to choose the pattern and part count.
        m_p013Data = myUtils.MyGetDataInt("P013");
        initNextGetParts();

        _cream = GameObject.Find("cream");
        // The sprite name is built from the choice, e.g. a choice of 2 gives "cream002".
        _cream.GetComponent<UISprite>().spriteName = "cream00" + m_p013Data;
        cream001 = _cream.transform.Find("cream001").gameObject;
        cream001.SetActive(false);
        // The current spot is saved before the cream is moved one unit past Screen_Right;
        // IEGameStart later moves it back to this saved position.
        DataManagerShortcuts.SaveCurrentPosition(_cream);
        _cream.transform.position = new Vector3(Screen_Right.transform.position.x + 1f, _cream.transform.position.y, _cream.transform.position.z);
        int m_p013 = myUtils.MyGetDataInt("P013");
        creamPos = _cream.transform.Find("creamPos").gameObject;
        drawTexture = GameObject.Find("Texture");
        int aaaaaaaaaaaa = myUtils.MyGetDataInt("P013");
        // Loads the pattern material for the choice, e.g. 2 loads "UI/P013/pattern02".
        drawTexture.GetComponent<UITexture>().material = Resources.Load<Material>("UI/P013/pattern0" + m_p013Data);
        drawTexture.GetComponent<UITexture>().MakePixelPerfect();
        mCanvas = drawTexture.GetComponent<CandyCanvas>();
        // Resets the canvas so the fill measure starts from empty.
        mCanvas.SetDefaultCanvasMaterial();
        mCanvas.ClearDrawRender();
        // Builds six stopped effect copies under Tip for PlayParticles to reuse.
        for (int i = 0; i < 6; i++)
        {
            _dicSystem.Add(i, myUtils.InstantiateDump(Tip, "deco0" + (i + 1)));
            myUtils.PlayStopParticles(_dicSystem[i], new Vector3(0, 0, 0), false);
        }
    }

    //判断是否绘制完成
    private bool IsDrawComplete()
    {
        // Passes the 0.9 threshold to the canvas, which decides whether the draw is complete.
        return mCanvas.IsFinishDraw(_fillPercent);
    }

    void initNextGetParts()
    {
        pattern = new Dictionary<int, GameObject>();
        // All six patterns are hidden and only the chosen one is shown.
        for (int i = 0; i < 6; i++)
        {
            pattern.Add(i, GameObject.Find("pattern00" + (i + 1)));
            pattern[i].SetActive(false);
        }
        pattern[m_p013Data - 1].SetActive(true);
        _tip_panel = GameObject.Find("tip_panel");
        _part_panel = pattern[m_p013Data - 1].transform.Find("part_panel").gameObject;
        DataManagerShortcuts.SaveCurrentPosition(_part_panel);
        int i1 = m_p013Data - 1;
        // Part count per pattern: 5 by default and 6 for indices 1, 3 and 5, e.g. a choice of 4
        // gives i1 = 3 and six parts.
        indexJs = 5;
        if (i1 == 3 || i1 == 5)
        {
            indexJs = 6;
        }
        if (i1 == 1)
        {
            indexJs = 6;
        }
        if (i1 == 4)
        {
            indexJs = 5;
        }
        // For each index, the slot "part_00N_s" and the part "part_00N" are paired, their rest
        // positions are saved and touch handlers are attached to the part.
        for (int i = 0; i < indexJs; i++)
        {
            _tipDic.Add(i, _tip_panel.transform.Find("part_00" + (i + 1) + "_s").gameObject);
            _partDic.Add(i, _part_panel.transform.Find("part_00" + (i + 1)).gameObject);
            _partDicPart.Add(i, _partDic[i]);
            oldPosPart.Add(_partDic[i], _partDic[i].transform.position);
            _tipDic[i].GetComponent<UISprite>().MakePixelPerfect();
            _partDic[i].GetComponent<UISprite>().MakePixelPerfect();
            DataManagerShortcuts.SaveCurrentPosition(_partDic[i]);
            DataManagerShortcuts.SaveCurrentRotation(_partDic[i]);
            // Both objects take the index as their name; the drag code matches a part to its slot
            // by this name, and OnPartTouchEnd parses it back to an index.
            _tipDic[i].name = i.ToString();
            _partDic[i].name = i.ToString();
            NGUIEventDelegate m_NGUIEventDelegate = _partDic[i].AddComponent<NGUIEventDelegate>();
            m_NGUIEventDelegate.OnTouchBegin += OnPartTouchBegin;
            m_NGUIEventDelegate.OnMoving += OnPartTouchrMoving;
            m_NGUIEventDelegate.OnTouchEnd += OnPartTouchEnd;
        }
        decorate = GameObject.Find("decorate");
        decorate.GetComponent<UISprite>().spriteName = "final00" + m_p013Data;
        decorate.GetComponent<UISprite>().MakePixelPerfect();
        // The decoration layer is placed over decorate and allows up to 100 items under the
        // "p013_deco" key.
        m_decorationLayer = DecorationLayer.create(Screen_Center.transform, decorate, false, false);
        m_decorationLayer.transform.localPosition = decorate.transform.localPosition;
        m_decorationLayer.setMaxDecorations(100, "p013_deco");
        m_decorationLayer.GetComponent<UIPanel>().useSortingOrder = true;
        m_decorationLayer.GetComponent<UIPanel>().sortingOrder = 1;
        // When every decoration is deleted, the menu selection is cleared; m_scrollMenu exists
        // only once showNextScroll has run.
        m_decorationLayer.setDeleteAllDecoCallBack(delegate {
            m_scrollMenu.setItemIsSelected("p013_deco", -1, false);
        });
        // Hidden until assembly; the part panel is parked 3 units above Screen_Top so MoveIn in
        // AssembleModule slides it down to its saved spot.
        decorate.SetActive(false);
        _tip_panel.SetActive(false);
        _part_panel.transform.position = new Vector3(_part_panel.transform.position.x, Screen_Top.transform.position.y + 3f, _part_panel.transform.position.z);
    }

    //装配begin

    private void OnPartTouchBegin(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        StopFingerMoveTip();
        // Eases the part to the finger over 0.2 s; recording partName stops Update from bobbing
        // it, and the hint sound loop is paused during the drag.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.2f, false);
        partName = sender.gameObject.name;
        CancelInvoke("AssemPlaySoundLoop");
    }
    //装配move

    private void OnPartTouchrMoving(NGUIEventDelegate sender)
    {
        // Stops the begin tween so the direct position set below is not overwritten.
        sender.transform.DOKill(false);
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // Only an overlap with the slot of the same name counts; haveCollision is set and
        // myUtils.EndCurrentTouch is called, and OnPartTouchEnd then reads the flag.
        foreach (GameObject item in _tipDic.Values)
        {
            if (GameTool.RayCastHit2D(item, sender.gameObject))
            {
                if (item.name == sender.gameObject.name)
                {
                    haveCollision = true;
                    myUtils.EndCurrentTouch();
                }
            }
        }
    }
    //装配end

    private void OnPartTouchEnd(NGUIEventDelegate sender)
    {
        // The collider is turned off first so the part cannot be grabbed while it snaps or flies
        // back; on a miss, AppendCallbackEnd turns it back on.
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        if (haveCollision)
        {
            sender.gameObject.GetComponent<BoxCollider>().enabled = false;
            haveCollision = false;
            // The index is parsed from the part's name, so the rename to "null" must come after
            // these lookups.
            sender.gameObject.transform.position = _tipDic[int.Parse(sender.gameObject.name)].transform.position;
            sender.gameObject.transform.rotation = _tipDic[int.Parse(sender.gameObject.name)].transform.rotation;
            //播放特效
            GameObject gok = myUtils.InstantiateDump("finish03");
            gok.transform.position = sender.gameObject.transform.position;
            gok.GetComponent<ParticleSystem>().Play();

            // Swaps to the placed sprite, e.g. choice 3 and part "2" give "part_3_003".
            _partDic[int.Parse(sender.gameObject.name)].GetComponent<UISprite>().spriteName = "part_" + m_p013Data + "_00" + (int.Parse(sender.gameObject.name) + 1);
            // The name "null" marks the part as placed, so AssemBleTip and Update skip it from now
            // on.
            sender.gameObject.name = "null";
            parte.Add(sender.gameObject);
            perRadianPart += parte.Count * 0.004f;
            jsIndex++;
            AssemBleTip();
            Common.PlaySoundEffect("P013:024");
            InvokeRepeating("AssemPlaySoundLoop", 10, 10);

            // When every part is placed, the hint loop stops and the decoration stage begins.
            if (jsIndex >= indexJs)
            {
                CancelInvoke("AssemPlaySoundLoop");
                StartCoroutine(showNextScroll());
            }
        }
        else
        {
          
            // A drop on a wrong slot plays a warning sound once; any drop without a match flies
            // back to the saved position over 0.5 s.
            foreach (GameObject item in _tipDic.Values)
            {
                if(GameTool.RayCastHit2D(item, sender.gameObject))
                    {
                        if (!Common.IsPlaySoundEffect("Common:058"))
                        {
                            Common.PlaySoundEffect("Common:058");
                        }
                        break;

                    }
                    
               
            }
            Sequence m_Sequence = DOTween.Sequence();
            m_Sequence.Append(
                sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.5f, false)
            );
            StartCoroutine(AppendCallbackEnd(sender.gameObject));
            m_Sequence.AppendCallback(delegate
            {
                return;
            });
        }

    }

    IEnumerator AppendCallbackEnd(GameObject obj)
    {
        // Waits 0.6 s, longer than the 0.5 s return tween, before making the part draggable again,
        // resuming its bob and restarting the hints.
        yield return new WaitForSeconds(0.6f);
        obj.GetComponent<BoxCollider>().enabled = true;
        partName = "null";
        InvokeRepeating("AssemPlaySoundLoop", 10, 10);
        AssemBleTip();

    }

    protected IEnumerator showNextScroll()
    {
        StopFingerMoveTip();
        yield return new WaitForSeconds(0.5f);
        m_scrollMenu = ScrollLayer.create(eDirection.eDirectionRight, "p013_deco", GameObject.Find("Top_Ui").transform);
        m_scrollMenu.setGameNumberKey("p013_deco");
        m_scrollMenu.setOnClick(PotItemClicked);
        m_scrollMenu.setOnTouchAble(PotItemClickedAble);
        m_scrollMenu.setOnTouchEnded(PotItemClickedEnd);
        m_scrollMenu.updataCloseBtn();
        m_scrollMenu.show();
        decorate.SetActive(true);
        MoveInUiDecorate();
        yield return new WaitForSeconds(2f);
        // The drag hint from the first menu item to the centre is shown only while myUtils.P0013
        // is 0, and the flag is then set to 1, so it appears once.
        if (myUtils.P0013 == 0)
        {
            GameObject objTip = myUtils.GameC001();
            if (objTip != null)
            {
                PlayFingerMoveTip(objTip.transform.position, Screen_Center.transform.position);
            }
            myUtils.P0013 = 1;
        }

    }

    private void MoveInUiDecorate()
    {
        // Shows the pet tips panel only if it asks to be shown for "p013_deco".
        var flag = m_Pettips.isNeedShowPettips("p013_deco");
        if (flag)
        {
            m_Pettips.show();
        }
    }

    void IsRightItem(GameObject obj, string key = "")
    {
        // A matching item adds a star, capped at 3: a rating of 3 becomes 4 and is then clamped
        // back to 3; a star is lit only if fewer than 3 are lit.
        var flag = m_Pettips.isRightItem(key);
        if (flag)
        {
            myUtils.rating = myUtils.rating + 1;
            if (myUtils.rating > 3)
            {
                myUtils.rating = 3;
            }

            if (m_commonUI.getLightStarCnt() != 3)
            {
                m_commonUI.lightToStar(myUtils.rating);
            }
            m_Pettips.complete();

        }
    }

    protected bool PotItemClicked(ZJScrollItem item, DragObject sender)
    {
        // A tap with tag 0 deletes the latest decoration; any other tag adds the configured item
        // at the default position and checks it with the key "name_tag", e.g. "x_5".
        int tag = item.getUserTag();
        string name = item.getUserString();
        StopFingerMoveTip();
        myUtils.P0013 = 1;
        ScrollItemsConfig config = ScrollItemsConfig.Tem(name + "_" + tag.ToString());
        if (tag == 0)
        {
            m_decorationLayer.deleteLatestDecoration("p013_deco");
            return true;
        }
        else
        {
            // addDecoration can return null, in which case the sound, pinch hint and effect are
            // skipped.
            GameObject deco = m_decorationLayer.addDecoration(config.iconPath, config.IconName, default(Vector3), true, "p013_deco", true);
            if (deco != null)
            {
                if (!Common.IsPlaySoundEffect("P013:025"))
                {
                    Common.PlaySoundEffect("P013:025");
                }
                deocPlayTip = m_decorationLayer.playFingerPinchTip(GetPageNum(), deco.transform.position, 0);
                PlayParticles(deco);
            }
            string key = name + "_" + tag.ToString();
            IsRightItem(deco, key);
        }
        showNextBtn();

        return true;
    }


    /// <summary>
    /// Always allows items to be dragged out of the menu.
    /// </summary>
    protected bool PotItemClickedAble(ZJScrollItem item, DragObject sender)
    {
        return true;
    }

    protected bool PotItemClickedEnd(ZJScrollItem item, DragObject sender)
    {
        // A dropped item is added at the world point under the finger; the dragged item's user
        // data object is destroyed afterwards whether or not the add succeeded.
        StopFingerMoveTip();
        myUtils.P0013 = 1;
        int tag = item.getUserTag();
        string name = item.getUserString();
        ScrollItemsConfig config = ScrollItemsConfig.Tem(name + "_" + tag.ToString());
        GameObject deco = m_decorationLayer.addDecoration(config.iconPath, config.IconName, UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), true, "p013_deco", true);
        if (deco)
        {
            if (!Common.IsPlaySoundEffect("P013:025"))
            {
                Common.PlaySoundEffect("P013:025");
            }
            deocPlayTip = m_decorationLayer.playFingerPinchTip(GetPageNum(), deco.transform.position, 0);
            PlayParticles(deco);
        }

        // Only a decoration that was actually added is scored and turns on the next button.
        if (deco != null)
        {
            string key = name + "_" + tag.ToString();
            IsRightItem(deco, key);
            PlayParticles(deco);
            showNextBtn();
        }
        GameObject.Destroy(item.getUserData());
        GameObject objTip = myUtils.GameC001();
        return true;
    }

    void PlayParticles(GameObject obj)
    {
        // The index is advanced before use, so the effects play in the order 1, 2, 3, 4, 5, 0 and
        // then repeat.
        sysTreamIndex++;
        if (sysTreamIndex >= 6)
        {
            sysTreamIndex = 0;
        }
        _dicSystem[sysTreamIndex].transform.position = obj.transform.position;
        _dicSystem[sysTreamIndex].GetComponent<ParticleSystem>().Play();
    }

    //奶油操作Begin
    private void OnThingTouchBegin(NGUIEventDelegate sender)
    {
        // The start position and parent are saved so a drag that ends early can put the cream
        // back; the collider is turned off during the drag.
        Common.PlaySoundEffect("Common:010");
        isSuspend = false;
        DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);
        NGUITools.MarkParentAsChanged(sender.gameObject);
        sender.GetComponentInChildren<BoxCollider>().enabled = false;
        sender.DOKill(false);
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f, false);
        cream001.SetActive(true);
        // Drawing starts at creamPos, a child of the cream, so the stroke follows the cream as it
        // moves.
        mCanvas.BeginDraw(creamPos.transform.position, Color.red, Vector3.one);
        StopFingerMoveTip();
    }
    //奶油操作Move

    private void OnThingTouchMove(NGUIEventDelegate sender)
    {
        // Each move draws at the cream point; the sound plays only when DrawPoint returns true.
        sender.transform.DOKill(false);
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);

        if (mCanvas.DrawPoint(creamPos.transform.position, Color.red, Vector3.one))
        {
            Common.PlaySoundEffect("P013:022");
        }
        // Once the fill passes the threshold, the touch is ended through ProcessTouch so
        // OnThingTouchEnd runs while the stroke is complete.
        if (IsDrawComplete())
        {
            _isDrawEnd = true;
            if (UICamera.current)
            {
                UICamera.current.ProcessTouch(false, true);
            }
            WelneVan.Interaction.PlayParticle("finish02", null, null, false);
            Common.PlaySoundEffect("Common:045");
        }
    }
    //奶油操作end

    private void OnThingTouchEnd(NGUIEventDelegate sender)
    {
        // The stroke is closed whatever the outcome; only the branch taken depends on _isDrawEnd.
        mCanvas.EndDraw();
        cream001.SetActive(false);
        // An incomplete fill sends the cream back over 0.2 s, then restores its parent and
        // collider, resumes its bob and restarts the hint.
        if (!_isDrawEnd)
        {
            sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f, false).OnComplete(delegate
            {
                sender.transform.parent = (Transform)DataManagerShortcuts.GetUserData(sender, "parent");
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                isSuspend = true;
                PlayFingerMoveTip(_cream.transform.position, GameObject.Find("Screen_Center").transform.position);
            });
        }
        else
        {
            // A completed fill shows the finished pattern texture and moves the cream off to the
            // right. The cream's collider stays off, so it cannot be drawn with again.
            drawTexture.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/P013/pattern00" + m_p013Data);
            myUtils.MoveOut(_cream, new Vector3(Screen_Right.transform.position.x + 1f, _cream.transform.position.y, _cream.transform.position.z));
            SetSceneTouchEnable(true);
            StartCoroutine(AssembleModule());
        }

    }

    protected IEnumerator AssembleModule()
    {
        // Staged reveal: the slots appear after 1 s, the parts after another 0.3 s, the panel
        // slides in 0.7 s later and bobbing starts 0.5 s after that. Hints begin at 3.5 s.
        yield return new WaitForSeconds(1f);
        _tip_panel.SetActive(true);
        Common.PlaySoundEffect("Common:045");
        bigdeco002.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.3f);
        Common.PlaySoundEffect("P013:023");
        _part_panel.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        Common.PlaySoundEffect("P013:002");
        myUtils.MoveIn(_part_panel, DataManagerShortcuts.GetSavedPositon(_part_panel));
        yield return new WaitForSeconds(0.5f);
        isSuspendPart = true;
        yield return new WaitForSeconds(1f);
        InvokeRepeating("AssemPlaySoundLoop", 13, 13);
        AssemBleTip();
    }
    void AssemPlaySoundLoop()
    {
        Common.PlaySoundEffect("P013:002");
    }
    void AssemBleTip()
    {
        // Points the hint at the first part in index order not yet named "null"; when all parts
        // are placed, no new hint is started.
        for (int i = 0; i < _partDic.Count; i++)
        {
            if (_partDic[i].name != "null")
            {
                PlayFingerMoveTip(_partDic[i].transform.position, _tipDic[i].transform.position);
                return;
            }
        }
    }

    protected override void onClickNextButton()
    {
        base.onClickNextButton();
        m_Pettips.hide();
        StopFingerMoveTip();
        m_scrollMenu.hide();
        // The first press freezes the decorations and runs GameOverNext; a later press leads to
        // the next scene, which depends on isFromRecipe.
        if (!nextBool)
        {
            m_decorationLayer.RemoveRotateScaleBox();
            GameUtils.setAllBoxcollidderEnable(m_decorationLayer.gameObject, false);
            StartCoroutine(GameOverNext());
        }
        else
        {
            if (isFromRecipe())
            {
                showStar(m_commonUI.getLightStarCnt(), delegate
                {
                    gotoScene(PageNumber.P000);
                });
            }
            else
            {
                gotoScene(PageNumber.Commoneat);
            }
        }
    }

    IEnumerator GameOverNext()
    {
        // After 3 s the horn object is hidden, the picture is taken and the star count is stored;
        // the photo view opens 1 s later.
        var StageHorn = myUtils.GameOverNext();
        Common.PlaySoundEffect("P012:008");
        m_commonUI.m_camera.SetActive(false);
        yield return new WaitForSeconds(3f);
        StageHorn.SetActive(false);
        captureFoodPic();
        //设置星星数量
        Commoneat.setStarCnt(m_commonUI.getLightStarCnt());
        WelneVan.Interaction.DelayExec(1f, delegate
        {
            showGameFoodPhoto();
        });
        nextBool = true;
    }

    public override void startGame()
    {
        base.startGame();
        showGameStart();
        m_commonUI.showStar(true, 1f, false);
        m_commonUI.lightToStar(myUtils.rating, false);
        // Finds the layer made in initNextGetParts by its clone name and raises its sorting order
        // to 100.
        var goos = GameObject.Find("DecorationLayer(Clone)");
        goos.GetComponent<UIPanel>().sortingOrder = 100;
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    void showGameStart()
    {
        StartCoroutine("IEGameStart");
    }

    IEnumerator IEGameStart()
    {
        yield return new WaitForSeconds(0.5f);
        // Touch handlers are attached only after the cream has moved in, and oldPos is captured
        // then as the centre of the bob.
        myUtils.MoveIn(_cream, DataManagerShortcuts.GetSavedPositon(_cream));
        yield return new WaitForSeconds(0.5f);
        //添加按下拖拠处理方法
        NGUIEventDelegate m_NGUIEventDelegate = _cream.AddComponent<NGUIEventDelegate>();
        m_NGUIEventDelegate.OnTouchBegin += OnThingTouchBegin;
        m_NGUIEventDelegate.OnMoving += OnThingTouchMove;
        m_NGUIEventDelegate.OnTouchEnd += OnThingTouchEnd;
        oldPos = _cream.transform.position;
        isSuspend = true;
        PlayFingerMoveTip(_cream.transform.position, GameObject.Find("Screen_Center").transform.position);
        
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag gates its own bob; a part bobs only if it is not the one being dragged and has
        // not been placed.
        if (isSuspend)
        {
            radian += perRadian;
            float dy = UnityEngine.Mathf.Cos(radian) * radius;
            _cream.transform.position = this.oldPos + new Vector3(0, dy, 0);
        }

        if (isSuspendPart)
        {
            foreach (GameObject item in _partDicPart.Values)
            {
                if (item.name != partName && item.name != "null")
                {
                    radianPart += perRadianPart;
                    float dy = UnityEngine.Mathf.Cos(radianPart) * radiusPart;
                    item.transform.position = oldPosPart[item] + new Vector3(0, dy, 0);
                }
            }
        }
    }

    private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos)
    {
        // Any running hint is stopped first; the hint then waits 5 s, plays twice and repeats
        // every 5 s until stopped.
        StopFingerMoveTip();
        if (fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", Tip002, true);
        }

        var _fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        _fingerMoveTip.startDelay = 5f;
        _fingerMoveTip.tipCount = 2;
        _fingerMoveTip.restartDelay = 5f;
        _fingerMoveTip.repeatForver = true;
        _fingerMoveTip.startPos = startPos;
        _fingerMoveTip.endPos = endPos;
        _fingerMoveTip.duration = myUtils.tipTime;
        _fingerMoveTip.PlayFingerTip();
    }

    private void StopFingerMoveTip()
    {
        // Does nothing until the hint object has been created.
        if (fingerMoveTipGo != null)
        {
            StopCoroutine(showNextScroll());
            var _fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            _fingerMoveTip.StopFingerTip();
        }
    }

    #region 截图操作

    //截图回调
    protected override void OnNotifySnapshotBefore()
    {
        // Hides the working UI before the picture is taken; OnNotifySnapshotClose shows it again,
        // but the decoration rotate box is not restored.
        base.OnNotifySnapshotBefore();
        if (_cream != null)
        {
            _cream.SetActive(false);
        }
        if (creamPanle != null)
        {
            creamPanle.SetActive(false);
        }
        if (Tip002 != null)
        {
            Tip002.SetActive(false);
        }
        if (deocPlayTip != null)
        {
            deocPlayTip.SetActive(false);
        }
        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(false);
        }
        if (m_decorationLayer != null)
        {
            m_decorationLayer.RemoveRotateScaleBox();
        }
    }

    //截图回调
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        if (_cream != null)
        {
            _cream.SetActive(true);
        }
        if (creamPanle != null)
        {
            creamPanle.SetActive(true);
        }
        if (Tip002 != null)
        {
            Tip002.SetActive(true);
        }
        if (deocPlayTip != null)
        {
            deocPlayTip.SetActive(true);
        }
        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(true);
        }
    }
    #endregion
    protected override PageNumber getStartGameNumber()
    {
        // Page this step's game begins from; GetPageNum identifies this step itself and is also
        // passed to playFingerPinchTip.
        return PageNumber.P013;
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P013_5;
    }
}
