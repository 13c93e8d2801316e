/*
 * Drives the home scene. SuperAwake builds the main character, records original scales, and
 * restores saved decoration choices. It also wires the album, clean, ball, menu and level panels
 * to other pages, and rebuilds the guest slots that NPCManager keeps across scene loads.
 * OnFinishLoading awards pending hearts; customOnEnterFinish then runs the first-load scroll or
 * the daily panel before gamestart starts guest spawning and the bubble cycle. Tapped guests go
 * from a wait slot to a free seat with a game from getRandomGameNo. Static fields carry
 * first-load, bubble, dress and game-pick state between loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using WelneVan;

#pragma warning disable 0169,414

/*
 * 首页场景脚本
 */
public class P000Main : PBase
{
    //进入主场景像左偏移多少像素,然后移动回上次记录的位置
    [Header("进入主场景像左偏移多少像素,然后移动回上次记录的位置")]
    public float m_scrollStartedOffset = -974;
    //让game进入时轻微的加载一下
    public static float loadingWaitTime = 2;
    //libby气泡动画下标
    public static int s_bubbleIndex = 0;
    //等待客人列表
    protected List<WaitNpc> m_npcWaitScreenPos = new List<WaitNpc>();
    //就座客人列表
    protected List<EatNpc> m_npcEatScreenPos = new List<EatNpc>();
    //在场景外的位置对象
    protected GameObject m_npcOutScreenPos = null;
    //libby对象
    public Model m_curLibbyModel;
    //获取缓存key
    public static string s_utilKey = "P000";
    //第一次加载场景
    public static bool s_fristLoad = true;
    //背包旁边竖在滚动列表
    private ScrollDoubleLayer m_scrollMenu;
    //今日推荐
    public GameObject m_Panel_dailybounds;
    //今日推荐对象
    private DailyBounds m_DailyBounds;
    //该对象是否换装
    public static bool s_bellaChangedDress = false;
    //该对象是否换装
    public static bool s_libbyChangedDress = false;
    //专辑对象
    private GameObject m_album;
    //室内清洁工具栏对象
    private GameObject m_clean;
    //气球对象
    private GameObject m_ball;
    //新菜谱对象
    private GameObject m_menu;
    //今天是否推荐
    private bool m_isNewDaily = false;
    //解锁桌子粒子
    private ParticleSystem m_chairunlockParitcles;
    //装修选择次数
    private int toolSelectedCount = 0;
    //关卡面板
    public GameObject m_levelpanel;
    //滚动位置控制
    public ScrollPositionControl m_scrollPosControl;
    //桌子
    private GameObject m_deskpanel;
    //缓存
    public static string s_posXKey = "PosX";

