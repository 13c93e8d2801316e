/*
 * Runs the step where the player picks one of four balls for the cake. Each ball's touch handlers
 * share one flow. Touch begin either hands off to showStoreOrVideo or highlights the ball and
 * shows a drag copy, `_ball`. Moving makes the copy follow the finger. Release tweens the copy to
 * `pos` and back, then records the ball's number. The saved sender, `saveDeleg`, lets
 * `clickItemCallback` replay that flow after an unlock. The first Next press saves the number
 * under "P012indexIce", plays a finish effect and opens page P012_5, which reads that value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class P012Materials_04 : PBase
{
    GameObject _plate;
    GameObject _huhu03;

    GameObject Screen_Left ;
    GameObject Screen_Top ;
    GameObject Screen_Center ;
    GameObject _ball ;
    /// <summary>
    /// Keys 0–3 map to the four balls, renamed "1".."4"; `_choosen` uses the same keys for each
    /// ball's highlight object.
    /// </summary>
    Dictionary<int ,GameObject> _dict;
    Dictionary<int ,GameObject> _choosen;
    GameObject pos;
    GameObject click_p;
    GameObject finish02_p;
    GameObject fingerMoveTipGo;
    bool gameOver;
    /// <summary>
    /// World point where the current touch began; moving and release compare the ball to it to tell
    /// a drag from a plain tap.
    /// </summary>
    Vector3 recordPosition;
    NGUIEventDelegate saveDeleg;
    /// <summary>
    /// True when the current touch went to showStoreOrVideo; the moving and end handlers then
    /// return at once.
    /// </summary>
    bool begin;

    GameObject ballT;
    /// <summary>
    /// Number (1–4) of the last released ball, 0 until one is released; GameOVer saves it.
    /// </summary>
    int indexIce;
    GameObject cake;
    protected override void SuperAwake ()
    {
        base.SuperAwake ();
        initGameStart ();
    }

    void initGameStart ()
    {
        gameOver = false;
        begin = false;
        ballT = GameObject.Find ("ballT");
        ballT.SetActive (false);
        indexIce = 0;
        _choosen = new Dictionary<int, GameObject> ();
        _dict = new Dictionary<int, GameObject> ();
        Screen_Left = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Left");
        Screen_Top = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Top");
        Screen_Center = GameObject.Find ("UI Root").FindGameObjectByName ("Screen_Center");
        _plate = GameObject.Find ("UI Root/Screen_Center").FindGameObjectByName ("plate");
        // The saved spot is the plate's on-screen position; the plate is then pushed off the left
        // edge so ShwoGameStart can slide it back in.
        DataManagerShortcuts.SaveCurrentPosition (_plate);
        int index = myUtils.MyGetDataInt ("matrix");
        cake = GameObject.Find ("cake");
        // Picks the cake sprite from the saved "matrix" value, e.g. 3 gives "cake03".
        cake.GetComponent<UISprite> ().spriteName = "cake0" + index;
        _huhu03 = GameObject.Find ("UI Root/Screen_Center/plate").FindGameObjectByName ("cake_s");
        _huhu03.GetComponent<UISprite> ().spriteName = "cake0" + index;
        // `_huhu03` keeps its on-screen spot here and is moved above the top edge below; the first
        // Next press slides it back.
        DataManagerShortcuts.SaveCurrentPosition (_huhu03);

        pos = GameObject.Find ("pos");
        _ball = GameObject.Find ("ball");
        // Release tweens always end at this saved spot.
        DataManagerShortcuts.SaveCurrentPosition (_ball);
        _ball.SetActive (false);
        // Finds "ball001".."ball004" and renames each to its number, so handlers can recover the
        // key: name "3" parses to 3, key 2.
        for (int i = 0; i < 4; i++) {
            _dict.Add (i, GameObject.Find ("ball00" + (i + 1)));
            (_dict [i]).name = (i + 1).ToString ();
            NGUIEventDelegate delegate1 = _dict [i].AddComponent<NGUIEventDelegate> ();
            delegate1.OnTouchBegin += new NGUIEventDelegate.EventParams (OnDividerTouchBegin);
            delegate1.OnMoving += new NGUIEventDelegate.EventParams (OnDividerMoving);
            delegate1.OnTouchEnd += new NGUIEventDelegate.EventParams (OnDividerTouchEnd);

            // Colliders stay off until ShwoGameStart enables them, so balls can't be touched
            // before the plate arrives.
            _dict [i].GetComponent<BoxCollider> ().enabled = false;
            m_scrollItemList.Add (_dict [i]);
            string key = "p012_ball_" + (i + 1) ;
            // Using `m_scrollItemList[i]` assumes the list held nothing before this loop, so index
            // i is the ball just added; the key is "p012_ball_1".."p012_ball_4".
            DataManagerShortcuts.SaveUserData (m_scrollItemList [i], PBase.ITEM_KEY, key);

            _choosen.Add (i, GameObject.Find ("ball00" + (i + 1) + "_choosen").gameObject);
            _choosen [i].SetActive (false);
        }

        _plate.transform.position = new Vector3 (Screen_Left.transform.position.x - 1f, _plate.transform.position.y, _plate.transform.position.z);

        _huhu03.transform.position = new Vector3 (_huhu03.transform.position.x, Screen_Top.transform.position.y + 1f, _huhu03.transform.position.z);

        click_p = Screen_Center.transform.Find ("click").gameObject;
        // Both effects start stopped and only play on a touch or at the finish.
        click_p.GetComponent<ParticleSystem> ().Stop ();
        finish02_p = Screen_Center.transform.Find ("bigdeco002").gameObject;
        finish02_p.GetComponent<ParticleSystem> ().Stop ();
    }

    void OnDividerTouchBegin (NGUIEventDelegate sender)
    {
        StopFingerMoveTip ();
        saveDeleg = sender;
        Common.PlaySoundEffect ("P012:018");
        // When showStoreOrVideo returns true, the touch is parked here and clickItemCallback can
        // replay it later.
        if (showStoreOrVideo (sender.gameObject)) {
            begin = true;
            return;
        } else {
            begin = false;
            // All ball colliders stay off until the release sequence re-enables them, blocking a
            // second touch mid-animation.
            BoolOnClick (false);
            _ball.SetActive (false);
            HiedChoosen ();
            _choosen [int.Parse (sender.name) - 1].SetActive (true);
            _ball.GetComponent<UISprite> ().spriteName = "ball_" + sender.name + "_02";
            _ball.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
            // Recorded at the same point as the ball, so a tap that never moves leaves the two
            // equal.
            recordPosition = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);

            click_p.transform.position = _ball.transform.position;
            click_p.GetComponent<ParticleSystem> ().Play ();
        }
    }

    void OnDividerMoving (NGUIEventDelegate sender)
    {
        if (begin)
            return;
        // Kills any running return tween so it doesn't fight the finger.
        _ball.transform.DOKill (false);
        myUtils.m_OnclickObj = sender.gameObject;
        _ball.transform.position = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
        // The copy appears only once the finger has moved off the start point.
        if (_ball.transform.position != recordPosition) {
            _ball.SetActive (true);
        }
    }

    void OnDividerTouchEnd (NGUIEventDelegate sender)
    {
        if (begin)
            return;
        showNextBtn ();
        // Gives e.g. "p012_ball_3", the same key stored at setup, for the pet-tip check.
        string key = "p012_ball_" + sender.gameObject.name;
        ballT.GetComponent<UISprite> ().spriteName = "ball_" + sender.name + "_01";
        indexIce = int.Parse (sender.name);

        // Sets rating 2 first; IsRightItem may then raise it to 3.
        showCommonUIRating (2);
        IsRightItem (_ball, key);
        Sequence seq = DOTween.Sequence ();
        // Drag: the copy tweens to `pos` in 0.5 s. Tap: it jumps there and waits 0.2 s. Either way
        // the return tween starts next.
        if (recordPosition != _ball.transform.position) {
            seq.Append (_ball.transform.DOMove (pos.transform.position, 0.5f));
        } else {
            _ball.SetActive (true);
            _ball.transform.position = pos.transform.position;
            seq.AppendInterval (0.2f);
        }
        // The return runs in its own 0.5 s OutBack sequence; the outer sequence waits 0.5 s, then
        // re-enables colliders and restarts the tip. A drag therefore unlocks input at about 1.0
        // s.
        seq.AppendCallback (() => {
            Sequence _separ = DOTween.Sequence ();
            _separ.Append (_ball.transform.DOMove (DataManagerShortcuts.GetSavedPositon (_ball), 0.5f).
                SetEase (Ease.OutBack));
            StartCoroutine (DownSoundPlay ());
        });
        seq.AppendInterval (0.5f);
        seq.AppendCallback (() => {
            BoolOnClick (true);
            PlayTip ();
        });
    }

    IEnumerator DownSoundPlay ()
    {
        yield return new WaitForSeconds (0f);

        Common.PlaySoundEffect ("P012:019");
    }

    /// <summary>
    /// Replays begin, moving and end with the saved sender. This is a full tap only if
    /// showStoreOrVideo now returns false; otherwise `begin` stays true and the other two return
    /// early.
    /// </summary>
    public override void clickItemCallback (UnlockType _unlocktype, GameObject item)
    {
        if (_unlocktype == UnlockType._storeclose)
            return;

        showCommonUIRating (2);
        OnDividerTouchBegin (saveDeleg);
        OnDividerMoving (saveDeleg);
        OnDividerTouchEnd (saveDeleg);
    }

    public override void startGame ()
    {
        base.startGame ();
        StartCoroutine (ShwoGameStart ());
        m_commonUI.showStar (true, 1, false);
        m_commonUI.lightToStar (myUtils.rating, false, true);

        MoveInUiDecorate ();
    }

    /// <summary>
    /// Slides the plate in and waits 1 s. It then starts the tip, enables the balls and plays the
    /// voice, which repeats every 10 s until Next cancels it.
    /// </summary>
    IEnumerator ShwoGameStart ()
    {
        myUtils.MoveIn (_plate, DataManagerShortcuts.GetSavedPositon (_plate));
        yield return new WaitForSeconds (1f);
        PlayTip ();

        foreach (var itm in _dict.Values) {
            itm.GetComponent<BoxCollider> ().enabled = true;
        }
        Common.PlaySoundEffect ("P012:002");

        InvokeRepeating ("PlaySoundLoop", 10f, 10f);
    }

    void PlaySoundLoop ()
    {
        Common.PlaySoundEffect ("P012:002");
    }

    void MoveInUiDecorate ()
    {
        bool _b = m_Pettips.isNeedShowPettips ("p012_ball");

        if (_b) {
            m_Pettips.show ();
        }
    }

    /// <summary>
    /// If `key` is the item the pet tip asks for, the rating goes to 3 and the tip is completed.
    /// </summary>
    void IsRightItem (GameObject obj, string key = "")
    {
        // obj => 正确的装饰品

        bool _b = m_Pettips.isRightItem (key);

        if (_b) {
            showCommonUIRating (3);
            m_Pettips.complete ();
        }
    }

    protected override void SuperStart ()
    {
        base.SuperStart ();
    }

    /// <summary>
    /// The first branch, taken while `gameOver` is false, stops the voice loop, runs GameOVer and
    /// slides `_huhu03` back; the other branch leaves for P012_5 at once.
    /// </summary>
    protected override void onClickNextButton ()
    {
        base.onClickNextButton ();
        StopFingerMoveTip ();
        if (!gameOver) {
            CancelInvoke ("PlaySoundLoop");

            StartCoroutine ("GameOVer");
            myUtils.MoveIn (_huhu03, DataManagerShortcuts.GetSavedPositon (_huhu03));
        } else {
            gotoScene (PageNumber.P012_5);
        }
    }

    /// <summary>
    /// Timeline: 0.3 s then a sound; 0.2 s then show `ballT` (its sprite was set at release) and
    /// save `indexIce`. After 0.5 s a sound and particles, then 1 s later P012_5, about 2 s in all.
    /// With no release, 0 is saved.
    /// </summary>
    IEnumerator GameOVer ()
    {
        m_Pettips.hide ();
        yield return new WaitForSeconds (0.3f);
        Common.PlaySoundEffect ("P012:020");
        yield return new WaitForSeconds (0.2f);
        ballT.SetActive (true);
        myUtils.MySaveData ("P012indexIce", indexIce);
        yield return new WaitForSeconds (0.5f);
        Common.PlaySoundEffect ("Common:045");

        finish02_p.GetComponent<ParticleSystem> ().Play ();
        yield return new WaitForSeconds(1f);

        gotoScene (PageNumber.P012_5);
    }

    void BoolOnClick (bool val)
    {
        foreach (var _ii in _dict) {
            _ii.Value.GetComponent<BoxCollider> ().enabled = val;
        }
    }

    protected void HiedChoosen ()
    {
        foreach (var _choo in _choosen) {
            _choo.Value.SetActive (false);
        }
    }

    protected override void OnFinishLoading ()
    {
        base.OnFinishLoading ();
        checkVideoIsReady ();
    }

    /// <summary>
    /// Stores the rating but redraws stars only while fewer or more than 3 are lit, so a later 2
    /// never dims a reached 3.
    /// </summary>
    void showCommonUIRating (int ratingIndex)
    {
        myUtils.rating = ratingIndex;
        if (m_commonUI.getLightStarCnt () != 3) {
            m_commonUI.lightToStar (myUtils.rating, true, true);
        }
    }

    protected override void SuperDestroy ()
    {
        base.SuperDestroy ();
    }

    protected override void OnNotifySnapshotBefore ()
    {
        base.OnNotifySnapshotBefore ();
        // Hides the finger tip from the snapshot by alpha rather than deactivating it.
        if (fingerMoveTipGo != null) {
            (fingerMoveTipGo.GetComponent<UISprite> ()).alpha = 0;
        }
    }

    protected override void OnNotifySnapshotClose ()
    {
        base.OnNotifySnapshotClose ();
        if (fingerMoveTipGo != null) {
        }
    }

    void PlayTip ()
    {
        // Range's integer upper bound is exclusive, so i is 0–3, one ball picked at random as the
        // tip's start.
        int i = UnityEngine.Random.Range (0, 4);
        Debug.Log (i);
        PlayFingerMoveTip (_choosen [i].transform.position, _plate.transform.position);
    }

    /// <summary>
    /// Reuses one tip instance under "Top_Ui". It waits 6 s, shows 2 moves, then repeats after 6 s
    /// until StopFingerMoveTip.
    /// </summary>
    void PlayFingerMoveTip (Vector3 startPos, Vector3 endPos)
    {
        StopFingerMoveTip ();
        if (fingerMoveTipGo == null) {
            fingerMoveTipGo = Common.InstantiateDump ("prefab/Tip/FingerMoveTip", GameObject.Find ("Top_Ui"), true);
        }
        FingerMoveTip _fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
        _fingerMoveTip.startDelay = 6f;
        _fingerMoveTip.tipCount = 2;
        _fingerMoveTip.restartDelay = 6f;
        _fingerMoveTip.repeatForver = true;
        _fingerMoveTip.startPos = startPos;
        _fingerMoveTip.endPos = endPos;
        _fingerMoveTip.PlayFingerTip ();
    }

    void StopFingerMoveTip ()
    {
        if (fingerMoveTipGo != null) {
            FingerMoveTip _fingerMoveTip = fingerMoveTipGo.GetComponent<FingerMoveTip> ();
            _fingerMoveTip.StopFingerTip ();
        }
    }

    protected override PageNumber getStartGameNumber ()
    {
        return PageNumber.P012;
    }

    protected override PageNumber GetPageNum ()
    {
        return PageNumber.P012_4;
    }
}
