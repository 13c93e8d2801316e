/*
 * Runs one Unity page where five cookies, whose choices were saved earlier, are painted with
 * cream. Each cookie's saved choice sets its sprite and names its pattern material. Picking or
 * dragging a pattern from a scroll menu shows the spatula and resets all five canvases to that
 * pattern. Touches on the spatula or on a dragged menu item then paint all five canvases at one
 * shared point, and each release saves every result to persistent storage. The isSuspend flag is
 * shared by the touch handlers, snapshot hooks and Update: while it is true, the idle spatula
 * bobs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Page logic built on PBase. initGameStart, run from SuperAwake, must fill the dictionaries before
/// any menu or touch callback, because every handler indexes them 0 to 4.
/// </summary>
public class P014Stir04 : PBase
{
    protected GameObject Screen_Center;
    /// <summary>
    /// Dish cookie sprites keyed 0 to 4. Each object's name is replaced with its saved choice
    /// number, which dressItemClicked later reads back into material paths.
    /// </summary>
    protected Dictionary<int, GameObject> _cookie;
    /// <summary>
    /// Painted copies keyed 0 to 4, found by name. Each carries the UITexture and CandyCanvas used
    /// for drawing, and is reparented under the GameManager object when the page ends.
    /// </summary>
    protected Dictionary<int, GameObject> _cookieT;
    protected ScrollLayer m_scrollMenu;
    protected List<int> m_dataInt;//已经选择的饼干
    protected GameObject _dauber;//抹刀
    protected GameObject cream001;
    /// <summary>
    /// Its world position, not the spatula's own, is the point that every BeginDraw and DrawPoint
    /// call paints at.
    /// </summary>
    protected GameObject dauberPos;//抹刀的相对位置
    protected Dictionary<int, CandyCanvas> _mCanvas;
    protected Dictionary<int, UITexture> _mUiTexture;

    public P014Stir04() { }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initGameStart();
    }

    protected void initGameStart()
    {
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        _cookie = new Dictionary<int, GameObject>();
        _cookieT = new Dictionary<int, GameObject>();
        m_dataInt = new List<int>();
        isSuspend = false;
        Top_Next = GameObject.Find("Top_Next");
        _mUiTexture = new Dictionary<int, UITexture>();
        _mCanvas = new Dictionary<int, CandyCanvas>();
        dauberPos = GameObject.Find("dauberPos");
        for (int i = 0; i < 5; i++)
        {
            // A saved value of 0 or less becomes 1. For i = 2 with nothing saved, the sprite is
            // "cookie001", the name is "1" and the material is "UI/P014/mat03/pattern_1_001".
            int data = myUtils.MyGetDataInt("P014" + i.ToString());
            if (data <= 0)
                data = 1;
            _cookie.Add(i, Screen_Center.transform.Find("ovendish").transform.Find("dish").transform.Find("cookie00" + (i + 1)).gameObject);
            (_cookie[i].GetComponent<UISprite>()).spriteName = "cookie00" + data.ToString();
            string cookie001004 = (data).ToString();
            _cookieT.Add(i, GameObject.Find("cookieT00" + (i + 1).ToString()));
            // dressItemClicked calls int.Parse on this name, so it must stay a plain number.
            _cookie[i].name = cookie001004;
            m_dataInt.Add(int.Parse(cookie001004));
            _mUiTexture.Add(i, _cookieT[i].GetComponent<UITexture>());
            _mUiTexture[i].material = Resources.Load<Material>("UI/P014/mat0" + (i + 1).ToString() + "/pattern_1_00" + cookie001004);

            _mCanvas.Add(i, _cookieT[i].GetComponent<CandyCanvas>());
            // Each canvas starts clean, with the default material, the "_none" style texture as
            // its origin and an empty draw render.
            _mCanvas[i].SetDefaultCanvasMaterial();
            _mCanvas[i].SetOriginTexture("UI/P014/style00" + (i + 1).ToString() + "_none");
            _mCanvas[i].ClearDrawRender();
        }
        _dauber = GameObject.Find("dauber");
        // Captured once. Update bobs the spatula around this point, not around the saved position.
        oldPos = _dauber.transform.position;

        // This saved position is where the spatula returns after every stroke and after the
        // snapshot closes.
        DataManagerShortcuts.SaveCurrentPosition(_dauber);//记录特效出来的相对位置
        // All four menu callbacks feed the same drawing state as touches on the spatula itself.
        m_scrollMenu = ScrollLayer.create(eDirection.eDirectionRight, "p014_pattern", GameObject.Find("UI Root/Top_Ui").transform);
        m_scrollMenu.setGameNumberKey("p014_pattern");
        m_scrollMenu.setOnClick(dressItemClicked);
        m_scrollMenu.setOnTouchAble(dressItemClickedAble);
        m_scrollMenu.setOnWillMoveTo(dressItemClickedMoveTo);
        m_scrollMenu.setOnTouchEnded(dressItemClickedEnd);
        m_scrollMenu.updataCloseBtn();
        // Dragging the spatula directly goes through the same begin, move and end handlers that
        // the menu callbacks call.
        NGUIEventDelegate nGUIEventDelegate = _dauber.AddComponent<NGUIEventDelegate>();
        nGUIEventDelegate.OnTouchBegin += new NGUIEventDelegate.EventParams(OnThingTouchBegin);
        nGUIEventDelegate.OnMoving += new NGUIEventDelegate.EventParams(OnThingTouchMove);
        nGUIEventDelegate.OnTouchEnd += new NGUIEventDelegate.EventParams(OnThingTouchEnd);
        cream001 = GameObject.Find("cream001");
        // The effect and the spatula stay hidden until a pattern is chosen.
        cream001.SetActive(false);
        _dauber.SetActive(false);
    }

    #region
    private void MoveInUiDecorate()//判断是否需要提示
    {
        bool isNeedShow = m_Pettips.isNeedShowPettips("p014_pattern");
        if (isNeedShow == true)
        {
            m_Pettips.show();
        }
    }

    /// <summary>
    /// Only the key is read. A right item lights three stars and marks the pet tip complete.
    /// </summary>
    private void IsRightItem(GameObject obj, string key = "")//判断选改对还是错
    {
        bool isRight = m_Pettips.isRightItem(key);
        if (isRight)
        {
            showCommonUIRating(3);
            m_Pettips.complete();
        }
    }

    private void showCommonUIRating(int ratingIndex)
    {     
        myUtils.rating = ratingIndex;
        // The rating is stored even when three stars are already lit; only the lighting is
        // skipped.
        if (m_commonUI.getLightStarCnt() == 3)
            return;        
        m_commonUI.lightToStar(myUtils.rating, true, true);
    }
    #endregion
    /// <summary>
    /// The item's tag is the pattern index. With index 2 and a cookie named "3" at i = 0, it loads
    /// "UI/P014/mat01/pattern_2_003" and the target "UI/P014/pattern_2_003". Then each canvas is
    /// cleared, so paint from a previous pattern is thrown away. Setting isSuspend to true starts
    /// the idle bob.
    /// </summary>
    protected bool dressItemClicked(ZJScrollItem item, DragObject sender)
    {
        StopTip();
        int index = item.getUserTag();
        _dauber.SetActive(true);
        isSuspend = true;
        _dauber.transform.position = DataManagerShortcuts.GetSavedPositon(_dauber);
        _dauber.GetComponent<UISprite>().spriteName = "cream00" + index;
        for (int i = 0; i < 5; i++)
        {
            _mUiTexture[i].material = Resources.Load<Material>("UI/P014/mat0" + (i + 1) + "/pattern_" + index + "_00" + _cookie[i].name);
            _mCanvas[i].SetTargetTexture(String.Format("UI/P014/pattern_{0}_00{1}", index, int.Parse(_cookie[i].name)));
            _mCanvas[i].SetDefaultCanvasMaterial();//设置新纹理
            _mCanvas[i].Clear();
            _mCanvas[i].ClearDrawRender();
        }

        int index1 = item.getUserTag();
        string name = item.getUserString();
        string key = name + "_" + index1;
        IsRightItem(item.getUserData(), key);
        return true;
    }
    /// <summary>
    /// dressItemClicked runs first so the textures are reset before drawing begins on all five
    /// canvases.
    /// </summary>
    protected bool dressItemClickedAble(ZJScrollItem item, DragObject sender)
    {
        StopTip();
        int index = item.getUserTag();
        dressItemClicked(item, sender);
        _dauber.GetComponent<UISprite>().spriteName = "cream00" + index;
        for (int i = 0; i < 5; i++)
        {
            _mCanvas[i].BeginDraw(dauberPos.transform.position, Color.red, Vector3.one);
        }
        return true;
    }
    /// <summary>
    /// Hides the dragged menu item and moves the spatula under the finger. OnThingTouchMove gets a
    /// null sender, which it never reads.
    /// </summary>
    protected bool dressItemClickedMoveTo(ZJScrollItem item, Vector3 collisionPos, DragObject drag)
    {
        GameObject _body = item.getUserData();
        _body.GetComponent<UISprite>().alpha = 0.0f;
        StopTip();
        _dauber.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        OnThingTouchMove(null);
        return true;
    }
    /// <summary>
    /// Ends and saves the stroke, then destroys the dragged item. IsRightItem reads only the key,
    /// so the destroyed object it receives has no effect.
    /// </summary>
    protected bool dressItemClickedEnd(ZJScrollItem item, DragObject sender)
    {
        StopTip();
        OnThingTouchEnd(null);
        _dauber.transform.DOMove(DataManagerShortcuts.GetSavedPositon(_dauber), 0.5f);
        Destroy(item.getUserData());
        int index = item.getUserTag();
        string name = item.getUserString();
        string key = name + "_" + index;
        IsRightItem(item.getUserData(),key);
        return true;
    }

    /// <summary>
    /// Setting P001402 to 1 blocks the finger tip that OnThingTouchEnd would start. showGameStart
    /// is stopped by name because startGame started it by name.
    /// </summary>
    private void StopTip()
    {
        myUtils.P001402 = 1;
        StopCoroutine("showGameStart");
        StopFingerMoveTip();
        StopCoroutine(PlayFingerMoveTipIE());
    }
    /// <summary>
    /// Waits one second, then shows the finger tip from the spatula to the screen center.
    /// </summary>
    private IEnumerator PlayFingerMoveTipIE()
    {
        yield return new WaitForSeconds(1.0f);
        PlayFingerMoveTip(_dauber.transform.position, Screen_Center.transform.position);
    }

    #region touch
    /// <summary>
    /// True means idle: Update bobs the spatula. Each touch clears it, and it is set again 0.6 s
    /// after a release.
    /// </summary>
    private bool isSuspend;
    private void OnThingTouchBegin(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        StopTip();
        StopCoroutine(onTouchEnd());
        // Bobbing is stopped so Update does not override the 0.1 s move tween toward the finger.
        isSuspend = false;
        for (int i = 0; i < 5; i++)
        {
            _mCanvas[i].BeginDraw(dauberPos.transform.position, Color.red, Vector3.one);
        }
        cream001.SetActive(true);
        cream001.GetComponent<ParticleSystem>().Play();
        NGUITools.MarkParentAsChanged(_dauber);
        _dauber.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
    }

    private void OnThingTouchMove(NGUIEventDelegate sender)
    {
        isSuspend = false;
        StopTip();
        cream001.SetActive(true);
        _dauber.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        for (int i = 0; i < 5; i++)
        {
            // The draw sound starts when a canvas reports true, unless it is already playing, so
            // one move never stacks five copies.
            bool re = _mCanvas[i].DrawPoint(dauberPos.transform.position, Color.red, Vector3.one);
            if (re == true)
            {
                if (Common.IsPlaySoundEffect("P014:016") == false)
                {
                    Common.PlaySoundEffect("P014:016");
                }
            }
        }
    }
    private void OnThingTouchEnd(NGUIEventDelegate sender)
    {
        for (int i = 0; i < 5; i++)
        {
            _mCanvas[i].EndDraw();
            // Each result is copied into a new texture sized like the material's main texture, and
            // saved under "P0141" to "P0145". Those keys differ from the "P0140" to "P0144" keys
            // read at start.
            Texture texture = _mUiTexture[i].material.GetTexture("_MainTex");
            Texture2D temp1 = new Texture2D(texture.width, texture.height);
            _mCanvas[i].SaveResultToTexture(ref temp1);
            CandyUtils.SaveTextureToPersistent(ref temp1, "P014" + (i + 1));
        }
        _dauber.transform.DOMove(DataManagerShortcuts.GetSavedPositon(_dauber), 0.5f);
        cream001.SetActive(false);
        cream001.GetComponent<ParticleSystem>().Stop();

        //播放手指拖动提示
        if (myUtils.P001402 == 0)
        {
            StartCoroutine(PlayFingerMoveTipIE());
            myUtils.P001402 = 1;
        }
        StartCoroutine(onTouchEnd());
    }

    private IEnumerator onTouchEnd()
    {
        yield return new WaitForSeconds(0.6f);
        isSuspend = true;
    }
    #endregion

    public override void startGame()
    {
        base.startGame();
        // Started by string name so StopTip can cancel it.
        StartCoroutine("showGameStart");
        m_commonUI.showStar(true, 1.0f, false);
        m_commonUI.lightToStar(myUtils.rating, false, true);
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    /// <summary>
    /// After 2 s this shows the menu, the next button and the pet tip. Half a second later it
    /// points the finger tip from the menu item named myUtils.scrollName, if one exists. The local
    /// _dauber hides the field.
    /// </summary>
    protected IEnumerator showGameStart()
    {
        yield return new WaitForSeconds(2.0f);
        m_scrollMenu.show(true, 1.0f, true);
        showNextBtn();//显示下一页
        MoveInUiDecorate();
        yield return new WaitForSeconds(0.5f);
        GameObject _dauber = GameObject.Find(myUtils.scrollName);
        if (_dauber != null)
        {
            PlayFingerMoveTip(_dauber.transform.position, Screen_Center.transform.position);
        }
    }

    #region  next
    protected override void onClickNextButton()
    {
        base.onClickNextButton();
        StopTip();
        m_Pettips.hide();
        m_scrollMenu.hide(true, true, 0f, true, false);
        // Bobbing must stop, or Update would keep pulling the spatula back to oldPos during the
        // move-out.
        isSuspend = false;
        myUtils.MoveOut(_dauber, new Vector3(GameObject.Find("Screen_Right").transform.position.x + 3f, _dauber.transform.position.y, _dauber.transform.position.z));
        StartCoroutine(GameOverNext());
    }
    /// <summary>
    /// Records the painted cookies' names in myUtils._P014_04 and reparents them under the
    /// GameManager object before loading page P014_5.
    /// </summary>
    private IEnumerator GameOverNext()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject x = GameObject.Find("(singleton) GameManager");
        GameObject.Find("bigDecoC").GetComponent<ParticleSystem>().Play();
        Common.PlaySoundEffect("Common:045");
        for (int i = 0; i < 5; i++)
        {
            myUtils._P014_04.Add(_cookieT[i].name);
            _cookieT[i].transform.parent = x.transform;
        }
        yield return new WaitForSeconds(1.0f);
        if (m_commonUI != null)
        {
            m_commonUI.gameObject.SetActive(false);
        }
        myUtils.GotoLoadingScene(PageNumber.P014_5);
    }
    /// <summary>
    /// Creates the named effect and plays it at the screen center.
    /// </summary>
    private void PlayParticles(string name)
    {
        GameObject blockEffectsPrefab = myUtils.InstantiateDump(name);
        myUtils.PlayStopParticles(blockEffectsPrefab, Screen_Center.transform.position, true);
    }
    #endregion

    #region fingerMoveTip
    /// <summary>
    /// One tip instance is created on first use and reused afterwards.
    /// </summary>
    private GameObject fingerMoveTipGo;
    private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos)
    {
        // Any running tip is stopped before its settings are replaced.
        StopFingerMoveTip();
        if (fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", GameObject.Find("Tip"), true);
        }
        FingerMoveTip fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        // Waits 5 s, plays 2 tips, waits 5 s and repeats without end.
        fingerMoveTip.startDelay = 5.0f;
        fingerMoveTip.tipCount = 2;
        fingerMoveTip.restartDelay = 5f;
        fingerMoveTip.repeatForver = true;
        fingerMoveTip.startPos = startPos;
        fingerMoveTip.endPos = endPos;
        fingerMoveTip.duration = myUtils.tipTime;
        fingerMoveTip.PlayFingerTip();
    }

    private void StopFingerMoveTip()
    {
        if (fingerMoveTipGo != null)
        {
            FingerMoveTip fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            fingerMoveTip.StopFingerTip();
        }
    }
    #endregion
    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
    }
    private void Update()
    {
        // Advances by 0.06 rad per frame. cos times 0.03 keeps the offset within ±0.03 units of
        // oldPos, so one full cycle takes about 105 frames whatever the frame rate.
        if (isSuspend)
        {
            radian += perRadian;
            float dy = Mathf.Cos(radian) * radius;
            _dauber.transform.position = oldPos + new Vector3(0, dy, 0);
        }
    }
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }
    /// <summary>
    /// Before a snapshot the next button, spatula, tips and menu are hidden and the bobbing is
    /// stopped.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        if (Top_Next != null)
            Top_Next.SetActive(false);
        isSuspend = false;
        if (_dauber != null)
            _dauber.GetComponent<UISprite>().alpha = 0;
        myUtils.TipUIAlpha(0);
        if (m_scrollMenu != null)
            m_scrollMenu.gameObject.SetActive(false);
    }
    /// <summary>
    /// Undoes the snapshot hiding, puts the spatula back at its saved position and resumes the
    /// bobbing.
    /// </summary>
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        if (m_scrollMenu != null)
            m_scrollMenu.gameObject.SetActive(true);
        myUtils.TipUIAlpha(1);
        if (_dauber != null)
        {
            _dauber.GetComponent<UISprite>().alpha = 1;
            _dauber.transform.position = DataManagerShortcuts.GetSavedPositon(_dauber);
        }

        isSuspend = true;
        if (Top_Next != null)
            Top_Next.SetActive(true);
    }
    protected override PageNumber getStartGameNumber()
    {
        // The game's start page is P014, while this page reports P014_4.
        return PageNumber.P014;
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P014_4;
    }

    /// <summary>
    /// radian accumulates without bound. perRadian and radius set the bob's speed and height.
    /// </summary>
    private float radian;
    private float perRadian = 0.06f;
    private float radius = 0.03f;
    private Vector3 oldPos;
    private GameObject Top_Next;
}
