/*
 * Runs the cream-and-decoration stage of the P011 game: the cup panel slides in from the left,
 * then three cream tools slide in from the right. Dragging a tool paints on a CandyCanvas3D until
 * DrawPercent coverage, which swaps in the full cream image and opens the dish scroll layer. The
 * next button first moves from dish choice to the decoration scroll layer, then ends the game. The
 * end path records recipe keys, captures a photo and, on a later press once the photo flag is set,
 * leaves the scene. _currentTool, _penPos, _canvas and the step flags are shared across these
 * handlers, and SuperAwake's call order fills the references that everything later relies on.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Extensions;
using System;
using System.Linq;
using Random = UnityEngine.Random;

/// <summary>
/// 装饰玩法页
/// </summary>
public class P011Scene04 : PBase
{
    // 杯子的ui
    private GameObject _cupPanel;

    // 给糕点涂奶油的ui
    private GameObject _creamToolPanel;

    // 蛋糕
    private GameObject _cake;

    // 奶油图片
    private UITexture _creamTexture;

    // 画布
    private CandyCanvas3D _canvas;

    // 笔的位置
    private GameObject _penPos;

    // 是否截图
    private bool _haveTakePhoto = false;

    // 当前涂抹的工具
    private GameObject _currentTool;

    // 选盘子的scrollLayer
    private ScrollLayer _deskScrollLayer = null;

    // 装饰的scrollLayer
    private ScrollLayer _decoScrollLayer = null;

    private UISprite _plate = null;
    private bool _isDecoSuccess = false;

    // 笔的缩放
    private Vector3 _penScale = new Vector3(1.2f, 1.2f, 1f);

    // 当前是否在选盘子的步骤
    // 这个变量为了判断游戏结束.
    private bool _isChooseDishStep = false;

    // 涂抹完成的百分比
    public float DrawPercent = 0.67f;

    /// <summary>
    /// Set on touch begin when the touched tool needs the store or a video; OnCreamTouchEnd then
    /// returns at once, so no stroke is ended and no return animation runs for that tool.
    /// </summary>
    private bool _isNeedShowVidoOrStore = false;
    /// <summary>
    /// Set only on the final next press; after that, returning from the food album no longer brings
    /// back the decoration finger hint.
    /// </summary>
    private bool _isGameEnd = false;

    // 装饰物的图层
    private DecorationLayerEx _decorationLayerEx = null;
    /// <summary>
    /// Keeps PlayDecoParticle from lighting the third star more than once, however many matching
    /// dishes or decorations are used.
    /// </summary>
    private bool _haveGainStar = false;
    /// <summary>
    /// Number of decorations added by drop or click; PlayDecoParticle reads it for the every-fifth
    /// sound.
    /// </summary>
    private int decoCount = 0;

    protected override PageNumber GetPageNum()
    { return PageNumber.P011_4; }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P011;
    }

    /// <summary>
    /// Order matters: FindObject fills the references that InitState, RegisterEvent and InitDraw
    /// use. CreateDecoUi reads _currentTool, which FindObject sets to creamtool001, so at awake the
    /// decoration mask starts from the first cream template.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        // 涂奶油
        FindObject();
        InitState();
        RegisterEvent();
        InitDraw();

        CreateDecoUi();
    }

    private void InitDraw()
    {
        // Both shader slots start from the "cream_none" image; ChooseTool later replaces the
        // target through SetTargetTexture.
        _creamTexture.material.SetTexture("_MainTex", Resources.Load<Texture2D>("UI/P011/cream_none"));
        _creamTexture.material.SetTexture("_TargetTex", Resources.Load<Texture2D>("UI/P011/cream_none"));

        // The drawing canvas is a component on the same object as the cream texture, so strokes
        // land on that texture.
        _canvas = _creamTexture.GetComponent<CandyCanvas3D>();
        _canvas.SetDefaultCanvasMaterial();
        _canvas.ClearDrawRender();
    }

    public override void startGame()
    {
        // The cup slides in first and the tools follow through its completion callback; the star
        // bar is shown with the first star lit.
        base.startGame();
        MoveInCupCake();
        m_commonUI.showStar(true, 1f, false);
        m_commonUI.lightToStar(1, false, true);
    }

    /// <summary>
    /// 切换到美食相册拍摄界面之前
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        // Hides hints, both scroll layers and the decoration rotate/scale box before the album
        // shot; OnNotifySnapshotClose restores them.
        base.OnNotifySnapshotBefore();
        WelneVan.Interaction.HideFingerTipPanel();
        _deskScrollLayer.HideGracefully();
        _decoScrollLayer.HideGracefully();
        if(_decorationLayerEx != null)
        {
            _decorationLayerEx.hideFinger();
            _decorationLayerEx.RemoveRotateScaleBox();
        }
    }

    /// <summary>
    /// 玩家从美食相册返回到玩游戏之后
    /// </summary>
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        WelneVan.Interaction.ShowFingerTipPanel();
        _deskScrollLayer.ShowGracefully();
        _decoScrollLayer.ShowGracefully();
        // The decoration finger hint returns only while the game has not ended.
        if(_decorationLayerEx != null && !_isGameEnd)
        {
            _decorationLayerEx.showFinger();
        }
    }

    /// <summary>
    /// 查询相关对象
    /// </summary>
    private void FindObject()
    {
        // Panels are searched under "UI Root". _creamTexture looks for "cream001" inside the cup
        // panel, while _cake searches all of UI Root for the same name. _currentTool defaults to
        // creamtool001 so the first hint and CreateDecoUi have a tool before the player picks one.
        _cupPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cup_panel");
        _creamToolPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "creampanel");
        _creamTexture = WJUtils.FindGameObjectByNameInAllChildren(_cupPanel, "cream001").GetComponent<UITexture>();

        _plate = WJUtils.FindGameObjectByNameInAllChildren(_cupPanel, "plate").GetComponent<UISprite>();
        _currentTool = WJUtils.FindGameObjectByNameInAllChildren(_creamToolPanel, "creamtool001");
        _cake = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cream001");
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    private void InitState()
    {
        // Each panel's position is saved before it is hidden and later placed off screen by
        // SetPnlOutScreen.
        DataManagerShortcuts.SaveCurrentPosition(_cupPanel);
        _cupPanel.SetActive(false);
        DataManagerShortcuts.SaveCurrentPosition(_creamToolPanel);
        _creamToolPanel.SetActive(false);

        // Defaults to cup 1 when the global value is missing or the cast throws; the exception is
        // swallowed on purpose so the scene still loads.
        var index = 1;
        try
        {
            index = (int)DataManager.instance.GetGlobleData("P011Scene02CupIndex");
        }
        catch (Exception)
        {
        }
        // 再改变所有其他杯子的图片
        var cupName = "cup00" + index + "_s";
        WelneVan.Utility.ChangeUiSpriteTexture("cup001_s", cupName);
        cupName = "cup00" + index;
        WelneVan.Utility.ChangeUiSpriteTexture("cup001", cupName);
        cupName = "cup00" + index + "_q";
        WelneVan.Utility.ChangeUiSpriteTexture("cup001_q", cupName);
        // The mask reuses the same "_q" sprite as cup001_q, so the mask shape follows the chosen
        // cup.
        WelneVan.Utility.ChangeUiSpriteTexture("cupMask", cupName);
        // 调整相机
        WelneVan.Utility.AdjustCaptureCamera("CapMask");
    }

    /// <summary>
    /// 移入杯子和蛋糕
    /// </summary>
    private void MoveInCupCake()
    {
        // The panel is first placed off the left edge, then eased in over 1.5s. MoveInCreamTools
        // is the completion callback, so the tools arrive only after the cup.
        WelneVan.Interaction.SetPnlOutScreen(_cupPanel, WelneVan.Direction.Left);
        WelneVan.Interaction.MoveIn(_cupPanel, MoveInCreamTools, 1.5f, Ease.OutBack);
    }

    /// <summary>
    /// 移入工具
    /// </summary>
    private void MoveInCreamTools()
    {
        // The pet tip for "p011_cream" is shown only when m_Pettips reports it is needed.
        var show = m_Pettips.isNeedShowPettips("p011_cream");
        if (show) m_Pettips.show(SKE_DIR._SKE_DIR_up);
        WelneVan.Interaction.SetPnlOutScreen(_creamToolPanel, WelneVan.Direction.Right);
        _creamToolPanel.SetActive(true);
        // Tool colliders were disabled in RegisterEvent and are enabled only once the slide-in
        // finishes, so tools can't be grabbed while moving.
        WelneVan.Interaction.MoveIn(_creamToolPanel, () =>
        {
            PlayFingerMoveTip();
            foreach (Transform child in _creamToolPanel.transform)
            {
                child.gameObject.ActiveBoxCollider(true);
            }
        }, 1.0f, Ease.OutBack);
    }

    /// <summary>
    /// 激活奶油的粒子
    /// </summary>
    /// <param name="tool"></param>
    /// <param name="active"></param>
    private void ActiveParticle(GameObject tool, bool active)
    {
        GameObject particle = WJUtils.FindGameObjectByNameInAllChildren(tool, "cream_p");
        particle.SetActive(active);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <returns></returns>
    private void RegisterEvent()
    {
        // Wires creamtool001 to creamtool003 with touch handlers. Each tool's ITEM_KEY is
        // "p011_cream_1" to "p011_cream_3", which matches the key CheekIsNeedCream builds from the
        // name's last character.
        for (int i = 1; i <= 3; i++)
        {
            var objectName = "creamtool00" + i;
            GameObject tool = WJUtils.FindGameObjectByNameInAllChildren(_creamToolPanel, objectName);
            var eventDelegate = tool.AddComponent<NGUIEventDelegate>();
            tool.ActiveBoxCollider(false);
            eventDelegate.OnTouchBegin += OnCreamTouchBegin;
            eventDelegate.OnMoving += OnCreamTouchMove;
            eventDelegate.OnTouchEnd += OnCreamTouchEnd;
            DataManagerShortcuts.SaveUserData(tool, ITEM_KEY, "p011_cream_" + i);
            m_scrollItemList.Add(tool);
        }
        // checkVideoIsReady runs once, after every tool has been added to m_scrollItemList.
        checkVideoIsReady();
    }

    /// <summary>
    /// Base-class callback after an item is unlocked or the store is closed. Unless the store was
    /// closed, the item is moved to the drag panel first, which keeps it alive when ChooseTool
    /// destroys the tool panel.
    /// </summary>
    public override void clickItemCallback(UnlockType _unlocktype, GameObject item)
    {
        base.clickItemCallback(_unlocktype, item);
        if (_unlocktype != UnlockType._storeclose)
        {
            item.Parent(WelneVan.Interaction.GetOrCreateObjectDragPnl());
            NGUITools.MarkParentAsChanged(item);
        }
        WelneVan.TipUtil.StopFingerMoveTip();
        ChooseTool(item);
        PlayFingerMoveTip();
    }

    /// <summary>
    /// 涂奶油工具开始触摸
    /// </summary>
    /// <param name="sender"></param>
    private void OnCreamTouchBegin(NGUIEventDelegate sender)
    {
        // Reset on every touch so a previous locked-tool touch can't block this one's end handler.
        _isNeedShowVidoOrStore = false;
        WelneVan.SoundUtil.PlayFingerAttatch();
        // When the tool needs the store or a video, the touch is ended at once and the tool is
        // only remembered, so no drawing starts.
        var result = showStoreOrVideo(sender.gameObject);
        if (result)
        {
            _isNeedShowVidoOrStore = true;
            _currentTool = sender.gameObject;
            WelneVan.Interaction.EndThisTouch();
        }
        else
        {
            // The tool is reparented before ChooseTool, because ChooseTool's slide-out destroys
            // _creamToolPanel together with its remaining children.
            sender.gameObject.Parent(WelneVan.Interaction.GetOrCreateObjectDragPnl());
            NGUITools.MarkParentAsChanged(sender.gameObject);
            ChooseTool(sender.gameObject);
            WelneVan.AnimationHelper.StopSuspenAnim();
            PlayCreamParticle(sender.gameObject);
            // Remembers the start position so an unfinished stroke can send the tool back in
            // OnCreamTouchEnd.
            DataManagerShortcuts.SaveCurrentPosition(sender.gameObject);
            WelneVan.TipUtil.StopFingerMoveTip();
            sender.gameObject.ActiveBoxCollider(false);

            sender.DOKill(false);
            sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
            // _penPos was just set by ChooseTool to the tool's "draw_pos" child, so painting
            // starts at the tool tip, not at the finger.
            _canvas.BeginDraw(_penPos.transform.position, Color.red,_penScale);
        }
    }

    /// <summary>
    /// 选择了绘画的工具
    /// </summary>
    /// <param name="go"></param>
    private void ChooseTool(GameObject go)
    {
        // Acts only while the tool panel still exists and is active. Once the slide-out has
        // destroyed the panel, this check fails and the tool stays as it is.
        if (_creamToolPanel && _creamToolPanel.activeInHierarchy)
        {
            _penPos = WJUtils.FindGameObjectByNameInAllChildren(go, "draw_pos");

            MoveOutCreamToolPanel();

            _currentTool = go;
            CheekIsNeedCream(go);
            WelneVan.AnimationHelper.PlaySuspenAnim(go);
            // The number in the tool name picks both the mask sprite and the canvas target; tool 2
            // uses "cream002" and "UI/P011/cream002".
            int toolIndex = WelneVan.Utility.GetNumberInName(go.name);
            // 改变奶油的模板图
            WelneVan.Utility.ChangeUiSpriteTexture("creammask", "cream00" + toolIndex);
            _canvas.SetTargetTexture("UI/P011/cream00" + toolIndex);
            // Clearing here restarts coverage from zero each time a tool is chosen.
            _canvas.Clear();
        }
    }

    /// <summary>
    /// 检测是否需要奶油
    /// </summary>
    /// <param name="go"></param>
    private void CheekIsNeedCream(GameObject go)
    {
        // Takes only the name's last character, so "creamtool003" gives "p011_cream_3"; a correct
        // pick completes the pet tip and lights star 3.
        var key = "p011_cream_" + go.name.Substring(go.name.Length -1, 1);

        var isRight = m_Pettips.isRightItem(key);

        if (isRight)
        {
            m_Pettips.complete();
             m_commonUI.lightToStar(3);
        }
    }

    /// <summary>
    /// 奶油移动
    /// </summary>
    /// <param name="sender"></param>
    private void OnCreamTouchMove(NGUIEventDelegate sender)
    {
        // The tool eases toward the finger over 0.1s, and a point is stamped at draw_pos on every
        // move event.
        sender.transform.DOKill(false);
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
        _canvas.DrawPoint(_penPos.transform.position, Color.red, _penScale);

        // The spreading sound plays only while the touch is inside the cream texture's bounds.
        if (WelneVan.Utility.CheckTouchPointInBound(_creamTexture.gameObject))
        {
            WelneVan.SoundUtil.SinglePlaySound("P011:015");
        }

        if (IsDrawComplete())
        {
            sender.gameObject.ActiveBoxCollider(false);

            int toolIndex = WelneVan.Utility.GetNumberInName(_currentTool.name);
            // Once coverage reaches DrawPercent, the partial paint is replaced by the full
            // "cream00N" image for the current tool.
            _creamTexture.mainTexture = Resources.Load<Texture>("UI/P011/cream00" + toolIndex);
            if (UICamera.current)
            {
                // NGUI's ProcessTouch with released true ends the current press, so the drag stops
                // once coverage is reached.
                UICamera.current.ProcessTouch(false, true);
            }
            WelneVan.Interaction.PlayParticle("finish04", null, WJUtils.FindGameObjectByNameInAllChildren(UnityEngine.GameObject.Find("UI Root"), "particle_pos").transform.position);
        }
    }

    /// <summary>
    /// 奶油完成
    /// </summary>
    /// <param name="sender"></param>
    private void OnCreamTouchEnd(NGUIEventDelegate sender)
    {
        // A touch that opened the store or video never began a stroke, so nothing here applies to
        // it.
        if (_isNeedShowVidoOrStore)
            return;
        _canvas.EndDraw();
        StopCreamParticle(sender.gameObject);
        // Completion hides the pet tip, lights star 2 and slides the tool off to the right.
        // ShowDishScrollLayerUi is the callback, so dish choice opens only after the tool leaves.
        if (IsDrawComplete())
        {
            m_Pettips.hide();
            m_commonUI.lightToStar(2);
            WelneVan.SoundUtil.PlaySmallStepComplete();
            WelneVan.Interaction.MoveOut(sender.gameObject, WelneVan.Direction.Right, ShowDishScrollLayerUi, 0.5f);
        }
        else
        {
            // Unfinished strokes send the tool back to the position saved at touch begin in 0.2s,
            // then re-enable it and restart the hint.
            sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f).OnComplete(
            () =>
            {
                // 涂完后一定会隐藏tips 所以这里播放动画摇摆
                WelneVan.AnimationHelper.PlaySuspenAnim(sender.gameObject);
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                // 开始第二遍tips
                PlayFingerMoveTip();
                sender.gameObject.ActiveBoxCollider(true);
            });
        }
    }

    /// <summary>
    /// Runs during SuperAwake, so the creammask template comes from the default _currentTool. The
    /// decoration layer clips to the creammask, cupMask and plate objects and takes up to 100
    /// "p011_deco" items. The delete-all callback reads _decoScrollLayer only when it fires, after
    /// the field is assigned below.
    /// </summary>
    private void CreateDecoUi()
    {
        var toolIndex = WelneVan.Utility.GetNumberInName(_currentTool.name);
        WelneVan.Utility.ChangeUiSpriteTexture("creammask", "cream00" + toolIndex);
        List<GameObject> goList = WelneVan.Utility.GetMaskGameobjectList(new string[] { "creammask", "cupMask", "plate" });
        List<Vector3> posList = WelneVan.Utility.GetMaskGameobjectPosList(goList);
        _decorationLayerEx = DecorationLayerEx.create(GameObject.Find("UI Root/Screen_Center").transform, goList, posList);
        _decorationLayerEx.setMaxDecorations(100, "p011_deco");
        _decorationLayerEx.GetComponent<UIPanel>().useSortingOrder = true;
        _decorationLayerEx.GetComponent<UIPanel>().SortingOrder(100);
        _decorationLayerEx.setDeleteAllDecoCallBack(() =>
        {
            _decoScrollLayer.setItemIsSelected("p011_deco", -1, false);
        });

        _deskScrollLayer = ScrollLayer.create(eDirection.eDirectionRight, "p011_dish", GameObject.Find("UI Root/Screen_Right/UI_Panel").transform);
        _deskScrollLayer.updataCloseBtn();

        // Calls setItemIsSelected with -1 and false, then with the dragged item's tag and true, so
        // the dragged item ends up marked.
        _deskScrollLayer.OnDragOut += (item, sender) =>
        {
            WelneVan.TipUtil.StopUiFingerMoveTip();
            string nameString = item.getUserString();
            int tag = item.getUserTag();
            _deskScrollLayer.setItemIsSelected(nameString, -1, false);
            _deskScrollLayer.setItemIsSelected(nameString, tag, true);
            return true;
        };

        _deskScrollLayer.OnTouchEnd += (item, sender) =>
        {
            string nameString = item.getUserString();
            int tag = item.getUserTag();
            // Config and pet-tip keys are "<userString>_<tag>", for example "p011_dish_2" for tag
            // 2.
            var config = ScrollItemsConfig.Tem(nameString + "_" + tag);
            var key = nameString + "_" + tag;

            var col = _plate.GetComponent<BoxCollider>();
            // A dropped dish is applied only when the release point falls inside the plate's
            // collider; the dragged object is destroyed either way.
            if (col.ContainsPoint(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos)))
            {
                _plate.spriteName = config.contentFile;
                PlayDecoParticle(_plate.gameObject, key);
                // Marks the dish step, so the next press in onClickNextButton opens decorations
                // instead of ending the game.
                _isChooseDishStep = true;
                showNextBtn();
            }

            UnityEngine.Object obj = item.getUserData();
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
            return true;
        };

        _deskScrollLayer.OnClick += (item, sender) =>
        {
            WelneVan.TipUtil.StopUiFingerMoveTip();
            string nameString = item.getUserString();
            int tag = item.getUserTag();

            var config = ScrollItemsConfig.Tem(nameString + "_" + tag);
            var key = nameString + "_" + tag;
            // A click applies the dish directly, with no position check.
            _plate.spriteName = config.contentFile;
            PlayDecoParticle(_plate.gameObject, key);
            UnityEngine.Object obj = item.getUserData();
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
            _isChooseDishStep = true;
            showNextBtn();

            return true;
        };


        _decoScrollLayer = ScrollLayer.create(eDirection.eDirectionRight, "p011_deco", GameObject.Find("UI Root/Screen_Right/UI_Panel").transform);
        _decoScrollLayer.updataCloseBtn();
        _decoScrollLayer.OnDragOut += (item, sender) =>
        {
            WelneVan.TipUtil.StopUiFingerMoveTip();
            string nameString = item.getUserString();
            int tag = item.getUserTag();
            _decoScrollLayer.setItemIsSelected(nameString, -1, false);
            _decoScrollLayer.setItemIsSelected(nameString, tag, true);
            return true;
        };

        _decoScrollLayer.OnTouchEnd += (item, sender) =>
        {
            WelneVan.TipUtil.StopUiFingerMoveTip();
            string nameString = item.getUserString();
            var tag = item.getUserTag();
            var config = ScrollItemsConfig.Tem(nameString + "_" + tag);
            var key = nameString + "_" + tag;
            // Places the decoration at the drop point. The tag is stored on it so AddRecipeKey can
            // build recipe keys at the end, and decoCount rises before PlayDecoParticle reads it.
            GameObject go = _decorationLayerEx.addDecoration(config.iconPath, config.contentFile, UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), category: "p011_deco");
            if (go)
            {
                decoCount++;
                DataManagerShortcuts.SaveUserData(go, "tag", tag);
                PlayDecoParticle(go, key);
                _decorationLayerEx.playFingerPinchTip(GetPageNum(), go.transform.position);
                showNextBtn();
            }

            UnityEngine.Object obj = item.getUserData();
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
            return true;
        };

        _decoScrollLayer.OnClick += (item, sender) =>
        {
            WelneVan.TipUtil.StopUiFingerMoveTip();
            string nameString = item.getUserString();
            var tag = item.getUserTag();
            var config = ScrollItemsConfig.Tem(nameString + "_" + tag);
            var key = nameString + "_" + tag;

            // Tag 0 acts as undo and removes the latest "p011_deco" decoration, so it is never
            // counted or saved as a recipe key.
            if (tag == 0)
            {
                _decorationLayerEx.deleteLatestDecoration("p011_deco");
            }
            else
            {
                // Clicked decorations are added without a position argument.
                GameObject go = _decorationLayerEx.addDecoration(config.iconPath, config.contentFile, category: "p011_deco");
                if (go)
                {
                    decoCount++;
                    DataManagerShortcuts.SaveUserData(go, "tag", tag);
                    PlayDecoParticle(go, key);
                    _decorationLayerEx.playFingerPinchTip(GetPageNum(), go.transform.position);
                    showNextBtn();
                }
            }

            UnityEngine.Object obj = item.getUserData();
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
            return true;
        };
    }

    /// <summary>
    /// 显示弹出盘子的滚动层
    /// </summary>
    private void ShowDishScrollLayerUi()
    {
        // Opened from the cream tool's slide-out callback; the hint starts at the cake with key
        // "P011Scene04Dish" and count 3.
        _deskScrollLayer.show(true, 1f);
        // 播放弹出手指提示
        WelneVan.TipUtil.PlayUiFingerMoveTip(this._cake.transform.position, "P011Scene04Dish", 3);
    }

    /// <summary>
    /// 移出涂奶油的工具栏
    /// </summary>
    private void MoveOutCreamToolPanel()
    {
        // The panel is destroyed when its 0.5s slide-out ends, and its colliders are turned off at
        // once so no other tool can be grabbed meanwhile.
        WelneVan.Interaction.MoveOut(_creamToolPanel, WelneVan.Direction.Right, () => { UnityEngine.Object.Destroy(_creamToolPanel); }, 0.5f);
        foreach (Transform child in _creamToolPanel.transform)
        {
            child.gameObject.ActiveBoxCollider(false);
        }
    }

    /// <summary>
    /// 开启FingerMove手指提示
    /// </summary>
    private void PlayFingerMoveTip()
    {
        PlayCreamToolTip();
    }

    /// <summary>
    /// 播放涂抹粒子
    /// </summary>
    /// <param name="go"></param>
    private void PlayCreamParticle(GameObject go)
    {
        GameObject particle = WJUtils.FindGameObjectByNameInAllChildren(go, "cream_p");
        particle.SetActive(true);
        particle.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// 停止涂抹粒子
    /// </summary>
    /// <param name="go"></param>
    private void StopCreamParticle(GameObject go)
    {
        GameObject particle = WJUtils.FindGameObjectByNameInAllChildren(go, "cream_p");
        particle.GetComponent<ParticleSystem>().Stop();
        particle.SetActive(false);
    }

    /// <summary>
    /// 是否完成描绘
    /// </summary>
    /// <returns></returns>
    private bool IsDrawComplete()
    {
        return _canvas.IsFinishDraw(DrawPercent);
    }

    /// <summary>
    /// Handles three presses. The first, after a dish is chosen, moves to decorations; the second
    /// records keys, captures the photo and shows it; a later one, with _haveTakePhoto set, records
    /// the cup key and leaves the scene.
    /// </summary>
    protected override void onClickNextButton()
    {
        base.onClickNextButton();
        m_Pettips.hide();
        UnityEngine.Object.DestroyImmediate(WelneVan.Interaction.GetOrCreateFingerTipPnl());
        if (_isChooseDishStep)
        {
            _isChooseDishStep = false;
            _deskScrollLayer.hide(true, true);
            UnityEngine.Object.Destroy(_deskScrollLayer, 0.5f);
            ShowSmallDecoUi();
            WelneVan.SoundUtil.PlaySmallStepComplete();
        }
        else
        {
            _isGameEnd = true;
            _decoScrollLayer.hide(false, true);
            _decorationLayerEx.RemoveRotateScaleBox();
            _decorationLayerEx.hideFinger();
            _decorationLayerEx.decorationLayerDisable();
            if (_haveTakePhoto == false)
            {
                WelneVan.SoundUtil.PlayBigStepComplete(0.5f);
                // 添加该buff，以防用户在其他界面划过自己制作的蛋糕
                AddRecipeKey();

                // The plate index comes from the sprite name and stays -1 if parsing throws.
                string plateName = _plate.spriteName;
                int plateIndex = -1;
                try
                {
                    plateIndex = WelneVan.Utility.GetNumberInName(plateName);
                }
                catch (Exception)
                {
                }
                Commoneat.setDishIndex(plateIndex);
                _haveTakePhoto = true;
                m_commonUI.m_camera.Hide();
                WelneVan.Utility.HideFingerScaleTip();
                WelneVan.Interaction.PlaySceneEndParticle("StageHorn", duration: 4.0f);
                WelneVan.SoundUtil.PlaySceneEndStageHornSound(1f);
                // After 2s the horn particle hides and the plate is hidden, so the capture is
                // taken without it; AfterTakePic brings the plate back.
                WelneVan.Interaction.DelayExec(2, () =>
                {
                    WelneVan.Interaction.HideParticle("StageHorn");
                    _plate.Hide();
                    captureFoodPic();
                    StartCoroutine("AfterTakePic");
                });
            }
            else
            {
                GameObject cup = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cup001");
                // A cup sprite "cup003" gives the key "p011_cup_3".
                string cupKey = "p011_cup_" + WelneVan.Utility.GetNumberInName(cup.GetComponent<UISprite>().spriteName);
                GameManager.Instance.addKeyToRecipeList(cupKey);
                WelneVan.Interaction.DelayExec(1, () =>
                {
                    // Recipe play shows the star count and returns to P000; otherwise the star
                    // count is passed to Commoneat and that scene loads.
                    if (isFromRecipe())
                    {
                        showStar(m_commonUI.getLightStarCnt(), () =>
                        {
                            gotoScene(PageNumber.P000);
                        });
                    }
                    else
                    {
                        Commoneat.setStarCnt(m_commonUI.getLightStarCnt());
                        gotoScene(PageNumber.Commoneat);
                    }
                });
            }
        }
    }

    /// <summary>
    /// 装饰物的玩法
    /// </summary>
    private void ShowSmallDecoUi()
    {
        _decoScrollLayer.show(true, 1f);
        PlayDecoUiFingerMoveTip();
    }

    /// <summary>
    /// 播掉装饰物的手指Tip
    /// </summary>
    private void PlayDecoUiFingerMoveTip()
    {
        WelneVan.TipUtil.PlayUiFingerMoveTip(this._cake.transform.position, "P011Scene04Deco", 3);
    }

    /// <summary>
    /// Waits for the end of the frame in which captureFoodPic was called before showing the plate
    /// again, then shows the photo after 0.25s.
    /// </summary>
    private IEnumerator AfterTakePic()
    {
        yield return new WaitForEndOfFrame();
        _plate.Show();
        WelneVan.Interaction.DelayExec(0.25f, showGameFoodPhoto);
    }

    /// <summary>
    /// 添加九宫格buff
    /// </summary>
    private void AddRecipeKey()
    {
        // Scans the children of "decolayer" and reads each one's saved tag, treating a missing tag
        // as 0. Only non-zero tags on sprites whose names contain "deco" count. The set removes
        // duplicates, so three decorations with tag 4 add "p011_deco_4" once.
        HashSet<string> keySet = new HashSet<string>();
        GameObject deco = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "decolayer");
        Debug.Log("child count:" + deco.transform.childCount);
        //创建不重复的九宫格key
        foreach (Transform go in deco.transform)
        {
            int index = 0;
            try
            {
                index = (int)DataManagerShortcuts.GetUserData(go.gameObject, "tag");
            }
            catch (Exception)
            {
            }

            if (index != 0)
            {
                if (go.GetComponent<UISprite>().spriteName.Contains("deco"))
                {
                    var key = "p011_deco_" + index;
                    keySet.Add(key);
                }
            }
        }
        //将不重复九宫格加入 k_v表
        foreach (string elem in keySet)
        {
            GameManager.Instance.addKeyToRecipeList(elem);
        }
    }

    /// <summary>
    /// 播放装饰粒子
    /// </summary>
    /// <param name="go"></param>
    private void PlayDecoParticle(GameObject go, string key)
    {
        // One of six particles is picked at random at the object's position. Dish choices also
        // come through here with decoCount unchanged.
        WelneVan.Interaction.PlayRandomParticle(pos: go.transform.position, names: new string[] { "deco01", "deco02", "deco03", "deco04", "deco05", "deco06" });
        if (!string.IsNullOrEmpty(key))
        {
            var isRight = m_Pettips.isRightItem(key);
            if (isRight && !_haveGainStar)
            {
                m_Pettips.complete();
                m_commonUI.lightToStar(3);
                _haveGainStar = true;
            }
        }

        //使用第5，10，15...的的装饰物，均播放一次选择装饰物音效
        if (decoCount > 0 && decoCount % 5 == 0)
        {
            WelneVan.SoundUtil.PlayChooseDecoSound();
        }
        Common.PlaySoundEffect("P011:016");
    }

    /// <summary>
    /// 涂抹工具的手指移动Tip
    /// </summary>
    private void PlayCreamToolTip()
    {
        // The hint moves from the current tool to the cake: it first appears after 1.5s, with
        // count 2 and a 6s interval.
        WelneVan.TipUtil.PlayFingerMoveTip(start: _currentTool, 
                                                 end: _cake, 
                                                 firstDelay: 1.5f,
                                                 count: 2.0f,
                                                 interval: 6.0f);
    }
}
