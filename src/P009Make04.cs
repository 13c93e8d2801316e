/*
 * Runs a screen where the player stacks up to three balls on a holder, builds custom balls in a
 * pop-up builder, then decorates and finishes the stack. A pick from the main scroll list either
 * opens the builder (tag 0) or goes through BallFalsePitch. BallFalsePitch pushes or pops entries
 * on diyList and keyToRecipeList together, and dropping the stack on the trash empties both. In
 * the builder, two wheels of ear and face icons spin down in Update or are turned by touch, then
 * snap to the icon nearest a pin to set earJs and faceJs; CheckOnClick saves these with the colour
 * under a rotating slot index and captures a thumbnail for the list. The next button moves through
 * decorating, finishing with a photo and leaving, tracked by decorateBool and nextBool, while the
 * shared myUtils fields P009Make04Index, P00901 and P00902 carry builder state and first-run tips
 * between calls.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;
using Extensions;

public class P009Make04 : PBase
{
    protected ScrollLayer m_scrollLayer;
    protected ScrollLayer m_scrollLayerT;

    protected GameObject _ball;
    protected GameObject Screen_Center;
    /// <summary>
    /// Three slot anchors, ball001 to ball003 under _ball, keyed 0 to 2. Their meshes are hidden,
    /// so only their transforms matter: stacked items are parented to or placed on them, slot 0
    /// first.
    /// </summary>
    protected Dictionary<int, GameObject> _balls;
    /// <summary>
    /// Set true by GameOver once the photo flow has run; from then on the next press in
    /// onClickNextButton leaves the page.
    /// </summary>
    private bool nextBool = false;
    protected GameObject p009Tip;
    protected List<GameObject> awayIce;
    /// <summary>
    /// Set by OnBallTouchBegin when no slot anchor is active and cleared on touch end; while it is
    /// set, OnBallMoving ignores the drag.
    /// </summary>
    private bool ballTouchBool = false;
    protected GameObject trash_panel;
    protected GameObject trashPos;
    protected Spine.Unity.SkeletonAnimation trash_f_spine;
    protected Spine.Unity.SkeletonAnimation trash_spine;
    protected GameObject diy_panel;
    protected GameObject check;

    private GameObject spin_l;
    /// <summary>
    /// True while the left wheel is held or settled. Update auto-spins only a wheel whose flag is
    /// false, and zeroes the speed once both flags are true; spin_rBool works the same way for the
    /// right wheel.
    /// </summary>
    private bool spin_lBool = false;
    private GameObject spin_r;
    private bool spin_rBool = false;

    private GameObject Diyball001;
    private Dictionary<int, GameObject> ear001;
    private Dictionary<int, GameObject> face001;
    /// <summary>
    /// Index of the colour picked in the builder, 0 to 5, matching sprite color00(n+1);
    /// SaveIceCream stores it per slot, and it is 0 until a colour is picked.
    /// </summary>
    private int diyballJs;
    /// <summary>
    /// Tag of the item whose drag began, stored by dressItemClickedAble and read by
    /// dressItemClickedEnd, so the drag-start callback has to run before the drag-end one.
    /// </summary>
    private int icoTag;

    private GameObject arrow001;
    private GameObject arrow002;
    private GameObject diyclose;
    /// <summary>
    /// Blocks the auto-spin in Update; cleared half a second into IDYAllLogical and set again when
    /// the spin runs out.
    /// </summary>
    private bool isPause;
    /// <summary>
    /// Auto-spin speed in degrees per second, lowered by mDelta every frame; it starts at 150, and
    /// the close and check handlers set it to 0 to stop the wheels.
    /// </summary>
    private float mInitSpeed;
    private GameObject icestand;
    private GameObject icestand_f;

    /// <summary>
    /// Touch point from the previous touch event on a wheel; OnPopup1TouchMoved compares its y with
    /// the new point to choose the turn direction.
    /// </summary>
    private Vector3 psotionV;
    private Dictionary<int, GameObject> earicon;
    private Dictionary<int, GameObject> faceicon;
    private Dictionary<int, GameObject> color;
    private GameObject pin_lPos;
    private GameObject pin_rPos;
    private GameObject close;
    private List<float> distance;
    private List<float> disFaceicon;
    /// <summary>
    /// Set by any wheel drag. The nearest-icon snap methods apply an ear or face selection only
    /// while it is set, then clear it.
    /// </summary>
    private bool chooseBool = false;
    /// <summary>
    /// Counts move events since the last turn sound, so the sound restarts at most once every ten
    /// moves.
    /// </summary>
    private int intJs = 0;
    private GameObject frame;
    /// <summary>
    /// False until the first next press switches to decoration mode.
    /// </summary>
    private bool decorateBool = false;
    private GameObject colorchoose;
    private Dictionary<int, GameObject> diyball;
    /// <summary>
    /// Stack of items placed on the slots, bottom first. Its count picks the next free slot, and
    /// keyToRecipeList holds each item's tag at the same position.
    /// </summary>
    private List<GameObject> diyList;
    private Dictionary<int, GameObject> decolayer;
    private List<string> ListName;
    /// <summary>
    /// Taken off mInitSpeed every frame: starting at 150, the spin reaches zero after 300 frames.
    /// </summary>
    private float mDelta = 0.5f;

    /// <summary>
    /// Also the stack size needed to pop: BallFalsePitch removes the top only while diyList.Count
    /// is at least this value, lowers it per removal and resets it to 3 on any other pick.
    /// </summary>
    private int jsIndexDiy = 3;          //添加图片的索引计数
    /// <summary>
    /// Reusable custom-ball objects diyball001 to 003, one per slot, which AdditionDiy renames,
    /// fills and shows; they are the same objects held in diyball.
    /// </summary>
    private Dictionary<int, GameObject> diyball001;

    /// <summary>
    /// Position in the six pooled decoration particle systems; PlayParticles advances it before
    /// each use.
    /// </summary>
    private int sysTreamIndex = 0;
    private Dictionary<int, GameObject> _dicSystem;
    /// <summary>
    /// Item tags in stack order, emptied by the trash; its count also sets how many decoration
    /// regions are built and whether the next button stays visible.
    /// </summary>
    private List<int> keyToRecipeList;
    /// <summary>
    /// Selected ear and face indices, 0 to 6. The value 100 means none, and AdditionDiy reads a
    /// stored 100 back as no ear or face to spawn.
    /// </summary>
    private int earJs = 100;
    private int faceJs = 100;

    private Dictionary<int, GameObject> eariconItem;
    private Dictionary<int, GameObject> faceiconItem;

    private GameObject tip02;

    private GameObject StageHorn;

    private DecorationLayerEx _decorationLayerEx;

    private GameObject itemunlock;
    private GameObject ballOjb;
    private GameObject pin_l;
    /// <summary>
    /// Grows by 0.1 per frame rather than by elapsed time, so the icon turning in Update runs about
    /// every fifth frame whatever the frame rate.
    /// </summary>
    private float updateTime;
    private GameObject cameraObj;
    private GameObject mask;
    /// <summary>
    /// Both flags mark that an icon was tapped rather than dragged; a drag clears them, and while
    /// one is set OnPopup1TouchEnded skips that wheel's nearest-icon snap.
    /// </summary>
    private bool faceiconItemOnClickBool = false;
    private bool eariconItemOnClickBool = false;
    private GameObject trashPosTwos;
    private GameObject finish04;
    private GameObject click003;
    private GameObject finish05;
    /// <summary>
    /// Guard against repeated icon taps: set by a tap and cleared 0.2 seconds later, on touch end,
    /// or when the store closes; taps while it is set are ignored.
    /// </summary>
    private bool incoItemOnClikc = false;
    private GameObject deocPlayTip;
    private GameObject cuipi01;
    private GameObject icestaPanel;
    private GameObject cuipi02;
    private GameObject trasheat;

    private GameObject icon;
    private GameObject CameraTT;
    /// <summary>
    /// Offset between the touch point and the ball at drag start, so the stack keeps its place
    /// under the finger instead of jumping to it.
    /// </summary>
    private Vector3 positionMov;
    private GameObject bar;
    /// <summary>
    /// Target the saved-ball thumbnail flies to, captured from bar when the builder opens.
    /// </summary>
    private Vector3 barPosition;
    private GameObject iconPlist;
    private List<int> icoList;

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initGameStart();
    }

    /// <summary>
    /// Finds the scene objects by name, stops their particle systems, hooks up input and fills
    /// every lookup table that later handlers index into, so it has to finish before any input
    /// arrives. GameObject.Find only sees active objects, which is why each deactivation below
    /// comes after its lookup.
    /// </summary>
    protected void initGameStart()
    {
        // The wheels stay still until IDYAllLogical clears this flag.
        isPause = true;

        mInitSpeed = 150f;
        chooseBool = false;
        decorateBool = false;

        sysTreamIndex = 0;

        intJs = 0;
        icoList = new List<int>();

        iconPlist = GameObject.Find("iconPlist");
        iconPlist.GetComponent<ParticleSystem>().Stop();


        CameraTT = GameObject.Find("CameraTT");
        icon = GameObject.Find("icon");

        // Position and scale are saved so IconTransForm can put the thumbnail back after each
        // fly-to-bar animation; it starts invisible.
        icon.SaveCurrentLocalScale();
        icon.SaveCurrentPosition();

        icon.GetComponent<UITexture>().alpha = 0;

        trasheat = GameObject.Find("trasheat");
        trasheat.GetComponent<ParticleSystem>().Stop();

        icestaPanel = GameObject.Find("icestaPanel");

        cuipi01 = GameObject.Find("cuipi01");
        cuipi02 = GameObject.Find("cuipi02");
        // cuipi01 stays hidden until the finishing next press swaps it with cuipi02.
        cuipi01.SetActive(false);

        finish04 = GameObject.Find("finish04");
        finish04.GetComponent<ParticleSystem>().Stop();

        click003 = GameObject.Find("click003");
        click003.GetComponent<ParticleSystem>().Stop();

        finish05 = GameObject.Find("finish05");
        finish05.GetComponent<ParticleSystem>().Stop();

        mask = GameObject.Find("mask");

        trashPosTwos = GameObject.Find("trashPosTwos");

        cameraObj = GameObject.Find("CapCamera");

        pin_l = GameObject.Find("pin_l");

        frame = GameObject.Find("frame");


        tip02 = GameObject.Find("tip02");

        ballOjb = GameObject.Find("ballOjb");
        // ballOjb is what a stack drag moves; its saved position and scale are where it returns
        // after a missed drop or after the trash animation.
        ballOjb.SaveCurrentPosition();
        ballOjb.SaveCurrentLocalScale();

        itemunlock = GameObject.Find("itemunlock");
        itemunlock.GetComponent<ParticleSystem>().Stop();

        StageHorn = GameObject.Find("StageHorn");
        StageHorn.GetComponent<ParticleSystem>().Stop();

        tip02.GetComponent<ParticleSystem>().Stop();
        itemunlock.GetComponent<ParticleSystem>().Stop();

        eariconItem = new Dictionary<int, GameObject>();
        faceiconItem = new Dictionary<int, GameObject>();

        _dicSystem = new Dictionary<int, GameObject>();

        _balls = new Dictionary<int, GameObject>();

        earicon = new Dictionary<int, GameObject>();
        faceicon = new Dictionary<int, GameObject>();

        ear001 = new Dictionary<int, GameObject>();
        face001 = new Dictionary<int, GameObject>();

        color = new Dictionary<int, GameObject>();
        diyball = new Dictionary<int, GameObject>();

        diyList = new List<GameObject>();

        decolayer = new Dictionary<int, GameObject>();
        diyball001 = new Dictionary<int, GameObject>();

        keyToRecipeList = new List<int>();
        ListName = new List<string>();

        // Needs the earicon and faceicon dictionaries created above; it renames the icons 0 to 6,
        // the names the snap and unlock code later parse back into indices.
        initDIY();
        distance = new List<float>();
        disFaceicon = new List<float>();

        Screen_Center = GameObject.Find("Screen_Center");
        awayIce = new List<GameObject>();
        trash_panel = GameObject.Find("trash_panel");

        diy_panel = GameObject.Find("diy_panel");
        check = GameObject.Find("check");
        check.AddComponent<NGUIEventDelegate>().OnSingleClick += CheckOnClick;

        icestand = GameObject.Find("icestand");
        icestand_f = GameObject.Find("icestand_f");
        trash_f_spine = trash_panel.transform.Find("trash_f_spine").gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        trash_spine = trash_panel.transform.Find("trash_spine").gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();

        // Both trash layers loop their idle animation until PlayTrashAnimation plays the eating
        // one.
        trash_f_spine.state.SetAnimation(0, "aniIdle", true);
        trash_spine.state.SetAnimation(0, "aniIdle", true);

        trashPos = trash_panel.transform.Find("trashPos").gameObject;

        _ball = GameObject.Find("ball").gameObject;

        _ball.SaveCurrentPosition();
        _ball.SaveCurrentLocalScale();

        // The stack is dragged through _ball's collider, but the handlers move ballOjb.
        NGUIEventDelegate ball = _ball.AddComponent<NGUIEventDelegate>();
        ball.OnTouchBegin += OnBallTouchBegin;
        ball.OnMoving += OnBallMoving;
        ball.OnTouchEnd += OnBallTouchEnd;

        // For each slot i this hides the anchor's mesh and stores the custom-ball object and the
        // decoration region decolayer i used for that slot.
        for (int i = 0; i < 3; i++)
        {
            _balls.Add(i, _ball.transform.Find("ball00" + (i + 1)).gameObject);
            _balls[i].GetComponent<MeshRenderer>().enabled = false;

            diyball001.Add(i, GameObject.Find("diyball00" + (i + 1)));
            decolayer.Add(i, GameObject.Find("decolayer0" + (i + 1)));
            decolayer[i].SetActive(true);
        }

        // Main ball list: clicks, drag starts and drag ends go to dressItemClicked,
        // dressItemClickedAble and dressItemClickedEnd.
        m_scrollLayer = ScrollLayer.create(eDirection.eDirectionRight, "p009_ball", GameObject.Find("Top_Ui").transform);
        m_scrollLayer.setGameNumberKey("p009_ball");
        m_scrollLayer.setOnClick(dressItemClicked);
        m_scrollLayer.setOnTouchAble(dressItemClickedAble);
        m_scrollLayer.setOnTouchEnded(dressItemClickedEnd);
        m_scrollLayer.updataCloseBtn();

        // P009CameraIndex counts saved custom balls, at most 10, so one thumbnail per saved slot,
        // from 1 up to that count, is put back into the list.
        int num = myUtils.MyGetDataInt("P009CameraIndex");

        for (int i = 0; i < num; i++)
        {

            m_scrollLayer.addItemByPath("p009_ball", Application.persistentDataPath + "/p009_cream_" + (i + 1) + "_s.png");
        }

        m_scrollLayer.setMaxIconCount(10);
        m_scrollLayer.show();

        p009Tip = Common.InstantiateDump("prefab/p009_tip", GameObject.Find("Top_Ui"));
        GameUtils.setGameObjectDepth(p009Tip, 5900);
        GameUtils.setBoxcolliderDepth(p009Tip, 5900);

        // The tip's close button keeps its collider off until BallFalsePitch shows the tip.
        close = GameObject.Find("closeTip");
        close.AddComponent<NGUIEventDelegate>().OnSingleClick += CloseOnClick;
        close.GetComponent<BoxCollider>().enabled = false;

        p009Tip.SetActive(false);

        // Both wheels and every icon on them share the same three touch handlers, which tell them
        // apart by the sender's name or its parent's name.
        spin_l = GameObject.Find("spin_l");
        var spinlGoToUIEvents = spin_l.AddComponent<NGUIEventDelegate>();
        spinlGoToUIEvents.OnTouchBegin += OnPopup1TouchBegan;
        spinlGoToUIEvents.OnMoving += OnPopup1TouchMoved;
        spinlGoToUIEvents.OnTouchEnd += OnPopup1TouchEnded;
        spin_l.GetComponent<BoxCollider>().enabled = true;

        spin_r = GameObject.Find("spin_r");
        var spinrGoToUIEvents = spin_r.AddComponent<NGUIEventDelegate>();
        spinrGoToUIEvents.OnTouchBegin += OnPopup1TouchBegan;
        spinrGoToUIEvents.OnMoving += OnPopup1TouchMoved;
        spinrGoToUIEvents.OnTouchEnd += OnPopup1TouchEnded;
        spin_r.GetComponent<BoxCollider>().enabled = true;

        colorchoose = GameObject.Find("colorchoose");
        Diyball001 = GameObject.Find("Diyball_001");


        // The seven ear and face previews start hidden, and only the chosen one is shown later.
        // Each wheel's icon children are found by the names 0 to 6 and also get a tap handler.
        for (int i = 0; i < 7; i++)
        {
            ear001.Add(i, GameObject.Find("ear_00" + (i + 1)));
            ear001[i].SetActive(false);

            face001.Add(i, GameObject.Find("face_00" + (i + 1)));
            face001[i].SetActive(false);

            eariconItem.Add(i, spin_l.transform.Find(i.ToString()).gameObject);
            var eariconGoToUIEvent = eariconItem[i].AddComponent<NGUIEventDelegate>();
            eariconGoToUIEvent.OnTouchBegin += OnPopup1TouchBegan;
            eariconGoToUIEvent.OnMoving += OnPopup1TouchMoved;
            eariconGoToUIEvent.OnTouchEnd += OnPopup1TouchEnded;
            eariconItem[i].GetComponent<NGUIEventDelegate>().OnSingleClick += EariconItemOnClick;

            faceiconItem.Add(i, spin_r.transform.Find(i.ToString()).gameObject);
            var faceiconGoToUIEvent = faceiconItem[i].AddComponent<NGUIEventDelegate>();
            faceiconGoToUIEvent.OnTouchBegin += OnPopup1TouchBegan;
            faceiconGoToUIEvent.OnMoving += OnPopup1TouchMoved;
            faceiconGoToUIEvent.OnTouchEnd += OnPopup1TouchEnded;
            faceiconItem[i].GetComponent<NGUIEventDelegate>().OnSingleClick += FaceiconItemOnClick;

            // Only six colours exist. Each is renamed to its index so the colour handlers can
            // int.Parse the name.
            if (i < 6)
            {
                color.Add(i, GameObject.Find("color00" + (i + 1)));
                m_scrollItemList.Add(color[i]);

                string debugStr = "p009_color_" + (i + 1).ToString();
                DataManagerShortcuts.SaveUserData(color[i], ITEM_KEY, debugStr);

                color[i].name = i.ToString();
                color[i].AddComponent<NGUIEventDelegate>().OnSingleClick += ColorOnClick;
            }

            // These are the same diyball00N objects stored in diyball001 above, so hiding them
            // here keeps every custom-ball slot hidden until AdditionDiy shows one.
            if (i < 3)
            {
                diyball.Add(i, GameObject.Find("diyball00" + (i + 1)));
                diyball[i].SetActive(false);
            }
        }

        diyclose = GameObject.Find("diyclose");
        diyclose.AddComponent<NGUIEventDelegate>().OnSingleClick += DiycloseOnClick;

        arrow001 = GameObject.Find("arrow001");
        arrow001.SetActive(false);
        arrow002 = GameObject.Find("arrow002");
        arrow002.SetActive(false);

        diy_panel.SetActive(false);

        // ListName maps a list key p009_ball_N to index N-1 for BallFalsePitch.
        for (int i = 0; i < 20; i++)
        {
            ListName.Add("p009_ball_" + (i + 1));
        }

        // Six decoration burst systems are pooled and stopped; PlayParticles cycles through them.
        for (int i = 0; i < 6; i++)
        {
            _dicSystem.Add(i, GameObject.Find("Tip002").InstantiateDump("deco0" + (i + 1)));
            _dicSystem[i].PlayStopParticles(new Vector3(0, 0, 0), false);
        }
    }

    /// <summary>
    /// Handles a tap on an ear icon. It snaps the left wheel to that icon, and unless
    /// showStoreOrVideo takes over, shows that ear and records earJs. Taps within 0.2 seconds of
    /// the previous one are ignored.
    /// </summary>
    private void EariconItemOnClick(NGUIEventDelegate sender)
    {
        if (incoItemOnClikc == true)
        {
            return;
        }

        CancelInvoke("IncoItemOnClikc");
        incoItemOnClikc = true;
        eariconItemOnClickBool = true;
        spin_lBool = true;
        EDetermineAreas(sender.gameObject.name);

        // When this returns true the guard stays set, because the timed reset below is never
        // scheduled; OnPopup1TouchEnded or the store-close branch of clickItemCallback clears it.
        if (showStoreOrVideo(sender.gameObject) == true) return;

        earJs = int.Parse(sender.gameObject.name);

        // Item keys are 1-based: icon 0 is p009_ear_1.
        string debugStr = "p009_ear_" + (int.Parse(sender.gameObject.name) + 1);
        IsRightItem(sender.gameObject, debugStr);

        SetEarrActive(false);
        ear001[int.Parse(sender.gameObject.name)].SetActive(true);
        ear001[int.Parse(sender.gameObject.name)].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
        Common.PlaySoundEffect("P009:21");

        earJs = int.Parse(sender.gameObject.name);

        // Allows taps again after 0.2 seconds.
        Invoke("IncoItemOnClikc", 0.2f);
    }

    private void IncoItemOnClikc()
    {
        incoItemOnClikc = false;
    }

    /// <summary>
    /// Same flow as the ear tap, applied to the right wheel and the face previews. It also clears
    /// chooseBool, so a later snap turns the wheel without applying a selection again.
    /// </summary>
    private void FaceiconItemOnClick(NGUIEventDelegate sender)
    {
        if (incoItemOnClikc == true)
        {
            return;
        }

        CancelInvoke("IncoItemOnClikc");
        incoItemOnClikc = true;
        faceiconItemOnClickBool = true;
        spin_rBool = true;
        FDetermineAreas(sender.gameObject.name);

        if (showStoreOrVideo(sender.gameObject) == true) return;

        faceJs = int.Parse(sender.gameObject.name);
        SetFaceActive(false);
        face001[int.Parse(sender.gameObject.name)].SetActive(true);
        face001[int.Parse(sender.gameObject.name)].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
        chooseBool = false;
        Common.PlaySoundEffect("P009:21");

        string debugStr = "p009_face_" + (int.Parse(sender.gameObject.name) + 1);
        IsRightItem(sender.gameObject, debugStr);

        faceJs = int.Parse(sender.gameObject.name);
        Invoke("IncoItemOnClikc", 0.2f);
    }
    /// <summary>
    /// Leaves the builder without saving. The main list and the ball become usable again, and the
    /// wheels stop because the speed is zeroed and both are marked held.
    /// </summary>
    private void DiycloseOnClick(NGUIEventDelegate sender)
    {
        m_scrollLayer.show();
        _ball.GetComponent<BoxCollider>().enabled = true;
        diy_panel.SetActive(false);
        mInitSpeed = 0;
        spin_lBool = true;
        spin_rBool = true;
        m_commonUI.m_next.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Picks a colour: moves the highlight to the swatch, shows the colour on the preview ball and
    /// keeps its index in diyballJs for SaveIceCream. The sound plays even when the store takes
    /// over.
    /// </summary>
    private void ColorOnClick(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("P009:020");
        if (showStoreOrVideo(sender.gameObject) == true) return;

        string debugStr = "p009_color_" + (int.Parse(sender.gameObject.name) + 1);
        IsRightItem(sender.gameObject, debugStr);

        colorchoose.transform.position = sender.gameObject.transform.position;
        Diyball001.GetComponent<UISprite>().spriteName = "color00" + (int.Parse(sender.name) + 1);

        diyballJs = int.Parse(sender.name);
    }

    /// <summary>
    /// Opens the pet tips when any of the four builder item groups needs one.
    /// </summary>
    private void MoveInUiDecorate()
    {
        bool earBool = m_Pettips.isNeedShowPettips("p009_ear");
        bool faceBool = m_Pettips.isNeedShowPettips("p009_face");
        bool colorBool = m_Pettips.isNeedShowPettips("p009_color");
        bool ballBool = m_Pettips.isNeedShowPettips("p009_ball");

        if (earBool == true || faceBool == true || colorBool == true || ballBool == true)
        {
            m_Pettips.show();
        }
    }



    /// <summary>
    /// Same check for the decoration group, run when decoration mode starts.
    /// </summary>
    private void MoveInUiDecorateDoc()
    {
        bool decoBool = m_Pettips.isNeedShowPettips("p009_deco");

        if (decoBool == true)
        {
            m_Pettips.show();
        }
    }

    /// <summary>
    /// When the pet tips report that key is the wanted item, lights the rating at 3 and completes
    /// the tip; the outcome depends on key.
    /// </summary>
    private void IsRightItem(GameObject obj, string key = "")
    {
        bool isOK = m_Pettips.isRightItem(key);

        if (isOK == true)
        {
            showCommonUIRating(3);

            m_Pettips.complete();
        }
    }

    /// <summary>
    /// Fills earicon and faceicon with the seven icons of each wheel, registers them as scroll
    /// items under their item keys and renames each to its index. Ear icons also save their
    /// rotation.
    /// </summary>
    private void initDIY()
    {
        for (int i = 0; i < 7; i++)
        {
            earicon.Add(i, GameObject.Find("earicon00" + (i + 1)));
            earicon[i].SaveCurrentRotation();
            m_scrollItemList.Add(earicon[i]);

            string debugStr = "p009_ear_" + (i + 1).ToString();
            DataManagerShortcuts.SaveUserData(earicon[i], ITEM_KEY, debugStr);

            earicon[i].name = i.ToString();

            faceicon.Add(i, GameObject.Find("faceicon00" + (i + 1)));
            m_scrollItemList.Add(faceicon[i]);

            string debugStrOne = "p009_face_" + (i + 1).ToString();
            DataManagerShortcuts.SaveUserData(faceicon[i], ITEM_KEY, debugStrOne);

            faceicon[i].name = i.ToString();

        }

        // Snap targets: on release, the ear icon nearest pin_lPos and the face icon nearest
        // pin_rPos are chosen.
        pin_lPos = GameObject.Find("pin_lPos");
        pin_rPos = GameObject.Find("pin_rPos");
    }


    /// <summary>
    /// Saves the built ball: SaveIceCream writes its parts under the next slot and captures it,
    /// then the main list and ball are enabled again and the wheels stop. Setting P009Make04Index
    /// to 2 makes the next Update turn the builder buttons back on.
    /// </summary>
    private void CheckOnClick(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        myUtils.P009Make04Index = 2;

        m_scrollLayer.show();
        tip02.GetComponent<ParticleSystem>().Stop();

        check.GetComponent<BoxCollider>().enabled = false;
        diyclose.GetComponent<BoxCollider>().enabled = false;
        _ball.GetComponent<BoxCollider>().enabled = true;
        SaveIceCream();
        // Read after SaveIceCream, so this is the slot just written.
        int indexjs = myUtils.MyGetDataInt("P009Camera01");

        mInitSpeed = 0;
        spin_lBool = true;
        spin_rBool = true;

        // The thumbnail for this slot is added to the list two seconds later.
        StartCoroutine(AddItemByPathIco(indexjs));

        m_commonUI.m_next.GetComponent<BoxCollider>().enabled = true;
    }

    private IEnumerator AddItemByPathIco(int count)
    {
        yield return new WaitForSeconds(2f);
        m_scrollLayer.addItemByPath("p009_ball", Application.persistentDataPath + "/p009_cream_" + count + "_s.png");
    }

    /// <summary>
    /// Dismisses the too-many-balls tip and also hides the builder panel and turns off its buttons.
    /// </summary>
    private void CloseOnClick(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        tip02.GetComponent<ParticleSystem>().Stop();

        Debug.Log("123456789");
        diy_panel.SetActive(false);
        myUtils.P009Make04Index = 2;

        close.GetComponent<BoxCollider>().enabled = false;
        diyclose.GetComponent<BoxCollider>().enabled = false;
        check.GetComponent<BoxCollider>().enabled = false;
        p009Tip.SetActive(false);
    }
    /// <summary>
    /// Tag 0 opens the builder; any other tag goes through BallFalsePitch to add or pop a stack
    /// entry and rates 2 stars. Both paths return true.
    /// </summary>
    protected bool dressItemClicked(ZJScrollItem item, DragObject sender)
    {
        StopFingerMoveTip();
        // Marks the first-run list tip as done, so FindBar won't show it.
        myUtils.P00901 = 1;
        int itemTag = item.getUserTag();
        string validWeight = item.getUserString();
        string debugStr = validWeight + "_" + itemTag.ToString();
        if (itemTag == 0)
        {
            // The thumbnail later flies to this position. bar is assigned by FindBar two seconds
            // after startGame.
            barPosition = bar.transform.position;
            m_scrollLayer.hide();

            m_commonUI.m_next.GetComponent<BoxCollider>().enabled = false;
            // Check and close are enabled here only when the wheels aren't due to auto-spin;
            // otherwise Update enables them once the spin stops.
            if (myUtils.P009Make04Index != 1)
            {
                check.GetComponent<BoxCollider>().enabled = true;
                diyclose.GetComponent<BoxCollider>().enabled = true;
            }
            // The intro sounds play once, after which P009Diy stays 1.
            if (myUtils.P009Diy == 0)
            {
                Common.PlaySoundEffect("P009:002");
                Common.PlaySoundEffect("P009:018");
                myUtils.P009Diy = 1;
            }
            _ball.GetComponent<BoxCollider>().enabled = false;
            diy_panel.SetActive(true);
            mask.SetActive(true);
            tip02.GetComponent<ParticleSystem>().Play();

            StartCoroutine(IDYAllLogical());
        }
        else
        {
            showNextBtn();
            IsRightItem(item.gameObject, debugStr);

            BallFalsePitch(item.getItemKey(), itemTag);

            showCommonUIRating(2);
        }
        return true;
    }

    /// <summary>
    /// Decides what a pick does to the stack. If at least jsIndexDiy items are stacked and the top
    /// one is this item, the top is popped. Otherwise jsIndexDiy resets to 3 and the item goes into
    /// the next free slot: tags above 4 are custom balls added by AdditionDiy, the rest are head
    /// prefabs added by AdditionTotal. If nothing was added, the tip panel opens. Returns false
    /// only after an add.
    /// </summary>
    private bool BallFalsePitch(string nameIco, int itemTag)
    {
        m_scrollLayer.setItemIsSelected("p009_ball", itemTag, false);

        // Example: with three items, tapping the top one pops it and lowers the threshold to 2, so
        // tapping the new top pops again; tapping anything else resets the threshold, and that
        // pick is added to slot 2.
        if (diyList.Count >= jsIndexDiy && jsIndexDiy > 0)
        {
            // Head prefabs are named by tag and custom balls by their list key, so either name can
            // match the top.
            if (diyList[diyList.Count - 1].name == itemTag.ToString())
            {
                diyList[diyList.Count - 1].SetActive(false);
                diyList.Remove(diyList[diyList.Count - 1]);

                keyToRecipeList.Remove(keyToRecipeList[keyToRecipeList.Count - 1]);
                jsIndexDiy--;
                HideNextButton();
                return true;
            }
            else if (diyList[diyList.Count - 1].name == nameIco)
            {
                // Custom-ball slot: its colour sprite is hidden and the ear and face instances
                // AdditionDiy spawned are destroyed, while the slot object itself is only
                // deactivated so it can be reused.
                var obj01 = diyball001[diyList.Count - 1].transform.Find("DiyballPanel").transform.Find("Diyball001").gameObject;
                obj01.GetComponent<UISprite>().alpha = 0;

                GameObject ears = diyList[diyList.Count - 1].transform.Find("ear001").gameObject;

                if (ears.GetComponentsInChildren<Transform>() != null)
                {
                    // GetComponentsInChildren lists the parent itself first, so index 0 is skipped
                    // to keep the ear001 container.
                    Transform[] pArray = ears.GetComponentsInChildren<Transform>();

                    for (int i = 0; i < pArray.Length; i++)
                    {
                        if (i != 0)
                        {
                            pArray[i].gameObject.SetActive(false);
                            Destroy(pArray[i].gameObject);
                        }
                    }
                }

                GameObject faces = diyList[diyList.Count - 1].transform.Find("face001").gameObject;

                if (faces.GetComponentsInChildren<Transform>() != null)
                {
                    Transform[] pArrayFaces = faces.GetComponentsInChildren<Transform>();

                    if (pArrayFaces.Length > 1)
                    {
                        for (int i = 0; i < pArrayFaces.Length; i++)
                        {
                            if (i != 0)
                            {
                                pArrayFaces[i].gameObject.SetActive(false);
                                Destroy(pArrayFaces[i].gameObject);
                            }
                        }
                    }
                }
                diyList[diyList.Count - 1].SetActive(false);
                diyList.Remove(diyList[diyList.Count - 1]);

                keyToRecipeList.Remove(keyToRecipeList[keyToRecipeList.Count - 1]);
                jsIndexDiy--;
                HideNextButton();
                return true;
            }

        }

        // Any pick that didn't pop resets the threshold, so popping again needs a full stack.
        jsIndexDiy = 3;
        // The loop looks up this key's index in ListName and passes that index on, not itemTag;
        // the slot and sorting layer follow the current count: slot 0 layer 10, slot 1 layer 11,
        // slot 2 layer 12.
        if (itemTag > 4)
        {
            for (int i = 0; i < ListName.Count; i++)
            {
                if (ListName[i] == nameIco && diyList.Count == 0)
                {
                    AdditionDiy(i, 0, 10);

                    return false;
                }
                else if (ListName[i] == nameIco && diyList.Count == 1)
                {
                    AdditionDiy(i, 1, 11);

                    return false;
                }
                else if (ListName[i] == nameIco && diyList.Count == 2)
                {
                    AdditionDiy(i, 2, 12);

                    return false;
                }

            }
        }

        // These tags load prefab/p009/head00 plus the tag, so tag 2 gives prefab/p009/head002.
        if (itemTag <= 4)
        {
            if (diyList.Count == 0)
            {
                AdditionTotal("prefab/p009/head00", itemTag, 0, 10);

                return false;
            }
            else if (diyList.Count == 1)
            {
                AdditionTotal("prefab/p009/head00", itemTag, 1, 11);

                return false;
            }
            else if (diyList.Count == 2)
            {
                AdditionTotal("prefab/p009/head00", itemTag, 2, 12);

                return false;
            }
        }



        // Reached when no add branch returned, such as with all three slots filled: every item is
        // deselected and the tip is shown.
        if (Common.IsPlaySoundEffect("P009:003") == false)
        {
            Common.PlaySoundEffect("P009:003");
        }

        m_scrollLayer.setItemIsSelected("p009_ball", -1, false);
        p009Tip.SetActive(true);

        GameObject.Find("009tiplabel").GetComponent<UILabel>().text = MessageTemplate.Tem("p009_tip:009tiplabel").Text;

        close.GetComponent<BoxCollider>().enabled = true;

        return true;
    }

    /// <summary>
    /// Puts a saved custom ball into slot subscript. It renames and shows the reusable diyball00N
    /// object and pushes it and its index, then rebuilds colour, ear and face from the data
    /// SaveIceCream stored. Ear and face use sorting order layer and the colour panel uses layer
    /// minus 1, so each higher slot draws above the lower ones.
    /// </summary>
    private void AdditionDiy(int itemTag, int subscript, int layer)
    {
        m_scrollLayer.setItemIsSelected("p009_ball", itemTag, false);
        Common.PlaySoundEffect("P009:017");
        keyToRecipeList.Add(itemTag);
        diyball001[subscript].name = "p009_ball_" + (itemTag + 1);
        diyList.Add(diyball001[subscript]);
        diyball001[subscript].SetActive(true);

        // Keys use itemTag + 1 while SaveIceCream writes slot + 4, so saved slot 1 is read back
        // for index 4, list key p009_ball_5.
        int e = myUtils.MyGetDataInt("P009diyball00" + (itemTag + 1));
        int ear = myUtils.MyGetDataInt("P009ear00" + (itemTag + 1));

        var obj01 = diyball001[subscript].transform.Find("DiyballPanel").transform.Find("Diyball001").gameObject;
        obj01.GetComponent<UISprite>().alpha = 1;
        obj01.GetComponent<UISprite>().spriteName = "color00" + (e + 1);


        diyball001[subscript].transform.Find("DiyballPanel").GetComponent<UIPanel>().sortingOrder = layer - 1;

        // 100 is the none value earJs starts with, so no ear is spawned for it.
        if (ear != 100)
        {
            GameObject earsObj = Common.InstantiateDump("prefab/p009/ear00" + (ear + 1), diyball001[subscript].transform.Find("ear001").gameObject);
            earsObj.name = "ear";
            earsObj.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = layer;
            earsObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
        }

        int face = myUtils.MyGetDataInt("P009face00" + (itemTag + 1));

        if (face != 100)
        {
            GameObject facesObj = Common.InstantiateDump("prefab/p009/face00" + (face + 1), diyball001[subscript].transform.Find("face001").gameObject);
            facesObj.name = "face";
            facesObj.GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = layer;
            facesObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);

        }

        // Both finish bursts play on the slot, one of them 0.2 units above it.
        var pointlight_pos = _balls[subscript].transform.position;
        pointlight_pos.y += 0.2f;
        finish04.transform.position = pointlight_pos;

        finish04.GetComponent<ParticleSystem>().Play();

        finish05.transform.position = _balls[subscript].transform.position;
        finish05.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Instantiates a head prefab under the slot anchor and pushes it. subscript equals the count
    /// before the push, so diyList[subscript] is the new item. Naming it by tag lets BallFalsePitch
    /// match it for popping and lets PlayTrashAnimation destroy it.
    /// </summary>
    private void AdditionTotal(string path, int itemTag, int subscript, int layer)
    {
        m_scrollLayer.setItemIsSelected("p009_ball", itemTag, false);
        Common.PlaySoundEffect("P009:017");
        keyToRecipeList.Add(itemTag);
        diyList.Add(Common.InstantiateDump(path + itemTag, _balls[subscript]));

        diyList[subscript].name = itemTag.ToString();

        var pointlight_pos = _balls[subscript].transform.position;
        pointlight_pos.y += 0.2f;
        finish04.transform.position = pointlight_pos;

        finish04.GetComponent<ParticleSystem>().Play();
        finish05.transform.position = _balls[subscript].transform.position;
        finish05.GetComponent<ParticleSystem>().Play();

        // Position and scale are reset after parenting so the head sits exactly on the slot.
        diyList[subscript].transform.position = _balls[subscript].transform.position;
        diyList[subscript].transform.localScale = new Vector3(1, 1, 1);

        diyList[subscript].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
        diyList[subscript].GetComponent<Spine.Unity.SkeletonAnimation>().GetComponent<MeshRenderer>().sortingOrder = layer;

    }


    /// <summary>
    /// Hides next once the stack is empty; with items left it does nothing.
    /// </summary>
    private void HideNextButton()
    {
        if (keyToRecipeList.Count <= 0)
            hideNextBtn();
        else
            return;
    }

    /// <summary>
    /// Runs when a drag starts; tag 0, the builder entry, can't be dragged.
    /// </summary>
    protected bool dressItemClickedAble(ZJScrollItem item, DragObject sender)
    {
        icoTag = item.getUserTag();
        int itemTag = item.getUserTag();
        if (itemTag == 0)
        {
            return false;
        }
        return true;

    }
    /// <summary>
    /// Handles a dropped list item. If the icon overlaps _ball, it takes the same path as a click,
    /// using icoTag from the drag start. The dragged copy is destroyed either way.
    /// </summary>
    protected bool dressItemClickedEnd(ZJScrollItem item, DragObject sender)
    {
        GameObject scrollIcon = item.getUserData() as GameObject;
        StopFingerMoveTip();
        myUtils.P00901 = 1;
        int itemTag = item.getUserTag();
        string validWeight = item.getUserString();
        string debugStr = validWeight + "_" + itemTag.ToString();
        if (GameTool.RayCastHit2D(_ball, scrollIcon, null) == true)
        {
            showNextBtn();

            BallFalsePitch(item.getItemKey(), icoTag);


            showCommonUIRating(2);

            IsRightItem(item.gameObject, debugStr);

        }


        Destroy(scrollIcon);
        return true;
    }

    /// <summary>
    /// Starts a stack drag when any slot anchor is active: keeps the finger offset and raises the
    /// ball panel's sorting order to 100 so it draws on top. With none active, ballTouchBool blocks
    /// the drag.
    /// </summary>
    private void OnBallTouchBegin(NGUIEventDelegate sender)
    {
        int isMoveContent = 0;

        foreach (GameObject ballsGo in _balls.Values)
        {
            if (ballsGo.activeSelf != false)
            {
                isMoveContent += 1;
            }
        }

        if (isMoveContent != 0)
        {
            positionMov = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) - sender.transform.position;

            sender.transform.GetComponent<UIPanel>().useSortingOrder = true;
            sender.transform.GetComponent<UIPanel>().sortingOrder = 100;
            return;
        }
        else
        {
            ballTouchBool = true;
        }
    }


    private void OnBallMoving(NGUIEventDelegate sender)
    {
        if (ballTouchBool == true)
        {
            return;
        }

        // The saved offset keeps the stack at the same spot under the finger.
        ballOjb.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) - positionMov;
    }

    /// <summary>
    /// The collider stays off until the drop resolves, so a new drag can't start mid-animation.
    /// Over the trash the stack is emptied; otherwise ballOjb slides back over 0.5 seconds and the
    /// collider comes back at the end.
    /// </summary>
    private void OnBallTouchEnd(NGUIEventDelegate sender)
    {
        ballTouchBool = false;

        sender.gameObject.GetComponent<BoxCollider>().enabled = false;

        if (GameTool.RayCastHit2D(trash_panel, _ball, null) == true)
        {
            // Deselects list items 0 to 19, the same range as the twenty ListName keys.
            for (int i = 0; i < 20; i++)
            {
                m_scrollLayer.setItemIsSelected("p009_ball", i, false);
            }

            sender.transform.GetComponent<UIPanel>().sortingOrder = 0;
            sender.transform.GetComponent<UIPanel>().useSortingOrder = false;

            hideNextBtn();
            // Move and scale toward trashPos take 0.3 seconds, the first wait in
            // PlayTrashAnimation.
            ballOjb.transform.DOMove(trashPos.transform.position, 0.3f);
            ballOjb.transform.DOScale(trashPos.transform.localScale, 0.3f);

            StartCoroutine(PlayTrashAnimation());
        }
        else
        {
            Sequence seq = DOTween.Sequence();

            seq.Append(ballOjb.transform.DOMove(DataManagerShortcuts.GetSavedPositon(ballOjb), 0.5f));
            seq.AppendCallback(() =>
            {
                _ball.GetComponent<BoxCollider>().enabled = true;
            });
        }

    }

    /// <summary>
    /// Timed trash sequence. After the 0.3 second move to trashPos, the stack moves into
    /// trashPosTwos while the trash rises to sorting order 30. 0.3 seconds later the eat animation
    /// plays and every stack entry is removed. After 0.1 more seconds the trash drops back to order
    /// 6 and the ball is reset, and 1.05 seconds after that both trash layers idle again.
    /// </summary>
    private IEnumerator PlayTrashAnimation()
    {
        yield return new WaitForSeconds(0.3f);
        ballOjb.transform.DOMove(trashPosTwos.transform.position, 0.3f);
        trash_spine.GetComponent<MeshRenderer>().sortingOrder = 30;

        yield return new WaitForSeconds(0.3f);
        trash_spine.StopAllCoroutines();
        trash_spine.StopAllCoroutines();


        Common.PlaySoundEffect("P009:016");
        trasheat.GetComponent<ParticleSystem>().Play();
        trash_f_spine.state.SetAnimation(0, "aniEat", false);
        trash_spine.state.SetAnimation(0, "aniEat", false);

        for (int i = 0; i < diyList.Count; i++)
        {
            // Names 1 to 4 are head prefabs from AdditionTotal and are destroyed; anything else is
            // a reusable custom-ball slot, whose spawned ear and face are destroyed and which is
            // only deactivated.
            if (diyList[i].name == "1" || diyList[i].name == "2" || diyList[i].name == "3" || diyList[i].name == "4")
            {
                Destroy(diyList[i]);
            }
            else
            {
                GameObject ears = diyList[i].transform.Find("ear001").gameObject;

                if (ears.GetComponentsInChildren<Transform>() != null)
                {
                    Transform[] pArray = ears.GetComponentsInChildren<Transform>();

                    for (int j = 0; j < pArray.Length; j++)
                    {
                        if (j != 0)
                        {
                            pArray[j].gameObject.SetActive(false);
                            Destroy(pArray[j].gameObject);
                        }
                    }
                }

                GameObject faces = diyList[i].transform.Find("face001").gameObject;

                if (faces.GetComponentsInChildren<Transform>() != null)
                {
                    Transform[] ppArray = faces.GetComponentsInChildren<Transform>();

                    if (ppArray.Length > 1)
                    {
                        for (int j = 0; j < ppArray.Length; j++)
                        {
                            if (j != 0)
                            {
                                ppArray[j].gameObject.SetActive(false);
                                Destroy(ppArray[j].gameObject);
                            }
                        }
                    }
                }
            }

            diyList[i].SetActive(false);
        }

        // Both lists are cleared together so the keys stay aligned with the stack.
        diyList.Clear();
        keyToRecipeList.Clear();

        yield return new WaitForSeconds(0.1f);
        trash_spine.GetComponent<MeshRenderer>().sortingOrder = 6;

        // ballOjb returns to the position and scale saved at start, ready for a new stack.
        ballOjb.transform.position = DataManagerShortcuts.GetSavedPositon(ballOjb);
        ballOjb.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(ballOjb);

        _ball.SetActive(true);
        _ball.GetComponent<BoxCollider>().enabled = true;

        yield return new WaitForSeconds(1.05f);
        trash_spine.StopAllCoroutines();
        trash_spine.StopAllCoroutines();

        trash_f_spine.state.SetAnimation(0, "aniIdle", true);
        trash_spine.state.SetAnimation(0, "aniIdle", true);
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    /// <summary>
    /// Shows pet tips and the current stars, then schedules FindBar.
    /// </summary>
    public override void startGame()
    {
        base.startGame();
        MoveInUiDecorate();

        m_commonUI.lightToStar(myUtils.rating, false, true);
        m_commonUI.showStar();

        StartCoroutine(FindBar());
    }

    /// <summary>
    /// Two seconds after start, caches bar and shows the list drag tip unless a pick has already
    /// set P00901.
    /// </summary>
    private IEnumerator FindBar()
    {
        yield return new WaitForSeconds(2f);
        bar = GameObject.Find("bar");

        if (myUtils.P00901 == 0)
        {
            ScrollMenuTip();
            myUtils.P00901 = 1;
        }
    }

    /// <summary>
    /// The next button takes three presses. The first, with decorateBool false, switches to
    /// decoration. The second, until GameOver sets nextBool, finishes the stack and takes the
    /// photo. The third leaves the page: through the star screen to P000 when started from a
    /// recipe, otherwise to Commoneat.
    /// </summary>
    protected override void onClickNextButton()
    {
        base.onClickNextButton();

        if (decorateBool == false)
        {
            m_Pettips.hide();

            // One decoration region per stacked item, taken from decolayer in slot order; with two
            // stacked items the regions come from decolayer01 and decolayer02.
            List<Vector2> list = new List<Vector2>();
            List<Vector3> Aaa = new List<Vector3>();
            for (int i = 0; i < keyToRecipeList.Count; i++)
            {
                Vector2 deco = decolayer[i].GetComponent<UIWidget>().localSize;
                list.Add(deco);
                Aaa.Add(decolayer[i].transform.position);
            }

            _decorationLayerEx = DecorationLayerEx.create(GameObject.Find("Top_Ui").transform, list, Aaa);
            _decorationLayerEx.setMaxDecorations(300, "p009_deco");

            _decorationLayerEx.gameObject.Order(100);
            // Deleting all decorations clears every selection in the decoration list.
            _decorationLayerEx.setDeleteAllDecoCallBack(() =>
            {
                m_scrollLayerT.setItemIsSelected("p009_deco", -1, false);
            });

            // The stack can no longer be dragged and the ball list is replaced by the decoration
            // list.
            _ball.GetComponent<BoxCollider>().enabled = false;
            m_scrollLayer.hide();

            m_scrollLayerT = ScrollLayer.create(eDirection.eDirectionRight, "p009_deco", GameObject.Find("Top_Ui").transform);
            m_scrollLayerT.setGameNumberKey("p009_deco");
            m_scrollLayerT.setOnClick(decorateItemClicked);
            m_scrollLayerT.setOnTouchAble(decorateItemClickedAble);
            m_scrollLayerT.setOnTouchEnded(decorateItemClickedEnd);
            m_scrollLayerT.updataCloseBtn();
            m_scrollLayerT.show();
            MoveInUiDecorateDoc();

            // The trash moves to 3 units left of screen center, keeping its y and z.
            myUtils.MoveOut(trash_panel, new Vector3(Screen_Center.transform.position.x - 3.0f, trash_panel.transform.position.y, trash_panel.transform.position.z));
            decorateBool = true;

            StartCoroutine(TipPlay());
        }
        else if (nextBool == false)
        {
            // Freezes the decorations: the edit box is removed and every collider in the layer is
            // turned off.
            _decorationLayerEx.RemoveRotateScaleBox();
            GameUtils.setAllBoxcollidderEnable(_decorationLayerEx.gameObject, false);
            cuipi01.SetActive(true);
            cuipi02.SetActive(false);

            if (m_scrollLayerT != null)
            {
                m_scrollLayerT.hide();
            }

            m_Pettips.hide();

            // Only entries below 5 are recorded, as p009_ball_ followed by the entry itself.
            foreach (int index in keyToRecipeList)
            {
                if (index < 5)
                {
                    string debugStr = "p009_ball_" + index;
                    Singleton<GameManager>.Instance.addKeyToRecipeList(debugStr);
                }
            }

            m_commonUI.m_camera.SetActive(false);
            StageHorn.GetComponent<ParticleSystem>().Play();
            Common.PlaySoundEffect("P012:008");
            // GameOver sets nextBool when it is done, which makes the next press leave the page.
            StartCoroutine(GameOver());
        }
        else
        {
            if (isFromRecipe())
            {
                showStar(m_commonUI.getLightStarCnt(), () => {
                    gotoScene(PageNumber.P000);
                });
            }
            else
            {
                gotoScene(PageNumber.Commoneat);
            }
        }
    }

    /// <summary>
    /// Two seconds into decoration mode, shows the decoration drag tip unless a decoration pick has
    /// already set P00902.
    /// </summary>
    private IEnumerator TipPlay()
    {
        yield return new WaitForSeconds(2f);

        if (myUtils.P00902 == 0)
        {
            ScrollMenuTip();
            myUtils.P00902 = 2;
        }
    }

    /// <summary>
    /// After the horn plays for one second and two more seconds pass, hides the trash, captures the
    /// food picture, hands the lit star count to Commoneat and shows the photo one second later.
    /// </summary>
    private IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1f);
        StageHorn.GetComponent<ParticleSystem>().Stop();
        yield return new WaitForSeconds(2f);
        trash_f_spine.gameObject.SetActive(false);
        trash_spine.gameObject.SetActive(false);

        captureFoodPic();

        Commoneat.setStarCnt(m_commonUI.getLightStarCnt());

        WelneVan.Interaction.DelayExec(1f, () => { showGameFoodPhoto(); });

        nextBool = true;
    }

    /// <summary>
    /// Tag 0 removes the latest decoration. Other tags add one with a zero position argument, and
    /// when an object comes back, show the pinch tip and a particle burst at it.
    /// </summary>
    protected bool decorateItemClicked(ZJScrollItem item, DragObject sender)
    {
        int itemTag = item.getUserTag();
        string validWeight = item.getUserString();
        StopFingerMoveTip();

        // Stops TipPlay's first-run tip.
        myUtils.P00902 = 2;
        ScrollItemsConfig config = ScrollItemsConfig.Tem(validWeight + "_" + itemTag.ToString());
        string debugStr = validWeight + "_" + itemTag.ToString();


        if (itemTag == 0)// 删除上一张贴图
        {
            _decorationLayerEx.deleteLatestDecoration("p009_deco", true);

        }
        else
        {
            if (Common.IsPlaySoundEffect("P009:022") == false)
            {
                Common.PlaySoundEffect("P009:022");
            }

            showNextBtn();
            GameObject obj_ = _decorationLayerEx.addDecoration(config.iconPath, config.IconName, new Vector3(0, 0, 0), true, "p009_deco");

            if (obj_ != null)
            {
                // deocPlayTip is kept so the snapshot hooks can hide and show it.
                deocPlayTip = _decorationLayerEx.playFingerPinchTip(GetPageNum(), obj_.transform.position);
                PlayParticles(obj_);
            }

            IsRightItem(obj_, debugStr);

        }



        return true;
    }

    /// <summary>
    /// Round-robin over the six pooled systems. The index advances before use, so starting from 0
    /// the order is 1, 2, 3, 4, 5, 0.
    /// </summary>
    private void PlayParticles(GameObject obj)
    {
        sysTreamIndex++;

        if (sysTreamIndex >= 6)
        {
            sysTreamIndex = 0;
        }

        _dicSystem[sysTreamIndex].transform.position = obj.transform.position;
        _dicSystem[sysTreamIndex].GetComponent<ParticleSystem>().Play();
    }

    protected bool decorateItemClickedAble(ZJScrollItem item, DragObject sender)
    {
        int itemTag = item.getUserTag();
        if (itemTag == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Adds the dragged decoration at the finger's world position. The sound, tip, particles and
    /// next button only follow when addDecoration returns an object.
    /// </summary>
    protected bool decorateItemClickedEnd(ZJScrollItem item, DragObject sender)
    {
        StopFingerMoveTip();

        myUtils.P00902 = 2;
        GameObject scrollIcon = item.getUserData() as GameObject;
        int itemTag = item.getUserTag();
        string validWeight = item.getUserString();
        //製作装饰物
        ScrollItemsConfig config = ScrollItemsConfig.Tem(validWeight + "_" + itemTag.ToString());
        string debugStr = validWeight + "_" + itemTag.ToString();

        GameObject obj_ = _decorationLayerEx.addDecoration(config.iconPath, config.IconName, UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), true, "p009_deco");

        if (obj_)
        {
            if (Common.IsPlaySoundEffect("P009:022") == false)
            {
                Common.PlaySoundEffect("P009:022");
            }

            deocPlayTip = _decorationLayerEx.playFingerPinchTip(GetPageNum(), obj_.transform.position);
            PlayParticles(obj_);
            showNextBtn();
        }

        IsRightItem(obj_, debugStr);
        Destroy(scrollIcon);
        return true;
    }



    /// <summary>
    /// Stores the rating, but relights the stars only when the lit count isn't exactly three, so a
    /// full rating isn't lowered by later calls with 2.
    /// </summary>
    private void showCommonUIRating(int ratingIndex)
    {
        myUtils.rating = ratingIndex;
        if (m_commonUI.getLightStarCnt() != 3)
        {
            m_commonUI.lightToStar(myUtils.rating, true, true);
        }
    }

    /// <summary>
    /// Half a second after the builder opens, lets Update spin the wheels, then blinks both arrows
    /// three times in half-second steps. IfArrowActive first sets their alpha to 0 unless
    /// P009Make04Index is 1.
    /// </summary>
    private IEnumerator IDYAllLogical()
    {
        yield return new WaitForSeconds(0.5f);
        isPause = false;

        IfArrowActive();

        yield return new WaitForSeconds(0.5f);

        arrow001.SetActive(true);
        arrow002.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        arrow001.SetActive(false);
        arrow002.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        arrow001.SetActive(true);
        arrow002.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        arrow001.SetActive(false);
        arrow002.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        arrow001.SetActive(true);
        arrow002.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        arrow001.SetActive(false);
        arrow002.SetActive(false);
    }

    private void IfArrowActive()
    {
        if (myUtils.P009Make04Index != 1)
        {
            arrow002.GetComponent<UISprite>().alpha = 0;
            arrow001.GetComponent<UISprite>().alpha = 0;
        }
    }

    /// <summary>
    /// About every fifth frame, turns each ear icon to the unsigned angle, 0 to 180 degrees, of the
    /// vector from that icon to spin_r, and each face icon to the angle of the vector from pin_l to
    /// it, tweened over 0.05 seconds.
    /// </summary>
    private void Update()
    {
        updateTime += 0.1f;
        if (updateTime >= 0.5f)
        {
            for (int i = 0; i < earicon.Count; i++)
            {
                Vector2 v2 = spin_r.transform.position - earicon[i].transform.position;
                float dir = Vector2.Angle(Vector2.right, v2);
                earicon[i].transform.DORotate(new Vector3(0, 0, dir), 0.05f);
            }
            for (int i = 0; i < faceicon.Count; i++)
            {
                Vector2 v2 = faceicon[i].transform.position - pin_l.transform.position;
                float dir = Vector2.Angle(Vector2.right, v2);
                faceicon[i].transform.DORotate(new Vector3(0, 0, dir), 0.05f);
            }
            updateTime = 0;
        }

        // Auto-spin phase: while P009Make04Index is 1 and the spin isn't paused, each free wheel
        // turns at mInitSpeed, the left toward negative z and the right toward positive z, and the
        // speed falls by mDelta per frame. Holding both wheels zeroes the speed at once.
        if (myUtils.P009Make04Index == 1 && isPause == false)
        {
            if (spin_lBool == false)
            {
                spin_l.transform.Rotate(new Vector3(0, 0, -1) * mInitSpeed * Time.deltaTime);
            }
            if (spin_rBool == false)
            {
                spin_r.transform.Rotate(new Vector3(0, 0, 1) * mInitSpeed * Time.deltaTime);
            }
            if (spin_rBool == true && spin_lBool == true)
            {
                mInitSpeed = 0;
            }

            mInitSpeed -= mDelta;

            // When the speed runs out, both wheels snap to their nearest icons, the builder
            // buttons come on and the state moves to 2.
            if (mInitSpeed <= 0)
            {
                EariconDetermineAreas();
                FaceiconDetermineAreas();

                diyclose.GetComponent<BoxCollider>().enabled = true;
                spin_l.GetComponent<BoxCollider>().enabled = true;
                spin_r.GetComponent<BoxCollider>().enabled = true;
                isPause = true;
                myUtils.P009Make04Index = 2;
            }
        }
        // State 2 lasts one frame: the builder buttons are enabled and the state moves to 3, where
        // none of this runs. Handlers that set 2 get the buttons back on the next frame.
        if (myUtils.P009Make04Index == 2)
        {
            check.GetComponent<BoxCollider>().enabled = true;
            diyclose.GetComponent<BoxCollider>().enabled = true;
            spin_l.GetComponent<BoxCollider>().enabled = true;
            spin_r.GetComponent<BoxCollider>().enabled = true;

            myUtils.P009Make04Index = 3;
        }


        // A held or settled wheel hides an arrow: the left flag clears arrow002 and the right flag
        // clears arrow001.
        if (spin_lBool == true)
        {
            arrow002.GetComponent<UISprite>().alpha = 0;
        }
        if (spin_rBool == true)
        {
            arrow001.GetComponent<UISprite>().alpha = 0;
        }
    }

    /// <summary>
    /// Grabbing a wheel holds it and frees the other one, which resumes auto-spinning while the
    /// spin phase is on. Touches that start on an icon only reset the move state.
    /// </summary>
    private void OnPopup1TouchBegan(NGUIEventDelegate sender)
    {
        if (sender.gameObject.name == "spin_l")
        {
            spin_lBool = true;
            arrow001.GetComponent<UISprite>().alpha = 0;
            spin_rBool = false;
        }
        if (sender.gameObject.name == "spin_r")
        {
            spin_rBool = true;
            arrow002.GetComponent<UISprite>().alpha = 0;
            spin_lBool = false;
        }
        psotionV = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        intJs = 0;
    }

    /// <summary>
    /// Turns the sender's wheel by 5 degrees per move event, in a direction set by whether the
    /// finger moved up or down since the last event; the two wheels turn opposite ways for the same
    /// motion. Every drag sets chooseBool, so the snap on release selects an item.
    /// </summary>
    private void OnPopup1TouchMoved(NGUIEventDelegate sender)
    {
        intJs++;
        if (Common.IsPlaySoundEffect("P009:019") == false && intJs >= 10)
        {
            Common.PlaySoundEffect("P009:019");
            intJs = 0;
        }

        chooseBool = true;
        Vector3 touchPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // Icons are children of a wheel, so the parent's name identifies their wheel.
        if (sender.gameObject.name == "spin_l" || sender.gameObject.Parent().name == "spin_l")
        {
            if (spin_lBool == true)
            {
                if (touchPos.y > psotionV.y)
                {
                    spin_l.transform.Rotate(new Vector3(0, 0, 1) * 5);
                }
                else
                {
                    spin_l.transform.Rotate(new Vector3(0, 0, -1) * 5);
                }
                // A drag cancels the tap flag, so release will snap this wheel.
                eariconItemOnClickBool = false;
            }
        }
        if (sender.gameObject.name == "spin_r" || sender.gameObject.Parent().name == "spin_r")
        {
            if (spin_rBool == true)
            {
                if (touchPos.y > psotionV.y)
                {
                    spin_r.transform.Rotate(new Vector3(0, 0, -1) * 5);
                }
                else
                {
                    spin_r.transform.Rotate(new Vector3(0, 0, 1) * 5);
                }
                faceiconItemOnClickBool = false;
            }
        }

        // Updated after every move so the next direction check compares consecutive events.
        psotionV = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);

    }

    /// <summary>
    /// On release, snaps the sender's wheel to its nearest icon unless that wheel's tap flag is
    /// set, then resets: both wheels held, and the tap guard and tap flags cleared.
    /// </summary>
    private void OnPopup1TouchEnded(NGUIEventDelegate sender)
    {
        if(eariconItemOnClickBool != true)
        {
            if (sender.gameObject.name == "spin_l" || sender.gameObject.Parent().name == "spin_l")
            {
                EariconDetermineAreas();
            }

            eariconItemOnClickBool = true;
        }

        if (faceiconItemOnClickBool != true)
        {
            if (sender.gameObject.name == "spin_r" || sender.gameObject.Parent().name == "spin_r")
            {
                FaceiconDetermineAreas();
            }

            faceiconItemOnClickBool = true;
        }

        // Marking both wheels held stops any auto-spin after a touch.
        spin_rBool = true;
        spin_lBool = true;
        incoItemOnClikc = false;
        eariconItemOnClickBool = false;
        faceiconItemOnClickBool = false;
    }

    /// <summary>
    /// Finds the ear icon nearest pin_lPos. The seven distances are bubble-sorted so distance[0] is
    /// the minimum, and the first icon whose distance is at most that value wins, which on a tie is
    /// the lowest index. The wheel tweens to that icon's preset angle; the ear is also selected
    /// only when chooseBool is set and showStoreOrVideo doesn't take over.
    /// </summary>
    private void EariconDetermineAreas()
    {
        distance.Clear();

        string idJs = "-1";

        for (int i = 0; i < 7; i++)
        {
            distance.Add(Vector3.Distance(earicon[i].transform.position, pin_lPos.transform.position));
        }

        for (int i = 0; i < distance.Count - 1; i++)
        {
            for (int j = 0; j < distance.Count - i - 1; j++)
            {
                if (distance[j + 1] < distance[j])
                {
                    float temp = distance[j];
                    distance[j] = distance[j + 1];
                    distance[j + 1] = temp;
                }
            }
        }


        for (int i = 0; i < 7; i++)
        {
            if (Vector3.Distance(earicon[i].transform.position, pin_lPos.transform.position) <= distance[0])
            {
                Debug.Log("+++++++++------:" + earicon[i].name);
                idJs = earicon[i].name;

                EDetermineAreas(earicon[i].name);

                if (chooseBool == true && idJs != "-1")
                {
                    // When the store or video prompt takes over, the method returns before
                    // selecting, and chooseBool stays set.
                    if (showStoreOrVideo(earicon[i]) == true) return;

                    earJs = int.Parse(idJs);
                    string debugStr = "p009_ear_" + (int.Parse(earicon[i].gameObject.name) + 1);
                    IsRightItem(earicon[i].gameObject, debugStr);

                    SetEarrActive(false);
                    ear001[int.Parse(idJs)].SetActive(true);
                    ear001[int.Parse(idJs)].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
                    Common.PlaySoundEffect("P009:21");
                    earJs = int.Parse(idJs);
                    chooseBool = false;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Tweens the left wheel over 0.5 seconds to the preset z angle for icon names 0 to 6. Any
    /// other name leaves the wheel alone, but the turn sound is still scheduled.
    /// </summary>
    private void EDetermineAreas(string name)
    {
        switch (name)
        {
            case "0":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, -35.34f), 0.5f);
                }
                break;
            case "1":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, 15.16f), 0.5f);
                }
                break;
            case "2":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, 62.78f), 0.5f);
                }
                break;
            case "3":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, 118.25f), 0.5f);
                }
                break;
            case "4":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, 163.5f), 0.5f);
                }
                break;
            case "5":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, -147.52f), 0.5f);
                }
                break;
            case "6":
                {
                    spin_l.transform.DORotate(new Vector3(0, 0, -90.69f), 0.5f);
                }
                break;

        }

        StartCoroutine(PlayRotateSound());
    }

    /// <summary>
    /// Plays the turn sound 0.3 seconds later unless it is already playing.
    /// </summary>
    private IEnumerator PlayRotateSound()
    {
        yield return new WaitForSeconds(0.3f);

        if (Common.IsPlaySoundEffect("P009:019") == false)
        {
            Common.PlaySoundEffect("P009:019");
        }
    }

    /// <summary>
    /// Face-icon counterpart of EariconDetermineAreas, measured against pin_rPos, with chooseBool
    /// gating the selection in the same way.
    /// </summary>
    private void FaceiconDetermineAreas()
    {
        disFaceicon.Clear();
        string idJs = "-1";

        for (int i = 0; i < 7; i++)
        {
            disFaceicon.Add(Vector3.Distance(faceicon[i].transform.position, pin_rPos.transform.position));
        }

        for (int i = 0; i < disFaceicon.Count - 1; i++)
        {
            for (int j = 0; j < disFaceicon.Count - i - 1; j++)
            {
                if (disFaceicon[j + 1] < disFaceicon[j])
                {
                    float temp = disFaceicon[j];
                    disFaceicon[j] = disFaceicon[j + 1];
                    disFaceicon[j + 1] = temp;
                }
            }
        }

        for (int i = 0; i < 7; i++)
        {
            if (Vector3.Distance(faceicon[i].transform.position, pin_rPos.transform.position) <= disFaceicon[0])
            {
                Debug.Log("+++++++++------:" + faceicon[i].name);
                idJs = faceicon[i].name;

                FDetermineAreas(faceicon[i].name);

                if (chooseBool == true && idJs != "-1")
                {
                    if (showStoreOrVideo(faceicon[i]) == true) return;

                    faceJs = int.Parse(idJs);
                    string debugStr = "p009_face_" + (int.Parse(faceicon[i].gameObject.name) + 1);
                    IsRightItem(earicon[i].gameObject, debugStr);


                    SetFaceActive(false);
                    face001[int.Parse(idJs)].SetActive(true);
                    face001[int.Parse(idJs)].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
                    Common.PlaySoundEffect("P009:21");
                    chooseBool = false;
                    faceJs = int.Parse(idJs);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Right-wheel counterpart of EDetermineAreas with its own preset angles.
    /// </summary>
    private void FDetermineAreas(string name)
    {
        switch (name)
        {
            case "0":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, 144.88f), 0.5f);
                }
                break;
            case "1":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, -162.05f), 0.5f);
                }
                break;
            case "2":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, -114.58f), 0.5f);
                }
                break;
            case "3":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, -61), 0.5f);
                }
                break;
            case "4":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, -12.5f), 0.5f);
                }
                break;
            case "5":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, 35.3f), 0.5f);
                }
                break;
            case "6":
                {
                    spin_r.transform.DORotate(new Vector3(0, 0, 95.7f), 0.5f);
                }
                break;
        }

        StartCoroutine(PlayRotateSound());
    }

    /// <summary>
    /// Advances the saved slot in P009Camera01 through 1 to 10 and stores colour, ear and face
    /// under key suffix slot + 4. Example: a stored 10 becomes 11 and wraps to 1, writing
    /// P009diyball005; a stored 9 becomes 10 and writes P009diyball0014. P009CameraIndex, the count
    /// of saved balls, grows to at most 10. The capture camera then saves the screen under a name
    /// built from the page number and slot, and _snapshotClose shows the result.
    /// </summary>
    public void SaveIceCream()
    {
        PageNumber number = getStartGameNumber();
        int indexjs = myUtils.MyGetDataInt("P009Camera01");

        // A negative stored value is not advanced and is written back unchanged.
        if (indexjs >= 0)
        {
            indexjs++;
        }

        if (indexjs > 10)
        {
            indexjs = 1;
        }

        myUtils.MySaveData("P009diyball00" + (indexjs + 4), diyballJs);
        myUtils.MySaveData("P009ear00" + (indexjs + 4), earJs);
        myUtils.MySaveData("P009face00" + (indexjs + 4), faceJs);

        if (myUtils.MyGetDataInt("P009CameraIndex") < 10)
        {
            int index = myUtils.MyGetDataInt("P009CameraIndex");
            index++;
            myUtils.MySaveData("P009CameraIndex", index);
        }

        myUtils.MySaveData("P009Camera01", indexjs);
        mask.SetActive(false);

        // The page number, zero-padded to three digits, starts the capture's file name.
        string name = "p" + ((int)number).ToString("D3");
        var cameraObj = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "CapCamera");
        cameraObj.SetActive(true);
        var capture = cameraObj.GetComponent<TransparentBackgroundScreenshotRecorder>();
        capture.fileName = name + "_cream_" + indexjs + "_s";
        capture.CaptureScreen();
        StartCoroutine(_snapshotClose(indexjs));
    }

    private IEnumerator _snapshotCloseTo(int indexjs)
    {
        yield return new WaitForSeconds(0.9f);
        PageNumber number = getStartGameNumber();
        string name1 = "p" + ((int)number).ToString("D3");
        var cameraObj1 = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "CapCameraTwo");
        cameraObj1.SetActive(true);
        var capture1 = cameraObj1.GetComponent<TransparentBackgroundScreenshotRecorder>();
        capture1.fileName = name1 + "_cream_" + indexjs + "_s";
        capture1.CaptureScreen();
    }

    /// <summary>
    /// 0.2 seconds after the capture, shows the food objects again, closes the builder and loads
    /// this slot's saved PNG into icon. 0.8 seconds later the icon appears, flies to barPosition
    /// over 1.2 seconds and shrinks to 0.1 over 0.9 seconds.
    /// </summary>
    private IEnumerator _snapshotClose(int indexjs)
    {
        yield return new WaitForSeconds(0.2f);
        SetActiveFood(true);
        diy_panel.SetActive(false);

        string fullPath = Application.persistentDataPath + "/p009_cream_" + indexjs + "_s.png";

        GameTool.SetTexture2UITexture(icon, fullPath);

        icon.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        icon.GetComponent<UITexture>().alpha = 1;
        icon.GetComponent<Animator>().Play("p009_icon");
        icon.transform.DOMove(barPosition, 1.2f);
        icon.transform.DOScale(new Vector3(0.1f, 0.1f, 1), 0.9f);
        icon.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

        StartCoroutine(IconTransForm(1.2f));
    }

    /// <summary>
    /// Hides the icon 0.2 seconds before its flight ends. At the end it plays the burst and sound
    /// at the bar and puts the icon back at its saved position and scale for the next save.
    /// </summary>
    private IEnumerator IconTransForm(float time)
    {
        yield return new WaitForSeconds(time - 0.2f);
        icon.GetComponent<UITexture>().alpha = 0;

        yield return new WaitForSeconds(0.2f);
        iconPlist.transform.position = barPosition;
        Common.PlaySoundEffect("Common:038");
        iconPlist.GetComponent<ParticleSystem>().Play();
        icon.GetComponent<Animator>().Play("Blend Tree");
        icon.transform.position = DataManagerShortcuts.GetSavedPositon(icon);
        icon.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(icon);
        icon.transform.DORotate(new Vector3(0, 0, 0), 0.01f);
    }

    private void initJieTu(int indexjs)
    {
        RenderTexture rt = CameraTT.GetComponent<Camera>().targetTexture;
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D(rt.width, rt.height);
        screenShot.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        CandyUtils.SaveTextureToPersistent(ref screenShot, "p009_cream_" + indexjs + "_s");
        diy_panel.SetActive(false);
    }
    private void SetActiveFood(bool food)
    {
        frame.SetActive(food);
        trash_panel.SetActive(food);
        _ball.SetActive(food);
        icestand.SetActive(food);
    }
    private void SetDiyballActive(bool diyballBool)
    {
        for (int i = 0; i < 3; i++)
        {
            diyball[i].SetActive(diyballBool);
        }
    }
    private void SetEarrActive(bool earBool)
    {
        for (int i = 0; i < 7; i++)
        {
            ear001[i].SetActive(earBool);
        }
    }
    private void SetFaceActive(bool faceBool)
    {
        for (int i = 0; i < 7; i++)
        {
            face001[i].SetActive(faceBool);
        }
    }
    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();

        checkVideoIsReady();
    }
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }



    /// <summary>
    /// Closing the store only clears the tap guard and flags so the wheels respond again. For any
    /// other unlock type, the item's parent name tells whether it belongs to the ear wheel, the
    /// face wheel or the colour container, and that selection is applied as in the tap handlers,
    /// with an unlock burst at the icon; both wheels are then marked held.
    /// </summary>
    public override void clickItemCallback(UnlockType _unlocktype, GameObject item)
    {
        if (_unlocktype == UnlockType._storeclose)
        {
            eariconItemOnClickBool = false;
            faceiconItemOnClickBool = false;
            incoItemOnClikc = false;
            return;
        }
        
            string s = item.transform.parent.name;

            if (s == "spin_l")
            {
                earJs = int.Parse(item.name);
                itemunlock.transform.position = earicon[int.Parse(item.name)].gameObject.transform.position;
                itemunlock.GetComponent<ParticleSystem>().Play();
                SetEarrActive(false);
                ear001[int.Parse(item.name)].SetActive(true);
                ear001[int.Parse(item.name)].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);

                string debugStr = "p009_ear_" + (int.Parse(item.gameObject.name) + 1);
                IsRightItem(item.gameObject, debugStr);
                chooseBool = false;
                earJs = int.Parse(item.name);
            }
            if (s == "spin_r")
            {
                SetFaceActive(false);
                faceJs = int.Parse(item.name);
                itemunlock.transform.position = faceicon[int.Parse(item.name)].gameObject.transform.position;
                itemunlock.GetComponent<ParticleSystem>().Play();
                face001[int.Parse(item.name)].SetActive(true);
                face001[int.Parse(item.name)].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", true);
                chooseBool = false;


                string debugStr = "p009_face_" + (int.Parse(item.gameObject.name) + 1);
                IsRightItem(item.gameObject, debugStr);

                faceJs = int.Parse(item.name);
            }
            if (s == "color_container")
            {
                diyballJs = int.Parse(item.name);
                itemunlock.transform.position = color[int.Parse(item.name)].gameObject.transform.position;
                itemunlock.GetComponent<ParticleSystem>().Play();


                string debugStr = "p009_color_" + (int.Parse(item.gameObject.name) + 1);
                IsRightItem(item.gameObject, debugStr);

                colorchoose.transform.position = color[int.Parse(item.name)].transform.position;
                Diyball001.GetComponent<UISprite>().spriteName = "color00" + (int.Parse(item.name) + 1);
                diyballJs = int.Parse(item.name);
            }
            spin_rBool = true;
            spin_lBool = true;
        
    }

    /// <summary>
    /// Plays the finger tip from the object named by myUtils.scrollName to the screen center;
    /// nothing happens when no such object is found.
    /// </summary>
    private void ScrollMenuTip()
    {
        _c001 = GameObject.Find(myUtils.scrollName);

        if (_c001 != null)
        {
            PlayFingerMoveTip(_c001.transform.position, Screen_Center.transform.position);
        }
    }

    public GameObject _c001 = null;

    private GameObject fingerMoveTipGo = null;
    /// <summary>
    /// One tip object is created under Top_Ui2 on first use and then reused. Each call stops it,
    /// sets the start delay (5 seconds by default), two moves per round, a 6 second restart delay,
    /// a 2 second move and endless repeat, then starts it.
    /// </summary>
    private void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos, float start = 5.0f)
    {
        StopFingerMoveTip();

        if (fingerMoveTipGo == null)
        {
            fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", GameObject.Find("Top_Ui2"));
        }

        var fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
        fingerMoveTip.startDelay = start;
        fingerMoveTip.tipCount = 2;
        fingerMoveTip.restartDelay = 6f;
        fingerMoveTip.duration = 2f;
        fingerMoveTip.repeatForver = true;
        fingerMoveTip.startPos = startPos;
        fingerMoveTip.endPos = endPos;
        fingerMoveTip.PlayFingerTip();
    }

    private void StopFingerMoveTip()
    {
        if (fingerMoveTipGo != null)
        {
            var fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            fingerMoveTip.StopFingerTip();
        }
    }


    /// <summary>
    /// Hides the trash, finger tip, both lists, pinch tip and decoration edit box so they stay out
    /// of the snapshot.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        trash_panel.SetActive(false);

        if (fingerMoveTipGo != null)
        {
            fingerMoveTipGo.SetActive(false);
        }

        if (m_scrollLayerT != null)
        {
            m_scrollLayerT.gameObject.SetActive(false);
        }

        if (m_scrollLayer != null)
        {
            m_scrollLayer.gameObject.SetActive(false);
        }

        if (deocPlayTip != null)
        {
            deocPlayTip.SetActive(false);
        }

        if (_decorationLayerEx != null)
        {
            _decorationLayerEx.RemoveRotateScaleBox();
        }
    }

    /// <summary>
    /// Shows again what the before-snapshot hook hid, apart from the edit box.
    /// </summary>
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        trash_panel.SetActive(true);

        if (m_scrollLayerT != null)
        {
            m_scrollLayerT.gameObject.SetActive(true);
        }

        if (m_scrollLayer != null)
        {
            m_scrollLayer.gameObject.SetActive(true);
        }

        if (deocPlayTip != null)
        {
            deocPlayTip.SetActive(true);
        }

        if (fingerMoveTipGo != null)
        {
            fingerMoveTipGo.SetActive(true);
        }
    }

    /// <summary>
    /// P009 starts the saved thumbnail names in SaveIceCream, while P009_4 is passed to the
    /// decoration pinch tip.
    /// </summary>
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P009;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P009_4;
    }
}
