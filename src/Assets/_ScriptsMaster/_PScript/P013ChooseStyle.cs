/*
 * A Unity page where the player picks one of six grid items. Awake gathers the UI objects and
 * renames each stick to its number, so every later handler can get back to its item from the
 * clicked object's name. Start waits, slides the grid out and back, and only then attaches click
 * handlers and a repeating hint. A click either goes to the store or video flow, with
 * clickItemCallback finishing the choice later from saveGameObj, or finishes it at once. Finishing
 * records the key, scores the rating, saves the choice and loads P013_2 after 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class P013ChooseStyle : PBase
{
	
    private GameObject Screen_Left;
    private GameObject _gid;
    private GameObject _choose02;
    private Dictionary<int,GameObject> _dic;
    private Dictionary<int, GameObject> _stick;
    private GameObject saveGameObj;
    protected override void SuperAwake()
    {
        base.SuperAwake();
        initStartGame();
    }

    private void initStartGame()
    {
        // The rating is reset for this page. IsRightItem adds one per correct pick.
        myUtils.rating = 0;
        _dic = new Dictionary<int, GameObject>();
        _stick = new Dictionary<int, GameObject>();
        Screen_Left = GameObject.Find("UI Root").FindGameObjectByName("Screen_Left");
        _gid = GameObject.Find("UI Root/Screen_Center/Scroll View").FindGameObjectByName("Grid");
        _gid.SaveCurrentPosition();
        _choose02 = GameObject.Find("UI Root/Screen_Center").FindGameObjectByName("choose02");
        // The particle is stopped here so that it plays only where a choice is made.
        _choose02.GetComponent<ParticleSystem>().Stop();
        for (int i = 0; i < 6; i++)
        {
            _dic.Add(i, GameObject.Find("UI Root/Screen_Center/Scroll View/Grid").FindGameObjectByName("final00" + (i+1)));
            _stick.Add(i, GameObject.Find("UI Root/Screen_Center/Scroll View/Grid/final00" + (i+1)).FindGameObjectByName("stick00" + (i+1)));
            // Each stick is renamed "1" to "6". For example, stick003 becomes "3", which gives the
            // key p013_final_3 and the item _dic[2].
            _stick[i].name = (i + 1).ToString();
            m_scrollItemList.Add(_dic[i]);
            string key = "p013_final_" + (i + 1);
            m_scrollItemList[i].SaveUserData(ITEM_KEY, key);
        }
    }
    public override void startGame()
    {
        base.startGame();
        SetSceneTouchEnable(true);
        // Touch is enabled at once, and the pettips check runs half a second later.
        StartCoroutine(StartGameMoveInPettips());
    }
    System.Collections.IEnumerator StartGameMoveInPettips()
    {
        yield return new WaitForSeconds(0.5f);
        MoveInUiDecorate();
    }
    protected override void SuperStart()
    {
        base.SuperStart();
        StartCoroutine(showStartGameIE());
        m_commonUI.showStar(true, 1);
        SetSceneTouchEnable(false);
    }

    private void MoveInUiDecorate()
    {
        bool isNeedShow = m_Pettips.isNeedShowPettips("p013_final");
        if (isNeedShow)
        {
            m_Pettips.show();
        }
    }
    void IsRightItem(GameObject obj,string key="")
    {
        bool isRight = m_Pettips.isRightItem(key);
        if (isRight)
        {
            myUtils.rating += 1;
            // The star is lit only while fewer than three are lit.
            if (m_commonUI.getLightStarCnt() != 3)
            {
                m_commonUI.lightToStar(myUtils.rating, true);
            }
            m_Pettips.complete();
        }
    }

    System.Collections.IEnumerator showStartGameIE()
	{
		yield return new WaitForSeconds(1);
		showStartGame();
	}

    void showStartGame()
    {
        // The grid slides to 3.20 left of Screen_Left over 2 seconds. The callback at 2 seconds
        // slides it back to 0.90 right, so input arrives after about 4 seconds.
        _gid.transform.DOMove(new Vector3(Screen_Left.transform.position.x - 3.20f, _gid.transform.position.y, _gid.transform.position.z), 2.0f);
        Sequence s = DOTween.Sequence();
        s.InsertCallback(2, () =>
        {
            _gid.transform.DOMove(new Vector3(Screen_Left.transform.position.x  + 0.90f, _gid.transform.position.y, _gid.transform.position.z), 2.0f);
            Sequence s2 = DOTween.Sequence();
            s2.InsertCallback(2, () =>
            {
                showGameLock();
                //点击事件
                foreach (GameObject item in _stick.Values)
                {
                    item.AddComponent<NGUIEventDelegate>().OnSingleClick += OnItemClick;

                }
                // A hint shows immediately and then every 6 seconds until a click cancels it.
                InvokeRepeating("RandClick", 0, 6f);
            });
        });
    }

    private void OnItemClick(NGUIEventDelegate sender)
    {
        // Hints stop and touch is disabled so that a second pick cannot start another GameOver.
        CancelInvoke("RandClick");
        Common.PlaySoundEffect("P013:003");
        SetSceneTouchEnable(false);
        saveGameObj = sender.gameObject;
        // The parent is the final00N item. If it routes to the store or video, touch is restored,
        // and saveGameObj keeps the stick for clickItemCallback.
        if (showStoreOrVideo(sender.gameObject.transform.parent.gameObject))
        {
            SetSceneTouchEnable(true);
            return;
        }

        string key = "p013_final_" + sender.gameObject.name;
        Singleton<GameManager>.Instance.addKeyToRecipeList(key);
        IsRightItem(_dic[int.Parse(sender.name) - 1],key);

        Vector3 newPos = sender.transform.position;
        // The effect is placed 0.7 units above the stick.
        newPos.y += 0.7f;
        _choose02.transform.position = newPos;
        _choose02.GetComponent<ParticleSystem>().Play();
        myUtils.MySaveData("P013", int.Parse(sender.name));
        _dic[int.Parse(sender.name) - 1].ShowScaleHint();
        StartCoroutine(GameOver());
    }
    public override void clickItemCallback(UnlockType _unlocktype, GameObject item)
    {
        // A closed store ends the flow here. Touch was already re-enabled in OnItemClick, so the
        // player can pick again.
        if(_unlocktype == UnlockType._storeclose)
        {
            return;
        }
        if (m_Pettips != null)
        {
            m_Pettips.hide();
        }
        else
        {
            return;
        }
        string key = "p013_final_" + saveGameObj.name;
        Singleton<GameManager>.Instance.addKeyToRecipeList(key);
        IsRightItem(_dic[int.Parse(saveGameObj.name) - 1],key);
        // Unlike the direct click path, the effect here sits exactly on the stick, with no offset.
        _choose02.transform.position = saveGameObj.transform.position;
        _choose02.GetComponent<ParticleSystem>().Play();
        myUtils.MySaveData("P013", int.Parse(saveGameObj.name));
        _dic[int.Parse(saveGameObj.name) - 1].ShowScaleHint();
        StartCoroutine(GameOver());
    }

    private System.Collections.IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1.5f);
        gotoScene(PageNumber.P013_2);
    }

    private void RandClick()
    {
        // The integer Range excludes its upper bound, so only items 0 to 3 are hinted.
        int i = Random.Range(0, 4);
        Debug.Log(i);
        _dic[i].ShowScaleHint();
    }


    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
        // Video readiness is checked once loading ends.
        checkVideoIsReady();
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }
    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P013;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P013;
    }
}
