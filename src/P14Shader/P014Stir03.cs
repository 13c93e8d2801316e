/*
 * Runs the oven step of the baking mini-game. Setup reads the five "P014" slot values saved by the
 * previous scene to choose sprites for the raw pieces and the baked cookies. A tray then slides up
 * into the oven, and a blinking arrow prompts the player. Touching the tray sends it back to its
 * saved position, opens the oven door and arms the switch, while a blinking hand prompts a click.
 * The click runs the bake: cookies fade in and a red glow builds under smoke for five seconds. The
 * scene then sets the rating and moves on.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P014Stir03 : PBase
{
    protected GameObject Screen_Center;
    protected GameObject Screen_Bottom;
    protected GameObject _oven02;
    protected GameObject _red;
    protected GameObject _ovendish;
    protected GameObject _door01;
    protected GameObject _door02;
    protected GameObject _on;
    protected GameObject _off;
    protected GameObject tip02;
    protected GameObject smoke02;

    /// <summary>
    /// Five raw-piece sprites and five baked-cookie sprites, keyed 0 to 4 to match the slot indices
    /// saved by the previous scene.
    /// </summary>
    protected Dictionary<int, GameObject> _dicHuhu;
    protected Dictionary<int, GameObject> _cookie001;
    private GameObject bigfinish02;
    private GameObject ArowsTip;
    private GameObject handTip;
    private GameObject Top_Ui;
    private GameObject offPosition;
    private int tipIndex;
    /// <summary>
    /// Set by the switch click. It stops the hand-tip loop from rescheduling itself.
    /// </summary>
    private bool tipIndexBool;//是否结束


    protected override void SuperAwake()
    {
        base.SuperAwake();
       
        initGameStart();
    }

    protected void initGameStart()
    {
        _dicHuhu = new Dictionary<int, GameObject>();
        _cookie001 = new Dictionary<int, GameObject>();
        Top_Ui = GameObject.Find("Top_Ui");
        offPosition = GameObject.Find("offPosition");
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        Screen_Bottom = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Bottom");

        _oven02 = WJUtils.FindGameObjectByName(Screen_Center, "oven02");
        _red = WJUtils.FindGameObjectByName(_oven02, "red");
        _red.SetActive(false);
        _door01 = WJUtils.FindGameObjectByName(_oven02, "door01");
        _door01.SetActive(false);
        _door02 = WJUtils.FindGameObjectByName(_oven02, "door02");
        _on = WJUtils.FindGameObjectByName(_oven02, "on");
        _off = WJUtils.FindGameObjectByName(_oven02, "off");

        // Both particle objects sit under oven01 and stay stopped until the switch is armed and
        // the bake starts.
        tip02 = Screen_Center.transform.Find("oven01").gameObject.transform.Find("tip02").gameObject;
        tip02.GetComponent<ParticleSystem>().Stop();
        smoke02 = Screen_Center.transform.Find("oven01").gameObject.transform.Find("smoke02").gameObject;
        smoke02.GetComponent<ParticleSystem>().Stop();

        _ovendish = WJUtils.FindGameObjectByName(Screen_Center, "ovendish");
        _ovendish.SaveCurrentPosition();//保存原始位置
        var dividerDelegateEgg = _ovendish.AddComponent<NGUIEventDelegate>();
        dividerDelegateEgg.OnTouchBegin += OnToolTouchBegin;
        dividerDelegateEgg.OnMoving += OnToolMoving;
        dividerDelegateEgg.OnTouchEnd += OnToolTouchEnd;
        // The tray ignores touches until `showGameStart` has moved it in. It is parked half a unit
        // below the bottom screen edge.
        _ovendish.GetComponent<BoxCollider>().enabled = false;
        _ovendish.transform.position = new Vector3(_ovendish.transform.position.x, Screen_Bottom.transform.position.y - 0.5f, _ovendish.transform.position.z);

        GameObject _dish = _ovendish.transform.Find("dish").gameObject;
        // A missing or non-positive saved value falls back to 1. A saved 3 gives sprites "huhu03"
        // and "cookie003".
        for (int i = 0; i < 5; i++)
        {
            int index = myUtils.MyGetDataInt("P014" + i.ToString());
            if (index <= 0)
            {
                index = 1;
            }
            _dicHuhu.Add(i, _dish.transform.Find("huhu0" + (i + 1)).gameObject);
            _dicHuhu[i].GetComponent<UISprite>().spriteName = "huhu0" + index.ToString();
            _cookie001.Add(i, _dish.transform.Find("cookie00" + (i + 1)).gameObject);
            _cookie001[i].GetComponent<UISprite>().spriteName = "cookie00" + index.ToString();
            // Baked cookies start fully transparent, and `GradientShow` fades them in during the
            // bake.
            _cookie001[i].GetComponent<UISprite>().alpha = 0;
        }

        bigfinish02 = WJUtils.FindGameObjectByName(Screen_Center, "bigfinish02");
        bigfinish02.GetComponent<ParticleSystem>().Stop();

        ArowsTip = GameObject.Find("ArowsTip");
        ArowsTip.SetActive(false);
    }

    private void OnToolTouchBegin(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        // The first touch stops the arrow blinking and disables the tray's collider, so the tray
        // reacts only once.
        CancelInvoke("PlayArowsTip");
        ArowsTip.SetActive(false);
        _ovendish.GetComponent<BoxCollider>().enabled = false;
    }

    private void OnToolMoving(NGUIEventDelegate sender)
    {
        // Any drag ends the touch at once, so the tray acts like a tap.
        myUtils.EndCurrentTouch();
    }

    private void OnToolTouchEnd(NGUIEventDelegate sender)
    {
        _ovendish.GetComponent<BoxCollider>().enabled = false;
        _ovendish.transform.DOMove(_ovendish.GetSavedPositon(), 0.5f);
        StartCoroutine("ToolIconClickEnd");
    }

    /// <summary>
    /// The tray returns over 0.5 s, then magic particles play. One second later the door opens, the
    /// tip particles start and the switch becomes clickable.
    /// </summary>
    private IEnumerator ToolIconClickEnd()
    {
        yield return new WaitForSeconds(0.5f);
        PlayParticles("magic002");
        Common.PlaySoundEffect("Common:045");
        yield return new WaitForSeconds(1f);
        Common.PlaySoundEffect("P014:012");
        tip02.SetActive(true);
        _door01.SetActive(true); //显示烤箱1
        _door02.SetActive(false);
        tip02.GetComponent<ParticleSystem>().Play();
        // The click handler is added to the switch only at this point, so it cannot be clicked
        // before the door opens.
        _off.AddComponent<NGUIEventDelegate>().OnSingleClick += OnClick;
        StartCoroutine(startcoroutineTime());
    }

    /// <summary>
    /// Waits 0.3 s, then starts the self-restarting hand blink.
    /// </summary>
    private IEnumerator startcoroutineTime()
    {
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(PlayHandTip());
    }

    /// <summary>
    /// Disables the switch collider and sets `tipIndexBool`. Destroying the hand tip and setting
    /// that flag ends the hand-tip loop, which restarts only while the tip exists.
    /// </summary>
    private void OnClick(NGUIEventDelegate sender)
    {
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        tipIndexBool = true;

        Common.PlaySoundEffect("P014:011");
        tip02.GetComponent<ParticleSystem>().Stop();
        _red.SetActive(true);
        if (handTip != null)
        {
            handTip.GetComponent<UISprite>().alpha = 0;
            handTip.SetActive(false);
            Destroy(handTip);
        }
        // The red glow becomes visible but starts transparent, and `GradientShow` raises it during
        // the bake.
        _red.GetComponent<UISprite>().alpha = 0;
        StopCoroutine(PlayHandTip());
        _off.SetActive(false);
        smoke02.GetComponent<ParticleSystem>().Play();
        StartCoroutine(OnClickEnd());
        // Starts the fade immediately and repeats it every 0.2 s.
        InvokeRepeating("GradientShow", 0, 0.2f);
    }

    /// <summary>
    /// Bake timeline: 5 s of smoke and glow, then the switch resets. After 1 s the door swaps back
    /// and particles play. After another 1 s comes the finish effect and a rating of 2, and after a
    /// further 1 s the scene moves to P014_4.
    /// </summary>
    private IEnumerator OnClickEnd()
    {
        Common.PlaySoundEffect("P014:013");
        yield return new WaitForSeconds(5f);
        smoke02.GetComponent<ParticleSystem>().Stop();
        _red.SetActive(false);
        _off.SetActive(true);
        yield return new WaitForSeconds(1f);
        _door02.SetActive(true);
        _door01.SetActive(false);

        Common.PlaySoundEffect("P014:014");

        GameObject deco005 = myUtils.InstantiateDump("deco05");
        deco005.GetComponent<ParticleSystem>().Play();

        Common.PlaySoundEffect("Common:045");
        yield return new WaitForSeconds(1f);
        Common.PlaySoundEffect("P014:015");
        bigfinish02.GetComponent<ParticleSystem>().Play();
        Common.PlaySoundEffect("Common:045");

        showCommonUIRating(2);

        yield return new WaitForSeconds(1f);
        gotoScene(PageNumber.P014_4);
    }

    /// <summary>
    /// Stores the rating and animates the stars, unless three stars are already lit.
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
    /// Each tick adds 0.1 to every cookie's alpha. The glow gets 0.015 per cookie, which is 0.075
    /// per tick. Cookies reach 1 in about ten ticks, roughly 2 s, leaving the glow near 0.75. Only
    /// cookie 0 is checked to stop the fade.
    /// </summary>
    private void GradientShow()
    {
        if (_cookie001[0].GetComponent<UISprite>().alpha < 1f)
        {
            foreach (var d in _cookie001.Values)
            {
                d.GetComponent<UISprite>().alpha += 0.1f;
                _red.GetComponent<UISprite>().alpha += 0.015f;
            }
        }
        else
        {
            CancelInvoke("GradientShow");
        }
    }

    public override void startGame()
    {
        base.startGame();
        StartCoroutine(showGameStart());
        m_commonUI.showStar(true, 1.0f, false);
        m_commonUI.lightToStar(myUtils.rating, false, true);
    }

    

    protected override void SuperStart()
    {
        base.SuperStart();

    }

    protected IEnumerator showGameStart() 
    {
        yield return new WaitForSeconds(1);
       
        // Moves the tray from below the screen to the ovenPos marker.
        myUtils.MoveIn(_ovendish, GameObject.Find("ovenPos").transform.position,false);
        yield return new WaitForSeconds(0.5f);
        // `Range` with integers excludes 3, so the voice line plays with a one-in-three chance.
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            Common.PlaySoundEffect("Common:060");
        }

        Debug.Log(rand);
        // Toggles the arrow every second, so it blinks on and off until the tray is touched.
        InvokeRepeating("PlayArowsTip", 1, 1f);
        _ovendish.GetComponent<BoxCollider>().enabled = true;
    }


    private void PlayParticles(string name)
    {
        GameObject newGO = myUtils.InstantiateDump(name);
        myUtils.PlayStopParticles(newGO, Screen_Center.transform.position);
    }

    private void PlayArowsTip()
    {
        ArowsTip.SetActive(!ArowsTip.activeSelf);
    }

    //手闪的提示
    private IEnumerator PlayHandTip()
    {
        // One blink cycle: the hand appears over offPosition, then is hidden for 0.5 s and shown
        // for 0.5 s. After another 0.5 s the coroutine starts itself again if the hand still
        // exists. `tipIndex` counts cycles, and every fifth cycle replays the click sound.
        if (tipIndexBool == false)
        {
            if (handTip == null)
            {
                handTip = Common.InstantiateDump("prefab/Tip/clickTip", GameObject.Find("tip"));
                Common.PlaySoundEffect("Common:023");
            }
            if (tipIndexBool)
            {
                handTip.GetComponent<UISprite>().alpha = 0;
            }
         
            handTip.transform.position = offPosition.transform.position;
            yield return new WaitForSeconds(0.5f);
            if (handTip != null)
            {
                handTip.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
            if (handTip != null)
            {
                handTip.SetActive(true);
                tipIndex++;
                if (tipIndex >= 5 && tipIndexBool == false)
                {
                    Common.PlaySoundEffect("Common:023");
                    tipIndex = 0;
                }
            }
            yield return new WaitForSeconds(0.5f);
            if(handTip != null)
            {
                StartCoroutine(PlayHandTip());
            }
       

        }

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
    /// During a snapshot the arrow and hand tips become transparent instead of being deactivated,
    /// so their blinking state survives. `OnNotifySnapshotClose` restores full alpha.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        ArowsTip.GetComponent<UISprite>().alpha = 0;
        if (handTip != null)
        {
            handTip.GetComponent<UISprite>().alpha = 0;
        }
   

    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        ArowsTip.GetComponent<UISprite>().alpha = 1;
        if (handTip != null)
        {
            handTip.GetComponent<UISprite>().alpha = 1;
        }
     

    }

    /// <summary>
    /// P014 is this scene's start page, and P014_3 its own page, the one the previous scene loads.
    /// </summary>
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P014;
    }


    protected override PageNumber GetPageNum()
    {
        return PageNumber.P014_3;
    }
}
