/*
 * Runs the third step: a board panel slides in from the left, and a blinking arrow plus a spoken
 * prompt repeated every 10 s point at the cuipi spine. Any touch on it counts as rolling it up.
 * The roll plays its animation and sounds, shows finish06 and loads P009_4 about 2.1 s after
 * release, and the next button goes straight there.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class P009Make03 : PBase
{
    private GameObject _borad_panel;
    private GameObject Screen_Left;
    private GameObject finish06;
    private GameObject cuipi;
    private GameObject cuipi01;
    private GameObject cuipiSpine;
    private GameObject arrow;

    public P009Make03()
    {
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        initGameStart();
    }

    /// <summary>
    /// 游戏初始化
    /// </summary>
    private void initGameStart()
    {
        // The result and hint objects start hidden, and the board is parked one unit left of
        // Screen_Left after its home position is saved for MoveIn.
        finish06 = GameObject.Find("finish06");
        finish06.SetActive(false);
        cuipi = GameObject.Find("cuipi");
        cuipi.SetActive(false);
        cuipi01 = GameObject.Find("cuipi01");
        cuipi01.SetActive(false);
        cuipiSpine = GameObject.Find("cuipiSpine");
        NGUIEventDelegate script = cuipiSpine.AddComponent<NGUIEventDelegate>();
        script.OnTouchBegin += new NGUIEventDelegate.EventParams(OnCuipiSpineTouchBegin);
        script.OnMoving += new NGUIEventDelegate.EventParams(OnCuipiSpineMoving);
        script.OnTouchEnd += new NGUIEventDelegate.EventParams(OnCuipiSpineTouchEnd);
        arrow = GameObject.Find("arrow");
        arrow.SetActive(false);

        _borad_panel = WJUtils.FindGameObjectByName(GameObject.Find("UI Root/Screen_Center") ,"borad_panel");
        DataManagerShortcuts.SaveCurrentPosition(_borad_panel);
        Screen_Left = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Left");
        _borad_panel.transform.position = new Vector3(Screen_Left.transform.position.x - 1f, _borad_panel.transform.position.y, _borad_panel.transform.position.z);
    }
    private void OnCuipiSpineTouchBegin(NGUIEventDelegate sender)
    {
        // The arrow is hidden by alpha, so the blink coroutine, which only toggles active state,
        // keeps running but shows nothing.
        arrow.GetComponent<UISprite>().alpha = 0f;
    }

    private void OnCuipiSpineMoving(NGUIEventDelegate sender)
    {
        // The touch ends on the first move, so any drag counts as the roll gesture, whatever its
        // distance or direction.
        myUtils.EndCurrentTouch();
    }
    private void OnCuipiSpineTouchEnd(NGUIEventDelegate sender)
    {
        // The reminder loop is cancelled and the collider disabled, so the roll runs once.
        CancelInvoke("PlaySoundLoop");
        Common.PlaySoundEffect("P009:014");
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;
        sender.gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniRoll",false);
        arrow.GetComponent<UISprite>().alpha = 0f;
        StartCoroutine(GameOver());
    }
    private IEnumerator GameOver()
    {
        // After release: at 1 s finish06 and sound 015 start, at 1.3 s sound 014 stops, at 2.1 s
        // sound 015 stops and the page changes.
        yield return new WaitForSeconds(1f);
        Common.PlaySoundEffect("P009:015");
        finish06.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        Common.StopSoundEffect("P009:014");
        yield return new WaitForSeconds(0.8f);
        Common.StopSoundEffect("P009:015");
        gotoScene(PageNumber.P009_4);
    }
    public override void startGame()
    {
        base.startGame();
        showGameStart();
        m_commonUI.lightToStar(myUtils.rating, false, true);
        m_commonUI.showStar(true, 1f, false);
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    //游戏开始
    private void showGameStart()
    {
        StartCoroutine(ShowNetButton()); 
    }

    protected IEnumerator ShowNetButton() {

        yield return new WaitForSeconds(0.5f);
        
        myUtils.MoveIn(_borad_panel, DataManagerShortcuts.GetSavedPositon(_borad_panel), false);

        SetSceneTouchEnable(true);

        yield return new WaitForSeconds(0.5f);
        SetSceneTouchEnable(true);
        StartCoroutine(PlayArrowTip());
        // 播放操作按钮的声音
        if (!Common.IsPlaySoundEffect("P009:001"))
        {
            Common.PlaySoundEffect("P009:001");
        }
        // The prompt plays at once unless already playing, then is retried every 10 s until the
        // roll cancels it.
        InvokeRepeating("PlaySoundLoop", 10f, 10f);
    }
    private void PlaySoundLoop()
    {
        if (!Common.IsPlaySoundEffect("P009:001"))
        {
            Common.PlaySoundEffect("P009:001");
        }
    }
    private IEnumerator PlayArrowTip()
    {
        // Restarts itself every second (0.5 s hidden, 0.5 s shown) with no stop condition, so the
        // blink lasts as long as the page.
        yield return new WaitForSeconds(0.5f);
        arrow.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        arrow.SetActive(false);
        StartCoroutine(PlayArrowTip());
    }
    protected override void onClickNextButton()
    {
        base.onClickNextButton();
        // The next button leads to the same page as finishing the roll.
        gotoScene(PageNumber.P009_4);
    }
    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P009;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P009_3;
    }

}