    /// <summary>
    /// The call order matters. saveToolValue must run before initDeco, because changeTool (reached
    /// through setDecoData) restores the background scale from the value saved there. initDeco also
    /// sets m_ball, m_clean, m_deskpanel and m_levelpanel through changeTool. These fields are read
    /// later by the heart animations and the desk click handler. initNpcPos ends with
    /// updateDeskStatus, which reads m_deskpanel only inside its click handler.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        Debug.Log("P000Main......1");
        initLibbyModel();
        Debug.Log("P000Main......2");
        saveToolValue();
        initDeco();
        Debug.Log("P000Main......3");
        initAlbum();
        Debug.Log("P000Main......4");
        InitScroll();
        Debug.Log("P000Main......5");
        initClean();
        Debug.Log("P000Main......6");
        initBall();
        Debug.Log("P000Main......7");
        initNpcPos();
        Debug.Log("P000Main......8");
        initMenu();
        Debug.Log("P000Main......9");
        initLevel();
        Debug.Log("P000Main......10");
        P100Welcome.s_isHomePageIn = false;
        //初始化今日推荐combobox
        m_Panel_dailybounds = GameObject.Find("Panel_dailybounds");
        GameObject Container = GameObject.Find("Container");
        GameObject bgPanel = WJUtils.FindGameObjectByName(Container, "bgPanel");
        GameObject main = WJUtils.FindGameObjectByName(bgPanel, "main");
        // Dragging the background scrolls the scene, and any drag on it also closes an open
        // decoration menu through scrollBack. The name "main" is excluded in
        // setAllBoxcollidderClick, so this object gets only the drag hook, not a click hook.
        main.AddComponent<UIDragScrollView>();
        main.AddComponent<NGUIEventDelegate>().OnMoving = delegate (NGUIEventDelegate sender)
        {
            scrollBack();
        };
        //初始化椅子解锁粒子
        m_chairunlockParitcles = WJUtils.FindGameObjectByName(Container, "chairunlock").GetComponent<ParticleSystem>();
        // The unlock particles stay stopped until updateDeskStatus runs with Unlocking set. That
        // happens only after a successful free-unlock dialog.
        m_chairunlockParitcles.Stop();
        //隐藏喜报今日推荐图标
        GameObject m_HealthNoticeHome = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "HealthNoticeHome");
        m_HealthNoticeHome.SetActive(false);
    }

    /// <summary>
    /// Walks the whole hierarchy depth first. Each descendant that has a BoxCollider gets a
    /// single-click handler that calls scrollBack, so tapping any scene object closes the
    /// decoration menu. The decoration menu (MainScrollUI), the main character (MainLibby) and the
    /// background (main) are excluded. The recursive call sits outside the name check, so the
    /// children of excluded objects are still visited and wired. Only objects that exist when this
    /// runs are covered. Guests spawned later get scrollBack through setClickModelCallback instead.
    /// </summary>
    protected void setAllBoxcollidderClick(GameObject parent)
    {
        Transform childTransfrom = parent.transform;
        for (var trans = childTransfrom.GetEnumerator(); trans.MoveNext(); /*Nothing*/)
        {
            Transform child = (Transform)trans.Current;
            if (child != null)
            {
                Debug.Log("setBoxcolliderEnable.name:" + child.name);
                BoxCollider box = child.gameObject.GetComponent<BoxCollider>();
                if (box != null && child.name != "MainScrollUI" && child.name != "MainLibby" && child.name != "main")
                {
                    child.gameObject.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
                    {
                        scrollBack();
                    };
                }
                setAllBoxcollidderClick(child.gameObject);
            }
        }
    }
    /// <summary>
    /// Acts only while m_deco is inactive. onClickDeco calls hideDecoBtn before it shows the menu.
    /// This undoes that pair by hiding m_scrollMenu and calling showDecoBtn, so calling it while
    /// the menu is already closed does nothing.
    /// </summary>
    public void scrollBack()
    {
        if (!m_deco.activeSelf)
        {
            m_scrollMenu.hide(true, true);
            showDecoBtn();
        }
    }


    protected override void OnNotityPurchased()
    {
        base.OnNotityPurchased();
        // A purchase can unlock the third desk. This re-applies its colours, badges and seat state
        // without the unlock particles and sound.
        updateDeskStatus(!PBase.isGameLocked("desk3"));
    }

    /// <summary>
    /// Applies the lock state of the third desk set (paneldesk003 and panelchair003) to its four
    /// style variants. Unlocked sprites go back to white, and locked ones are tinted grey. When
    /// unlocked, the key item is marked as taken and NPCManager refreshes seat index 2. Seat index
    /// 2 is the third seat, because initNpcPos numbers seats from zero. Those calls sit inside the
    /// loop, so they repeat once per variant. When locked, the panel itself becomes a button that
    /// leads to the free-unlock dialog or to the store.
    /// </summary>
    protected void updateDeskStatus(bool isUnlock, bool Unlocking = false)
    {
        GameObject deskPanel = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "paneldesk003");
        GameObject chairPanel = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "panelchair003");
        // Covers the four style children named desk001 to desk004 and chair001 to chair004.
        for (int i = 1; i <= 4; i++)
        {
            GameObject desk = WJUtils.FindGameObjectByNameInAllChildren(deskPanel, "desk00" + i);
            GameObject chair = WJUtils.FindGameObjectByNameInAllChildren(chairPanel, "chair00" + i);
            GameObject tryFreeUI = WJUtils.FindGameObjectByName(desk, "tryfree");
            GameObject chairLock = WJUtils.FindGameObjectByName(desk, "lock");
            //检测是否解锁
            if (isUnlock)
            {
                // Unlocking is true only from the GetFreeDialog callback below. Scene loads and
                // purchases therefore update the visuals silently.
                if (Unlocking)
                {
                    m_chairunlockParitcles.Play();
                    Common.PlaySoundEffect("Common:045");
                }
                //恢复桌子和椅子的颜色
                desk.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                chair.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);

                //标记钥匙已经领取过了
                Singleton<GameManager>.Instance.setItemGetted("MAIN_DESK_UNLOCK_3");
                //重新刷新在位置上吃饭的随机客人
                NPCManager.instance.updateEatNpcPoUnlock(2);
                //删除免费下载描述
                if (tryFreeUI != null)
                {
                    GameObject.Destroy(tryFreeUI);
                }
                //删除钥匙描述
                if (chairLock != null)
                {
                    GameObject.Destroy(chairLock);
                }
                //删除桌子面板的碰撞器
                BoxCollider b = deskPanel.GetComponent<BoxCollider>();
                // Removing the collider stops NGUI from delivering clicks to the locked-panel
                // handler that an earlier locked call may have added.
                if (b != null)
                    GameObject.Destroy(b);
            }
            else
            {
                // In free-get mode the "try free" badge stays and the key badge goes. Otherwise
                // the key badge stays and the free badge is removed. The click handler below
                // relies on this, because it checks whether a tryfree object remains.
                if (Common.isGameGetFreeEnable())
                {
                    //删除钥匙描述
                    if (chairLock != null)
                    {
                        GameObject.Destroy(chairLock);
                    }
                }
                else
                {
                    //删除免费标识
                    if (tryFreeUI != null)
                    {
                        GameObject.Destroy(tryFreeUI);
                    }
                }
                // 159/255 is about 0.62 per channel, which dims the locked desk and chair to a mid
                // grey.
                desk.GetComponent<UISprite>().color = new Color(159 / 255f, 159 / 255f, 159 / 255f);
                chair.GetComponent<UISprite>().color = new Color(159 / 255f, 159 / 255f, 159 / 255f);
            }
        }
        if (!isUnlock)
        {
            // Each call adds another UIDragScrollView and NGUIEventDelegate to the panel. The drag
            // component keeps the panel from blocking scene scrolling.
            DataManagerShortcuts.SaveCurrentLocalScale(deskPanel);
            deskPanel.AddComponent<UIDragScrollView>();
            deskPanel.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                //免费模式激活
                GameObject tryFreeUI2 = WJUtils.FindGameObjectByNameInAllChildren(m_deskpanel, "tryfree");
                // m_deskpanel is set by changeTool's desk branch. That branch assigns it once for
                // each of the three panels, so it ends as the selected style under paneldesk003. A
                // remaining tryfree badge there means free mode applies. Otherwise the player is
                // sent to the item-pack store.
                if (tryFreeUI2 != null)
                {
                    GameUtils.playBounceAction(deskPanel);
                    String gamekey = "desk3";
                    GetFreeDialog.ShowDialog(getGameGetFreeKey(gamekey), getGameGetFreeNeedCount(gamekey), gamekey, MessageTemplate.Tem("getfree:chair").Text, () =>
                    {
                        // The lock is checked again after the dialog closes, so the unlock effects
                        // play only if the free unlock actually succeeded.
                        if (!isGameLocked("desk3"))
                        {
                            updateDeskStatus(true, true);
                        }
                    });
                }
                else
                {
                    Store.ShowMainStore("itempack");
                }
            };
        }
        else
        {
            DataManagerShortcuts.SaveCurrentLocalScale(deskPanel);
            // An unlocked panel still takes the drag component, so dragging across it scrolls the
            // scene. It gets no click handler.
            deskPanel.AddComponent<UIDragScrollView>();
        }
    }

    //记录上次显示的小游戏
    private static List<int> lockedGames = new List<int>();
    /// <summary>
    /// Static pools outlive a single scene instance. Each pick removes its game, so a pool drains
    /// over several visits and is refilled only once it is empty.
    /// </summary>
    private static List<int> unlockedGames = new List<int>();
    /// <summary>
    /// Counts calls to getRandomGameNo across scene loads. Every third call draws from the locked
    /// pool.
    /// </summary>
    private static int s_gameIndex2 = 0;
    /// <summary>
    /// Picks the mini-game page number for a newly seated guest. Inside this method, lockedGames
    /// means the local array 11 to 15, and the static pool is written P000Main.lockedGames. The
    /// static unlockedGames pool holds free games 8 to 10 and bought games. The static locked pool
    /// holds games still not bought. Each pool is refilled only if it was empty at the start of the
    /// call. Example: on the first call, with the last game 8 and no games bought, the unlocked
    /// pool becomes {9, 10}, the locked pool becomes {11..15}, and the counter is 1, so the pick is
    /// 9 or 10.
    /// </summary>
    protected int getRandomGameNo()
    {
        s_gameIndex2++;
        int[] freeGames = new int[3] { 8, 9, 10 };
        int freeMaxCount = 3;
        int[] lockedGames = new int[5] { 11, 12, 13, 14, 15 };
        //移除免费游戏
        int lastGameIndex = Singleton<GameManager>.Instance.getLastGameIndex();
        bool hasUnLockGame = false;
        // The flag is true when the pool is empty, which makes it a "refill now" switch rather
        // than a "has games" test.
        if (unlockedGames.Count <= 0)
        {
            hasUnLockGame = true;
        }
        bool hasLockGame = false;
        if (P000Main.lockedGames.Count <= 0)
        {
            hasLockGame = true;
        }
        for (int i = 0; i < freeMaxCount; i++)
        {
            int freeGame = freeGames[i];
            //上次全部都是免费的游戏中出来的game
            if (lastGameIndex != freeGame
                && P000Main.m_lastFreeShowGameIcon != freeGame
                && hasUnLockGame
                && P000Main.m_lastLockShowGameIconPet != freeGame)
            {
                unlockedGames.Add(freeGame);
            }

        }
        bool hasInNoLocked = false;
        for (int i = 0; i < 5; i++)
        {
            int lockedGame = lockedGames[i];
            bool isLock = Store.isUnlockedMiniGame(lockedGame);
            // isLock holds Store.isUnlockedMiniGame's result, so this branch handles games that
            // are already bought. They join the free-style pool unless they were the last free
            // pick.
            if (isLock)
            {
                if (hasUnLockGame
                    && P000Main.m_lastFreeShowGameIcon != lockedGame)
                {
                    unlockedGames.Add(lockedGame);
                }
            }
            else
            {
                // Records that at least one game is still not bought. The re-add step below needs
                // this.
                hasInNoLocked = true;
                //上次最后一个未解锁的游戏
                if (lockedGame != P000Main.m_lastLockShowGameIconPet
                    && hasLockGame)
                {
                    P000Main.lockedGames.Add(lockedGame);
                }
            }
        }
        //最后一次游戏列表中的无锁定游戏全部为空，将最后一次显示的icon，再次添加到随机队列中
        if (P000Main.lockedGames.Count == 0 && hasInNoLocked)
        {
            P000Main.lockedGames.Add(P000Main.m_lastLockShowGameIconPet);
        }

        int gameIndex2 = 0;
        //随机，未解锁宠物，上次没随机出来的宠物
        if (s_gameIndex2 % 3 == 0 && P000Main.lockedGames.Count > 0)
        {
            gameIndex2 = P000Main.lockedGames[WJUtils.RandomInt(P000Main.lockedGames.Count)];
            P000Main.m_lastLockShowGameIconPet = gameIndex2;
            P000Main.lockedGames.Remove(gameIndex2);
        }
        else
        {
            //先选择免费出现的,然后选择解锁
            gameIndex2 = P000Main.unlockedGames[WJUtils.RandomInt(P000Main.unlockedGames.Count)];
            P000Main.m_lastFreeShowGameIcon = gameIndex2;
            P000Main.unlockedGames.Remove(gameIndex2);
        }
        return gameIndex2;
    }
    /// <summary>
    /// Runs after SuperAwake, so all scene panels and slot markers exist. The wait and eat markers
    /// only give positions for guests, so they are hidden here along with the off-screen spawn
    /// marker.
    /// </summary>
    protected override void SuperStart()
    {
        base.SuperStart();
        Debug.Log("P000Main......13");
        m_npcOutScreenPos.SetActive(false);
        //隐藏等待和吃饭的位置标记
        var waitPosList = NPCManager.instance.getWaitList();
        for (int i = 0; i < waitPosList.Count; i++)
            waitPosList[i].m_npcPos.SetActive(false);
        var eatPosList = NPCManager.instance.getEatList();
        for (int i = 0; i < eatPosList.Count; i++)
        {
            eatPosList[i].m_npcPos.SetActive(false);
            eatPosList[i].m_npcPos2.SetActive(false);
        }
        //点击装修按钮打开装修菜单
        m_deco.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
        {
            onClickDeco();
        };

        //在没有滚动直接点击时执行滚动回退
        setAllBoxcollidderClick(mUIRoot);
        Debug.Log("P000Main......14");
    }

    /// <summary>
    /// Both paths end in gamestart. On the first load the touch lock is released only when the
    /// intro scroll finishes. StartedRollScroll is called by name through Invoke, so renaming it
    /// breaks the intro without a compile error.
    /// </summary>
    protected void customOnEnterFinish()
    {
        if (s_fristLoad)
        {
            //第一次加载有一个滚动动画
            this.SetSceneTouchEnable(false);
            Invoke("StartedRollScroll", 0.2f);
        }
        else
        {
            //上次缓存有滚动，直接激活scroll
            this.SetSceneTouchEnable(true);
            //每日推荐动画
            if (Singleton<GameManager>.Instance.isNewDay())
            {
                // A new day first shows the daily-bonus panel. Its moveIn callback then calls
                // gamestart.
                m_isNewDaily = true;
                showDailyBounds();
            }
            else
            {
                gamestart();
            }
        }
    }
    /// <summary>
    /// Shows any pending system dialog, schedules the first guest spawn immediately (delay 0), and
    /// starts the character's bubble cycle with its default 8 second delay.
    /// </summary>
    protected void gamestart()
    {
        showSystemDialog();
        randNpcToWait();
        showLibbyBubble();
    }

    protected void showGetNewBall()
    {

    }
    /// <summary>
    /// Animates hearts earned in the page the player just left, with the origin chosen by that
    /// page. Every branch ends in customOnEnterFinish; in the P006 branch this happens only when
    /// the Getnew panel closes.
    /// </summary>
    protected void systemAddHeart(int cnt)
    {

        PageNumber lastGame = PBase.getLastGame();
        UnityEngine.Debug.Log("systemAddHeart......" + lastGame + "_" + cnt);

        switch (lastGame)
        {
            case PageNumber.P001: //服装
                // Hearts fly from the dress anchor on the main character.
                GameObject libbyDressPos = WJUtils.FindGameObjectByName(m_curLibbyModel.gameObject, "libby_dress_pos");
                m_commonUI.addHeart(libbyDressPos.transform.position, cnt, 0.5f);
                customOnEnterFinish();
                break;
            case PageNumber.P006://创造
                // m_ball is the balloon panel chosen in changeTool, so hearts rise from the
                // visible balloon.
                m_commonUI.addHeart(m_ball.transform.position, cnt, 0.5f);
                //显示新创造的图标
                Getnew getnew = Getnew.create(mUIRoot.transform, this);
                getnew.setCloseCallBack(delegate ()
                {
                    GameObject.Destroy(getnew.gameObject);
                    customOnEnterFinish();
                });
                DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                {
                    // Shows the most recent creation. Example: when P006IndexTwo is 3, the path is
                    // persistentDataPath + "/p006_cream_03_s.png". The short delay lets Getnew
                    // finish creating before its icon is set.
                    int creamIndex = PlayerPrefs.GetInt("P006IndexTwo");
                    string iconPath = Application.persistentDataPath + "/p006_cream_0" + creamIndex + "_s.png";
                    getnew.updateIconTexture(iconPath);
                    getnew.showGetNew();
                });
                break;
            case PageNumber.P007://厨具
                // m_clean is the cleaning panel chosen in changeTool.
                m_commonUI.addHeart(m_clean.transform.position, cnt, 0.5f);
                customOnEnterFinish();
                break;
            //新吃饭方式
            default:
                // The stored seat index is read and then reset to -2, so it is used only once. The
                // value -1 is written by every panel, character and decoration launch, and those
                // hearts appear at the world origin. A seat index of 0 or more comes from a guest
                // launch, and the scene scrolls to that seat, where the returning guest shows the
                // hearts to collect. Any other value, such as -2, adds no effect.
                int posIndex = Singleton<GameManager>.Instance.getGameNpcDeskPosIndex();
                Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-2);
                if (posIndex == -1)
                {
                    m_commonUI.addHeart(Vector3.zero, cnt, 0);
                }
                else if (posIndex >= 0)
                {
                    //滚动场景到制定位置
                    m_scrollPosControl.moveScrollByGuest(0.2F, posIndex);
                }
                customOnEnterFinish();
                break;
        }
    }
    protected void customSystemOnLoading()
    {
        // The pending count is cleared as soon as it is read, so a later reload cannot award the
        // same hearts twice.
        int heartCount = Singleton<GameManager>.Instance.getMiniGameHeartCount();
        Singleton<GameManager>.Instance.setMiniGameHeartCount(0);
        UnityEngine.Debug.Log("customSystemOnLoading......" + heartCount);
        if (heartCount > 0)
        {
            SetSceneTouchEnable(true);
            systemAddHeart(heartCount);
        }
        else
        {
            customOnEnterFinish();
        }
        //服装是否换装了?
        if (s_libbyChangedDress == true)
        {
            GameUtils.playVoice("Common:034");
            s_libbyChangedDress = false;
            GameUtils.playParticles("finish07_libby", WJUtils.FindGameObjectByName(m_curLibbyModel.gameObject, "libby_dress_pos"), 998);
            string[] animationStrList = { "aniSmile", "aniFunnyface002", "aniFunnyface005", "aniHair", "aniLookdown", "aniLookup", "aniSalute", "aniWow" };
            m_curLibbyModel.playSpecialAnimation(animationStrList[WJUtils.RandomInt(animationStrList.Length)]);
        }
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();

        // The looping voice sequence is killed by its id before it is recreated, so re-entering
        // the scene keeps one loop. SuperDestroy kills the same id. The loop repeats the voice
        // every 12 seconds for as long as the scene lives.
        DOTween.Kill(201809184001L);
        Sequence seq = DOTween.Sequence();
        seq.SetId(201809184001L);
        seq.AppendInterval(12).AppendCallback(() =>
        {
            GameUtils.playVoice("Common:035");

        }).SetLoops(-1);


        // A one-time flag for a bonus of 50 hearts. It is cleared before use, and touch stays off
        // until the heart animation's returned duration has passed and customSystemOnLoading runs.
        if (PlayerPrefs.GetInt("AddStarsOfUnlockedAll", 0) == 1)
        {
            PlayerPrefs.SetInt("AddStarsOfUnlockedAll", 0);
            SetSceneTouchEnable(false);
            float delayTime = m_commonUI.addHeart(mUIRoot.transform.position, 50);
            Invoke("customSystemOnLoading", delayTime);
        }
        else
        {
            customSystemOnLoading();
        }
    }

    /// <summary>
    /// Nothing is shown when there is no previous page (0) or when coming from P100. Otherwise the
    /// first eligible visit shows the age survey, which registers notifications once answered, and
    /// later visits show the rating prompt. Both count toward GameManager's dialog tally.
    /// </summary>
    protected void showSystemDialog()
    {
        if (getLastGame() != 0 && getLastGame() != PageNumber.P100)
        {
            if (PlayerPrefs.GetInt("playerSurveyAge", 0) == 0)
            {
                Singleton<GameManager>.Instance.addOnceShowDialogTimes();
                Common.PlaySoundEffect("Common:popup");
                LBPlayerSurvey.ShowAge(delegate ()
                {
                    PlayerPrefs.SetInt("playerSurveyAge", 1);
                    WJUtils.UmengEvent("byNotification");
                    WJUtils.RegisterNotification();
                });
            }
            else
            {
                Singleton<GameManager>.Instance.addOnceShowDialogTimes();
                Common.ShowFirstTimeRate();
            }
        }
    }

    /// <summary>
    /// Stops the voice loop started in OnFinishLoading and drops the model reference.
    /// </summary>
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
        DOTween.Kill(201809184001L);
        Debug.Log("set m_curLibbyModel = null");
        m_curLibbyModel = null;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P000;
    }

    protected override void OnNotifySnapshotBefore()
    {
        // Hides the game menu and the decoration menu for the snapshot. OnNotifySnapshotClose
        // shows both again.
        base.OnNotifySnapshotBefore();
        mGameMenu.SetActive(false);
        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(false);
        }

    }
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        mGameMenu.SetActive(true);
        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(true);
        }

    }

    #region 初始化对象
    /// <summary>
    /// The scene holds a placeholder Spine object. createNpc builds model 0, facing front, from
    /// that placeholder, which is then destroyed. The name MainLibby is also the name
    /// setAllBoxcollidderClick excludes. Tapping the separate libbytouchevent area plays a click
    /// effect and a random animation, then opens P001 after loadingWaitTime. Tapping the bubble
    /// icon goes to onClickLibbyIcon.
    /// </summary>
    private void initLibbyModel()
    {
        GameObject existingLibby = GameObject.Find("Spine GameObject (libby)");
        GameObject libby = createNpc(0, eModelDirection.tFront, existingLibby);
        libby.name = "MainLibby";
        m_curLibbyModel = libby.GetComponent<Model>();
        m_curLibbyModel.setAutoAnimationFromConfig();
        m_curLibbyModel.setAutoAnimationEnable(true, 0, 13);
        m_curLibbyModel.setClickAnimationFromConfig();
        m_curLibbyModel.setClickAnimationEnable(true, 0);
        // The scale is stored for later restore calls. Other panels use the same saved-scale
        // shortcuts.
        DataManagerShortcuts.SaveCurrentLocalScale(m_curLibbyModel.gameObject);
        GameObject.Destroy(existingLibby);
        GameObject libbyTouchEvent = WJUtils.FindGameObjectByNameInAllChildren(mCenter, "libbytouchevent");
        if (libbyTouchEvent != null)
        {
            libbyTouchEvent.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                SetSceneTouchEnable(false);
                Common.PlaySoundEffect("Common:045");
                GameUtils.playParticles("click", m_curLibbyModel.gameObject
                    , WJUtils.FindGameObjectByName(m_curLibbyModel.gameObject, "libby_dress_pos").transform.position, 99);
                string[] animationStrList = { "aniFunnyface005", "aniFunnyface002", "aniSmile", "aniLookdown", "aniSalute", "aniHair", "aniLookup", "aniWow" };
                m_curLibbyModel.playAnimation(animationStrList[WJUtils.RandomInt(animationStrList.Length)]);
                // Every scene launch waits loadingWaitTime (2 seconds by default) with touch
                // disabled. It then saves the scroll position for the return and sets NPC number 0
                // and seat -1, so systemAddHeart does not treat the launch as a guest's.
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P001);
                });
            };
        }
        m_curLibbyModel.getBubbleIcon().AddComponent<NGUIEventDelegate>().OnSingleClick = onClickLibbyIcon;
    }
    /// <summary>
    /// The page to open comes from the bubble sprite name. Example: "libbyicon003" becomes "003",
    /// which parses to 3 and opens (PageNumber)3. A name that becomes empty falls back to "1".
    /// Killing the bubble sequence id stops the cycle until showLibbyBubble runs again.
    /// </summary>
    protected void onClickLibbyIcon(NGUIEventDelegate sender)
    {
        UISprite icon = sender.gameObject.GetComponent<UISprite>();
        DOTween.Kill(201807024001L);
        m_curLibbyModel.hideBubble();

        String checkGameIndex = icon.spriteName.Replace("libbyicon", string.Empty);
        if (checkGameIndex == string.Empty)
        {
            checkGameIndex = "1";
        }
        int gameIndex = int.Parse(checkGameIndex);
        // The icon matching P002 opens the decoration menu in this scene instead of loading a
        // page.
        if (gameIndex == (int)PageNumber.P002)
        {
            //点击的图标是打开背包的
            onClickDeco();
        }
        else
        {
            SetSceneTouchEnable(false);
            DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
            {
                m_scrollPosControl.saveCurScrollPos();
                Singleton<GameManager>.Instance.setGameNpcNo(0);
                Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                gotoScene((PageNumber)gameIndex);
            });
        }
    }


    /// <summary>
    /// Wires all four album variants. changeTool keeps only the selected one active. album is
    /// declared inside the loop body, so each click handler captures its own panel. The loop
    /// variable i is not captured.
    /// </summary>
    private void initAlbum()
    {
        GameObject Container = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Container");
        for (int i = 1; i <= 4; i++)
        {
            GameObject album = WJUtils.FindGameObjectByName(Container, string.Format("album00{0}panel", i));
            album.AddComponent<UIDragScrollView>();
            DataManagerShortcuts.SaveCurrentLocalScale(album);
            album.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                GameUtils.playParticles("click", album, 998);
                GameUtils.playBounceAction(album);
                SetSceneTouchEnable(false);
                Common.PlaySoundEffect("Common:045");
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P003);
                });
            };
            GameObject newAlbum = WJUtils.FindGameObjectByNameInAllChildren(album, "new_album");
            DataManagerShortcuts.SaveCurrentLocalScale(newAlbum);
            // The new-image badge shows and breathes only while GameManager reports an unseen
            // image. The same check applies to all four variants.
            if (Singleton<GameManager>.Instance.isHaveNewImage())
            {
                newAlbum.SetActive(true);
                GameUtils.playBreathAction2(newAlbum);
            }
            else
            {
                newAlbum.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same pattern as initAlbum: each of the four cleaning variants opens P007 after the standard
    /// delay.
    /// </summary>
    private void initClean()
    {
        GameObject Container = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Container");
        for (int i = 1; i <= 4; i++)
        {
            GameObject clean = WJUtils.FindGameObjectByName(Container, string.Format("clean00{0}panel", i));
            clean.AddComponent<UIDragScrollView>();
            DataManagerShortcuts.SaveCurrentLocalScale(clean);
            clean.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                Common.PlaySoundEffect("Common:045");
                GameUtils.playParticles("click", clean, 998);
                GameUtils.playBounceAction(clean);
                SetSceneTouchEnable(false);
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P007);
                });
            };
        }
    }

    /// <summary>
    /// Five balloon panels. Panels 1 to 4 match preset balloons. Panel 5 serves every
    /// player-created balloon (tag 5 and up in changeTool) and gets a floating animation. Position
    /// and scale are saved before the click bounce can change them.
    /// </summary>
    private void initBall()
    {
        GameObject Container = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Container");
        for (int i = 1; i <= 5; i++)
        {
            GameObject ball = WJUtils.FindGameObjectByName(Container, string.Format("ball00{0}panel", i));
            ball.AddComponent<UIDragScrollView>();
            DataManagerShortcuts.SaveCurrentLocalPosition(ball);
            DataManagerShortcuts.SaveCurrentLocalScale(ball);
            if (i == 5)
            {
                AnimationHelper.PlaySuspenAnim(ball);
            }
            ball.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                Common.PlaySoundEffect("Common:045");
                GameUtils.playParticles("click", ball, 998);
                GameUtils.playBounceAction(ball);
                SetSceneTouchEnable(false);
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P006);
                });
            };
        }
    }

    private void initMenu()
    {
        GameObject menu;
        GameObject Container = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Container");
        for (int i = 1; i <= 4; i++)
        {
            GameObject menuPanel = WJUtils.FindGameObjectByName(Container, string.Format("menu00{0}panel", i));
            DataManagerShortcuts.SaveCurrentLocalScale(menuPanel);
            menu = WJUtils.FindGameObjectByName(menuPanel, string.Format("menu00{0}", i));
            GameObject newMenu = WJUtils.FindGameObjectByName(menuPanel, "new_menu");
            DataManagerShortcuts.SaveCurrentLocalScale(newMenu);
            // The new-recipe badge depends only on GameManager, so all four variants show the same
            // state. Each menu variant opens P005.
            if (Singleton<GameManager>.Instance.isHaveNewRecipe())
            {
                newMenu.SetActive(true);
                GameUtils.playBreathAction2(newMenu);
            }
            else
            {
                newMenu.SetActive(false);
            }
            menuPanel.AddComponent<UIDragScrollView>();
            menuPanel.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                Common.PlaySoundEffect("Common:045");
                GameUtils.playParticles("click", menuPanel, 998);
                GameUtils.playBounceAction(menuPanel);
                SetSceneTouchEnable(false);
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P005);
                });
            };
        }

    }
    /// <summary>
    /// Each of the four level variants opens P004.
    /// </summary>
    private void initLevel()
    {
        GameObject Container = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Container");
        for (int i = 1; i <= 4; i++)
        {
            GameObject level = WJUtils.FindGameObjectByName(Container, string.Format("level00{0}panel", i));
            level.AddComponent<UIDragScrollView>();
            DataManagerShortcuts.SaveCurrentLocalScale(level);
            level.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
            {
                Common.PlaySoundEffect("Common:045");
                GameUtils.playParticles("click", level, 998);
                GameUtils.playBounceAction(level);
                SetSceneTouchEnable(false);
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P004);
                });
            };
            //闪烁粒子显示判断
            GameObject newLevel = WJUtils.FindGameObjectByNameInAllChildren(level, "new_level");
            DataManagerShortcuts.SaveCurrentLocalScale(newLevel);
            // When the flag is set, the badge keeps its active state from the scene and gains the
            // breathing action. Otherwise it is hidden.
            if (Singleton<GameManager>.Instance.isNewLevelIcon())
            {
                GameUtils.playBreathAction2(newLevel);
            }
            else
            {
                newLevel.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Example: key "PosX" becomes "P000_PosX", the PlayerPrefs key the scroll control uses for the
    /// last position.
    /// </summary>
    protected string GetPlayerPrefsKey(string key)
    {
        return s_utilKey + "_" + key;
    }

    //初始化显示navigator
    protected void InitScroll()
    {
        // This setup must happen before customOnEnterFinish. The first-load flag and the start
        // offset (-974 by default) decide whether StartScrollMove begins from the offset and rolls
        // back to the saved position.
        GameObject scrollAnchor = FindUnderAnchorGameObject("Scroll", AnchorType.Center);
        m_scrollPosControl = scrollAnchor.GetComponent<ScrollPositionControl>();
        m_scrollPosControl.LastPosKey = GetPlayerPrefsKey(P000Main.s_posXKey);
        m_scrollPosControl.FristLoad = P000Main.s_fristLoad;
        m_scrollPosControl.m_startedOffset = m_scrollStartedOffset;
    }

    protected void StartedRollScroll()
    {
        // The flag is cleared before the scroll starts, so any later entry to this scene takes the
        // direct path in customOnEnterFinish. The callback repeats that path's choice between the
        // daily panel and gamestart.
        P000Main.s_fristLoad = false;
        m_scrollPosControl.StartScrollMove(4, () =>
        {
            SetSceneTouchEnable(true);
            //每日推荐动画
            if (Singleton<GameManager>.Instance.isNewDay())
            {
                m_isNewDaily = true;
                showDailyBounds();
            }
            else
            {
                gamestart();
            }
        });
    }

    protected void showDailyBounds()
    {
        // The panel is parented under the object named "UI Root". gamestart runs only after its
        // move-in finishes.
        m_DailyBounds = DailyBounds.create(GameObject.Find("UI Root").transform, this);
        m_DailyBounds.moveIn(delegate ()
        {
            gamestart();
        });
    }
    /// <summary>
    /// Static, so other pages can flag a dress change before this scene loads. Two independent
    /// checks compare the name with each model constant, and customSystemOnLoading reads only the
    /// libby flag.
    /// </summary>
    public static void setModelDressIsChanged(string modelName, bool isChanged)
    {
        if (Equals(modelName, ModelBase.kModelBella))
        {
            s_bellaChangedDress = isChanged;
        }
        if (Equals(modelName, ModelBase.kModelLibby))
        {
            s_libbyChangedDress = isChanged;
        }
    }

    #endregion

    #region 系统风格得Spine

    /// <summary>
    /// NPCManager keeps the wait and eat slots between scene loads. With fewer than three entries,
    /// three slots of each kind are created and bound to this scene's markers. Otherwise the
    /// existing slots are rebound to the new marker objects and a model is rebuilt for each
    /// occupied slot. The desk lock state is applied at the end.
    /// </summary>
    protected void initNpcPos()
    {
        m_npcOutScreenPos = WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (outscreenpos)"));
        m_npcOutScreenPos.SetActive(false);

        //初始化等待通知
        var waitPosList = NPCManager.instance.getWaitList();
        // The first visit creates slots 0 to 2, bound to markers "waitPos1" to "waitPos3". All
        // start free.
        if (waitPosList.Count < 3)
        {
            for (int i = 0; i < 3; i++)
            {
                WaitNpc wait = new WaitNpc();
                Debug.Log(string.Format("Spine GameObject (waitPos{0})", i + 1));
                wait.m_npcPos = WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (waitPos{0})", i + 1));
                wait.m_posIndex = i;
                wait.isFree = true;
                NPCManager.instance.addWaitNpcToList(wait);
            }
        }
        else
        {
            for (int i = 0; i < waitPosList.Count; i++)
            {
                NPCManager.instance.updateWaitNpcPos(i, WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (waitPos{0})", i + 1)));
                // An occupied wait slot gets its guest rebuilt at the marker, with sort order 1
                // relative to the marker, showing the chair bubble as it did when the guest
                // arrived in npcMoveToWait.
                if (!waitPosList[i].isFree)
                {
                    int npcIndex = waitPosList[i].m_npcIndex;
                    GameObject npc = createNpc(npcIndex, waitPosList[i].m_dir, waitPosList[i].m_npcPos);
                    GameTool.setAnimationSortOrder(
                        npc.GetComponent<SkeletonAnimation>()
                        , waitPosList[i].m_npcPos.GetComponent<SkeletonAnimation>()
                        , 1);
                    Model npcModel = npc.GetComponent<Model>();
                    npcModel.updateBubbleIcon("UI/Atlas/main", "chairicon", 0.03f);
                    npcModel.showBubble();
                    npcModel.playAnimation("aniIdle");
                    // The guest object and its slot are attached to the bubble icon, so the shared
                    // onClickWaitNpcIcon handler can recover both from the sender.
                    DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "NPC_OBJECT", npc);
                    DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "WAIT_OBJECT", waitPosList[i]);
                    npc.GetComponent<Model>().getBubbleIcon().AddComponent<NGUIEventDelegate>().OnSingleClick = onClickWaitNpcIcon;
                    npc.GetComponent<Model>().setClickAnimationFromConfig();
                    npc.GetComponent<Model>().setClickAnimationEnable(true, 0);
                    npc.GetComponent<Model>().setPlayOrderVoice(true);
                    // Tapping the guest body also closes an open decoration menu, because this
                    // guest did not exist when setAllBoxcollidderClick ran.
                    npc.GetComponent<Model>().setClickModelCallback(delegate ()
                    {
                        scrollBack();
                    });

                    if (!npc.GetComponent<Model>().isPet())
                    {
                        npc.GetComponent<Model>().setClickHeartParticles(true);
                    }
                }
            }
        }
        //初始化吃饭杯子
        var eatPosList = NPCManager.instance.getEatList();
        if (eatPosList.Count < 3)
        {
            for (int i = 0; i < 3; i++)
            {
                EatNpc eat = new EatNpc();
                eat.m_npcPos = WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (eatPos{0})", i + 1));
                eat.m_npcPos2 = WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (eatPos{0}) (1)", i + 1));
                eat.m_posIndex = i;
                // Seat i is tied to "desk1" to "desk3". A seat whose desk is locked starts neither
                // free nor unlocked.
                eat.isFree = !isGameLocked("desk" + (i + 1));
                eat.isUnlock = !isGameLocked("desk" + (i + 1));
                NPCManager.instance.addEatNpcToList(eat);
            }
        }
        else
        {
            for (int i = 0; i < eatPosList.Count; i++)
            {
                // The second marker, with the " (1)" suffix, is the seat position used for pets.
                NPCManager.instance.updateEatNpcPos(i, WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (eatPos{0})", i + 1)), WJUtils.FindGameObjectByNameInAllChildren(mCenter, string.Format("Spine GameObject (eatPos{0}) (1)", i + 1)));
                // Only occupied seats at unlocked desks get a model, so guests recorded at a
                // locked desk stay hidden.
                if (!eatPosList[i].isFree && eatPosList[i].isUnlock)
                {
                    int npcIndex = eatPosList[i].m_npcIndex;
                    GameObject npc = null;
                    // Pets sit at the secondary marker and people at the primary one. createEatNpc
                    // makes the same choice.
                    if (NPCManager.instance.isPet(npcIndex))
                    {
                        npc = createNpc(npcIndex, eModelDirection.tFront, eatPosList[i].m_npcPos2);
                        GameTool.setAnimationSortOrder(npc.GetComponent<SkeletonAnimation>(), eatPosList[i].m_npcPos2.GetComponent<SkeletonAnimation>(), 1);
                    }
                    else
                    {
                        npc = createNpc(npcIndex, eModelDirection.tFront, eatPosList[i].m_npcPos);
                        GameTool.setAnimationSortOrder(npc.GetComponent<SkeletonAnimation>(), eatPosList[i].m_npcPos.GetComponent<SkeletonAnimation>(), 1);
                    }
                    int gameIndex = eatPosList[i].m_gameno;
                    Model model = npc.GetComponent<Model>();
                    //新的需求
                    if (eatPosList[i].m_isComplete)
                    {
                        //当播放成功的时候才会记录 不会反复播报
                        if (eatPosList[i].isPlaySound == false)
                        {
                            NPCManager.instance.updateEatNpcPlaySound(eatPosList[i].m_posIndex, true);
                            if (eatPosList[i].m_nHeartCnt >= 3)
                            {
                                NPCVoice.playGuestCompleteVoice(model.getNpcIndex());
                            }
                            else
                            {
                                NPCVoice.playGuestNotCompleteVoice(model.getNpcIndex());
                            }
                        }
                        //完成的
                        GameUtils.SetBoxcolliderEnable(npc, true);
                        model.setHeartCnt(eatPosList[i].m_nHeartCnt);
                        model.showHeart();
                        model.setNpcPosIndex(eatPosList[i].m_posIndex);
                        // Collecting hearts disables the guest's colliders so it cannot be tapped
                        // again. The seat is freed (free, NPC 0, game 0), the stored heart count
                        // flies to the counter, and the model is destroyed after 0.7 seconds. One
                        // experience point is also added. On a level up, the level dialog and then
                        // a paper icon reward show before touch is restored. Otherwise touch is
                        // restored right away.
                        npc.AddComponent<NGUIEventDelegate>().OnSingleClick = delegate (NGUIEventDelegate sender)
                        {
                            SetSceneTouchEnable(false);
                            GameUtils.SetBoxcolliderEnable(npc.gameObject, false);
                            GameUtils.setAllBoxcollidderEnable(npc.gameObject, false);
                            NPCManager.instance.updateEatNpcPosInfo(model.getNpcPosIndex(), true, 0, 0);
                            m_commonUI.addHeart(model.getHeartWorldPos(), model.getHeartCnt());
                            model.hideHeart();

                            GameUtils.playParticles("magic", mUIRoot, WJUtils.FindGameObjectByName(npc, "GameObject").transform.position, 998);
                            DOTween.Sequence().AppendInterval(0.7f).OnComplete(() =>
                            {
                                GameObject.Destroy(model.gameObject);
                            });
                            //爱心完成后添加经验
                            m_commonUI.addExp(model.getHeartWorldPos(), 1, 0, () =>
                            {
                                if (m_commonUI.isLevelUp())
                                {
                                    Levelup.ShowDialog(m_commonUI.getLastLevel(), m_commonUI.getCurLevel(), this, delegate ()
                                    {
                                        Getnew getnew = Getnew.create(mUIRoot.transform, this);
                                        DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                                        {
                                            int key = m_commonUI.getCurLevel();
                                            getnew.updateIconSprite("UI/Atlas/main", "papericon");
                                            getnew.showGetNew();
                                            SetSceneTouchEnable(true);
                                        });
                                    });
                                }
                                else
                                {

                                    SetSceneTouchEnable(true);
                                }
                            });
                        };
                    }
                    else
                    {
                        //未完成的
                        model.updateBubbleIcon("UI/Atlas/main", "guesticon" + (gameIndex - (int)PageNumber.P008 + 1).ToString("D3"), 0.03f);
                        model.showBubble();
                        model.playAnimation("aniIdle");
                        model.setGameNo(gameIndex);
                        DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "NPC_OBJECT", npc);
                        DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "EAT_OBJECT", eatPosList[i]);
                        DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "EAT_CLICK_BUBBLE", "ok");
                        npc.GetComponent<Model>().getBubbleIcon().AddComponent<NGUIEventDelegate>().OnSingleClick = onClickEatNpcIcon;
                        npc.GetComponent<Model>().setAutoAnimationFromConfig();
                        npc.GetComponent<Model>().setAutoAnimationEnable(true, 0, 13);
                        npc.GetComponent<Model>().setClickAnimationFromConfig();
                        npc.GetComponent<Model>().setClickAnimationEnable(true, 0);
                        // The same data and handler go on the body and the bubble icon, so tapping
                        // either opens the guest dialog.
                        DataManagerShortcuts.SaveUserData(npc, "NPC_OBJECT", npc);
                        DataManagerShortcuts.SaveUserData(npc, "EAT_OBJECT", eatPosList[i]);
                        npc.AddComponent<NGUIEventDelegate>().OnSingleClick = onClickEatNpcIcon;
                    }
                }
            }
        }
        // Applied after the slots are restored. When the third desk is unlocked this also
        // refreshes seat 2 through NPCManager.
        updateDeskStatus(!isGameLocked("desk3"));

    }

    /// <summary>
    /// Keeps at most one pending spawn. The previous sequence with this id is killed before the new
    /// one is scheduled. Arrival at a wait slot and arrival at a seat both reschedule this with a
    /// random delay of WJUtils.RandomInt(5) plus 5 seconds. A seat arrival therefore replaces the
    /// spawn timer started when that guest reached the wait slot.
    /// </summary>
    protected void randNpcToWait(float delayTime = 0)
    {
        DOTween.Kill(20180723001L);
        Sequence seq = DOTween.Sequence();
        seq.SetId(20180723001L);
        seq.AppendInterval(delayTime).AppendCallback(() =>
        {
            // Nothing spawns while all wait slots are taken. The chain then restarts only when a
            // later arrival calls this again.
            if (NPCManager.instance.isWaitEmptyPos())
            {
                int npcIndex = NPCManager.instance.getNpcIndexFormList();
                eModelDirection dir = NPCManager.instance.getNpcDir(npcIndex);
                GameObject npc = createNpc(npcIndex, dir, m_npcOutScreenPos);
                WaitNpc wait = NPCManager.instance.getWaitNpcPos();
                // The slot is marked as occupied before the walk starts, so a spawn during the
                // walk cannot claim the same slot.
                NPCManager.instance.updateWaitNpcPosInfo(wait.m_posIndex, false, npcIndex, dir);
                // Sort order 999 keeps the walking guest drawn above the scene. npcMoveToWait
                // lowers it to 1 on arrival.
                GameTool.setAnimationSortOrder(
                    npc.GetComponent<SkeletonAnimation>()
                    , wait.m_npcPos.GetComponent<SkeletonAnimation>()
                    , 999);
                DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "NPC_OBJECT", npc);
                DataManagerShortcuts.SaveUserData(npc.GetComponent<Model>().getBubbleIcon(), "WAIT_OBJECT", wait);
                npc.GetComponent<Model>().getBubbleIcon().AddComponent<NGUIEventDelegate>().OnSingleClick = onClickWaitNpcIcon;
                npc.GetComponent<Model>().setClickAnimationFromConfig();
                npc.GetComponent<Model>().setClickAnimationEnable(true, 0);
                npc.GetComponent<Model>().setPlayOrderVoice(true);
                npc.GetComponent<Model>().setClickModelCallback(delegate ()
                {
                    scrollBack();
                });
                if (!npc.GetComponent<Model>().isPet())
                {
                    npc.GetComponent<Model>().setClickHeartParticles(true);
                }
                npcMoveToWait(npc, wait);
            }
        });
    }

    /// <summary>
    /// The guest and slot come from user data stored on the tapped icon. With no free seat the
    /// Nochair dialog shows and the guest stays waiting. Otherwise the wait slot is released, a
    /// seat and a random game are assigned and recorded in NPCManager, and the camera scrolls
    /// toward the seat while the guest walks there. Example: from x = -300 to x = 500, the scroll
    /// takes 800 / 200 = 4 seconds and the walk in npcMoveToEat takes 800 / 300, about 2.7 seconds.
    /// </summary>
    protected void onClickWaitNpcIcon(NGUIEventDelegate sender)
    {
        GameObject icon = sender.gameObject;
        GameObject npc = (GameObject)DataManagerShortcuts.GetUserData(icon, "NPC_OBJECT");
        WaitNpc waitnpc = (WaitNpc)DataManagerShortcuts.GetUserData(icon, "WAIT_OBJECT");
        if (npc == null || waitnpc == null)
        {
            return;
        }

        Model model = npc.GetComponent<Model>();
        scrollBack();
        if (!NPCManager.instance.isEatEmptyPos())
        {
            Nochair.ShowDialog();
            return;
        }
        Common.PlaySoundEffect("Common:051");
        model.hideBubble();
        // Freeing the wait slot first lets the next spawn take it.
        NPCManager.instance.deleteWaitNpcFromList(waitnpc.m_posIndex);
        EatNpc eat = NPCManager.instance.geEatNpcPos();
        eat.m_gameno = getRandomGameNo();
        model.setGameNo(eat.m_gameno);
        NPCManager.instance.updateEatNpcPosInfo(eat.m_posIndex, false, model.getNpcIndex(), (int)eat.m_gameno);
        float moveUpdateSpeed = 200;
        float fromPosx = npc.transform.localPosition.x;
        float toPosx = eat.m_npcPos.transform.localPosition.x;
        float dis = toPosx - fromPosx;
        Debug.Log(dis);
        m_scrollPosControl.moveScrollByGuest(dis / moveUpdateSpeed, eat.m_posIndex);
        // Clearing the played-sound flag lets the reaction voice play once more when this guest
        // returns complete.
        NPCManager.instance.updateEatNpcPlaySound(eat.m_posIndex, false);
        GameTool.setAnimationSortOrder(
            npc.GetComponent<SkeletonAnimation>()
            , waitnpc.m_npcPos.GetComponent<SkeletonAnimation>()
             , 11);
        npcMoveToEat(npc, eat);

    }

    /// <summary>
    /// Opens Guestpop for the guest's game. The first callback shows the Leave confirmation.
    /// Confirming plays the sad animation, frees the seat, and after that animation fades the model
    /// out over 0.6 seconds before destroying it. Cancelling calls this handler again with the same
    /// sender, so Guestpop reopens. The second callback stores the seat and NPC number, which
    /// systemAddHeart reads on return to scroll here, and loads the game page. The third callback
    /// shows the bubble again.
    /// </summary>
    protected void onClickEatNpcIcon(NGUIEventDelegate sender)
    {
        GameObject icon = sender.gameObject;
        GameObject npc = (GameObject)DataManagerShortcuts.GetUserData(icon, "NPC_OBJECT");
        EatNpc eatnpc = (EatNpc)DataManagerShortcuts.GetUserData(icon, "EAT_OBJECT");
        object clickBubbleStatus = DataManagerShortcuts.GetUserData(icon, "EAT_CLICK_BUBBLE");
        if (npc == null || eatnpc == null)
        {
            return;
        }
        Model model = npc.GetComponent<Model>();
        model.hideBubble();
        int gameno = model.getGameNo();
        scrollBack();
        Guestpop.ShowDialog(gameno, delegate ()
        {
            Leave.ShowDialog(delegate ()
            {
                model.playSpecialAnimation("aniSad");
                NPCManager.instance.deleteEatNpcFromList(eatnpc.m_posIndex);
                // The wait uses the length of the aniSad animation, so the fade starts only after
                // the sad reaction has played.
                DOTween.Sequence().AppendInterval(GameUtils.getAnimationDuration(model.getSkeletonAnimation(), "aniSad")).OnComplete(() =>
                {
                    GameUtils.playParticles("magic", WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Container"), WJUtils.FindGameObjectByName(npc, "GameObject").transform.position, 998);
                    SkeletonAnimation sk = model.getSkeletonAnimation();
                    //淡出
                    DOTween.To(
                            () => sk.skeleton.a
                            , a => sk.skeleton.a = a
                            , 0, 0.6f).OnComplete(() =>
                            {
                                GameObject.Destroy(npc);
                            });
                });

            }, delegate ()
            {
                onClickEatNpcIcon(sender);
            });
        }, delegate ()
        {
            if (model.isPet())
            {
                model.playSpecialAnimation("aniHappy");
            }
            else
            {
                model.playSpecialAnimation("aniSmile");
            }

            Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(eatnpc.m_posIndex);
            Singleton<GameManager>.Instance.setGameNpcNo(eatnpc.m_npcIndex);
            SetSceneTouchEnable(false);
            DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
            {
                m_scrollPosControl.saveCurScrollPos();
                gotoScene((PageNumber)gameno);
            });
        }, delegate ()
        {
            model.showBubble();
        });
    }
    /// <summary>
    /// The walk runs at 200 units per second on the horizontal distance. Example: moving from x =
    /// 100 to x = 500 takes 400 / 200 = 2 seconds with linear easing, while the full position, y
    /// included, goes to the slot. On arrival the guest drops to sort order 1, shows the chair
    /// bubble and idles, and the next spawn is scheduled.
    /// </summary>
    protected void npcMoveToWait(GameObject npc, WaitNpc waitNpc)
    {
        Vector3 fromPos = npc.transform.localPosition;
        Vector3 toPos = waitNpc.m_npcPos.transform.localPosition;
        float dis = Mathf.Abs(fromPos.x - toPos.x);
        float speed = 200;
        float moveTime = dis / speed;
        Model model = npc.GetComponent<Model>();
        model.playAnimation("aniWalk");
        Sequence seq = DOTween.Sequence();
        seq.Append(npc.transform.DOLocalMove(toPos, moveTime).SetEase(Ease.Linear));
        seq.AppendCallback(() =>
        {
            GameTool.setAnimationSortOrder(
                npc.GetComponent<SkeletonAnimation>()
                , waitNpc.m_npcPos.GetComponent<SkeletonAnimation>()
                , 1);
            int addTime = WJUtils.RandomInt(5) + 5;
            randNpcToWait(addTime);
            model.updateBubbleIcon("UI/Atlas/main", "chairicon", 0.03f);
            model.showBubble();
            model.playAnimation("aniIdle");
        }
        );
    }

    /// <summary>
    /// Walks only along x at 300 units per second, keeping the starting y. On arrival the walking
    /// model is replaced by a seated one built by createEatNpc, the next spawn is scheduled, and
    /// sit-down particles play on the new model.
    /// </summary>
    protected void npcMoveToEat(GameObject npc, EatNpc eatNpc)
    {
        Vector3 fromPos = npc.transform.localPosition;
        Vector3 toPos = eatNpc.m_npcPos.transform.localPosition;
        float dis = Mathf.Abs(fromPos.x - toPos.x);
        float speed = 300;
        float moveTime = dis / speed;
        Model model = npc.GetComponent<Model>();
        model.playAnimation("aniWalk");
        Vector3 redToPos = new Vector3(toPos.x, fromPos.y, 0);

        Sequence seq = DOTween.Sequence();
        seq.Append(npc.transform.DOLocalMove(redToPos, moveTime).SetEase(Ease.Linear));
        seq.AppendCallback(() =>
        {
            int addTime = WJUtils.RandomInt(5) + 5;
            randNpcToWait(addTime);
            GameObject newNpc = createEatNpc(npc, eatNpc);
            GameObject.Destroy(npc);
            GameUtils.playParticles("sitdown", newNpc, WJUtils.FindGameObjectByName(newNpc, "GameObject").transform.position, 998);
        }
        );
    }

    /// <summary>
    /// Builds the seated model for a guest, at the secondary marker for pets and at the primary
    /// marker otherwise. It gets the game-specific bubble, the shared eat-click handler on both
    /// body and icon, and the idle and click animations. The initNpcPos restore path builds
    /// uncompleted guests the same way.
    /// </summary>
    protected GameObject createEatNpc(GameObject npc, EatNpc eatNpc)
    {
        Model model = npc.GetComponent<Model>();
        GameObject eatNpc3 = null;
        if (NPCManager.instance.isPet(model.getNpcIndex()))
        {
            eatNpc3 = createNpc(model.getNpcIndex(), eModelDirection.tFront, eatNpc.m_npcPos2);
            GameTool.setAnimationSortOrder(eatNpc3.GetComponent<SkeletonAnimation>(), eatNpc.m_npcPos2.GetComponent<SkeletonAnimation>(), 1);
        }
        else
        {
            eatNpc3 = createNpc(model.getNpcIndex(), eModelDirection.tFront, eatNpc.m_npcPos);
            GameTool.setAnimationSortOrder(eatNpc3.GetComponent<SkeletonAnimation>(), eatNpc.m_npcPos.GetComponent<SkeletonAnimation>(), 1);
        }
        int gameIndex = eatNpc.m_gameno;
        // Example: when m_gameno is one above (int)PageNumber.P008, this gives 2 and the sprite
        // "guesticon002".
        int newGameIndex = gameIndex - (int)PageNumber.P008 + 1;
        model = eatNpc3.GetComponent<Model>();
        model.setGameNo(eatNpc.m_gameno);
        model.updateBubbleIcon("UI/Atlas/main", "guesticon" + newGameIndex.ToString("D3"), 0.03f);
        model.showBubble();
        model.playAnimation("aniIdle");
        DataManagerShortcuts.SaveUserData(eatNpc3.GetComponent<Model>().getBubbleIcon(), "NPC_OBJECT", eatNpc3);
        DataManagerShortcuts.SaveUserData(eatNpc3.GetComponent<Model>().getBubbleIcon(), "EAT_OBJECT", eatNpc);
        DataManagerShortcuts.SaveUserData(eatNpc3.GetComponent<Model>().getBubbleIcon(), "EAT_CLICK_BUBBLE", "ok");
        eatNpc3.GetComponent<Model>().getBubbleIcon().AddComponent<NGUIEventDelegate>().OnSingleClick = onClickEatNpcIcon;
        DataManagerShortcuts.SaveUserData(eatNpc3, "NPC_OBJECT", eatNpc3);
        DataManagerShortcuts.SaveUserData(eatNpc3, "EAT_OBJECT", eatNpc);
        eatNpc3.AddComponent<NGUIEventDelegate>().OnSingleClick = onClickEatNpcIcon;
        model.setAutoAnimationFromConfig();
        model.setAutoAnimationEnable(true, 0, 13);
        model.setClickAnimationFromConfig();
        model.setClickAnimationEnable(true, 0);
        return eatNpc3;
    }

    //显示libby气泡
    protected void showLibbyBubble(float delayTime = 8f)
    {
        // The old cycle is killed by id before the new sequence takes that id, so the new one is
        // not killed itself. Each pass waits delayTime (8 seconds the first time, 15 after), shows
        // the next icon for 5 seconds, hides it and schedules the next pass.
        Sequence seq = DOTween.Sequence();
        DOTween.Kill(201807024001L);
        seq.SetId(201807024001L);
        seq.AppendInterval(delayTime).AppendCallback(() =>
        {
            string[] iconStrList = { "libbyicon001", "libbyicon002", "libbyicon003", "libbyicon004", "libbyicon006", "libbyicon007" };
            m_curLibbyModel.updateBubbleIcon("UI/Atlas/main", iconStrList[s_bubbleIndex], 0.03f);
            m_curLibbyModel.showBubble(0.000f);
            // The index is static, so the rotation continues across scene loads. It wraps over the
            // six names; for example, index 5 shows "libbyicon007" and the next pass uses index 0.
            s_bubbleIndex = (s_bubbleIndex + 1) % iconStrList.Length;
        });
        //loop
        seq.AppendInterval(5f).AppendCallback(() =>
        {
            m_curLibbyModel.hideBubble();
            showLibbyBubble(15);
        });
    }
    #endregion

    #region 升级
    /// <summary>
    /// Adds one experience point, with a 2-second click guard, and on a level up shows the level
    /// dialog followed by the paper icon reward.
    /// </summary>
    protected void addLevel()
    {
        //调试升级做的目的。
        if (WJUtils.CanClick("level", 2f) == false)
        {
            return;
        }

        m_commonUI.addExp(new Vector3(0.5f, 0.5f, 0.5f), 1, 0, () =>
        {
            if (m_commonUI.isLevelUp())
            {
                Levelup.ShowDialog(m_commonUI.getLastLevel(), m_commonUI.getCurLevel(), this, delegate ()
                {
                    Getnew getnew = Getnew.create(mUIRoot.transform, this);
                    DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                    {
                        int key = m_commonUI.getCurLevel();
                        getnew.updateIconSprite("UI/Atlas/main", "papericon");
                        getnew.showGetNew();
                    });
                });
            }
        });

    }
    #endregion

    #region 装修
    protected void initDeco()
    {
        // The name MainScrollUI is excluded by setAllBoxcollidderClick, so taps on the menu do not
        // close it.
        m_scrollMenu = ScrollDoubleLayer.create(eDirection.eDirectionLeft, mUIRoot.transform);
        m_scrollMenu.name = "MainScrollUI";
        m_scrollMenu.initCategoryIcons(8, 20, 0, "p002_bg", "p002_stand", "p002_desk", "p002_menu", "p002_level", "p002_clean", "p002_ball", "p002_album");
        m_scrollMenu.setOnClick(dressItemClicked);

        //从别的场景返回需要保存当前缓存的创造游戏的图标
        int maxIndex = PlayerPrefs.GetInt("P006Index", 0);
        for (int i = 0; i < maxIndex; i++)
        {
            m_scrollMenu.addItemByPath2("p002_ball", Application.persistentDataPath + "/p006_cream_0" + (i + 1) + "_s.png");
        }
        m_scrollMenu.setMaxIconCount(10);
        m_scrollMenu.setCloseScrollCallback(delegate ()
        {
            showDecoBtn();
        });

        // Restores every category's saved choice with the init flag set, so no particles, sounds
        // or voice counting happen on load.
        setDecoData("p002_bg");
        setDecoData("p002_stand");
        setDecoData("p002_desk");
        setDecoData("p002_menu");
        setDecoData("p002_level");
        setDecoData("p002_clean");
        setDecoData("p002_ball");
        setDecoData("p002_album");

    }
    /// <summary>
    /// The GameManager key is "P002_" plus the category, for example "P002_p002_bg". changeTool
    /// writes the same key, so the restored choice and later changes stay in one place.
    /// </summary>
    private void setDecoData(string key)
    {
        int value = Singleton<GameManager>.Instance.getP002Data("P002_" + key);
        m_scrollMenu.setItemIsSelected(key, value);
        changeTool(null, key, value, true);
    }

    protected bool dressItemClicked(ZJScrollItem item, DragObject sender)
    {
        // In the balloon category, the item with tag 0 is the entry for creating a new balloon. It
        // shows the P006 tip and then opens P006 instead of changing the decoration.
        if (item.getUserTag() == 0 && item.getUserString() == "p002_ball")
        {
            P006Tip.ShowDialog(delegate ()
            {
                SetSceneTouchEnable(false);
                DOTween.Sequence().AppendInterval(loadingWaitTime).OnComplete(() =>
                {
                    m_scrollPosControl.saveCurScrollPos();
                    Singleton<GameManager>.Instance.setGameNpcNo(0);
                    Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);
                    gotoScene(PageNumber.P006);
                });
            });
            return true;
        }
        // The background has no single area to scroll to. The bar is set first, the texture
        // changed, and then the view scrolled. Every other category scrolls to its area with touch
        // disabled, and the change is applied once that scroll completes. The method returns true
        // on every path.
        if (item.getUserString() == "p002_bg")
        {
            m_scrollPosControl.SetBarValue(0.963f);
            changeTool(item, item.getUserString(), item.getUserTag());
            m_scrollPosControl.moveScroll(2, 0.03567f);
        }
        else
        {
            SetSceneTouchEnable(false);
            m_scrollPosControl.moveScrollByDis(item.getUserString(), 0.1f, () =>
            {
                SetSceneTouchEnable(true);
                changeTool(item, item.getUserString(), item.getUserTag());
            });
        }
        return true;
    }

    /// <summary>
    /// Records the authored scale of every object whose texture or visibility changeTool swaps, or
    /// that bounces. The decoration code restores these values afterwards, so this must run before
    /// initDeco.
    /// </summary>
    protected void saveToolValue()
    {
        GameObject Container = GameObject.Find("Container");
        GameObject bgPanel = WJUtils.FindGameObjectByName(Container, "bgPanel");
        UITexture spr = WJUtils.FindGameObjectByName(bgPanel, "main").GetComponent<UITexture>();
        DataManagerShortcuts.SaveCurrentLocalScale(spr.gameObject);
        for (int i = 1; i <= 4; i++)
        {
            GameObject stand_f = WJUtils.FindGameObjectByName(Container, string.Format("stand00{0}_fpanel", i));
            DataManagerShortcuts.SaveCurrentLocalScale(stand_f);
            GameObject stand = WJUtils.FindGameObjectByName(Container, string.Format("stand00{0}panel", i));
            DataManagerShortcuts.SaveCurrentLocalScale(stand);
        }

        for (int i = 1; i <= 5; i++)
        {
            GameObject ball = WJUtils.FindGameObjectByName(Container, string.Format("ball00{0}panel", i));
            DataManagerShortcuts.SaveCurrentLocalScale(ball.gameObject);
        }
        for (int i = 1; i <= 3; i++)
        {
            GameObject deskpanel = WJUtils.FindGameObjectByName(Container, string.Format("paneldesk00{0}", i));
            DataManagerShortcuts.SaveCurrentLocalScale(deskpanel);
            GameObject chairpanel = WJUtils.FindGameObjectByName(Container, string.Format("panelchair00{0}", i));
            DataManagerShortcuts.SaveCurrentLocalScale(chairpanel);
            for (int j = 1; j <= 4; j++)
            {
                GameObject desk = WJUtils.FindGameObjectByName(deskpanel, string.Format("style00{0}", j));
                DataManagerShortcuts.SaveCurrentLocalScale(desk);
                GameObject chair = WJUtils.FindGameObjectByName(chairpanel, string.Format("style00{0}", j));
                DataManagerShortcuts.SaveCurrentLocalScale(chair);
            }
        }
    }
    /// <summary>
    /// Persists the choice first, then updates the scene. Player changes (not init) are counted: on
    /// the fourth change the voice plays and the count resets to 0. Each category shows the variant
    /// whose index equals tag and hides the rest. Effects and sounds play only for player changes,
    /// and each sound is skipped while it is already playing.
    /// </summary>
    private void changeTool(ZJScrollItem sp, string key, int tag, bool isInit = false)
    {
        Debug.Log(string.Format("{0}-----{1}", key, tag));
        GameObject Container = GameObject.Find("Container");
        Singleton<GameManager>.Instance.setP002Data("P002_" + key, tag);
        if (!isInit)
        {
            toolSelectedCount++;
        }

        if (toolSelectedCount >= 4)
        {
            toolSelectedCount = 0;
            GameUtils.playVoice("P002:002");
        }
        if (key == "p002_bg")
        {
            GameObject bgPanel = WJUtils.FindGameObjectByName(Container, "bgPanel");
            UITexture spr = WJUtils.FindGameObjectByName(bgPanel, "main").GetComponent<UITexture>();
            if (spr != null)
            {
                Debug.Log("galrara bg....." + string.Format("UI/bg/main00{0}", tag));
                // Example: tag 2 loads "UI/bg/main002". The saved scale is reapplied after the
                // texture swap so the background keeps its authored size.
                GameTool.SetTexture2UITexture(spr.gameObject, string.Format("UI/bg/main00{0}", tag));
                spr.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(spr.gameObject);
                if (!isInit)
                {
                    GameUtils.playParticles("bg_p002", spr.gameObject, 1);
                    if (!Common.IsPlaySoundEffect("Common:045"))
                    {
                        Common.PlaySoundEffect("Common:045");
                    }
                }
            }

        }
        else if (key == "p002_stand")
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject stand_f = WJUtils.FindGameObjectByName(Container, string.Format("stand00{0}_fpanel", i));
                GameObject stand = WJUtils.FindGameObjectByName(Container, string.Format("stand00{0}panel", i));
                if (i == tag)
                {
                    stand_f.SetActive(true);
                    stand.SetActive(true);
                    if (!isInit)
                    {
                        GameUtils.playParticles("stand_p002", stand_f.gameObject, 1);
                        GameUtils.playBounceAction(stand_f.gameObject);
                        GameUtils.playParticles("stand_p002", stand.gameObject, 1);
                        GameUtils.playBounceAction(stand.gameObject);
                        if (!Common.IsPlaySoundEffect("Common:018"))
                        {
                            Common.PlaySoundEffect("Common:018");
                        }
                    }
                }
                else
                {
                    stand_f.SetActive(false);
                    stand.SetActive(false);
                }
            }

        }
        else if (key == "p002_ball")
        {
            //隐藏所有气球面板
            for (int i = 1; i <= 5; i++)
            {
                GameObject ball = WJUtils.FindGameObjectByName(Container, string.Format("ball00{0}panel", i));
                // Tags 1 to 4 select panels 1 to 4. Any tag of 5 or more selects panel 5, which
                // displays player creations. m_ball points at the shown panel for systemAddHeart's
                // heart origin.
                if (i == tag || (tag >= 5 && i >= 5))
                {
                    ball.SetActive(true);
                    m_ball = ball;
                    if (!isInit)
                    {
                        GameUtils.playParticles("ball_p002", ball.gameObject, 1);
                        GameUtils.playBounceAction(ball.gameObject);
                        if (!Common.IsPlaySoundEffect("Common:045"))
                        {
                            Common.PlaySoundEffect("Common:045");
                        }
                    }
                    if (tag >= 5)
                    {
                        //从包1获取底座状态
                        int index = PlayerPrefs.GetInt("P006pedestal_" + (tag - 4), 1);
                        //在包1 那层切换
                        for (int k = 1; k <= 6; k++)
                        {
                            // Shows only the saved pedestal among bottom001 to bottom006 and their
                            // "_f" twins. A missing name is skipped.
                            GameObject bottom = WJUtils.FindGameObjectByNameInAllChildren(ball, "bottom" + k.ToString("D3"));
                            if (bottom)
                            {
                                if (index == k)
                                {
                                    bottom.SetActive(true);
                                }
                                else
                                {
                                    bottom.SetActive(false);
                                }
                            }

                            GameObject bottom2 = WJUtils.FindGameObjectByNameInAllChildren(ball, "bottom" + k.ToString("D3") + "_f");
                            if (bottom2)
                            {
                                if (index == k)
                                {
                                    bottom2.SetActive(true);
                                }
                                else
                                {
                                    bottom2.SetActive(false);
                                }
                            }
                        }


                        //气球状态
                        for (int k = 1; k <= 3; k++)
                        {
                            int pos = PlayerPrefs.GetInt("P006balloon0" + k.ToString() + "_" + (tag - 4), 1);
                            UISprite spr = WJUtils.FindGameObjectByNameInAllChildren(m_ball, "balloonqiqiu00" + k.ToString()).GetComponent<UISprite>();
                            // The scale is saved before MakePixelPerfect resizes the sprite to its
                            // new frame and restored after it, so only the frame changes. Example:
                            // balloon value 2 gives "ball002" and the shadow "ball_s_002".
                            DataManagerShortcuts.SaveCurrentLocalScale(spr.gameObject);
                            spr.spriteName = "ball00" + pos.ToString();
                            spr.MakePixelPerfect();
                            spr.gameObject.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(spr.gameObject);
                            UISprite spr2 = WJUtils.FindGameObjectByNameInAllChildren(m_ball, "balloonqiqiu00" + k.ToString() + "_s").GetComponent<UISprite>();
                            DataManagerShortcuts.SaveCurrentLocalScale(spr2.gameObject);
                            spr2.spriteName = "ball_s_00" + pos.ToString();
                            spr2.MakePixelPerfect();
                            spr2.gameObject.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(spr2.gameObject);
                        }
                    }
                    else
                    {
                        //换一套其他出现的气球
                        GameObject oldBalloon = WJUtils.FindGameObjectByName(ball, "ball00" + i.ToString());
                        GameObject newBalloon = WJUtils.InstantiatePrefab("prefab/p002/balloon" + tag.ToString(), ball);
                        newBalloon.name = oldBalloon.name;
                        newBalloon.transform.localPosition = oldBalloon.transform.localPosition;
                        GameObject.Destroy(oldBalloon);

                        if (!isInit)
                        {
                            GameUtils.playParticles("ball_p002", ball.gameObject, 1);
                            GameUtils.playBounceAction(ball.gameObject);
                        }
                    }
                }
                else
                {

                    ball.SetActive(false);
                }
            }

        }
        else if (key == "p002_desk")
        {
            // Applies the same style to all three desk and chair sets. m_deskpanel ends as the
            // chosen style under the third set, which the desk-3 click handler searches for its
            // free badge.
            for (int i = 1; i <= 3; i++)
            {
                GameObject deskpanel = WJUtils.FindGameObjectByName(Container, string.Format("paneldesk00{0}", i));
                GameObject chairpanel = WJUtils.FindGameObjectByName(Container, string.Format("panelchair00{0}", i));
                for (int j = 1; j <= 4; j++)
                {
                    GameObject desk = WJUtils.FindGameObjectByName(deskpanel, string.Format("style00{0}", j));
                    GameObject chair = WJUtils.FindGameObjectByName(chairpanel, string.Format("style00{0}", j));
                    if (j == tag)
                    {
                        m_deskpanel = desk;

                        desk.SetActive(true);
                        chair.SetActive(true);
                        if (!isInit)
                        {
                            GameUtils.playParticles("desk_p002", deskpanel.gameObject, 1);
                            GameUtils.playBounceAction(deskpanel.gameObject);
                            GameUtils.playParticles("desk_p002", chairpanel.gameObject, 1);
                            GameUtils.playBounceAction(chairpanel.gameObject);
                            if (!Common.IsPlaySoundEffect("Common:018"))
                            {
                                Common.PlaySoundEffect("Common:018");
                            }
                        }
                    }
                    else
                    {
                        desk.SetActive(false);
                        chair.SetActive(false);
                    }
                }
            }

        }
        else if (key == "p002_menu")
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject menupanel = WJUtils.FindGameObjectByName(Container, string.Format("menu00{0}panel", i));
                if (i == tag)
                {
                    menupanel.SetActive(true);
                    if (!isInit)
                    {
                        GameUtils.playParticles("menu_p002", menupanel.gameObject, 1);
                        GameUtils.playBounceAction(menupanel.gameObject);
                        if (!Common.IsPlaySoundEffect("Common:045"))
                        {
                            Common.PlaySoundEffect("Common:045");
                        }
                    }
                }
                else
                {
                    menupanel.SetActive(false);
                }
            }
        }
        else if (key == "p002_level")
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject levelpanel = WJUtils.FindGameObjectByName(Container, string.Format("level00{0}panel", i));
                if (i == tag)
                {
                    // m_levelpanel follows the visible level variant.
                    m_levelpanel = levelpanel;
                    levelpanel.SetActive(true);
                    if (!isInit)
                    {
                        GameUtils.playParticles("level_p002", levelpanel.gameObject, 1);
                        GameUtils.playBounceAction(levelpanel.gameObject);
                        if (!Common.IsPlaySoundEffect("Common:018"))
                        {
                            Common.PlaySoundEffect("Common:018");
                        }
                    }
                }
                else
                {
                    levelpanel.SetActive(false);
                }
            }

        }
        else if (key == "p002_clean")
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject cleanpanel = WJUtils.FindGameObjectByName(Container, string.Format("clean00{0}panel", i));
                if (i == tag)
                {
                    // m_clean is the heart origin systemAddHeart uses after P007.
                    m_clean = cleanpanel;

                    cleanpanel.SetActive(true);
                    if (!isInit)
                    {
                        GameUtils.playParticles("ball_p002", cleanpanel.gameObject, 1);
                        GameUtils.playBounceAction(cleanpanel.gameObject);
                        if (!Common.IsPlaySoundEffect("Common:045"))
                        {
                            Common.PlaySoundEffect("Common:045");
                        }
                    }
                }
                else
                {

                    cleanpanel.SetActive(false);
                }
            }

        }
        else if (key == "p002_album")
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject albumpanel = WJUtils.FindGameObjectByName(Container, string.Format("album00{0}panel", i));
                if (i == tag)
                {
                    albumpanel.SetActive(true);
                    if (!isInit)
                    {
                        GameUtils.playParticles("album_p002", albumpanel.gameObject, 1);
                        GameUtils.playBounceAction(albumpanel.gameObject);
                        if (!Common.IsPlaySoundEffect("Common:045"))
                        {
                            Common.PlaySoundEffect("Common:045");
                        }
                    }
                }
                else
                {
                    albumpanel.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// The last free pick and last locked pick made by getRandomGameNo. Both start at 0, and being
    /// static they persist across scene loads so consecutive picks avoid repeats.
    /// </summary>
    private static int m_lastFreeShowGameIcon = 0;
    private static int m_lastLockShowGameIconPet = 0;
    /// <summary>
    /// A 1-second click guard blocks double opens. The P002 intro voice plays only on the first
    /// use. The decoration button is hidden while the menu shows, and scrollBack restores it, and
    /// the menu's scroll bar demo starts once the show animation's returned time has passed.
    /// </summary>
    protected void onClickDeco()
    {
        if (!WJUtils.CanClick("deco_click", 1))
        {
            return;
        }
        if (Singleton<GameManager>.Instance.isFirstGameInP002())
        {
            Singleton<GameManager>.Instance.closeFirstGameInP002();
            GameUtils.playVoice("P002:001");
        }

        hideDecoBtn();
        float completeTime = m_scrollMenu.show(true, 0);
        m_scrollMenu.playCategoryScrollBarDemoAction(completeTime, "P000_Deco");
    }

    #endregion

}
