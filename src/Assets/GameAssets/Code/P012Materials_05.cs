/*
 * Runs the decorating step that follows the ball choice. It loads the cake sprite and the ball
 * saved as "P012indexIce" by the previous page. A right-hand scroll menu offers three categories.
 * Tapping a ring or pattern toggles it; dragging one onto `Gpanel` applies it. Decoration items
 * are added to a decoration layer over the plate and cake. Every applied item plays one of six
 * pooled particle copies in turn. The first Next press freezes the cake and, after 3 s, captures a
 * photo and sets `nextBool`. The second press leaves for P000 via showStar or for Commoneat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Extensions;
using WelneVan;

public class P012Materials_05 : PBase
{
    protected GameObject Screen_Center;
    protected GameObject circle;
    protected GameObject pattern;
    protected GameObject plate;

    /// <summary>
    /// Cursor into the six pooled particle copies, kept within 0–5.
    /// </summary>
    int sysTreamIndex;
    protected GameObject c001;
    /// <summary>
    /// False until GameOverNext finishes; it decides what the Next button does.
    /// </summary>
    bool nextBool;
    /// <summary>
    /// Once true, Update stops the finger tip every frame.
    /// </summary>
    bool gameBool;

    protected GameObject fingerMoveTipGo;
    Dictionary<int, GameObject> _dicSystem;
    /// <summary>
    /// Holds at most one tag, the pattern last applied by tap; the tap path clears it before adding
    /// and PatternActive removes it. `_circle` works the same for rings.
    /// </summary>
    List<int> _pattern;
    List<int> _circle;
    protected DecorationLayerEx m_decorationLayer;
    protected ScrollDoubleLayer m_scrollMenu;
    GameObject Tip;
    GameObject ball002;
    GameObject deocPlayTip;
    GameObject Gpanel;

    GameObject cake;
    protected override void SuperAwake ()
    {
        base.SuperAwake ();
        initStartGame ();
    }

    void initStartGame ()
    {
        nextBool = false;
        Gpanel = GameObject.Find ("Panel");
        Tip = GameObject.Find ("Tip");
        _dicSystem = new Dictionary<int, GameObject> ();
        sysTreamIndex = 0;
        _pattern = new List<int> ();
        _circle = new List<int> ();
        ball002 = GameObject.Find ("ball002");
        // Ball number saved by the previous page, e.g. 3 gives sprite "ball_3_01".
        int icecode = myUtils.MyGetDataInt ("P012indexIce");
        int index = myUtils.MyGetDataInt ("matrix");
        cake = GameObject.Find ("cake");
        cake.GetComponent<UISprite> ().spriteName = "cake0" + index;
        ball002.GetComponent<UISprite> ().spriteName = "ball_" + icecode + "_01";
        Screen_Center = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Center");
        circle = GameObject.Find ("circle");
        pattern = GameObject.Find ("pattern");
        plate = GameObject.Find ("plate");

        List<GameObject> _decos = new List<GameObject> ();
        GameObject p1 = plate;
        GameObject p2 = GameObject.Find ("UI Root").FindGameObjectByNameInAllChildren ("cake_s");
        p2.GetComponent<UISprite> ().spriteName = "cake0" + index;
        _decos.Add (p1);
        _decos.Add (p2);
        List<Vector3> _position = new List<Vector3> ();
        _position.Add (p1.transform.position);
        _position.Add (p2.transform.position);
        // The decoration layer is built over the plate and the small cake at their current
        // positions.
        m_decorationLayer = DecorationLayerEx.create (GameObject.Find ("UI Root/Screen_Center").transform, _decos, _position, false, false);
        m_decorationLayer.setMaxDecorations (100, "p012_deco");

        m_decorationLayer.gameObject.Order (100);
        // When every decoration is deleted, the menu's deco category loses its selection (-1).
        m_decorationLayer.setDeleteAllDecoCallBack (() => {
            m_scrollMenu.setItemIsSelected ("p012_deco", -1, false);
        });
        m_decorationLayer.gameObject.GetComponent<UIPanel> ().sortingLayerName = "ScrollUI";

        for (int i = 0; i < 6; i++) {
            // Six copies of "Tip002", named "deco01".."deco06", form the particle pool; each
            // starts stopped at the origin.
            _dicSystem.Add (i, myUtils.InstantiateDump (GameObject.Find ("Tip002"), "deco0" + (i + 1)));
            myUtils.PlayStopParticles (_dicSystem [i], new Vector3 (0f, 0f, 0f), false);
        }   
        // Ring and pattern stay hidden until one is picked.
        pattern.SetActive (false);
        circle.SetActive (false);
    }

    public override void startGame ()
    {
        base.startGame ();
        showGameStart ();
        m_commonUI.showStar (true, 1, false);
        m_commonUI.lightToStar (myUtils.rating, false, true);
    }

    protected override void SuperStart ()
    {
        base.SuperStart ();
    }

    void showGameStart ()
    {
        m_scrollMenu = ScrollDoubleLayer.create (eDirection.eDirectionRight, GameObject.Find ("UI Root/Top_Ui").transform);
        m_scrollMenu.initCategoryIcons (3, 20, 0, new string[]{ "p012_circle", "p012_pattern", "p012_deco" });
        m_scrollMenu.setOnClick (dressItemClicked);
        m_scrollMenu.setOnTouchEnded (dressItemDragEnd);
        m_scrollMenu.updataCloseBtn ();

        m_scrollMenu.show (true, 1, true);
        // The delayed tip only runs while the shared flag is 0. Taps and drags also set it to 1,
        // and StopFingerMoveTip stops the coroutine by name, so any use within 3 s cancels the
        // tip.
        if (myUtils.P0012 == 0) {
            StartCoroutine ("PlayTip");
            myUtils.P0012 = 1;
        }
        MoveInUiDecorate ();
    }

    void MoveInUiDecorate ()
    {
        Debug.Log ("222");

        bool _b = m_Pettips.isNeedShowPettips ("p012_circle");
        bool _p = m_Pettips.isNeedShowPettips ("p012_pattern");
        bool _d = m_Pettips.isNeedShowPettips ("p012_deco");

        // Shows the pet tip if any of the three categories still needs it.
        if (_b || _p || _d) {
            m_Pettips.show ();
        }
    }

    void IsRightItem (GameObject obj, string key = "")
    {
        // obj => 正确的装饰品

        bool _b = m_Pettips.isRightItem (key);

        if (_b) {
            showCommonUIRating (3);
            m_Pettips.complete ();
        }
    }

    void showCommonUIRating (int ratingIndex)
    {
        myUtils.rating = ratingIndex;
        if (m_commonUI.getLightStarCnt () != 3) {
            m_commonUI.lightToStar (myUtils.rating, true, true);
        }
    }

    IEnumerator PlayTip ()
    {
        yield return new WaitForSeconds(3f);
        // The tip starts from whatever object bears myUtils.scrollName; if none is found, no tip
        // plays.
        c001 = GameObject.Find (myUtils.scrollName);
        if (c001 != null) {
            PlayFingerMoveTip (c001.transform.position, plate.transform.position);
        }
    }

    protected bool dressItemClicked (ZJScrollItem item, DragObject sender)
    {
        myUtils.P0012 = 1;
        StopFingerMoveTip ();
        int tag = item.getUserTag ();
        string str = item.getUserString ();
        // The key is category plus tag, e.g. "p012_circle_2", used both for the config lookup and
        // the pet-tip check.
        ScrollItemsConfig itemCfg = ScrollItemsConfig.Tem (str + "_" + tag);
        string key = str + "_" + tag;
        showNextBtn ();
        switch (str) {
        case "p012_circle":
            // Tap toggles: tap ring 2 and "circle002" shows; tap 2 again and CircleActive hides it
            // and empties `_circle`; tap 3 instead and it replaces 2.
            if (CircleActive (tag)) {
                circle.SetActive (true);
                circle.GetComponent<UISprite> ().spriteName = "circle00" + tag;
                PlayParticles (circle);
                _circle.Clear ();
                _circle.Add (tag);
                IsRightItem (circle, key);  //正确的圆环

                // The sound only starts if it isn't already playing, so quick taps don't stack it.
                if (!Common.IsPlaySoundEffect ("P012:021")) {
                    Common.PlaySoundEffect ("P012:021");
                }
            }
            break;
        case "p012_pattern":
            if (PatternActive (tag)) {
                pattern.SetActive (true);
                pattern.GetComponent<UISprite> ().spriteName = "pattern00" + tag;
                // Resizes the sprite to its native size whenever the pattern changes.
                pattern.GetComponent<UISprite> ().MakePixelPerfect ();
                PlayParticles (pattern);
                _pattern.Clear ();
                _pattern.Add (tag);
                IsRightItem (pattern, key);  //正确的花纹

                if (!Common.IsPlaySoundEffect ("P012:021")) {
                    Common.PlaySoundEffect ("P012:021");
                }
            }
            break;
        case "p012_deco":
            // Tag 0 in the deco category removes the newest decoration instead of adding one.
            if (tag == 0) {
                m_decorationLayer.deleteLatestDecoration ("p012_deco", true);
                return true;
            }
            GameObject go = m_decorationLayer.addDecoration (itemCfg.iconPath, itemCfg.IconName, new Vector3 (), true, "p012_deco", true);
            // Tip, sound, particles and the pet-tip check run only when addDecoration returns an
            // object.
            if (go != null) {
                // Kept so snapshots can hide and restore this pinch tip.
                deocPlayTip = m_decorationLayer.playFingerPinchTip (GetPageNum (), go.transform.position, 0);

                if (!Common.IsPlaySoundEffect ("P012:021")) {
                    Common.PlaySoundEffect ("P012:021");
                }
                PlayParticles (go);
                IsRightItem (go, key);
            }
            break;
        }
        return true;
    }

    /// <summary>
    /// Returns false after hiding the ring and dropping the tag when `itemtag` is already shown;
    /// returns true otherwise, including when the list is empty.
    /// </summary>
    bool CircleActive (int itemtag)
    {
        if (_circle.Count != 0) {
            for (int i = 0; i < _circle.Count; i++) {
                if (_circle [i] == itemtag) {
                    circle.SetActive (false);
                    _circle.RemoveAt (i);
                    return false;
                }
            }
        }
        return true;
    }

    bool PatternActive (int itemtag)
    {
        if (_pattern.Count != 0) {
            for (int i = 0; i < _pattern.Count; i++) {
                if (_pattern [i] == itemtag) {
                    pattern.SetActive (false);
                    _pattern.RemoveAt (i);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Applies the item only if the dropped object hits `Gpanel`. Unlike a tap, a ring or pattern
    /// is not toggled or recorded, so a later tap on the same tag shows it again. The dragged
    /// object is destroyed whether or not it hit.
    /// </summary>
    protected bool dressItemDragEnd (ZJScrollItem item, DragObject sender)
    {
        myUtils.P0012 = 1;
        StopFingerMoveTip ();
        int tag = item.getUserTag ();
        string str = item.getUserString ();
        ScrollItemsConfig itemCfg = ScrollItemsConfig.Tem (str + "_" + tag);
        string key = str + "_" + tag;
        if (GameTool.RayCastHit2D (Gpanel, item.getUserData ())) {
            showNextBtn ();
            switch (str) {
            case "p012_circle":
                circle.SetActive (true);
                circle.GetComponent<UISprite> ().spriteName = "circle00" + tag;
                PlayParticles (circle);
                IsRightItem (circle, key);

                if (!Common.IsPlaySoundEffect ("P012:021")) {
                    Common.PlaySoundEffect ("P012:021");
                }
                break;
            case "p012_pattern":
                pattern.SetActive (true);
                pattern.GetComponent<UISprite> ().spriteName = "pattern00" + tag;
                pattern.GetComponent<UISprite> ().MakePixelPerfect ();
                PlayParticles (pattern);
                IsRightItem (pattern, key);

                if (!Common.IsPlaySoundEffect ("P012:021")) {
                    Common.PlaySoundEffect ("P012:021");
                }
                break;
            case "p012_deco":
                // A dragged decoration lands at the touch point turned into world space, not at
                // the origin as with a tap.
                GameObject go = m_decorationLayer.addDecoration (itemCfg.iconPath, itemCfg.IconName, UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos), true, "p012_deco", true);
                if (go != null) {
                    deocPlayTip = m_decorationLayer.playFingerPinchTip (GetPageNum (), go.transform.position, 0);
                    if (!Common.IsPlaySoundEffect ("P012:021")) {
                        Common.PlaySoundEffect ("P012:021");
                    }
                    PlayParticles (go);
                    IsRightItem (go, key);
                }
                break;
            }
        }
        Object.Destroy (item.getUserData ());
        return true;
    }

    void PlayParticles (GameObject obj)
    {
        // The cursor moves before use, so calls go to slots 1, 2, 3, 4, 5, 0, 1, and so on.
        sysTreamIndex++;
        if (sysTreamIndex >= 6) {
            sysTreamIndex = 0;
        }
        _dicSystem [sysTreamIndex].transform.position = obj.transform.position;
        _dicSystem [sysTreamIndex].GetComponent<ParticleSystem> ().Play ();
    }

    void PlayFingerMoveTip (Vector3 startPos, Vector3 endPos)
    {
        StopFingerMoveTip ();
        if (fingerMoveTipGo == null) {
            // One tip instance is reused under `Tip`. It waits 3 s, shows 2 moves using the shared
            // duration, and repeats until stopped.
            fingerMoveTipGo = Common.InstantiateDump ("prefab/Tip/FingerMoveTip", Tip, true);
        }
        FingerMoveTip _fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
        _fingerMoveTip.startDelay = 3f;
        _fingerMoveTip.tipCount = 2;
        _fingerMoveTip.restartDelay = 3f;
        _fingerMoveTip.repeatForver = true;
        _fingerMoveTip.startPos = startPos;
        _fingerMoveTip.endPos = endPos;
        _fingerMoveTip.duration = myUtils.tipTime;
        _fingerMoveTip.PlayFingerTip ();
    }

    void StopFingerMoveTip ()
    {
        // Also cancels a pending PlayTip coroutine; this works because it was started by name.
        StopCoroutine ("PlayTip");
        if (fingerMoveTipGo != null) {
            FingerMoveTip _fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
            _fingerMoveTip.StopFingerTip ();
        }
    }

    protected override void onClickNextButton ()
    {
        base.onClickNextButton ();
        m_Pettips.hide ();
        StopFingerMoveTip ();
        StopFingerMoveTip ();
        if (fingerMoveTipGo != null) {
            fingerMoveTipGo.SetActive (false);
            fingerMoveTipGo.GetComponent<UISprite> ().alpha = 0;
        }
        // The first press removes the rotate/scale box and disables every collider in the layer,
        // so decorations can't change during the finish.
        if (!nextBool) {
            m_decorationLayer.RemoveRotateScaleBox ();
            GameUtils.setAllBoxcollidderEnable (m_decorationLayer.gameObject, false);
            StartCoroutine (GameOverNext ());
        } else {
            if (isFromRecipe ()) {
                // 跳转到配方界面

                showStar (m_commonUI.getLightStarCnt (), () => {
                    gotoScene (PageNumber.P000);
                });
            } else {
                gotoScene (PageNumber.Commoneat);
            }
        }
    }

    /// <summary>
    /// Hides the menu, shows the horn from myUtils, plays a sound, turns off the common UI camera
    /// and raises `gameBool`. After 3 s it passes the star count to Commoneat, hides the horn,
    /// captures the photo and sets `nextBool`. The photo view opens after DelayExec's delay of 1.
    /// </summary>
    IEnumerator GameOverNext ()
    {
        m_scrollMenu.hide (true, true, 0);
        GameObject StageHorn = myUtils.GameOverNext ();
        Common.PlaySoundEffect ("P012:008");
        StopFingerMoveTip ();
        m_commonUI.m_camera.SetActive (false);
        if (fingerMoveTipGo != null) {
            fingerMoveTipGo.GetComponent<UISprite> ().alpha = 0;
        }
        gameBool = true;
        yield return new WaitForSeconds (3f);
        StopFingerMoveTip ();
        Commoneat.setStarCnt (m_commonUI.getLightStarCnt ());
        StageHorn.SetActive (false);
        captureFoodPic ();
        nextBool = true;
        WelneVan.Interaction.DelayExec (1, () => {
            showGameFoodPhoto ();
        });
    }

    void Update ()
    {
        if (gameBool) {
            StopFingerMoveTip ();
        }
    }

    protected override void OnFinishLoading ()
    {
        base.OnFinishLoading ();
    }

    protected override void SuperDestroy ()
    {
        base.SuperDestroy ();
    }

    protected override void OnNotifySnapshotBefore ()
    {
        base.OnNotifySnapshotBefore ();
        // Hides the tips, menu, pinch tip and rotate/scale box so they stay out of the snapshot.
        if (Tip != null) {
            Tip.SetActive (false);
        }
        if (fingerMoveTipGo != null) {
            fingerMoveTipGo.SetActive (false);
        }
        if (m_scrollMenu != null) {
            m_scrollMenu.gameObject.SetActive (false);
        }
        if (deocPlayTip != null) {
            deocPlayTip.SetActive (false);
        }
        if (m_decorationLayer != null) {
            m_decorationLayer.RemoveRotateScaleBox ();
        }
    }

    protected override void OnNotifySnapshotClose ()
    {
        base.OnNotifySnapshotClose ();
        if (Tip != null) {
            Tip.SetActive (true);
        }
        if (fingerMoveTipGo != null) {
            fingerMoveTipGo.SetActive (true);
        }
        // Besides restoring the menu, this restarts the finger tip from the scrollName object to
        // the plate whenever that object is found.
        if (m_scrollMenu != null) {
            m_scrollMenu.gameObject.SetActive (true);
            c001 = GameObject.Find (myUtils.scrollName);
            if (c001 != null) {
                PlayFingerMoveTip (c001.transform.position, plate.transform.position);
            }
        }
        if (deocPlayTip != null) {
            deocPlayTip.SetActive (true);
        }
    }

    protected override PageNumber getStartGameNumber ()
    {
        return PageNumber.P012;
    }

    protected override PageNumber GetPageNum ()
    {
        // The previous page sends the player to this page number.
        return PageNumber.P012_5;
    }
}
