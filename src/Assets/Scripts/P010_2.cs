/*
 * Runs the second stage of level P010 as a chain of animated steps. The cup panel slides in, then
 * the pink and purple cups are dragged onto it and poured. A knife is dragged over the sauce
 * texture until enough of it is painted, and one of three suisui items is dragged onto the cup. A
 * scroll layer then offers mermaid, cream and sticker decorations, and the scene ends with a photo
 * and a scene change. Each step is started from the completion callback of the previous step's
 * tween or Spine animation, so the order lives in those callbacks rather than in a state field.
 * SuperAwake must finish first, because it finds every object by name and attaches the touch
 * handlers that drive the chain.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using DG.Tweening;
using UnityEngine;
using Extensions;
using Spine.Unity;

/// <summary>
/// Handlers here share state through fields: _currentStart counts lit stars, and the one-shot flags
/// keep each star or pettip from firing twice.
/// </summary>
public class P010Scene02 : PBase
{

    #region 2级制作，舀棒冰糖浆

    private GameObject _suisuiPanel;
    private GameObject _pinkPanel;
    private GameObject _pinkCup;
    private GameObject _knifePanel;
    private GameObject _cupPanel;
    private GameObject _purplePanel;
    private GameObject _purpleCup;
    private GameObject _pinkInCup;
    private GameObject _purpleInCup;
    private GameObject _knife;
    private GameObject _mixStep1;
    private GameObject _mixStep2;

    private Transform _cupRabbet;

    private UITexture _sauceTex;

    private GameObject _cream;

    private UISprite _mermaid;
    private GameObject _cup;

    /// <summary>
    /// Threshold handed to CandyCanvas3D.IsFinishDraw; the knife step ends once IsDrawComplete
    /// reports it reached. Being public, Unity can override the 0.8 default from the inspector.
    /// </summary>
    public float DrawPercent = 0.8f;
    private CandyCanvas3D _candyCanvas;
    private Transform _penPosGo;

    /// <summary>
    /// False until the first next-button click takes the photo; later clicks leave the scene
    /// instead of taking another picture.
    /// </summary>
    private bool _hasTakedPicture;
    /// <summary>
    /// Set by onClickNextButton so a closing snapshot does not bring the decoration finger hint
    /// back.
    /// </summary>
    private bool _gameIsEnd;
    private bool _isChoosedSuisui;

    private GameObject _creamMask;


    private ScrollDoubleLayer _scrollLayer;
    /// <summary>
    /// Duration of the last pour animation, set in PlayPourAnim and read by FillSprite to pace the
    /// fill; the suisui drop handler uses its own local of the same name.
    /// </summary>
    private float _animtionTime;

    /// <summary>
    /// Index of the most recently lit star. It starts at 1 because startGame lights star 1, and
    /// each award increments it before calling lightToStar.
    /// </summary>
    private int _currentStart = 1;
    /// <summary>
    /// Lets a correct suisui pick light a star only the first time.
    /// </summary>
    private bool _isFirstAddHeart = true;

    /// <summary>
    /// True when the suisui pettip was shown. ChooseSuisui then hides it, and MoveInDecoUI skips
    /// the decoration pettips.
    /// </summary>
    private bool _isNeedsuisui;
    private GameObject _shadowPanel;
    /// <summary>
    /// Spine animation of the cup currently pouring, chosen in PlayPourAnim and frozen when its
    /// pour finishes.
    /// </summary>
    private SkeletonAnimation _currentAnimation;

    /// <summary>
    /// Carries from touch begin to touch end whether the touch was handed to the store/video flow,
    /// so touch end skips the drop logic.
    /// </summary>
    private bool _needShowStoreOrVide;

    private ParticleSystem _knifeParticle;

    private DecorationLayerEx _decorationLayerEx;
    /// <summary>
    /// Set when an item is unlocked with UnlockType._Free; after a diverted touch it suppresses the
    /// replay of the suisui finger hint.
    /// </summary>
    private bool _isGetFree;
    /// <summary>
    /// Lets a correct decoration light at most one star, across both the tap and the drag paths.
    /// </summary>
    private bool _haveGainStar;
    /// <summary>
    /// Counts every decoration placed; on the 5th, 10th, 15th and so on, PlayDecoParticle adds the
    /// choose sound.
    /// </summary>
    private int decoCount;

    public P010Scene02()
    {

    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P010_2;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P010;
    }

    /// <summary>
    /// Order matters. FindGameObject fills the fields that RegisterEvent and InitDraw use (InitDraw
    /// reads _knife for the pen point). InitState runs after InitDraw because it clears the sauce
    /// texture that InitDraw found.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        FindGameObject();
        RegisterEvent();
        InitDraw();
        InitState();
    }

    /// <summary>
    /// Starts the chain with the cup panel and lights the first star, which is why _currentStart
    /// begins at 1.
    /// </summary>
    public override void startGame()
    {
        base.startGame();
        MoveInBlueCup();
        m_commonUI.showStar(true, 1, false);
        m_commonUI.lightToStar(1, false, true);

    }

    /// <summary>
    /// Hides the finger tips, the scroll layer and the decoration box/finger while a snapshot is
    /// taken; OnNotifySnapshotClose shows them again.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        WelneVan.Interaction.HideFingerTipPanel();
        _scrollLayer.HideGracefully();

        // The decoration layer exists only after CreateDecoUI has run in the decoration step, so
        // earlier snapshots skip this.
        if (this._decorationLayerEx)
        {
            this._decorationLayerEx.RemoveRotateScaleBox();
            this._decorationLayerEx.hideFinger();
        }
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        WelneVan.Interaction.ShowFingerTipPanel();
        _scrollLayer.ShowGracefully();

        // Once the next button has ended the game, the decoration finger stays hidden.
        if (this._decorationLayerEx && !this._gameIsEnd)
            this._decorationLayerEx.showFinger();
    }

    #endregion

    /// <summary>
    /// Built only when the decoration step begins (from MoveOutSuisui), so _scrollLayer and
    /// _decorationLayerEx are null before then. The cup sprite and the "creamMask" object, with
    /// their positions, are passed to the decoration layer; _cream is pointed at "creamMask" until
    /// a cream is chosen.
    /// </summary>
    private void CreateDecoUI()
    {
        var toppingImg = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "cup").GetComponent<UISprite>();
        this._cream = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "creamMask");

        var showObjList = new List<GameObject> { toppingImg.gameObject, this._cream };
        var showPosList = new List<Vector3> { toppingImg.transform.position, this._creamMask.transform.position };
        this._decorationLayerEx = DecorationLayerEx.create(GameObject.Find("UI Root/Screen_Center").transform, showObjList, showPosList, false, false);
        // Caps stickers under the "p010_deco" key at 100.
        this._decorationLayerEx.setMaxDecorations(100, "p010_deco");
        this._decorationLayerEx.gameObject.GetComponent<UIPanel>().useSortingOrder = true;
        this._decorationLayerEx.gameObject.GetComponent<UIPanel>().sortingOrder = 2;
        // When every sticker is deleted, tag -1 clears the selection marks of the whole deco
        // category.
        this._decorationLayerEx.setDeleteAllDecoCallBack(() => { this._scrollLayer.setItemIsSelected("p010_deco", -1, false); });

        this._scrollLayer = ScrollDoubleLayer.create(eDirection.eDirectionRight, WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "UI_Panel").transform);
        // The three category keys are the same strings switched on in OnScrollClick and
        // OnScrollTouchEnd, and they prefix the config keys.
        this._scrollLayer.initCategoryIcons(3, 0, 30, "p010_mermaid", "p010_cream", "p010_deco");
        this._scrollLayer.updataCloseBtn();
        this._scrollLayer.OnClick += this.OnScrollClick;
        this._scrollLayer.OnTouchEnd += this.OnScrollTouchEnd;
        this._scrollLayer.setClickCategoryCallback(() => { WelneVan.TipUtil.StopUiFingerMoveTip(); });
        // On drag out, the category's marks are cleared with tag -1 and then only the dragged item
        // is marked, so at most one item per category shows as selected.
        this._scrollLayer.OnDragOut += delegate (ZJScrollItem item, DragObject sender)
        {
            var _key = item.getUserString();
            var _tag = item.getUserTag();

            this._scrollLayer.setItemIsSelected(_key, -1, false);
            this._scrollLayer.setItemIsSelected(_key, _tag, true);
            return true;
        };
    }

    /// <summary>
    /// Handles a dragged item being released. The config key and the pettip key are both
    /// "&lt;category&gt;_&lt;tag&gt;", e.g. "p010_cream_3". Mermaid and cream apply only when the
    /// finger is over the cream mask or the cup; stickers go wherever the finger is. The next
    /// button appears only when something was placed.
    /// </summary>
    private bool OnScrollTouchEnd(ZJScrollItem item, DragObject sender)
    {
        string _itemName = item.getUserString();
        int _tag = item.getUserTag();
        ScrollItemsConfig _config = ScrollItemsConfig.Tem(_itemName + "_" + _tag);

        string _pettipKey = _itemName + "_" + _tag;

        bool _hasPutItem = false;
        switch (_itemName)
        {
            case "p010_mermaid":
                bool _isCreamMask = WelneVan.Utility.CheckTouchPointInBound(this._creamMask);
                bool _isCup = WelneVan.Utility.CheckTouchPointInBound(this._cup);

                if (_isCreamMask || _isCup)
                {
                    this._mermaid.gameObject.SetActive(true);
                    this._mermaid.spriteName = _config.contentFile;

                    PlayDecoParticle(this._mermaid.gameObject, _pettipKey);

                    _hasPutItem = true;
                }
                break;

            case "p010_cream":
                bool _isCreamMaskKey = WelneVan.Utility.CheckTouchPointInBound(this._creamMask);
                bool _isCupKey = WelneVan.Utility.CheckTouchPointInBound(this._cup);
                if (_isCreamMaskKey || _isCupKey)
                {
                    this._cream = ShowRightCream(_tag);
                    PlayDecoParticle(this._cream.gameObject, _pettipKey);

                    _hasPutItem = true;
                }
                break;

            case "p010_deco":
                GameObject _deco = null;
                // Refreshes whether decoration layer 1 may be used, based on whether any cream is
                // showing, before the sticker is added; the returned flag is not needed here.
                this.UpdateCreamDecoCanEnable();
                // Converts the screen touch position through the UI camera so the sticker lands
                // under the finger; addDecoration can return null, in which case nothing counts as
                // placed.
                _deco = this._decorationLayerEx.addDecoration(_config.iconPath, _config.contentFile, UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), true, "p010_deco", false);
                if (_deco)
                {
                    this._decorationLayerEx.playFingerPinchTip(GetPageNum(), _deco.transform.position);

                    PlayDecoParticle(_deco, _pettipKey);

                    _hasPutItem = true;
                }
                break;

            default:
                break;
        }

        if (_hasPutItem)
        {
            showNextBtn();
        }

        // The object stored as the item's user data is destroyed whether or not anything was
        // placed.
        var _data = item.getUserData();
        if (_data != null)
        {
            Destroy(_data);
        }

        return true;
    }

    /// <summary>
    /// Passes prefix "cream00", range 1 to 7 and the item tag to ChooseTheRightGameobject; these
    /// are the same cream001 to cream007 names that UpdateCreamDecoCanEnable scans. Callers store
    /// the result in _cream.
    /// </summary>
    private GameObject ShowRightCream(int tag)
    {
        return WelneVan.Utility.ChooseTheRightGameobject("cream00", 1, 7, tag, true);
    }

    /// <summary>
    /// Scans cream001 to cream007 under "UI Root". If any is active in the hierarchy, layer 1 of
    /// the decoration layer is enabled. Example: only cream003 active gives true; none found or
    /// none active gives false and disables the layer.
    /// </summary>
    private bool UpdateCreamDecoCanEnable()
    {
        string creamName = "cream00";
        bool anyShow = false;
        for (int tag = 1; tag <= 7; tag++)
        {
            var obj = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), creamName + tag);
            if (obj && obj.activeInHierarchy)
            {
                anyShow = true;
            }
        }

        this._decorationLayerEx.updateCanUselayer(1, anyShow);
        return anyShow;
    }

    /// <summary>
    /// Shared by every placement path. A star is awarded only when the key matches the pettip's
    /// right item and no decoration star was given yet. After that come the counter, the sounds and
    /// one random particle from the six deco names.
    /// </summary>
    private void PlayDecoParticle(GameObject deco, string key)
    {
        if (!string.IsNullOrEmpty(key))
        {
            bool _isRightItem = m_Pettips.isRightItem(key);
            if (_isRightItem && !_haveGainStar)
            {
                m_Pettips.complete();

                _currentStart++;
                m_commonUI.lightToStar(_currentStart, true);
                _haveGainStar = true;
            }
        }


        decoCount++;
        if (decoCount % 5 == 0)
        {
            WelneVan.SoundUtil.PlayChooseDecoSound();
        }
        // This sound plays on every placement; on multiples of five the choose sound plays as
        // well.
        WelneVan.SoundUtil.SinglePlaySound("P010:014");

        WelneVan.Interaction.PlayRandomParticle(deco, null, new string[] { "deco01", "deco02", "deco03", "deco04", "deco05", "deco06" });
    }

    /// <summary>
    /// Handles a tap on a scroll item. Unlike the drag path, it applies mermaid and cream without
    /// any hit test. In the deco category, tag 0 acts as a delete-latest button; any other tag adds
    /// the sticker at new Vector3(), the world origin, and shows the next button only if the add
    /// returned an object.
    /// </summary>
    private bool OnScrollClick(ZJScrollItem item, DragObject sender)
    {
        string itemName = item.getUserString();
        int tag = item.getUserTag();
        ScrollItemsConfig config = ScrollItemsConfig.Tem(itemName + "_" + tag);

        string _pettipKey = itemName + "_" + tag;
        switch (itemName)
        {

            case "p010_mermaid":
                this._mermaid.gameObject.SetActive(true);
                this._mermaid.spriteName = config.contentFile;

                PlayDecoParticle(this._mermaid.gameObject, _pettipKey);

                showNextBtn();
                break;

            case "p010_cream":
                _cream = ShowRightCream(tag);
                PlayDecoParticle(_cream, _pettipKey);

                showNextBtn();
                break;

            case "p010_deco":
                if (tag == 0)
                {
                    this._decorationLayerEx.deleteLatestDecoration("p010_deco");
                }
                else
                {
                    UpdateCreamDecoCanEnable();
                    GameObject go = this._decorationLayerEx.addDecoration(
                        config.iconPath, config.contentFile, new Vector3(), true, "p010_deco", false);
                    if (go)
                    {
                        PlayDecoParticle(go, _pettipKey);

                        this._decorationLayerEx.playFingerPinchTip(GetPageNum(), go.transform.position);
                        showNextBtn();
                    }
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Pink and purple cups share the same three handlers; PlayPourAnim tells them apart by object
    /// name. The knife collider stays off until MoveInToolKnife turns it on.
    /// </summary>
    private void RegisterEvent()
    {

        ColliderEventTrigger _cupTriggerPink = _pinkCup.AddComponent<ColliderEventTrigger>();
        _cupTriggerPink.triggerName = "cup";
        NGUIEventDelegate _cupDelegatePink = _pinkCup.AddComponent<NGUIEventDelegate>();
        _cupDelegatePink.OnTouchBegin += OnPinkCupTouchBegin;
        _cupDelegatePink.OnMoving += OnPinkCupTouchMove;
        _cupDelegatePink.OnTouchEnd += OnPinkCupTouchEnd;

        ColliderEventTrigger _cupTriggerPurple = _purpleCup.AddComponent<ColliderEventTrigger>();
        _cupTriggerPurple.triggerName = "cup";
        NGUIEventDelegate _cupDelegatePurple = _purpleCup.AddComponent<NGUIEventDelegate>();
        _cupDelegatePurple.OnTouchBegin += OnPinkCupTouchBegin;
        _cupDelegatePurple.OnMoving += OnPinkCupTouchMove;
        _cupDelegatePurple.OnTouchEnd += OnPinkCupTouchEnd;

        _knife.ActiveBoxCollider(false);
        var _knifeDelegate = _knife.AddComponent<NGUIEventDelegate>();
        _knifeDelegate.OnTouchBegin += this.OnKnifeTouchBegin;
        _knifeDelegate.OnMoving += OnKnifeTouchMove;
        _knifeDelegate.OnTouchEnd += OnKnifeTouchEnd;

        // Sets up suisui01 to suisui03. Each gets item key "p010_sui_" plus its index, is added to
        // m_scrollItemList, and receives its own touch handlers.
        for (int i = 1; i <= 3; i++)
        {
            string _suiName = "suisui0" + i;
            GameObject _suiGo = WJUtils.FindGameObjectByNameInAllChildren(this._suisuiPanel, _suiName);
            DataManagerShortcuts.SaveUserData(_suiGo, PBase.ITEM_KEY, "p010_sui_" + i);
            m_scrollItemList.Add(_suiGo);

            ColliderEventTrigger _suiTrigger = _suiGo.AddComponent<ColliderEventTrigger>();
            _suiTrigger.triggerName = "cup";
            NGUIEventDelegate _suiDelegate = _suiGo.AddComponent<NGUIEventDelegate>();
            _suiDelegate.OnTouchBegin += delegate (NGUIEventDelegate sender)
            {
                Debug.Log("p010 OnTouchBegin");
                WelneVan.TipUtil.StopFingerMoveTip();

                _needShowStoreOrVide = false;
                // A true result means the store/video flow took over; the touch is ended at once
                // and the flag tells OnTouchEnd to skip the drop logic.
                var _hide = showStoreOrVideo(sender.gameObject);
                if (_hide)
                {
                    _needShowStoreOrVide = true;
                    WelneVan.Interaction.EndThisTouch();
                    return;
                }

                // The item must leave the suisui panel before ChooseSuisui, because that panel is
                // destroyed after it slides out and would take the dragged item with it.
                sender.gameObject.Parent(WelneVan.Interaction.GetOrCreateObjectDragPnl());
                WelneVan.SoundUtil.PlayFingerAttatch();


                DealShadow(sender.gameObject, false);
                WelneVan.Interaction.CommonTouchBegin(sender);
                sender.gameObject.ActiveBoxCollider(false);

                // Disabling every suisui collider and then calling ChooseSuisui means only one
                // suisui can ever be picked.
                if (this._suisuiPanel)
                {
                    foreach (Transform sui in this._suisuiPanel.transform)
                    {
                        sui.gameObject.ActiveBoxCollider(false);
                    }

                    ChooseSuisui(sender.gameObject);
                }

                // The last character of the name gives the index, e.g. "suisui02" gives "2" and
                // the pettip key "p010_sui_2".
                int _strLength = sender.gameObject.name.Length;
                string _subStr = sender.gameObject.name.Substring(_strLength - 1, 1);

                var _isRightItem = m_Pettips.isRightItem("p010_sui_" + _subStr);
                if (_isRightItem)
                {
                    m_Pettips.complete();

                    if (_isFirstAddHeart)
                    {
                        _currentStart++;
                        m_commonUI.lightToStar(_currentStart, true);
                        _isFirstAddHeart = false;
                    }
                }
            };
            _suiDelegate.OnMoving += delegate (NGUIEventDelegate sender)
            {
                WelneVan.Interaction.CommonTouchMove(sender);
            };
            _suiDelegate.OnTouchEnd += delegate (NGUIEventDelegate sender)
            {
                Debug.Log("p010 OnTouchEnd");

                // A diverted touch ends here. The finger hint is replayed unless the item was just
                // obtained for free.
                if (_needShowStoreOrVide)
                {
                    if (!_isGetFree)
                    {
                        PlaySuisuiFingerTip();
                    }
                    return;
                }

                bool _isCup = WelneVan.Utility.CheckTouchPointInBound(this._cup);

                if (_isCup)
                {
                    // A drop inside the cup bounds moves the item to "suisui_move_pos", with the
                    // time taken from GetTimeToOnePos, before its Spine "animation" plays once.
                    Vector3 _movePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "suisui_move_pos").transform.position;

                    sender.gameObject.transform.DOMove(_movePos, WelneVan.Interaction.GetTimeToOnePos(sender.gameObject, _movePos, 1.0f), false).OnComplete(delegate ()
                    {
                        SkeletonAnimation _anim = sender.gameObject.GetComponent<SkeletonAnimation>();
                        Spine.TrackEntry _track = _anim.Play("animation", false);
                        WelneVan.Interaction.DelayExec(0.4f, () =>
                        {
                            Common.PlaySoundEffect("P010:013");
                        });
                        float _animtionTime = _track.animation.duration;
                        // Substring(3) maps "suisui01" to "sui01", one of the cup-panel children
                        // that InitState hid; it fades in over the animation's duration, starting
                        // after 10% of it.
                        GameObject go = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), sender.gameObject.name.Substring(3));
                        WelneVan.Interaction.FadeIn(go, _animtionTime, _animtionTime * 0.1f);
                        go.SetActive(true);
                        sender.gameObject.ActiveBoxCollider(false);
                        // When "animation" completes: finish particle, the next star, a -30 degree
                        // tilt over 0.3 s, and then MoveOutSuisui, which leads into decorating.
                        _anim.state.Complete += delegate (Spine.TrackEntry entry)
                        {
                            if (entry.animation.name == "animation")
                            {
                                WelneVan.Interaction.PlayParticle("finish04", go);
                                WelneVan.SoundUtil.PlaySmallStepComplete();

                                sender.gameObject.ActiveBoxCollider(false);

                                _currentStart++;
                                m_commonUI.lightToStar(_currentStart, true);
                                sender.gameObject.transform.DOLocalRotate(new Vector3(0, 0, -30), 0.3f).OnComplete(delegate ()
                                {
                                    this.MoveOutSuisui(sender.gameObject);
                                });
                            }
                        };
                    });
                }
                else
                {
                    // A drop anywhere else sends the item back, then restores its shadow and
                    // collider and points the hint at the cup rabbet.
                    WelneVan.Interaction.CommonTouchEndMoveBack(sender, () =>
                    {
                        DealShadow(sender.gameObject, true);
                        sender.gameObject.ActiveBoxCollider(true);
                        this.ShowFingerMoveTip(sender.gameObject, this._cupRabbet.gameObject);
                    });
                }
            };
        }

        checkVideoIsReady();
    }

    /// <summary>
    /// Toggles every child of _shadowPanel whose name contains the item's name and ends in "_s",
    /// e.g. "suisui02_s" for "suisui02". ChooseSuisui is what moves such shadows into _shadowPanel.
    /// </summary>
    private void DealShadow(GameObject go, bool b)
    {
        foreach (Transform sha in this._shadowPanel.transform)
        {
            if (sha.name.Contains(go.name) && sha.name.EndsWith("_s"))
            {
                sha.gameObject.SetActive(b);
            }
        }
    }

    /// <summary>
    /// After an unlock, _storeclose returns with nothing changed; any other type treats the item as
    /// chosen, and _Free also sets _isGetFree. The item goes to the drag panel, the suisui panel is
    /// cleared, and a hint runs from the item to the cup rabbet.
    /// </summary>
    public override void clickItemCallback(UnlockType _unlocktype, GameObject item)
    {
        base.clickItemCallback(_unlocktype, item);
        Debug.Log("p010 clickItemCallback  UnlockType :" + _unlocktype.ToString());

        if (_unlocktype == UnlockType._storeclose)
        {
            return;
        }

        if (_unlocktype == UnlockType._Free)
        {
            _isGetFree = true;
        }

        this._isChoosedSuisui = true;



        item.Parent(WelneVan.Interaction.GetOrCreateObjectDragPnl());
        // Lets NGUI widgets under the item re-resolve their panel after the reparent.
        NGUITools.MarkParentAsChanged(item);
        WelneVan.TipUtil.StopFingerMoveTip();
        ChooseSuisui(item);

        DealShadow(item, true);
        ShowFingerMoveTip(item, this._cupRabbet.gameObject);
    }

    /// <summary>
    /// Slides the used suisui off to the right, then moves the cup panel to world x = 0 over 0.3 s.
    /// Only after that does it build the decoration UI; CreateDecoUI must precede MoveInDecoUI,
    /// which uses _scrollLayer.
    /// </summary>
    private void MoveOutSuisui(GameObject go)
    {
        WelneVan.Interaction.MoveOut(go, WelneVan.Direction.Right, () =>
         {
             _cupPanel.transform.DOMoveX(0, 0.3f, false).OnComplete(() =>
             {
                 CreateDecoUI();
                 MoveInDecoUI();
             });
         }, 1.0f, true, true, false);
    }

    /// <summary>
    /// The decoration pettips are offered only when the suisui pettip was not shown in this run.
    /// </summary>
    private void MoveInDecoUI()
    {
        this._scrollLayer.show();
        WelneVan.TipUtil.PlayUiFingerMoveTip(this._cup.transform.position, "P010Scene02_2", 3);

        if (!this._isNeedsuisui)
        {
            var _needShowMust = m_Pettips.isNeedShowPettips("p010_mermaid");
            var _needShowKey = m_Pettips.isNeedShowPettips("p010_cream");
            var _needShowSui = m_Pettips.isNeedShowPettips("p010_deco");
            if (_needShowMust || _needShowKey || _needShowSui)
                m_Pettips.show();
        }
    }

    /// <summary>
    /// Stops the looping hint sound and the floating animation started by MoveInToolKnife, starts
    /// the cream particle, and begins painting at the "knife_draw_pos" child rather than at the
    /// touch point.
    /// </summary>
    private void OnKnifeTouchBegin(NGUIEventDelegate sender)
    {
        WelneVan.SoundUtil.StopRepeatPlay("P010:002");
        WelneVan.AnimationHelper.StopSuspenAnim();
        WelneVan.Interaction.CommonTouchBegin(sender);
        sender.gameObject.ActiveBoxCollider(false);

        PlayCreamKnifeParticle();

        WelneVan.TipUtil.StopFingerMoveTip();
        WelneVan.SoundUtil.PlayFingerAttatch();
        this._candyCanvas.BeginDraw(this._penPosGo.position, Color.red, Vector3.one);


    }

    private void PlayCreamKnifeParticle()
    {
        _knifeParticle.Play();
    }

    /// <summary>
    /// Each move paints at the pen point. Once IsDrawComplete holds, ProcessTouch(false, true)
    /// forces a release so OnKnifeTouchEnd runs without the player lifting the finger.
    /// </summary>
    private void OnKnifeTouchMove(NGUIEventDelegate sender)
    {
        WelneVan.Interaction.CommonTouchMove(sender);

        this._candyCanvas.DrawPoint(this._penPosGo.position, Color.red, Vector3.one);
        if (this.IsDrawComplete() && UICamera.current)
        {
            UICamera.current.ProcessTouch(false, true);
        }
        // Plays the scrape sound only while the pen point is inside the sauce collider.
        if (this._sauceTex.GetComponent<BoxCollider>().ContainsPoint(this._penPosGo.transform.position))
        {
            WelneVan.SoundUtil.SinglePlaySound("P010:012");
        }
    }

    /// <summary>
    /// Painting always stops on release. If the threshold is met, the finished sauce texture is
    /// swapped in and the knife leaves; otherwise the knife returns and its hint sound, float
    /// animation, collider and finger tip are restored for another try.
    /// </summary>
    private void OnKnifeTouchEnd(NGUIEventDelegate sender)
    {
        this._candyCanvas.EndDraw();
        StopCreamKnifeParticle();

        if (this.IsDrawComplete())
        {
            this._sauceTex.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UI/P010/sauce");

            WelneVan.Interaction.PlayParticle("click003", this._sauceTex.gameObject);

            _knife.ActiveBoxCollider(false);
            MoveOutKnife();
            WelneVan.SoundUtil.PlaySmallStepComplete();
        }
        else
        {
            WelneVan.Interaction.CommonTouchEndMoveBack(sender, () =>
            {
                WelneVan.SoundUtil.RepeatPlaySound("P010:002", 13.5f, 10f);
                WelneVan.AnimationHelper.PlaySuspenAnim(_knife);
                sender.gameObject.ActiveBoxCollider(true);
                ShowFingerMoveTip(sender.gameObject, this._cupRabbet.gameObject);
            });
        }
    }

    private void StopCreamKnifeParticle()
    {
        _knifeParticle.Stop();
    }

    /// <summary>
    /// Destroys the knife and its panel only after the knife has slid out, and then starts the
    /// suisui step.
    /// </summary>
    private void MoveOutKnife()
    {
        WelneVan.SoundUtil.StopRepeatPlay("P010:002", true, true);
        WelneVan.Interaction.MoveOut(_knife, WelneVan.Direction.Right, () =>
         {
             Destroy(this._knife);
             Destroy(this._knifePanel);

             MoveInDecoSuisui();

         }, 1.0f, true, true, false);
    }

    /// <summary>
    /// Colliders and "_s" shadows stay off while the panel slides in and come back in the
    /// completion callback, so nothing can be dragged mid-tween. When the suisui pettip is needed,
    /// _isNeedsuisui records it for ChooseSuisui and MoveInDecoUI.
    /// </summary>
    private void MoveInDecoSuisui()
    {
        var _needShowMust = m_Pettips.isNeedShowPettips("p010_sui");
        if (_needShowMust)
        {
            m_Pettips.show();
            _isNeedsuisui = true;
        }

        // The position is saved before the panel is pushed off screen; every panel in this scene
        // follows this same save, push, MoveIn order.
        DataManagerShortcuts.SaveCurrentPosition(_suisuiPanel);
        WelneVan.Interaction.SetPnlOutScreen(_suisuiPanel, WelneVan.Direction.Right);

        foreach (Transform sha in this._suisuiPanel.transform)
        {
            if (sha.name.Contains("_s"))
            {
                sha.gameObject.SetActive(false);
            }
        }

        foreach (Transform sui in this._suisuiPanel.transform)
        {
            sui.gameObject.ActiveBoxCollider(false);
        }

        WelneVan.Interaction.MoveIn(_suisuiPanel, () =>
        {
            foreach (Transform sui in this._suisuiPanel.transform)
            {
                sui.gameObject.ActiveBoxCollider(true);
            }

            WelneVan.SoundUtil.PlayChooseStyleSound();

            PlaySuisuiFingerTip();

            foreach (Transform sha in this._suisuiPanel.transform)
            {
                if (sha.name.Contains("_s"))
                {
                    sha.gameObject.SetActive(true);
                }
            }
        }, 1, Ease.OutBack, true, true);
    }

    /// <summary>
    /// The hint always starts from suisui01 and points at the cup panel, whichever item the player
    /// touched.
    /// </summary>
    private void PlaySuisuiFingerTip()
    {
        GameObject _suiGo = WJUtils.FindGameObjectByNameInAllChildren(_suisuiPanel, "suisui01");
        WelneVan.TipUtil.PlayFingerMoveTip(_suiGo, _cupPanel, 1.5f, 2.0f, 6.0f);
    }

    /// <summary>
    /// Hides every "_s" shadow still in the suisui panel. The chosen item's shadow is moved to
    /// _shadowPanel so it survives the panel's destruction and DealShadow can still find it. The
    /// panel then slides out and is destroyed, and the suisui pettip is hidden if it was shown.
    /// </summary>
    private void ChooseSuisui(GameObject go)
    {
        foreach (Transform sui in this._suisuiPanel.transform)
        {
            if (sui.name.EndsWith("_s"))
            {
                sui.gameObject.SetActive(false);
                if (sui.name.Contains(go.name))
                {
                    sui.parent = this._shadowPanel.transform;
                }
            }
            sui.gameObject.ActiveBoxCollider(false);
        }

        WelneVan.Interaction.MovePanelOut(this._suisuiPanel, WelneVan.Direction.Right, () =>
        {
            Destroy(this._suisuiPanel);
        }, 1.0f, true);

        if (this._isNeedsuisui)
        {
            m_Pettips.hide();
        }
    }

    /// <summary>
    /// Loads "sauce_none" as _MainTex and "sauce" as _TargetTex on the sauce material and clears
    /// earlier strokes. Needs _knife from FindGameObject for the pen point.
    /// </summary>
    private void InitDraw()
    {
        this._sauceTex = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "sauce").GetComponent<UITexture>();
        this._sauceTex.gameObject.Show();
        this._candyCanvas = this._sauceTex.GetComponent<CandyCanvas3D>();
        this._penPosGo = WJUtils.FindGameObjectByNameInAllChildren(_knife, "knife_draw_pos").transform;
        this._sauceTex.material.SetTexture("_MainTex", Resources.Load<Texture>("UI/P010/sauce_none"));
        this._sauceTex.material.SetTexture("_TargetTex", Resources.Load<Texture>("UI/P010/sauce"));
        this._candyCanvas.SetDefaultCanvasMaterial();
        this._candyCanvas.ClearDrawRender();
    }

    /// <summary>
    /// While a cup is dragged, its shadow and collider are off and it is raised to order 900 on the
    /// "default" layer; a successful drop restores the saved layer and order before pouring.
    /// </summary>
    private void OnPinkCupTouchBegin(NGUIEventDelegate sender)
    {
        DealShadowInChild(sender.gameObject, false);
        WelneVan.Interaction.CommonTouchBegin(sender);
        sender.gameObject.ActiveBoxCollider(false);
        WelneVan.TipUtil.StopFingerMoveTip();
        WelneVan.SoundUtil.PlayFingerAttatch();

        WelneVan.Utility.ChangeLayerAndOrder(sender.gameObject, "default", 900, true);
    }

    private void OnPinkCupTouchMove(NGUIEventDelegate sender)
    {
        WelneVan.Interaction.CommonTouchMove(sender);
    }

    /// <summary>
    /// A drop inside the blue cup's bounds moves the cup to "cupmove_pos" and pours; otherwise it
    /// returns, with shadow, collider and hint restored.
    /// </summary>
    private void OnPinkCupTouchEnd(NGUIEventDelegate sender)
    {
        bool _isCup = WelneVan.Utility.CheckTouchPointInBound(_cup);

        if (_isCup)
        {
            Vector3 _movePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cupmove_pos").transform.position;

            sender.gameObject.transform.DOMove(_movePos, WelneVan.Interaction.GetTimeToOnePos(sender.gameObject, _movePos, 1.0f), false).OnComplete(delegate ()
            {
                sender.gameObject.RestoreSavedLayerAndOrder();

                PlayPourAnim(sender.gameObject);
            });
        }
        else
        {
            WelneVan.Interaction.CommonTouchEndMoveBack(sender, () =>
            {
                DealShadowInChild(sender.gameObject, true);
                sender.gameObject.ActiveBoxCollider(true);

                this.ShowFingerMoveTip(sender.gameObject, this._cupPanel);
            });
        }
    }

    /// <summary>
    /// True once CandyCanvas3D reports the drawing reached DrawPercent (0.8 unless changed in the
    /// inspector).
    /// </summary>
    private bool IsDrawComplete()
    {
        return this._candyCanvas.IsFinishDraw(this.DrawPercent);
    }

    /// <summary>
    /// Every reference is found by name. Parents come before children: pink, purple and knife
    /// objects are searched inside their panels, and the cup contents inside _cupPanel.
    /// </summary>
    private void FindGameObject()
    {
        this._suisuiPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "suisui_panel");
        this._pinkPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "pink_panel");
        this._pinkCup = WJUtils.FindGameObjectByNameInAllChildren(this._pinkPanel, "pink_cup");
        this._knifePanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "knife_panel");
        this._cupPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cup_panel");
        this._purplePanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "purple_panel");
        this._pinkInCup = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "pink02");
        this._purpleCup = WJUtils.FindGameObjectByNameInAllChildren(this._purplePanel, "purple_cup");
        this._purpleInCup = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "purple02");
        this._cup = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "cup");
        this._knife = WJUtils.FindGameObjectByNameInAllChildren(this._knifePanel, "knife");
        this._cupRabbet = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "cup_rabbet").transform;
        this._mixStep1 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "mix01");
        this._mixStep2 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "mix02");
        this._mermaid = WJUtils.FindGameObjectByNameInAllChildren(this._cupPanel, "mermaid").GetComponent<UISprite>();
        this._creamMask = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "creamMask");
        this._shadowPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "shadow_panel");
        _knifeParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "knifeCream02").GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Hides the cup-panel children that appear later (poured fills, mixes, sui items, cream,
    /// sprinkle, mermaid) and every step panel until its turn, stops the knife particle and empties
    /// the sauce texture.
    /// </summary>
    private void InitState()
    {
        string[] itemNames = itemNames = new string[] {
            "pink02",
            "purple02",
            "mix01",
            "mix02",
            "sui01",
            "sui02",
            "sui03",
            "cream001",
            "sprinkle",
            "mermaid"
        };

        foreach (string nameInAllChilden in itemNames)
            WelneVan.Interaction.Hide(nameInAllChilden, _cupPanel);

        this._suisuiPanel.Hide();
        this._pinkPanel.Hide();
        this._knifePanel.Hide();
        this._cupPanel.Hide();
        this._purplePanel.Hide();

        _knifeParticle.Stop();

        this._sauceTex.mainTexture = null;
        WelneVan.Utility.AdjustCaptureCamera("CaptureMask");
    }

    /// <summary>
    /// First step: the cup panel slides in from the left over 1.5 s with the cup's shadow off, and
    /// the pink cup follows in the completion callback.
    /// </summary>
    private void MoveInBlueCup()
    {
        DealShadowInChild(this._cup, false);
        DataManagerShortcuts.SaveCurrentPosition(_cupPanel);
        WelneVan.Interaction.SetPnlOutScreen(_cupPanel, WelneVan.Direction.Left);
        WelneVan.Interaction.MoveIn(_cupPanel, () =>
        {
            DealShadowInChild(this._cup, true);
            MoveInPinkCup();
        }, 1.5f, Ease.OutBack, true, true);
    }

    /// <summary>
    /// The pink cup's collider stays off until its panel finishes sliding in, then the hint runs
    /// from "MilkShakeTipPos" to the cup panel.
    /// </summary>
    private void MoveInPinkCup()
    {
        DealShadowInChild(this._pinkCup, false);
        DataManagerShortcuts.SaveCurrentPosition(_pinkPanel);
        this._pinkCup.ActiveBoxCollider(false);

        WelneVan.Interaction.SetPnlOutScreen(_pinkPanel, WelneVan.Direction.Right);
        WelneVan.Interaction.MoveIn(_pinkPanel, () =>
        {
            DealShadowInChild(this._pinkCup, true);
            this._pinkCup.ActiveBoxCollider(true);
            ShowFingerMoveTip(WelneVan.Utility.WJFind("MilkShakeTipPos"), this._cupPanel);
        }, 1, Ease.OutBack, true, true);
    }

    /// <summary>
    /// Same pattern as the pink cup; called by MoveOutCup after the pink cup and its panel are
    /// destroyed.
    /// </summary>
    private void MoveInPurpleCup()
    {
        DataManagerShortcuts.SaveCurrentPosition(_purplePanel);
        WelneVan.Interaction.SetPnlOutScreen(this._purplePanel, WelneVan.Direction.Right);

        DealShadowInChild(this._purpleCup, false);
        this._purpleCup.ActiveBoxCollider(false);

        WelneVan.Interaction.MoveIn(this._purplePanel, () =>
        {
            DealShadowInChild(this._purpleCup, true);
            this._purpleCup.ActiveBoxCollider(true);
            ShowFingerMoveTip(WelneVan.Utility.WJFind("MilkShakeTipPos"), this._cupPanel);
        }, 1, Ease.OutBack, true, true);
    }

    private void ShowFingerMoveTip(GameObject begin, GameObject to)
    {
        WelneVan.TipUtil.PlayFingerMoveTip(begin, to, 1.5f, 2.0f, 6.0f);
    }

    /// <summary>
    /// Chooses the purple or pink fill sprite and Spine animation by the dragged object's name
    /// ("purple_cup" or otherwise pink). It plays "aniPour" once; when it completes, the cup is
    /// frozen with timeScale 0 and MoveOutCup continues the chain.
    /// </summary>
    private void PlayPourAnim(GameObject go)
    {

        UISprite _inSprite = null;
        if (go.name == "purple_cup")
        {
            _inSprite = this._purpleInCup.GetComponent<UISprite>();
            this._currentAnimation = this._purpleCup.GetComponent<SkeletonAnimation>();
        }
        else
        {
            _inSprite = this._pinkInCup.GetComponent<UISprite>();
            this._currentAnimation = this._pinkCup.GetComponent<SkeletonAnimation>();
        }

        Spine.TrackEntry _track = this._currentAnimation.Play("aniPour", false);
        _animtionTime = _track.animation.duration;
        this._currentAnimation.state.Complete += delegate (Spine.TrackEntry entry)
        {
            if (entry.animation.name == "aniPour")
            {
                this._currentAnimation.timeScale = 0.0f;
                this.MoveOutCup();
            }
        };
        WelneVan.SoundUtil.DelayPlaySound("P010:010", 0.3f);
        // The fill is reset to empty and shown before FillSprite starts at 10% of the pour
        // duration.
        _inSprite.fillAmount = 0.0f;
        _inSprite.gameObject.SetActive(true);

        WelneVan.Interaction.DelayExec(_animtionTime * 0.1f, () =>
        {
            StartCoroutine("FillSprite");
        });
    }

    /// <summary>
    /// Picks which fill to grow from state alone: if the pink fill is already full, it is the
    /// purple turn with mix02, otherwise pink with mix01. Each frame adds (1/60)/(0.75 × duration),
    /// e.g. a 2 s pour adds 1/90 per frame, about 1.5 s at 60 fps. When the fill is full, a
    /// particle plays and after 0.5 s the mix object replaces the fill sprite.
    /// </summary>
    IEnumerator FillSprite()
    {
        UISprite _inSprite = null;
        GameObject _mix = null;

        if (this._pinkInCup.GetComponent<UISprite>().fillAmount >= 1.0f)
        {
            _inSprite = this._purpleInCup.GetComponent<UISprite>();
            _mix = this._mixStep2;
        }
        else
        {
            _inSprite = this._pinkInCup.GetComponent<UISprite>();
            _mix = this._mixStep1;
        }

        while (_inSprite.fillAmount < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            _inSprite.fillAmount += (1.0f / 60.0f) / (_animtionTime * 0.75f);
        }

        if (_inSprite.fillAmount >= 1.0f)
        {
            StopCoroutine("FillSprite");

            Common.PlaySoundEffect("P010:011");

            var _mplay = WelneVan.Interaction.PlayParticle("magic", _inSprite.gameObject, null, false);
            GameUtils.ResetTransform(_mplay.gameObject);

            WelneVan.Interaction.DelayExec(0.5f, () =>
             {
                 _mix.SetActive(true);
                 _inSprite.Hide();
                 var _mplay2 = WelneVan.Interaction.PlayParticle("magic002", _mix, null, false);
                 GameUtils.ResetTransform(_mplay2.gameObject);
             });
        }
    }

    /// <summary>
    /// Treats an inactive purple panel, hidden since InitState, as meaning the pink pour just
    /// ended: the pink cup leaves and the purple cup comes in. Otherwise the purple cup leaves and
    /// the knife step begins.
    /// </summary>
    private void MoveOutCup()
    {
        if (!this._purplePanel.activeInHierarchy)
        {
            WelneVan.Interaction.MoveOut(this._pinkCup, WelneVan.Direction.Right, () =>
            {
                Destroy(this._pinkCup);
                Destroy(this._pinkPanel);
                this.MoveInPurpleCup();
            }, 1.0f, true, true, false);
        }
        else
        {
            WelneVan.Interaction.MoveOut(this._purpleCup, WelneVan.Direction.Right, () =>
            {
                Destroy(this._purpleCup);
                Destroy(this._purplePanel);
                MoveInToolKnife();
            }, 1.0f, true, true, false);
        }
    }

    /// <summary>
    /// The knife collider is off during the slide-in. The completion callback starts the looping
    /// hint sound and floating animation that OnKnifeTouchBegin stops, then enables the knife.
    /// </summary>
    private void MoveInToolKnife()
    {
        DataManagerShortcuts.SaveCurrentPosition(_knifePanel);
        WelneVan.Interaction.SetPnlOutScreen(_knifePanel, WelneVan.Direction.Right);
        _knife.ActiveBoxCollider(false);
        WelneVan.Interaction.MoveIn(_knifePanel, () =>
        {
            WelneVan.SoundUtil.RepeatPlaySound("P010:002", 13.5f);
            WelneVan.AnimationHelper.PlaySuspenAnim(_knife);
            _knife.ActiveBoxCollider(true);
            _knife.ActiveBoxCollider(true);
            ShowFingerMoveTip(_knife, this._cupRabbet.gameObject);
        }, 1, Ease.OutBack, true, true);
    }

    /// <summary>
    /// The first click finishes decorating and takes the photo: it records the mermaid recipe key
    /// and plays the stage horn, and after 2 s captures the picture, showing the photo 0.25 s
    /// later. Later clicks leave the scene: back to P000 after the star display when opened from a
    /// recipe, otherwise to Commoneat with the lit-star count.
    /// </summary>
    protected override void onClickNextButton()
    {
        base.onClickNextButton();

        WelneVan.TipUtil.StopUiFingerMoveTip();
        m_Pettips.hide();
        _scrollLayer.hide();
        _gameIsEnd = true;

        if (this._decorationLayerEx)
        {
            this._decorationLayerEx.RemoveRotateScaleBox();
            this._decorationLayerEx.hideFinger();
            this._decorationLayerEx.decorationLayerDisable();
        }

        if (!_hasTakedPicture)
        {
            WelneVan.SoundUtil.PlayBigStepComplete();
            // This checks only that the mermaid sprite exists, not that it is shown. The key uses
            // the number GetNumberInName extracts from the sprite name, e.g. "p010_mermaid_" plus
            // that number.
            if (this._mermaid)
            {
                var _num = WelneVan.Utility.GetNumberInName(_mermaid.GetComponent<UISprite>().spriteName, 1);
                var key = "p010_mermaid_" + _num;
                Singleton<GameManager>.Instance.addKeyToRecipeList(key);
            }
            this.m_commonUI.m_camera.Hide();
            this._hasTakedPicture = true;
            WelneVan.Utility.HideFingerScaleTip();

            WelneVan.Interaction.PlaySceneEndParticle("StageHorn", 4.0f, null);
            WelneVan.SoundUtil.PlaySceneEndStageHornSound();
            WelneVan.Interaction.DelayExec(2f, () =>
            {
                WelneVan.Interaction.HideParticle("StageHorn");
                // "cup_s" is hidden just before captureFoodPic, and AfterTakePic shows it again at
                // the end of the frame, so it stays out of the captured picture.
                WelneVan.Interaction.Hide("cup_s");
                captureFoodPic();

                StartCoroutine("AfterTakePic");
                WelneVan.Interaction.DelayExec(0.25f, delegate ()
                {
                    showGameFoodPhoto();
                });
            });
        }
        else if (isFromRecipe())
        {
            showStar(m_commonUI.getLightStarCnt(), () => { gotoScene(PageNumber.P000); });
        }
        else
        {
            Commoneat.setStarCnt(m_commonUI.getLightStarCnt());
            gotoScene(PageNumber.Commoneat);
        }
    }

    /// <summary>
    /// Waits for the end of the current frame so the shadow reappears only after the capture call
    /// in that frame.
    /// </summary>
    IEnumerator AfterTakePic()
    {
        yield return new WaitForEndOfFrame();
        WelneVan.Interaction.ShowGracefully("cup_s");
    }

    /// <summary>
    /// Used for the cups' own shadow children; suisui shadows kept in _shadowPanel go through
    /// DealShadow instead.
    /// </summary>
    private void DealShadowInChild(GameObject go, bool enable)
    {
        WelneVan.Interaction.DealShadowInChild(go, enable);
    }

}
