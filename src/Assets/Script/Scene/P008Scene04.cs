/*
 * Runs a cake-decorating page in two phases. First the player drags a cream tool over the cake,
 * painting red points onto a CandyCanvas until IsFinishDraw accepts FillPercent. Then the drawn
 * texture is replaced by a cream image and a scroll panel opens with doll, cream and deco
 * categories. SuperAwake finds the objects, parks the tool off-screen, wires the touch handlers
 * and builds the decoration layer, and startGame slides the tool in. The first next-button press
 * records the visible doll and takes a food photo; the second press leaves the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Extensions;
using WelneVan;

public class P008Scene04 : PBase {
    /// <summary>
    /// Threshold passed to CandyCanvas.IsFinishDraw on every drag move; once that call returns
    /// true, the cream phase ends.
    /// </summary>
    public float FillPercent = 0.8f;
    /// <summary>
    /// Brush scale handed to BeginDraw and to each DrawPoint, so every stamped point uses the same
    /// size.
    /// </summary>
    public Vector3 PenScale = new Vector3(1.5f, 1.5f, 1f);

    private GameObject _creamTool;
    private GameObject _cake;
    private GameObject _pen;
    private GameObject _cream;
    private GameObject _drawTexture;
    private CandyCanvas _canvas;
    /// <summary>
    /// Set in OnToolTouchMove when the fill threshold is met; OnToolTouchEnd reads it to choose
    /// between returning the tool and opening decoration. Nothing resets it, so the cream phase
    /// finishes once per page instance.
    /// </summary>
    private bool _isDrawEnd;
    /// <summary>
    /// False until the first next-button press starts the photo sequence; after that, the next
    /// press takes the exit path instead.
    /// </summary>
    private bool _isShowPicture;
    private GameObject _doll;
    /// <summary>
    /// Set by the next button; stops OnNotifySnapshotClose from showing the decoration finger again
    /// while the page is finishing.
    /// </summary>
    private bool _gameIsEnd;
    private DecorationLayerEx _decorationLayerEx;
    private ScrollDoubleLayer _scrollDoubleLayer;
    private ParticleSystem _creamParticle;
    private BoxCollider _drawBoxCollider;
    /// <summary>
    /// Guards the star award in PlayDecoAnim, so m_Pettips.complete and star 3 fire at most once
    /// per page instance.
    /// </summary>
    private bool _haveGainStart;

    private bool _isFirstDeco = true;
    /// <summary>
    /// Static, so the count carries over between instances of this page; every fifth PlayDecoAnim
    /// call adds the choose sound.
    /// </summary>
    static int decoCount = 0;
    int _iconCount = 20;
    protected override PageNumber GetPageNum() {
        return PageNumber.P008_4;
    }
    protected override PageNumber getStartGameNumber() {
        return PageNumber.P008;
    }
    /// <summary>
    /// The tool's collider stays disabled until the slide-in finishes and PlayCreamToolTip enables
    /// it, so it cannot be grabbed mid-slide.
    /// </summary>
    public override void startGame() {
        base.startGame();
        MoveInCreamTool();
        m_commonUI.showStar(true);
        m_commonUI.lightToStar(2, false);
    }
    /// <summary>
    /// Before a snapshot, hides the finger tip panel, the scroll panel and the decoration layer's
    /// rotate/scale box and finger; OnNotifySnapshotClose shows them again.
    /// </summary>
    protected override void OnNotifySnapshotBefore() {
        base.OnNotifySnapshotBefore();
        WelneVan.Interaction.HideFingerTipPanel();
        if (_scrollDoubleLayer) {
            _scrollDoubleLayer.Hide();
        }
        if (_decorationLayerEx) {
            _decorationLayerEx.RemoveRotateScaleBox();
            _decorationLayerEx.hideFinger();
        }
    }
    
    protected override void OnNotifySnapshotClose() {
        base.OnNotifySnapshotClose();
        WelneVan.Interaction.ShowFingerTipPanel();
        if (_scrollDoubleLayer) {
            _scrollDoubleLayer.Show();
        }
        // The decoration finger is restored only while the page is still running; after the next
        // button it stays hidden.
        if (_decorationLayerEx && !_gameIsEnd) {
            _decorationLayerEx.showFinger();
        }
    }
    /// <summary>
    /// Order matters here. FindObject fills _creamTool, _cake and _creamParticle, which
    /// InitObjectState and RegisterEvent use. InitDraw must set up _canvas before any touch reaches
    /// the tool.
    /// </summary>
    protected override void SuperAwake() {
        base.SuperAwake();

        FindObject();
        InitObjectState();
        RegisterEvent();
        InitDraw();
        CreatDecoLayer();
    }
    /// <summary>
    /// Hands the doll, cream and dish objects to the decoration layer, with their current world
    /// positions in the same order so each object pairs with its start position. The doll goes
    /// first; UpdateDoolDecoLayerEnableDeco later toggles layer index 0 based on the doll's
    /// visibility.
    /// </summary>
    private void CreatDecoLayer() {
        List<GameObject> stuffs = new List<GameObject>();


        GameObject cream = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cream");
        GameObject dish = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "dish");
        GameObject doll = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "doll");
        stuffs.Add(doll);
        stuffs.Add(cream);
        stuffs.Add(dish);
        List<Vector3> initPos = new List<Vector3>();
        initPos.Add(doll.transform.position);
        initPos.Add(cream.transform.position);
        initPos.Add(dish.transform.position);
        _decorationLayerEx = DecorationLayerEx.create(GameObject.Find("UI Root/Screen_Center").transform, stuffs, initPos);
        _decorationLayerEx.setMaxDecorations(100, "p008_deco");
        _decorationLayerEx.gameObject.Order(100);
        
        // When the layer reports that all decorations were deleted, the deco category's selection
        // is cleared with -1, the same value OnDragOut uses to deselect a group.
        _decorationLayerEx.setDeleteAllDecoCallBack(()=> {
            _scrollDoubleLayer.setItemIsSelected("p008_deco", -1);
        });
    }
    /// <summary>
    /// Resets the canvas to its default material and an empty render, so the cream strokes start
    /// blank each time the page wakes.
    /// </summary>
    void InitDraw() {
        _pen = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "Pen");
        _drawTexture = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "Texture");

        _canvas = _drawTexture.GetComponent<CandyCanvas>();
        _canvas.SetDefaultCanvasMaterial();
        _canvas.ClearDrawRender();
    }   
    void FindObject() {
        _creamTool = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "creamtool");
        _cake = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cake");
        // The particle sits under the tool, so it moves with it while dragging; touch begin starts
        // it and touch end stops it.
        _creamParticle = WJUtils.FindGameObjectByNameInAllChildren(_creamTool, "cream002").GetComponent<ParticleSystem>();
        // This collider is used only as a hit area to decide when the spreading sound plays.
        _drawBoxCollider = _cake.GetComponent<BoxCollider>();
    }
    void InitObjectState() {
        // The position is saved before the tool is pushed off-screen, so the stored spot is the
        // on-screen one.
        _creamTool.SaveCurrentPosition();
        _creamTool.SetObjectOutScreen(WelneVan.Direction.Right);
        _creamParticle.GetComponent<Renderer>().sortingOrder = 901;
        Utility.AdjustCaptureCamera("CaptureMask");
    }
    void MoveInCreamTool() {
        // After the slide-in, the tool starts floating, and PlayCreamToolTip loops a drag hint
        // from the tool to the cake and enables the collider.
        _creamTool.MoveIn(() => {
            AnimationHelper.PlaySuspenAnim(_creamTool);
            PlayCreamToolTip();
        }, 1f, DG.Tweening.Ease.OutBack);
    }

    void PlayCreamToolTip() {
        TipUtil.PlayFingerMoveTip(_creamTool, _cake, 1.5f, 2, 6);
        _creamTool.GetComponent<BoxCollider>().enabled = true;
    }
    void RegisterEvent() {
        var deleGate = _creamTool.AddComponent<NGUIEventDelegate>() ;
        deleGate.OnTouchBegin += OnToolTouchBegin;
        deleGate.OnMoving += OnToolTouchMove;
        deleGate.OnTouchEnd += OnToolTouchEnd;
        // Touch is blocked here and re-enabled only in PlayCreamToolTip, after the tool has
        // arrived or returned.
        _creamTool.GetComponent<BoxCollider>().enabled = false;

    }

    /// <summary>
    /// Picks the tool up. It stops the float and the move hint, stores the current position and the
    /// original parent (restored on a failed release), and reparents the tool under the drag panel.
    /// It then moves the tool to the finger in 0.1 s. Drawing begins at the _pen object's position,
    /// not at the touch point.
    /// </summary>
    void OnToolTouchBegin(NGUIEventDelegate sender) {

        WelneVan.AnimationHelper.StopSuspenAnim();
        WelneVan.SoundUtil.PlayFingerAttatch();
        sender.gameObject.SaveCurrentPosition();

        DataManagerShortcuts.SaveUserData(sender, "parent", sender.transform.parent);

        StopFingerMoveTip();

        sender.transform.parent = WelneVan.Interaction.GetOrCreateObjectDragPnl().transform;
        NGUITools.MarkParentAsChanged(sender.gameObject);

        sender.SetEnable(false);
        sender.DOKill();
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
        _canvas.BeginDraw(_pen.transform.position, Color.red, PenScale);
        _creamParticle.Play();
    }
    /// <summary>
    /// Each move kills the pickup tween and places the tool exactly under the finger, then stamps a
    /// point at _pen. The spreading sound starts only while _pen is inside the cake's collider and
    /// that sound is not already playing.
    /// </summary>
    void OnToolTouchMove(NGUIEventDelegate sender) {

        sender.transform.DOKill();
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        _canvas.DrawPoint(_pen.transform.position, Color.red, PenScale);

        if (_drawBoxCollider.ContainsPoint(_pen.transform.position)) {
            if (!Common.IsPlaySoundEffect("P008:017")) {
                Common.PlaySoundEffect("P008:017");
            }
        }

        // Once the fill threshold is reached, NGUI's ProcessTouch is told the touch was released,
        // so OnToolTouchEnd runs at once without the player lifting the finger.
        if (IsDrawComplete()) {
            _isDrawEnd = true;
            if (UICamera.current) {
                UICamera.current.ProcessTouch(false, true);
            }
        }
    }
    void OnToolTouchEnd(NGUIEventDelegate sender) {
        // Drawing and the particle stop on every release, filled or not.
        _canvas.EndDraw();
        _creamParticle.Stop();
        // Not yet filled: the tool tweens back to the position saved at touch begin in 0.2 s. Only
        // after arriving does it regain its parent and collider and restart the hint and float.
        if (!_isDrawEnd) {

            sender.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.2f).OnComplete(() => {
                sender.transform.parent = (Transform)sender.GetUserData("parent");
                sender.SetEnable(true);
                NGUITools.MarkParentAsChanged(sender.gameObject);
                PlayCreamToolTip();
                AnimationHelper.PlaySuspenAnim(_creamTool);

            });
        }
        else {
            // Filled: the canvas texture becomes the cream image, and the tool is disabled and
            // slid out to the right. The decoration UI opens from the slide's completion callback.
            Common.PlaySoundEffect("P008:018");
            _drawTexture.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("UI/P008/cream");
            WelneVan.Interaction.Hide("cake");
            _creamTool.SetEnable(false);
            _creamTool.MoveOut(Direction.Right, MoveInUiDecorate, 0.5f);
            WelneVan.Interaction.PlayParticle("star");
        }
    }

    bool IsDrawComplete() {
        return _canvas.IsFinishDraw(FillPercent);
    }
    /// <summary>
    /// Creates the scroll panel on first use and shows the pet tip if any of the three categories
    /// still needs it. It then opens the panel and points a finger at the cake.
    /// </summary>
    void MoveInUiDecorate() {
        CreatDecoreateUi();
        bool s1 = m_Pettips.isNeedShowPettips("p008_modal");
        bool s2 = m_Pettips.isNeedShowPettips("p008_cream");
        bool s3 = m_Pettips.isNeedShowPettips("p008_deco");
        if (s1 || s2 || s3) {
            m_Pettips.show(SKE_DIR._SKE_DIR_up);
        }
        _scrollDoubleLayer.show(true, 1f);
        PlayCakeDecoMoveTip();
    }
    void PlayCakeDecoMoveTip() {
        // Passing the scene name as key makes TipUtil play this hint only while no true flag is
        // stored under that key.
        TipUtil.PlayUiFingerMoveTip(_cake.transform.position,"P008Scene04", 3f);
    }
    void CreatDecoreateUi() {
        // The null check keeps a single panel and a single set of handlers if this runs again.
        if (_scrollDoubleLayer == null) {
            _scrollDoubleLayer = ScrollDoubleLayer.create(eDirection.eDirectionRight, GameObject.Find("UI Root/Screen_Right/UI_Panel").transform);

            _scrollDoubleLayer.initCategoryIcons(3, 20, 0, new string[] { "p008_modal", "p008_cream", "p008_deco"});
            _scrollDoubleLayer.updataCloseBtn();
            _scrollDoubleLayer.OnClick += OnDecorateClick;
            _scrollDoubleLayer.OnTouchEnd += OnDecorateDragEnd;
            // Dragging an item out first deselects its whole group with -1, then selects only the
            // dragged item, so each group shows one choice.
            _scrollDoubleLayer.OnDragOut += (item, sender) => {
                string group = item.getUserString();
                int tag = item.getUserTag();
                _scrollDoubleLayer.setItemIsSelected(group, -1);
                _scrollDoubleLayer.setItemIsSelected(group, tag, true);
                return true;
            };
            // Opening any category stops the finger hint that points at the cake.
            _scrollDoubleLayer.setClickCategoryCallback(() => { 
                TipUtil.StopUiFingerMoveTip();
            });
        }
    }
    /// <summary>
    /// Handles a drop from the scroll panel. The group string and tag are joined into the key, e.g.
    /// group p008_cream and tag 3 give p008_cream_3, which is used both for the config lookup and
    /// for the pet tip check. Doll drops apply on the cake or doll_box, cream drops only on the
    /// cake, and deco drops at the touch point. Every path returns true.
    /// </summary>
    bool OnDecorateDragEnd(ZJScrollItem item, DragObject sender) {
        string group = item.getUserString();
        bool bSelect = item.isSelected();
        int tag = item.getUserTag();
        ScrollItemsConfig config = ScrollItemsConfig.Tem(group + "_" + tag);
        string decoKey = group + "_" + tag;
        bool isTouchCake = Utility.CheckTouchPointCanDeco(_cake);
        switch (group) {
            case "p008_modal":
                if (isTouchCake || DollBoxContains(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos))) {
                    GameObject doll = ShowRightDoll(tag);
                    PlayDecoAnim(doll, decoKey); 
                    _doll = doll;
                }
                // Whatever object the item carries as user data is destroyed after the drop,
                // whether or not the doll was applied.
                GameObject oldUsage1 = item.getUserData() as GameObject;
                if(oldUsage1 != null) {
                    Destroy(oldUsage1);
                }
                return true;
            case "p008_cream":
                if (isTouchCake) {
                    _cream = ShowRightCream(tag);
                    PlayDecoAnim(_cream, decoKey);
                }
                GameObject oldUsage2 = item.getUserData() as GameObject;
                if (oldUsage2 != null) {
                    Destroy(oldUsage2);
                }

                return true;
            case "p008_deco":
                UpdateDoolDecoLayerEnableDeco();
                // The decoration is placed at the world point under the finger; if addDecoration
                // returns nothing, no animation or pinch hint plays.
                var deco = _decorationLayerEx.addDecoration(config.iconPath, config.contentFile , UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), true, "p008_deco");
                if (deco) {
                    PlayDecoAnim(deco, decoKey);
                    _decorationLayerEx.playFingerPinchTip(GetPageNum(), deco.transform.position);
                }
                GameObject oldUsage3 = item.getUserData() as GameObject;
                if (oldUsage3 != null) {
                    Destroy(oldUsage3);
                }
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Lets the decoration layer use the doll as a target only while a doll is set and active in
    /// the hierarchy. It is called before every deco add, so it follows the current doll choice.
    /// </summary>
    void UpdateDoolDecoLayerEnableDeco() {

        bool haveAvalibeDoll = _doll && _doll.activeInHierarchy;
        _decorationLayerEx.updateCanUselayer(0, haveAvalibeDoll);
    }
    /// <summary>
    /// Looks doll_box up on every call; returns false when it is absent, otherwise tests the point
    /// against its BoxCollider.
    /// </summary>
    bool DollBoxContains(Vector3 screenToWorldPoint) {
        
        GameObject dollBox = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "doll_box");
        if(!dollBox) {
            return false;
        }
        var boxCollider = dollBox.GetComponent<BoxCollider>();
        if (boxCollider.ContainsPoint(screenToWorldPoint)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tapping applies a choice without a drop-target check. Doll and cream show at once, and a
    /// deco is added at Vector3.zero; deco tag 0 removes the newest decoration instead.
    /// </summary>
    bool OnDecorateClick(ZJScrollItem item, DragObject sender) {
        string group = item.getUserString();
        bool bSelect = item.isSelected();
        int tag = item.getUserTag();
        string decoKey = group + "_" + tag;
        ScrollItemsConfig config = ScrollItemsConfig.Tem(group + "_" + tag);
        switch (group) {
            case "p008_modal":
                GameObject doll = ShowRightDoll(tag);
                _doll = doll;
                PlayDecoAnim(doll, decoKey); 
                break;
            case "p008_cream":
                _cream = ShowRightCream(tag);
                PlayDecoAnim(_cream, decoKey); 
                break;
            case "p008_deco":
                //  取消 
                if (tag == 0) {
                    _decorationLayerEx.deleteLatestDecoration("p008_deco");
                    break;
                }
                UpdateDoolDecoLayerEnableDeco();
                var deco = _decorationLayerEx.addDecoration(config.iconPath, config.contentFile, Vector3.zero, true, "p008_deco");
                if (deco) {
                    _decorationLayerEx.playFingerPinchTip(GetPageNum(), deco.transform.position);
                    PlayDecoAnim(deco, decoKey); 
                }
                break;
            default:
                break;
        }

        return true;
    }
    /// <summary>
    /// Picks among the numbered cream objects through Utility.ChooseTheRightGameobject, with bounds
    /// 1 and 6 and the item tag as the choice; ShowRightDoll does the same with the doll prefix.
    /// </summary>
    GameObject ShowRightCream(int tag) {
        string prefixName = "cream00";
        return Utility.ChooseTheRightGameobject(prefixName, 1, 6, tag);
    }
    GameObject ShowRightDoll(int tag) {
        string prefixName = "doll00";
        return Utility.ChooseTheRightGameobject(prefixName, 1, 6, tag);
    }
    /// <summary>
    /// Shared feedback after any doll, cream or deco choice. A null object is ignored, so a failed
    /// lookup gives no effect and no next button.
    /// </summary>
    void PlayDecoAnim(GameObject go, string key = "") {
        if(go == null) {
            return;
        }
        decoCount++;
        if(decoCount % 5 == 0) {
            WelneVan.SoundUtil.PlayChooseDecoSound();
        }
        // The first item that m_Pettips accepts as right completes the pet tip and lights star 3;
        // later right items add nothing.
        bool isRight = m_Pettips.isRightItem(key);
        if (isRight && !_haveGainStart) {
            m_Pettips.complete();
            m_commonUI.lightToStar(3, true);
            _haveGainStart = true;
        }
        WelneVan.SoundUtil.SinglePlaySound("P008:019");
        // Integer Random.Range excludes the upper bound, so index is 1 to 6 and the particle name
        // is deco01 to deco06.
        int index = UnityEngine.Random.Range(1, 7);
        string name = "deco0" + index;

        WelneVan.Interaction.PlayParticle(name, go);
        showNextBtn();
    }

    void StopFingerMoveTip() {
		TipUtil.StopFingerMoveTip();
    }


    protected override void onClickNextButton() {
        base.onClickNextButton();
        _gameIsEnd = true;

        // Ending the decoration layer first stops further edits, so the photo shows the final
        // arrangement.
        if (_decorationLayerEx) {
            _decorationLayerEx.hideFinger();
            _decorationLayerEx.RemoveRotateScaleBox();
            _decorationLayerEx.decorationLayerDisable();
        }

        Utility.HideFingerScaleTip();
        DestroyImmediate(WelneVan.Interaction.GetOrCreateFingerTipPnl());
        m_Pettips.hide();
        // First press: plays the completion sound, removes the scroll panel, records the doll and
        // starts the end particle and photo sequence.
        if (!_isShowPicture) {
            SoundUtil.PlayBigStepComplete();

            _scrollDoubleLayer.Hide();
            Destroy(_scrollDoubleLayer);
            // The doll's number comes from its sprite name, giving a key such as p008_modal_3 that
            // is added to the recipe list.
            if (_doll && _doll.activeInHierarchy) {
                var num = Utility.GetNumberInName(_doll.GetComponent<UISprite>().spriteName, 1);
                string key = "p008_modal_" + num;
                GameManager.Instance.addKeyToRecipeList(key);
            }
            m_commonUI.m_camera.Hide();
            var particle = Interaction.PlaySceneEndParticle("StageHorn", 4, null, null);
            SoundUtil.PlaySceneEndStageHornSound();

            // After 2 s, the dish is hidden and the horn particle removed before captureFoodPic
            // runs; AfterTakePic brings the dish back.
            Interaction.DelayExec(2, () => {
                WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "dish").Hide();
                Interaction.HideParticle("StageHorn");
                captureFoodPic();
                StartCoroutine("AfterTakePic");
            });

            // Set right away rather than inside the delay, so a press during the 2 s wait already
            // takes the exit path.
            _isShowPicture = true;
        }
        else {
            // Later press: after 1.5 s, a page opened from a recipe shows the lit stars and then
            // returns to P000. Otherwise the star count goes to Commoneat and that scene loads.
            Interaction.DelayExec(1.5f, () => {

                if (isFromRecipe()) {
                    showStar(m_commonUI.getLightStarCnt(), () => {
                        gotoScene(PageNumber.P000);
                    });
                }
                else {
                    Commoneat.setStarCnt(m_commonUI.getLightStarCnt());
                    gotoScene(PageNumber.Commoneat);
                }
            });


        }
    }
    /// <summary>
    /// Waits for the end of the frame, so the dish reappears only after the frame in which the
    /// capture ran has rendered; the photo shows 0.25 s later.
    /// </summary>
    IEnumerator AfterTakePic() {
        yield return new WaitForEndOfFrame();
        var dish = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "dish");
        dish.Show();
        Interaction.DelayExec(0.25f, showGameFoodPhoto);
    }
}
