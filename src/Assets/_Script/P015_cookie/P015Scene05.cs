/*
 * Runs a cream-painting step over two cakes. At wake it loads textures picked by the saved bowl
 * numbers into two CandyCanvas3D components and hooks drag handlers onto the tool. startGame drops
 * the big cake in, then opens a scroll list. Choosing or dragging an item sets the canvas target
 * and the tool sprite, and dragging the tool paints on the current canvas. A star is awarded once
 * per visit when the fill grows on an item the pet asks for. The next button switches to the small
 * cake and the same flow runs again. A second press saves both results as PNGs and moves to
 * P015_6. _isDrawBig decides which canvas every handler uses.
 */
using UnityEngine;
using WelneVan;
using DG.Tweening;
using Extensions;


public class P015Scene05 : PBase
{
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P015_5;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P015;
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        FindGameObject();		//给从Editor工具生成的prefab赋值
        InitState();
        RegitserEvent();
    }

    public override void startGame()
    {
        base.startGame();

        DropDownBigCake();
        ShowNeed();

        // star stays 0 when the global value is missing or not an int.
        int star = 0;m_commonUI.showStar(true, 1);
        try
        {
            star = (int)DataManager.instance.GetGlobleData("p015start");
        }
        catch (System.Exception e)
        {

        }
        m_commonUI.lightToStar(star, false, true);
    }

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        _scrollLayer.HideGracefully();
        Interaction.HideFingerTipPanel();

    }

    protected override void OnNotifySnapshotClose()
    {

        base.OnNotifySnapshotClose();
        _scrollLayer.ShowGracefully();
        Interaction.ShowFingerTipPanel();
    }
    void ShowNeed()
    {
        // Asks for either cream item. CheckNeedSuit later tests "p015_bigcream_" /
        // "p015_smallcream_" plus the chosen index against these tips.
        bool need = Interaction.CheckPetNeed(m_Pettips, "p015_bigcream", "p015_smallcream");
        if (need)
        {
            m_Pettips.show(SKE_DIR._SKE_DIR_up);
        }
    }

    void FindGameObject()
    {
        _cakePanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cake_panel");
        _toolPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "tool_panel");
        _cakeTool = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bigcaketool001");
        _toolParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "knifeCream");
        // The cakes are searched only under _cakePanel. paint_pos is a child of the tool, and its
        // world position is the brush point.
        _bigCake = WJUtils.FindGameObjectByNameInAllChildren(_cakePanel, "bigcream");
        _smallCake = WJUtils.FindGameObjectByNameInAllChildren(_cakePanel, "smallcream");

        _paintPos = WJUtils.FindGameObjectByNameInAllChildren(_cakeTool, "paint_pos");
    }

    /// <summary>
    /// When the bowl names are missing, the exception is swallowed and both indices keep their
    /// default of 1. With index 2, the big cake gets _MainTex "UI/P015/bighuhu002_b" and _TargetTex
    /// "UI/P015/bigcake002_001".
    /// </summary>
    void InitDraw()
    {
        try
        {
            string bigBowlName = (string)DataManager.instance.GetGlobleData("bigBowlName");
            string smallBowlName = (string)DataManager.instance.GetGlobleData("smallBowlName");
            _bigModelIndex = bigBowlName.GetNumberInName();
            _smallModelIndex = smallBowlName.GetNumberInName();
        }
        catch (System.Exception e)
        {
        }

        string bigHuhu = "bighuhu00" + _bigModelIndex + "_b";
        string smallHuhu = "smallhuhu00" + _smallModelIndex + "_b";

        _bigCake.GetComponent<UITexture>().material.SetTexture("_MainTex", Resources.Load<Texture>("UI/P015/" + bigHuhu));
        _bigCake.GetComponent<UITexture>().material.SetTexture("_TargetTex", Resources.Load<Texture>("UI/P015/" + "bigcake00" + _bigModelIndex + "_001"));

        _smallCake.GetComponent<UITexture>().material.SetTexture("_MainTex", Resources.Load<Texture>("UI/P015/" + smallHuhu));
        _smallCake.GetComponent<UITexture>().material.SetTexture("_TargetTex", Resources.Load<Texture>("UI/P015/" + "smallcake00" + _smallModelIndex + "_001"));

        _bigCake.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/P015/" + bigHuhu);
        _smallCake.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/P015/" + smallHuhu);

        // Resets each canvas to its default material and clears earlier strokes, so painting
        // starts from the baked texture.
        _bigCanvas = _bigCake.GetComponent<CandyCanvas3D>();
        _bigCanvas.SetDefaultCanvasMaterial();
        _bigCanvas.ClearDrawRender();

        _smallCanvas = _smallCake.GetComponent<CandyCanvas3D>();
        _smallCanvas.SetDefaultCanvasMaterial();
        _smallCanvas.ClearDrawRender();
    }

    void InitState()
    {
        InitDraw();

        _cakeTool.SaveCurrentPosition();
        // Stores the original parent so OnToolTouchEnd can put the tool back after it is moved to
        // the drag panel.
        _cakeTool.SaveUserData("parent", _cakeTool.transform.parent);
        _cakePanel.SetActive(true);
        _toolPanel.SetActive(false);
        _smallCake.SetActive(false);
        _bigCake.SetActive(false);

        _lastBigDrawPercent = 0;
        _lastSmallDrawPercent = 0;

        GameObject dragPnl = Interaction.GetOrCreateObjectDragPnl();
        // The drag panel uses the "pop" layer so a dragged tool draws above the cakes.
        dragPnl.GetComponent<UIPanel>().Layer("pop");
    }

    void RegitserEvent()
    {
        NGUIEventDelegate toolEvent = _cakeTool.AddComponent<NGUIEventDelegate>();
        toolEvent.OnTouchBegin += OnToolTouchBegin;
        toolEvent.OnMoving += OnToolTouchMove;
        toolEvent.OnTouchEnd += OnToolTouchEnd;
        // The tool stays untouchable until MoveInScrollUI's delayed step turns the collider on.
        _cakeTool.ActiveBoxCollider(false);

        _toolEvent = toolEvent;
    }

    void OnToolTouchBegin(NGUIEventDelegate sender)
    {
        AnimationHelper.StopSuspenAnim();
        TipUtil.StopFingerMoveTip();

        sender.gameObject.ActiveBoxCollider(false);
        _toolParticle.SetActive(true);
        _toolParticle.GetComponent<ParticleSystem>().Play();
        SoundUtil.PlayFingerAttatch();

        // While dragging, the tool lives under the drag panel. MarkParentAsChanged makes NGUI
        // notice the new parent panel.
        sender.transform.parent = Interaction.GetOrCreateObjectDragPnl().transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);

        sender.DOKill();
        // Moves the tool to the touch point over 0.1 s. The paint stroke starts at paint_pos right
        // away.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);

        if (_isDrawBig)
        {
            _bigCanvas.BeginDraw(_paintPos.transform.position, Color.red,_penScale);
        }
        else
        {
            _smallCanvas.BeginDraw(_paintPos.transform.position, Color.red,_penScale);
        }
    }

    void OnToolTouchMove(NGUIEventDelegate sender)
    {
        // Kills the catch-up tween from touch begin so that direct positioning takes over.
        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);


        if (_isDrawBig)
        {
            _bigCanvas.DrawPoint(_paintPos.transform.position, Color.red, _penScale);
            // The paint sound only plays while the brush point is inside the canvas's box
            // collider.
            if (_bigCanvas.GetComponent<BoxCollider>().ContainsPoint(_paintPos.transform.position))
            {
                SoundUtil.SinglePlaySound("P015:016");
            }
        }
        else
        {
            if (_smallCanvas.GetComponent<BoxCollider>().ContainsPoint(_paintPos.transform.position))
            {
                SoundUtil.SinglePlaySound("P015:016");
            }
            _smallCanvas.DrawPoint(_paintPos.transform.position, Color.red, _penScale);
        }

    }

    void OnToolTouchEnd(NGUIEventDelegate sender)
    {
        _toolParticle.SetActive(false);
        // The fill check runs before EndDraw and compares the current fill with the baseline for
        // this cake.
        CheckNeedSuit(sender.gameObject);

        if (_isDrawBig)
        {
            _bigCanvas.EndDraw();
        }
        else
        {
            _smallCanvas.EndDraw();
        }

        // Tweens back to the saved position over 0.2 s. Then it restores the parent, turns the
        // collider back on and restarts the idle and tip animations.
        sender.transform.DOMove(_cakeTool.GetSavedPositon(), 0.2f).OnComplete(() =>
        {
            WelneVan.AnimationHelper.PlaySuspenAnim(sender.gameObject);
            sender.transform.parent = (Transform)_cakeTool.GetUserData("parent");
            sender.gameObject.ActiveBoxCollider(true);

            PlayToolMoveTip();

            NGUITools.MarkParentAsChanged(sender.gameObject);
        });
    }

    void PlayToolMoveTip()
    {
        GameObject modelCake = _bigCake;

        if (!_isDrawBig)
        {
            modelCake = _smallCake;
        }

        TipUtil.PlayFingerMoveTip(_cakeTool, modelCake, 1.5f);
    }

    void CheckNeedSuit(GameObject go)
    {
        bool flag = false;
        if (_isDrawBig)
        {
            // True only when the fill rose above the baseline taken at the last drag-out switch.
            // With a baseline of 0.3 and a fill now of 0.35, the check passes.
            flag = (_bigCanvas.GetFillPercent() > _lastBigDrawPercent);
        }
        else
        {
            flag = (_smallCanvas.GetFillPercent() > _lastSmallDrawPercent);
        }

        if (flag)
        {
            int index = _currentCakeIndex;
            string bigStr = "p015_bigcream_" + index;
            string smallStr = "p015_smallcream_" + index;
            bool flag1 = m_Pettips.isRightItem(bigStr);
            bool flag2 = m_Pettips.isRightItem(smallStr);

            // Uses the non-short-circuit OR so both checks run. _haveGainStar allows one star per
            // visit across both cakes.
            if ((flag1 | flag2) && !_haveGainStar)
            {
                m_Pettips.complete();

                int star = (int)DataManager.instance.GetGlobleData("p015start");
                star++;
                DataManager.instance.SaveGlobleData("p015start", star);

                m_commonUI.lightToStar(star, true, true);

                _haveGainStar = true;
            }
        }
    }

    /// <summary>
    /// Public, so the brush size can be set in the Inspector. It is passed to every BeginDraw and
    /// DrawPoint call.
    /// </summary>
    public Vector3 _penScale = new Vector3(1.5f, 1.5f, 1);
    int _bigModelIndex = 1;
    int _smallModelIndex = 1;

    void DropDownBigCake()
    {
        //::先放出蛋糕，盛放蛋糕的碗
        _bigCake.SaveCurrentPosition();
        // The big cake's position is saved, it is placed above the screen, and it eases back in
        // over 1.5 s. The drop sound at 1.55 s matches the landing, and the scroll list is created
        // when the move completes.
        _bigCake.SetObjectOutScreen(Direction.Up);
        SoundUtil.DelayPlaySound("P015:017", 1.55f);

        Tweener t = _bigCake.MoveIn(() =>
        {
            MoveInScrollUI();
        }, 1.5f, Ease.OutBack);

        // Sets the OutBack overshoot to 1.4 for the big cake only. DropDownSmallCake leaves its
        // tween at the default.
        t.easeOvershootOrAmplitude = 1.4f;
    }



    void MoveInScrollUI()
    {
        // A new ScrollLayer is created for each cake from the same "p015_bigcream" list.
        _scrollLayer = ScrollLayer.create(eDirection.eDirectionRight, "p015_bigcream", GameObject.Find("UI Root").transform);

        _scrollLayer.updataCloseBtn();
        // Tapping an item selects the cake and shows the tool. Unlike drag-out, it does not update
        // the fill baselines.
        _scrollLayer.OnClick += (item, sender) =>
        {
            _cakeTool.SetActive(true);

            TipUtil.StopUiFingerMoveTip();
            AnimationHelper.PlaySuspenAnim(_cakeTool);

            // The item's tag is the cake index. Tag 4 gives texture "...bigcake00N_004" and sprite
            // "caketool004".
            int index = item.getUserTag();

            if (index != _currentCakeIndex)
            {
                ChooseCake(index);
            }

            PlayToolMoveTip();
            showNextBtn();

            return true;
        };

        _scrollLayer.OnTouchBegin += (item, sender) =>
        {
            // The item's drag copy is hidden at once by setting its alpha to 0.
            GameObject go = item.getUserData();
            if (go)
            {
                go.gameObject.Alpha(0);
            }

            return true;
        };

        _scrollLayer.OnDragOut += (item, sender) =>
        {

            TipUtil.StopUiFingerMoveTip();
            int index = item.getUserTag();

            if (index != _currentCakeIndex)
            {
                // The baselines are taken before ChooseCake clears the canvas. So after a switch,
                // a star needs more fill than there was before the switch.
                _lastBigDrawPercent = _bigCanvas.GetFillPercent();
                _lastSmallDrawPercent = _smallCanvas.GetFillPercent();
                ChooseCake(index);
            }

            GameObject go = item.getUserData();
            if (go)
            {
                go.gameObject.Alpha(0);
            }

            _cakeTool.SetActive(true);
            showNextBtn();

            // Passes the drag to the tool handlers through the stored _toolEvent, so dragging an
            // item out paints directly.
            OnToolTouchBegin(_toolEvent);

            string name = item.getUserString();
            // Index -1 clears the selection on every item, and then the chosen index is marked.
            _scrollLayer.setItemIsSelected(name, -1, false, string.Empty);
            _scrollLayer.setItemIsSelected(name, index, true, string.Empty);
            
            return true;
        };

        _scrollLayer.OnMoving += (item, collisionPos, sender) =>
        {
            Debug.Log("OnMoving");
            OnToolTouchMove(_toolEvent);

            return true;
        };

        _scrollLayer.OnTouchEnd += (item, sender) =>
        {
            // Ends the tool drag and destroys the item's drag copy.
            OnToolTouchEnd(_toolEvent);

            GameObject go = item.getUserData();
            if (go)
            {
                GameObject.Destroy(go);
            }

            return true;
        };


        // Waits 0.05 s, then shows the list and a finger hint toward the current cake. The tool is
        // hidden until an item is chosen, but its collider is turned on.
        Interaction.DelayExec(0.05f, () =>
               {
            _scrollLayer.show(true, 1, true);

            if (_isDrawBig)
            {
                TipUtil.PlayUiFingerMoveTip(_bigCake.transform.position, "P015Scene05Big");
            }
            else
            {
                TipUtil.PlayUiFingerMoveTip(_smallCake.transform.position, "P015Scene05Small");
            }
            _cakeTool.SetActive(false);
            _toolPanel.SetActive(true);
            _cakeTool.ActiveBoxCollider(true);

        });
    }

    /// <summary>
    /// D3 pads the tag to three digits, so 4 becomes "004". _currentCakeIndex is updated for
    /// CheckNeedSuit and for skipping repeat picks.
    /// </summary>
    void ChooseCake(int userTag)
    {
        string texturePath = "UI/P015/" + "bigcake00" + _bigModelIndex + "_" + string.Format("{0:D3}", userTag);

        if (_isDrawBig)
        {
            _bigCanvas.SetTargetTexture(texturePath);
            _bigCanvas.Clear();
        }
        else
        {
            texturePath = "UI/P015/" + "smallcake00" + _smallModelIndex + "_" + string.Format("{0:D3}", userTag);
            _smallCanvas.SetTargetTexture(texturePath);
            _smallCanvas.Clear();
        }
        _currentCakeIndex = userTag;
        _cakeTool.GetComponent<UISprite>().spriteName = "caketool" + string.Format("{0:D3}", userTag);
    }

    protected override void onClickNextButton()
    {
        base.onClickNextButton();

        Interaction.PlayParticle("finish05");
        TipUtil.StopUiFingerMoveTip();
        _scrollLayer.hide(true);
        _cakeTool.SetActive(false);

        // The first press (big phase) drops the small cake in. The second press saves the results
        // and changes scene.
        if (_isDrawBig)
        {
            DropDownSmallCake();
            SoundUtil.PlaySmallStepComplete();
        }
        else
        {
            SoundUtil.PlayBigStepComplete(0);
            _cakeTool.SetActive(false);
            m_Pettips.hide();

            Texture oriBigTex = _bigCake.GetComponent<UITexture>().material.GetTexture("_MainTex");
            Texture oriSmallTex = _smallCake.GetComponent<UITexture>().material.GetTexture("_MainTex");

            // Each output texture is sized to its cake's _MainTex. SaveResultToTexture fills it,
            // and the file is written to persistentDataPath.
            Texture2D bigTex = new Texture2D(oriBigTex.width, oriBigTex.height);
            _bigCanvas.SaveResultToTexture(ref bigTex);
            WJUtils.SaveTextureToDisk(bigTex, Application.persistentDataPath + "/p015bigcake.png");



            Texture2D smallTex = new Texture2D(oriSmallTex.width, oriSmallTex.height);
            _smallCanvas.SaveResultToTexture(ref smallTex);
            WJUtils.SaveTextureToDisk(smallTex, Application.persistentDataPath + "/p015smallcake.png");


            Interaction.DelayExec(1f, () =>
            {
                gotoScene(PageNumber.P015_6);
            });
        }
    }

    void DropDownSmallCake()
    {
        _isDrawBig = false;

        _smallCake.SaveCurrentPosition();
        _smallCake.SetObjectOutScreen(Direction.Up);
        SoundUtil.DelayPlaySound("P015:017", 1.55f);
        // -1 matches no item tag, so the first pick on the small cake always calls ChooseCake.
        _currentCakeIndex = -1;
        Tweener t = _smallCake.MoveIn(() =>
        {
            MoveInScrollUI();
        }, 1.5f, Ease.OutBack);
    }
    /// <summary>
    /// True during the big-cake phase. Set to false by DropDownSmallCake and never set back.
    /// </summary>
    bool _isDrawBig = true;
    /// <summary>
    /// -1 means no cake has been chosen for the current canvas.
    /// </summary>
    int _currentCakeIndex = -1;
    GameObject _paintPos;


    GameObject _cakePanel;
    GameObject _toolPanel;

    GameObject _cakeTool;
    GameObject _toolParticle;

    GameObject _bigCake;
    GameObject _smallCake;

    CandyCanvas3D _bigCanvas;
    CandyCanvas3D _smallCanvas;

    ScrollLayer _scrollLayer;

    NGUIEventDelegate _toolEvent;

    string _cakeTexName;

    /// <summary>
    /// Fill baselines that CheckNeedSuit compares against. They start at 0 and are updated only on
    /// drag-out switches.
    /// </summary>
    float _lastBigDrawPercent;

    float _lastSmallDrawPercent;

    /// <summary>
    /// Set after the first star so that later matching strokes award no more.
    /// </summary>
    bool _haveGainStar;
}
