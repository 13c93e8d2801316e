/*
 * Runs one drag-and-drop page of the P013 sequence. SuperAwake calls initStartGame, which uses the
 * saved "P013" number to pick the visible M00n object and the sprite names, saves home positions,
 * then parks the pot off the right edge and the stick above the top edge. startGame slides the pot
 * in, starts a repeating finger hint and hooks drag callbacks onto the pot. Dropping the pot on
 * the Click object runs the timed GameOver coroutine, which fills the ice sprite, brings in the
 * stick and loads page P013_4. Any other drop sends the pot back home.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class P013ChooseStyle03 : PBase
{
    GameObject pot;
    //抹子
    GameObject muzi; 
    //棒子
    GameObject stick;
    //冰的底
    GameObject ice;
    //抹子正面
    GameObject muzi_f;
   
    GameObject Screen_Right;
    GameObject Screen_Top;
    GameObject Screen_Center;

    GameObject fingerMoveTipGo;
    /// <summary>
    /// Set by OnHuhuMoving when the dragged pot's raycast hits _click, and read by OnHuhuTouchEnd
    /// to choose between pouring and returning; it is cleared at each touch start.
    /// </summary>
    bool haveCollision;

    //透明的碗
    GameObject _click;

    GameObject fill_p013;
    /// <summary>
    /// Maps keys 0 to 5 to the scene objects M001 to M006.
    /// </summary>
    Dictionary<int,GameObject> dic;
    GameObject whitehuhu02;

    //游戏初始化
     void initStartGame()
    {
        haveCollision = false;
        dic = new Dictionary<int, GameObject>();
        Screen_Right = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Right");
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        Screen_Top = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Top");

        // Every candidate is looked up and hidden first, so only the chosen one ends up shown.
        for (int i = 0; i <6; i++)
        {      
             dic.Add(i,GameObject.Find("M00"+(i+1)));
            dic[i].SetActive(false);          
        }
        whitehuhu02 = GameObject.Find("whitehuhu02");
        // The saved value is used 1-based: for 3, dic[2] (M003) is shown and the sprites become
        // muzi003, stick003, huhu03 and muzi003_f. A value outside 1 to 6 has no key in dic, and
        // the indexer throws KeyNotFoundException.
        int name = myUtils.MyGetDataInt("P013");
        dic[name - 1].SetActive(true);
        // pot and whitehuhu02 are the same object.
        pot = whitehuhu02;
        
        muzi = GameObject.Find("muzi");
        stick = GameObject.Find("stick");
        ice = GameObject.Find("huhu");
        muzi_f = GameObject.Find("muzi_f");
        muzi.GetComponent<UISprite>().spriteName = "muzi00" + name;
        stick.GetComponent<UISprite>().spriteName = "stick00" + name;
        ice.GetComponent<UISprite>().spriteName = "huhu0" + name;
        muzi_f.GetComponent<UISprite>().spriteName = "muzi00" + name + "_f";
        // The ice starts empty and is filled later by FillAmountUp during GameOver.
        DataManagerShortcuts.SaveCurrentLocalScale(ice);
        ice.GetComponent<UISprite>().fillAmount = 0;
        // Home positions are saved before the objects are moved off screen, so MoveIn and the
        // return tween after a missed drop bring them back to their scene layout.
        DataManagerShortcuts.SaveCurrentPosition(stick);
        DataManagerShortcuts.SaveCurrentPosition(pot);
        // Moves the pot one world unit past the right screen edge and the stick one unit above the
        // top edge, keeping their other coordinates.
        pot.transform.position = new Vector3(Screen_Right.transform.position.x + 1, pot.transform.position.y, pot.transform.position.z);
        stick.transform.position = new Vector3(stick.transform.position.x, Screen_Top.transform.position.y + 1, stick.transform.position.z);

        _click = GameObject.Find("Click").gameObject;
        fill_p013 = GameObject.Find("fill_p013");
        fill_p013.GetComponent<ParticleSystem>().Stop();
    }

    //游戏开始
    public override void startGame()
    {
        base.startGame();
        showGameStart();
        m_commonUI.showStar(true, 1f, false);
        m_commonUI.lightToStar(myUtils.rating, false, true);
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

    //游戏开始
    private void showGameStart()
    {
        myUtils.MoveIn(pot, DataManagerShortcuts.GetSavedPositon(pot), false);
        // The first finger hint comes after 6 seconds and repeats every 6 seconds until
        // OnHuhuTouchBegin cancels it.
        InvokeRepeating("LoopTip", 6, 6);

      NGUIEventDelegate dividerDelegate = pot.AddComponent<NGUIEventDelegate>();
      dividerDelegate.OnTouchBegin += OnHuhuTouchBegin;
      dividerDelegate.OnMoving += OnHuhuMoving;
      dividerDelegate.OnTouchEnd += OnHuhuTouchEnd;
      
    }

    private void OnHuhuTouchBegin(NGUIEventDelegate sender)
    {
           Common.PlaySoundEffect("Common:010");
        CancelInvoke("LoopTip");
        if (fingerMoveTipGo != null)
        {
            fingerMoveTipGo.SetActive(false);
        }
        myUtils.OnclickBool = false;       
        haveCollision = false;
        // A 0.1 s tween pulls the pot under the finger instead of snapping it there.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
      
       
    }

    private void OnHuhuMoving(NGUIEventDelegate sender)
    {
        // Kills the begin tween so it does not fight the position set directly on each move.
        sender.transform.DOKill();
        sender.transform.position =
              UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // When the pot overlaps _click, the flag is set and the current touch is ended through
        // myUtils.EndCurrentTouch.
        if (GameTool.RayCastHit2D(_click, sender.gameObject, null))
        {
            haveCollision = true;
            myUtils.EndCurrentTouch();
        }
        
    }

    private void OnHuhuTouchEnd(NGUIEventDelegate sender)
    {
        // The collider stays off during the pour; after a missed drop it is turned back on only
        // when the pot is home again.
        sender.gameObject.GetComponent<BoxCollider>().enabled = false;

        if (fingerMoveTipGo != null)
        {
            fingerMoveTipGo.SetActive(false);
        }
        if (haveCollision== true)
        {
            // This 0.5 s move lasts as long as the first wait in GameOver, so the pour animation
            // starts as the pot arrives.
            sender.gameObject.transform.DOMove(GameObject.Find("whitePos").transform.position, 0.5f);
            StartCoroutine(GameOver(sender.gameObject));
        }
        else
        {
            Sequence squence = DOTween.Sequence();
            squence.Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.5f));
            // Fires at 0.5 s, the moment the return tween ends.
            squence.InsertCallback(0.5f, () => { sender.gameObject.GetComponent<BoxCollider>().enabled = true; });
            squence.OnComplete(() =>
            {
                InvokeRepeating("MaterialsOneTip", 0, 6);
            });
        }
    }


    IEnumerator GameOver(GameObject obj)
    {
      
        // The steps add up to about 12.7 s (0.5 + 0.6 + 3 + 1 + 2.6 + 2 + 3) before P013_4 loads.
        yield return new WaitForSeconds(0.5f);
        obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniPour", false);

        yield return new WaitForSeconds(0.6f);
        // FillAmountUp runs every 0.03 s during the 3-second wait below.
        InvokeRepeating("FillAmountUp", 0, 0.03f);
        Common.PlaySoundEffect("P013:015");
        fill_p013.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(3);
        Common.StopSoundEffect("P013:015");

        yield return new WaitForSeconds(1);
        obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniHeat", false);
        // The pot leaves past the right edge with the same one-unit offset used to park it in
        // initStartGame.
        myUtils.MoveOut(obj, new Vector3(Screen_Right.transform.position.x + 1, obj.transform.position.y, obj.transform.position.z));

        yield return new WaitForSeconds(2.6f);
        obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "aniIdle", false);
        myUtils.MoveIn(stick, DataManagerShortcuts.GetSavedPositon(stick), false);
        Common.PlaySoundEffect("P013:016");
        yield return new WaitForSeconds(2);
        Common.PlaySoundEffect("Common:046");
        GameObject bigfinish02 = myUtils.InstantiateDump("bigfinish02");
        myUtils.PlayStopParticles(bigfinish02, Screen_Center.transform.position);

        yield return new WaitForSeconds(3);
        gotoScene(PageNumber.P013_4);
       
           
    }
    /// <summary>
    /// Adds 0.01 per tick, so from 0 it takes about 100 ticks, roughly 3 s at the 0.03 s interval,
    /// to reach 1. After that it cancels its own repeat.
    /// </summary>
    void FillAmountUp()
    {
        if (ice.GetComponent<UISprite>().fillAmount < 1)
        {
            ice.GetComponent<UISprite>().fillAmount += 0.01f;
        }
        else
        {
            Common.StopSoundEffect("P012:015");
            CancelInvoke("FillAmountUp");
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

    void LoopTip()
    {
        // The hint gesture runs from the pot's current position toward muzi.
        PlayFingerMoveTip(pot.transform.position , muzi.transform.position);
    }

    void PlayFingerMoveTip(Vector3 startPos, Vector3 endPos)
    {
        // Any running hint is stopped first. One FingerMoveTip instance is then reused, and it is
        // created under Top_Ui only on first use.
        StopFingerMoveTip();

       if (fingerMoveTipGo == null)
       {
           fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", GameObject.Find("Top_Ui"));
       }

       FingerMoveTip tip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
       // Each round waits 5 s before starting and between repeats, shows two gestures and keeps
       // repeating until stopped.
       tip.startDelay = 5f;
       tip.tipCount = 2;
       tip.restartDelay = 5f;
       tip.repeatForver = true;
       tip.startPos = startPos;
       tip.endPos = endPos;
       tip.duration = myUtils.tipTime;
       tip.PlayFingerTip();
       
    }

    void StopFingerMoveTip()
    {
        if (fingerMoveTipGo != null)
        {
            FingerMoveTip tip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
            tip.StopFingerTip();
        }
    }

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
    }
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
    }
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P013;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P013_3;
    }
}
