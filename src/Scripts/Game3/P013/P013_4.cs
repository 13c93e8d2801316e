/*
 * Runs the freezing page of the P013 sequence. SuperAwake calls initStartGame, which applies the
 * saved "P013" sprite choice, hides freeze002_A, freeze002_B, on and the hints, and parks M001
 * below the screen after saving its scene position. startGame runs gameStart, which slides M001 up
 * to muzi_pos, blinks an arrow hint and waits for a tap. The tap sends the panel to its saved
 * position, and StartGame then shows freeze002_A and a blinking click hint beside the off object.
 * Clicking off runs OffOnClickIEnume, which plays snow, fades freeze002_B in and huhu out, shows
 * freeze002_C, adds a rating star and loads P013_5.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class P013ChooseStyle04 : PBase
{
    /// <summary>
    /// Counts click-hint showings between sound cues in PlayclickTip. Starting at 50 makes the
    /// first showing play the cue at once.
    /// </summary>
    int clickTipIndex = 50;
    GameObject _freeze02;
    GameObject Screen_Bottom;
    GameObject Screen_Center;
    GameObject freeze002_A;
    GameObject freeze002_B;
    GameObject freeze002_C;
    GameObject muzi_panel;
    GameObject muzi_pos;
    GameObject snow;
    GameObject tip02;
    GameObject huhuPanel;
    GameObject on;
    GameObject off;
    GameObject ice;
    GameObject arrowtip;
    /// <summary>
    /// The wait before each arrow blink round: 1 s for the first round, then 6 s once LoopArrowtip
    /// sets it.
    /// </summary>
    float indexTime;

    GameObject arrow;
    GameObject clickTip;

    GameObject snowSysTem;

    //游戏初始化
     void initStartGame()
    {
        indexTime = 1;
        snowSysTem = GameObject.Find("snow");
        snowSysTem.GetComponent<ParticleSystem>().Stop();
        arrow = GameObject.Find("arrow");
        clickTip = GameObject.Find("clickTip");
        clickTip.SetActive(false);
        Screen_Bottom = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Bottom");
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        tip02 = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center"), "tip02");
        tip02.GetComponent<ParticleSystem>().Stop();
        _freeze02 = Screen_Center.transform.Find("freeze02").gameObject;

        freeze002_A = _freeze02.transform.Find("freeze002_A").gameObject;
        freeze002_A.SetActive(false);

        freeze002_B = _freeze02.transform.Find("freeze002_B").gameObject;
        freeze002_B.SetActive(false);

        // freeze002_C keeps its scene state here. StartGame hides it, and OffOnClickIEnume shows
        // it again at the end.
        freeze002_C = _freeze02.transform.Find("freeze002_C").gameObject;
        
        
        muzi_panel = GameObject.Find("M001").gameObject;
        // This saves M001's scene position before it is moved. OnMuziClickEnd tweens the panel
        // back to it after the tap.
        DataManagerShortcuts.SaveCurrentPosition(muzi_panel);
        // The saved value picks sprite names; for example, 2 gives muzi002, stick002, ice002,
        // huhu02 and muzi002_f.
        int name = myUtils.MyGetDataInt("P013");
        ice = GameObject.Find("ice");
        GameObject.Find("muzi").GetComponent<UISprite>().spriteName = "muzi00" + name;
        GameObject.Find("stick").GetComponent<UISprite>().spriteName = "stick00" + name;
        ice.GetComponent<UISprite>().spriteName = "ice00" + name;
        GameObject.Find("huhu").GetComponent<UISprite>().spriteName = "huhu0" + name;
        GameObject.Find("muzi_f").GetComponent<UISprite>().spriteName = "muzi00" + name + "_f";
       

        muzi_pos = GameObject.Find("muzi_pos");
       
        muzi_panel.transform.position = muzi_pos.transform.position;
        arrowtip = GameObject.Find("arrowtip").gameObject;
        arrowtip.SetActive(false);
        on = GameObject.Find("on").gameObject;
        on.SetActive(false);
        off = GameObject.Find("off").gameObject;
        // huhuPanel is the same huhu object whose sprite was set above; GradualChange fades it
        // out.
        huhuPanel = GameObject.Find("huhu").gameObject;
        // Keeps muzi_pos's x and z but places the panel one world unit below the bottom edge, so
        // gameStart can slide it up to muzi_pos.
        muzi_panel.transform.position = new Vector3(muzi_panel.transform.position.x, Screen_Bottom.transform.position.y - 1,
            muzi_panel.transform.position.z);
    }


    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initStartGame();
    }
    void PlayclickTip()
    {
        // Runs every 0.5 s and toggles clickTip. The counter rises only on ticks that are about to
        // show the hint: from 50 the first tick gives 51, plays the cue and resets to 0. After
        // that the cue plays on every sixth showing, about every 6 s.
        if (clickTip.activeSelf == false)
        {
            clickTipIndex++;
        }
        if (clickTipIndex >= 6)
        {
            Common.PlaySoundEffect("Common:023");
            clickTipIndex = 0;
        }
        clickTip.SetActive(!clickTip.activeSelf);
    }

    //游戏开始
    public override void startGame()
    {
        base.startGame();
        showGameStart();
        m_commonUI.showStar(true, 1f, false);
        m_commonUI.lightToStar(myUtils.rating, false, true);
    }

    //游戏开始
    private void showGameStart()
    {
        StartCoroutine("gameStart");
    }
    IEnumerator gameStart()
    {
        // Waits 1 s, starts the slide-in, waits 1 s more, then starts the hints and the voice. The
        // voice repeats every 10 s, starting at 10 s, until OnMuziClickEnd cancels it.
        yield return new WaitForSeconds(1);
        myUtils.MoveIn(muzi_panel, muzi_pos.transform.position, false);
        yield return new WaitForSeconds(1);
        Arrowtip();
        Common.PlaySoundEffect("P013:001");
        InvokeRepeating("PlaySoundLoop", 10, 10);

         // The tap handlers are attached only at the end of this coroutine, after the slide-in has
         // started.
         NGUIEventDelegate dividerDelegate = muzi_panel.AddComponent<NGUIEventDelegate>();
         dividerDelegate.OnTouchBegin += OnMuziClickBegin;
         dividerDelegate.OnMoving += OnMuziClickMoving;
         dividerDelegate.OnTouchEnd += OnMuziClickEnd;
    }
    void PlaySoundLoop()
    {
        Common.PlaySoundEffect("P013:001");
    }
    private void OnMuziClickBegin(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");

        // Stopping by name works because Arrowtip and LoopArrowtip start this coroutine by name.
        StopCoroutine("LoopArrowtip");
        arrowtip.SetActive(false);
    }
    private void OnMuziClickMoving(NGUIEventDelegate sender)
    {
        // No handler moves the panel; any movement just ends the touch through myUtils, so only a
        // tap counts.
        myUtils.EndCurrentTouch();
    }
    private void OnMuziClickEnd(NGUIEventDelegate sender)
    {
        // Turning the collider off makes the tap count only once.
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        StopLoopArrowTip();
        if (arrowtip != null)
        {
            arrowtip.SetActive(false);
        }
        CancelInvoke("PlaySoundLoop");
        muzi_panel.transform.DOMove(DataManagerShortcuts.GetSavedPositon(muzi_panel), 0.5f);
        // StartGame's first 0.5 s wait lasts as long as this return tween.
        StartCoroutine(StartGame());
    }

   

    void Arrowtip()
    {
        arrowtip.SetActive(false);
        StartCoroutine("LoopArrowtip");
    }
    IEnumerator LoopArrowtip()
    {
        // Each round waits indexTime, toggles the arrow three times 0.5 s apart and then hides it,
        // so rounds after the first last 7.5 s (6 + 3 × 0.5). The coroutine restarts itself by
        // name so that StopCoroutine("LoopArrowtip") can end the chain.
        yield return new WaitForSeconds(indexTime);
        arrowtip.SetActive(!arrowtip.activeSelf);
        yield return new WaitForSeconds(0.5f);
        arrowtip.SetActive(!arrowtip.activeSelf);
        yield return new WaitForSeconds(0.5f);
        arrowtip.SetActive(!arrowtip.activeSelf);
        yield return new WaitForSeconds(0.5f);
        arrowtip.SetActive(false);
        indexTime = 6;
        StartCoroutine("LoopArrowtip");
    }
    /// <summary>
    /// 结束不停进行点击
    /// </summary>
    void StopLoopArrowTip()
    {
        StopCoroutine("LoopArrowtip");
        arrowtip.SetActive(false);
    }



    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject magic002 = myUtils.InstantiateDump("magic002");
        myUtils.PlayStopParticles(magic002, muzi_panel.transform.position);
        Common.PlaySoundEffect("Common:045");
        yield return new WaitForSeconds(1);
        
        // Swaps freeze002_C for freeze002_A.
        freeze002_C.SetActive(false);
        freeze002_A.SetActive(true);
        Common.PlaySoundEffect("P013:018");
        yield return new WaitForSeconds(0.5f);
        HfAnimationUtils.ShowScaleHint(off);        
        tip02.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(1f);
        // The click hint starts blinking every 0.5 s, and the off object becomes clickable only
        // from here on.
        InvokeRepeating("PlayclickTip", 0, 0.5f);
        off.AddComponent<NGUIEventDelegate>().OnSingleClick += OnOffClick;
    }
    void OnOffClick(NGUIEventDelegate sender)
    {

        // Turning the collider off makes the click count only once.
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        tip02.GetComponent<ParticleSystem>().Stop();
        Destroy(tip02);
        snowSysTem.GetComponent<ParticleSystem>().Play();
        Common.PlaySoundEffect("P013:017");
        CancelInvoke("PlayclickTip");
        CancelInvoke("PlayclickTip");
        // clickTip is hidden and then destroyed; the snapshot hooks check it for null afterwards.
        clickTip.GetComponent<UISprite>().alpha = 0;
        Destroy(clickTip);

        StartCoroutine("OffOnClickIEnume");
    }

    IEnumerator OffOnClickIEnume()
    {
        // Swaps off for on and starts freeze002_B at alpha 0 so GradualChange can fade it in.
        off.SetActive(false);
        on.SetActive(true);
        freeze002_B.SetActive(true);
        freeze002_B.GetComponent<UISprite>().alpha = 0;
        InvokeRepeating("GradualChange", 0, 0.01f);
        // The snow lasts 0.5 + 5.5 = 6 s. Then the switch shows off again and only freeze002_C
        // remains visible.
        yield return new WaitForSeconds(0.5f);
        Common.PlaySoundEffect("P013:019");
        yield return new WaitForSeconds(5.5f);
        snowSysTem.GetComponent<ParticleSystem>().Stop();
        Common.StopSoundEffect("P013:019");
        Common.PlaySoundEffect("P013:020");
        on.SetActive(false);
        off.SetActive(true);
        
        freeze002_C.SetActive(true);
        freeze002_A.SetActive(false);
        freeze002_B.SetActive(false);
        GameObject bigfinish02 = myUtils.InstantiateDump("bigfinish02");
        Common.PlaySoundEffect("P013:021");
        myUtils.PlayStopParticles(bigfinish02, muzi_panel.transform.position);
        showCommonUIRating(-1);
          yield return new WaitForSeconds(1);
          gotoScene(PageNumber.P013_5);
       
    }
    void GradualChange()
    {
        // Each tick adds 0.002 to freeze002_B's alpha and takes 0.002 from huhu's, so from 0 the
        // crossfade needs 500 ticks before the repeat cancels itself.
        if (freeze002_B.GetComponent<UISprite>().alpha < 1)
        {
         
            freeze002_B.GetComponent<UISprite>().alpha = freeze002_B.GetComponent<UISprite>().alpha + 0.002f;
            huhuPanel.GetComponent<UISprite>().alpha = huhuPanel.GetComponent<UISprite>().alpha - 0.002f;
        }
        else
        {
            CancelInvoke("GradualChange");
            
        }
    }


    private void showCommonUIRating(int ratingIndex)
    {
        // Adds one to the shared rating, then lights stars up to it unless three are already lit.
        myUtils.rating++;
        if (m_commonUI.getLightStarCnt() != 3)
        {
            m_commonUI.lightToStar(myUtils.rating, true, true);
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

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        // arrow and clickTip are hidden while the snapshot is taken and restored afterwards.
        // clickTip may already be destroyed by OnOffClick, hence the null checks.
        arrow.GetComponent<UISprite>().alpha = 0;
        if (clickTip != null)
        {
            clickTip.GetComponent<UISprite>().alpha = 0;
        }
    }
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        arrow.GetComponent<UISprite>().alpha = 1;
        if (clickTip != null)
        {
            clickTip.GetComponent<UISprite>().alpha = 1;
        }  
    }
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P013;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P013_4;
    }
}
