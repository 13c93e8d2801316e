/*
 * Runs a recipe-book scene of eight food pages, page index 0..7 mapped to PageNumber values 8..15.
 * SuperAwake finds and wires the page branches, the four recipe slots per page, the hearts, the
 * lock and the cook button. OnFinishLoading then plays a one-time intro or goes straight to page
 * 0. Back, next and snapshot events change the shown page, and setCurPageInfo then calls
 * startAllIdle to refresh everything from GameManager's old, new and heart recipe lists. The cook
 * and basic buttons open a dialog whose callback loads the current page's food scene.
 */
using TORVILOR;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class P005Scene : PBase
{
    /// <summary>
    /// Page count; matches the eight branches found in SuperAwake and the eight rows of
    /// m_iconArray.
    /// </summary>
    public static int FOOD_CNT = 8;
    private GameObject m_backbtn;
    private GameObject m_nextbtn;
    /// <summary>
    /// Current page, kept in 0..FOOD_CNT-1 by the back and next handlers.
    /// </summary>
    private int m_curPageIndex = 0;

    private UILabel m_namelabel;
    private UISprite m_lock;
    private UISprite m_cook;

    private GameObject m_libbyintro;
    private Model m_curLibbyModel;

    private List<GameObject> m_branchList = new List<GameObject>();
    private List<GameObject> m_unknownList = new List<GameObject>();
    private List<UISprite> m_heartList = new List<UISprite>();
    private List<GameObject> m_basicList = new List<GameObject>();
    /// <summary>
    /// Recipe icon sprites indexed by [page, slot], with four slots per page.
    /// </summary>
    private UISprite[,] m_iconArray = new UISprite[8, 4];

    protected override void SuperAwake()
    {
        base.SuperAwake();

        this.m_libbyintro = GameObject.Find("libbyintro");
        // On the first visit the placeholder "libby" is replaced by a model created through
        // createNpc, which showNewTech later animates.
        if (Singleton<GameManager>.Instance.isFirstGameInP005())
        {
            GameObject libbyModel = WJUtils.FindGameObjectByNameInAllChildren(m_libbyintro, "libby");
            GameObject instance = createNpc(0, eModelDirection.tFront, libbyModel);
            this.m_curLibbyModel = instance.GetComponent<Model>();
            GameObject.Destroy(libbyModel);
        }
        else
        {
            this.m_libbyintro.SetActive(false);
        }

        this.m_backbtn = GameObject.Find("jt002");
        DataManagerShortcuts.SaveCurrentLocalScale(this.m_backbtn);
        this.m_backbtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "backBtnClick"));
        // Hidden at start because the first page shown is page 0.
        this.m_backbtn.SetActive(false);

        this.m_nextbtn = GameObject.Find("jt001");
        DataManagerShortcuts.SaveCurrentLocalScale(this.m_nextbtn);
        this.m_nextbtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "nextBtnClick"));

        GameUtils.playBreathTipAction(this.m_backbtn, true);
        GameUtils.playBreathTipAction(this.m_nextbtn, true);

        // Branches are named p008..p015; i - 8 gives the page index.
        for (int i = 8; i <= 15; i++)
        {
            GameObject branch = GameObject.Find("p" + i.ToString("D3"));
            branch.GetComponent<UIWidget>().alpha = 0f;
            this.m_branchList.Add(branch);

            GameObject basic = GameObject.Find("p" + i.ToString("D3") + "_basic");
            DataManagerShortcuts.SaveCurrentLocalScale(basic);
            // Hidden until startAllIdle shows the one for the current page.
            basic.SetActive(false);
            NGUIEventDelegate basciEvent = basic.AddComponent<NGUIEventDelegate>();
            basciEvent.OnSingleClick += OnBasicClick;
            this.m_basicList.Add(basic);

            for (int j = 0; j < 4; j++)
            {
                // Found by global name, so slot j on every page is linked to the same unknown
                // object; startAllIdle resets its alpha on each refresh.
                GameObject unknow = GameObject.Find("unknown" + (j + 1).ToString("D3"));
                unknow.GetComponent<UIWidget>().alpha = 0;

                GameObject icon = WJUtils.FindGameObjectByName(branch.gameObject, (j + 1).ToString("D3"));
                this.m_iconArray[i - 8, j] = icon.GetComponent<UISprite>();

                // Colliders sized to the sprites let the icon and its shadow receive clicks.
                BoxCollider iconCollider = icon.AddComponent<BoxCollider>();
                iconCollider.size = new Vector2(icon.GetComponent<UISprite>().width, icon.GetComponent<UISprite>().height);
                iconCollider.enabled = true;

                GameObject shadow = WJUtils.FindGameObjectByName(branch.gameObject, (j + 1).ToString("D3") + "_s");
                BoxCollider shadowCollider = shadow.AddComponent<BoxCollider>();
                shadowCollider.size = new Vector2(shadow.GetComponent<UISprite>().width, shadow.GetComponent<UISprite>().height);
                shadowCollider.enabled = true;

                // Links the icon and shadow to the shared unknown object, and below the icon to
                // its shadow sprite, so startAllIdle can reach them from the icon alone.
                DataManagerShortcuts.SaveUserData(icon, "UNKOWN", unknow);
                DataManagerShortcuts.SaveCurrentLocalScale(icon);
                NGUIEventDelegate eventItem = icon.AddComponent<NGUIEventDelegate>();
                eventItem.OnSingleClick += (sender) =>
                {
                    Common.PlaySoundEffect("Common:010");
                    GameUtils.playBounceAction(((Component)sender).gameObject);
                };
                DataManagerShortcuts.SaveUserData(shadow, "UNKOWN", unknow);

                DataManagerShortcuts.SaveCurrentLocalScale(shadow);
                NGUIEventDelegate eventShadow = shadow.AddComponent<NGUIEventDelegate>();
                eventShadow.OnSingleClick += (sender) =>
                {
                    Common.PlaySoundEffect("Common:010");
                    GameUtils.playBounceAction(((Component)sender).gameObject);
                };

                // Icons start fully transparent; startAllIdle decides which ones to show.
                icon.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
                DataManagerShortcuts.SaveUserData(icon, "SHADOW_ICON", shadow.GetComponent<UISprite>());
            }
            // Deactivated only after all lookups, because GameObject.Find does not return inactive
            // objects.
            branch.gameObject.SetActive(false);
        }

        for (int i = 1; i <= 4; i++)
        {
            UISprite heart = GameObject.Find("heart" + i.ToString("D3")).GetComponent<UISprite>();
            DataManagerShortcuts.SaveCurrentLocalScale(heart.gameObject);
            heart.gameObject.SetActive(false);
            // Copies the loop variable so each click handler keeps its own heart number, 1..4.
            int index = i;
            this.m_heartList.Add(heart);

            NGUIEventDelegate eventHeart = heart.gameObject.AddComponent<NGUIEventDelegate>();
            eventHeart.OnSingleClick += (sender) =>
            {
                GameObject currentHeart = GameObject.Find("heart" + index.ToString("D3"));
                // index - 1 turns the heart number into the recipe slot, 0..3, for the current
                // page's food.
                Singleton<GameManager>.Instance.delHeartRecipeToFile((PageNumber)this.m_curPageIndex + 8, index - 1);
                currentHeart.gameObject.SetActive(false);
                m_commonUI.addHeart(currentHeart.transform.position, 3, 0f);
            };
        }

        this.m_namelabel = GameObject.Find("namelabel").GetComponent<UILabel>();
        this.m_namelabel.gameObject.SetActive(false) ;

        this.m_lock = GameObject.Find("lock").GetComponent<UISprite>();
        this.m_lock.gameObject.SetActive(false);

        this.m_cook = GameObject.Find("cook").GetComponent<UISprite>();
        DataManagerShortcuts.SaveCurrentLocalScale(this.m_cook.gameObject);
        this.m_cook.gameObject.SetActive(false);
        // Both this button and the basic buttons open the same cook dialog.
        this.m_cook.gameObject.AddComponent<NGUIEventDelegate>().OnSingleClick += new NGUIEventDelegate.EventParams(onClickCookBtn);
        GameUtils.playBreathAction(this.m_cook.gameObject);
    }

    private void OnBasicClick(NGUIEventDelegate sender)
    {
        GameUtils.playBounceAction(((Component)sender).gameObject);
        showDialog();
    }

    protected void onClickCookBtn(NGUIEventDelegate sender)
    {
        GameUtils.playParticles("click", WJUtils.FindGameObjectByName(((Component)sender).gameObject, "particlesPanel"), 998);
        GameUtils.playBounceAction(((Component)sender).gameObject);
        showDialog();
    }

    protected void backBtnClick()
    {
        // Ignores repeat presses within one second.
        if (!WJUtils.CanClick("game_back", 1f))
            return;

        // Already on the first page: the index is clamped and nothing is refreshed.
        if (this.m_curPageIndex <= 0)
        {
            this.m_curPageIndex = 0;
            return;
        }
        Common.PlaySoundEffect("Common:010");
        GameUtils.playBounceAction(this.m_backbtn.gameObject);
        this.m_curPageIndex--;
        this.setCurPageInfo(this.m_curPageIndex);
    }

    protected void nextBtnClick()
    {
        if (!WJUtils.CanClick("game_next", 1f))
            return;

        // The last page is FOOD_CNT - 1 = 7; further presses only clamp the index.
        if (this.m_curPageIndex >= FOOD_CNT - 1)
        {
            this.m_curPageIndex = FOOD_CNT - 1;
            return;
        }
        Common.PlaySoundEffect("Common:010");
        GameUtils.playBounceAction(this.m_nextbtn.gameObject);
        this.m_curPageIndex++;
        this.setCurPageInfo(this.m_curPageIndex);
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();

        // The first-visit flag is cleared right away, so the intro plays only once.
        if (Singleton<GameManager>.Instance.isFirstGameInP005())
        {
            Singleton<GameManager>.Instance.closeFirstGameInP005();
            showNewTech();
        }
        else
        {
            StartGameIn();
        }
    }

    private void showNewTech()
    {
        m_curLibbyModel.updateBubbleIcon("UI/Atlas/main", "libbyicon005", 0.02f);
        m_curLibbyModel.showBubble(0f);
        m_curLibbyModel.playAnimation("aniTalk", true, 1);

        int soundId = Common.PlaySoundEffect("P005:002");
        WJSound2D.PlayingEffectInfo playingInfo = WJSound2D.FindEffect(soundId);
        // Falls back to 8 seconds when the voice effect cannot be found.
        float totalTime = 8f;
        if (playingInfo != null)
        {
            AudioClip clip = playingInfo.Source.clip;
            totalTime = clip.length;
        }

        // Invoked by name, so renaming StartGameIn would stop the intro from ending.
        Invoke("StartGameIn", totalTime);
    }

    private void StartGameIn()
    {
        // Removes the intro objects, then shows page 0.
        GameObject.Destroy(m_libbyintro);
        this.setCurPageInfo(0, false);
    }


    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    protected void showDialog()
    {
        Cookcheck.ShowDialog(delegate
        {
            // The callback given to the dialog blocks touches, sets the NPC number and desk index,
            // then loads the food scene after a one-second pause.
            SetSceneTouchEnable(false);

            Singleton<GameManager>.Instance.setGameNpcNo(0);

            Singleton<GameManager>.Instance.setGameNpcDeskPosIndex(-1);

            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(1f);
            seq.OnComplete(() =>
            {
                // Example: page 2 loads the scene with PageNumber value 10.
                gotoScene((PageNumber)this.m_curPageIndex + 8);
            });
        });
    }

    protected void setCurPageInfo(int _pageIndex, bool isPlaySound = true)
    {
        if (_pageIndex <= 0)
        {
            // Back is hidden on page 0 and next on page 7, so the index cannot leave its range
            // through the buttons.
            this.m_backbtn.SetActive(false);
        }
        else
        {
            this.m_backbtn.SetActive(true);
        }

        if (_pageIndex >= FOOD_CNT - 1)
        {
            this.m_nextbtn.SetActive(false);
        }
        else
        {
            this.m_nextbtn.SetActive(true);
        }
        this.startAllIdle();
    }

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        // Saves the arrows' visibility and hides them while a snapshot is taken;
        // OnNotifySnapshotClose restores it.
        GameUtils.saveGameObjectVisiable(this.m_backbtn);
        GameUtils.saveGameObjectVisiable(this.m_nextbtn);
        this.m_backbtn.SetActive(false);
        this.m_nextbtn.SetActive(false);
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        GameUtils.restoreGameObjectVisiable(this.m_backbtn);
        GameUtils.restoreGameObjectVisiable(this.m_nextbtn);
    }

    protected void startAllIdle()
    {
        UILabel nameLabel = WJUtils.FindGameObjectByNameInAllChildren(this.mUIRoot, "namelabel").GetComponent<UILabel>();
        if (nameLabel != null)
        {
            // The label key uses the page number with three digits, e.g. page 0 reads
            // "p005:namelabel008".
            nameLabel.text = MessageTemplate.Tem("p005:namelabel" + (m_curPageIndex + 8).ToString("D3")).Text;
        }

        // Only the current page's branch is active and opaque.
        for (int i = 0; i < this.m_branchList.Count; i++)
        {
            if (this.m_curPageIndex == i)
            {
                this.m_branchList[i].gameObject.SetActive(true);
                this.m_branchList[i].GetComponent<UIWidget>().alpha = 1;
            }
            else
            {
                this.m_branchList[i].gameObject.SetActive(false);
                this.m_branchList[i].GetComponent<UIWidget>().alpha = 0;
            }
        }

        for (int i = 0; i < this.m_basicList.Count; i++)
        {
            this.m_basicList[i].SetActive(this.m_curPageIndex == i);
        }

        m_namelabel.gameObject.SetActive(true);
        m_cook.gameObject.SetActive(true);

        // The lock sprite is shown at the end when this food's mini game is not unlocked.
        bool isOpenNewFood = Store.isUnlockedMiniGame(this.m_curPageIndex + 8);
        List<int> iconArrOld = Singleton<GameManager>.Instance.getOldRecipeFromFile((PageNumber)this.m_curPageIndex + 8);
        List<int> iconArrNew = Singleton<GameManager>.Instance.getNewRecipeFromFile((PageNumber)this.m_curPageIndex + 8);

        for (int i = 0; i < 4; i++)
        {
            // Hearts are hidden first and shown again only for slots that qualify below.
            this.m_heartList[i].gameObject.SetActive(false);
            UISprite icon = this.m_iconArray[m_curPageIndex, i];
            icon.color = new Color(1, 1, 1, 0);

            // isIconOld stays true while slot i is absent from the old list, that is, while the
            // slot is not yet revealed.
            bool isIconOld = true;
            for (int j = 0; j < iconArrOld.Count; j++)
            {
                if (iconArrOld[j] == i)
                {
                    isIconOld = false;
                    break;
                }
            }

            UISprite unknow = ((GameObject)DataManagerShortcuts.GetUserData(icon.gameObject, "UNKOWN")).GetComponent<UISprite>();
            unknow.color = new Color(1, 1, 1, 0);
            
            // Slot cases, e.g. old [0, 2] and new [1]: slots 0 and 2 are shown at once, slot 1
            // plays the reveal and moves to the old list, and slot 3 keeps its shadow and unknown
            // mark.
            if (isIconOld)
            {
                bool isIconNew = false;
                for (int j = 0; j < iconArrNew.Count; j++)
                {
                    if (iconArrNew[j] == i)
                    {
                        isIconNew = true;
                        break;
                    }
                }

                if (isIconNew)
                {
                    // Several slots can be revealed on one refresh; this check keeps the sound
                    // from stacking.
                    if (!Common.IsPlaySoundEffect("P005:003"))
                    {
                        Common.PlaySoundEffect("P005:003");
                    }

                    GameUtils.playVoice("P005:001", 0f, 0f);
                    this.m_heartList[i].gameObject.SetActive(true);
                    GameUtils.playBreathAction(this.m_heartList[i].gameObject);
                    GameUtils.playTipAction(this.m_heartList[i].gameObject, true);

                    UISprite shadow = (UISprite)DataManagerShortcuts.GetUserData(icon.gameObject, "SHADOW_ICON");
                    shadow.color = new Color(1, 1, 1, 1);

                    // The shadow stays visible for 0.3 seconds before the icon appears with
                    // particles.
                    Sequence s = DOTween.Sequence();
                    s.AppendInterval(0.3f);
                    s.AppendCallback(() =>
                    {
                        shadow.color = new Color(1, 1, 1, 0);
                        unknow.color = new Color(1, 1, 1, 0);
                        icon.color = new Color(1, 1, 1, 1);

                        // The particles play on a copy of the unknown object, so the shared
                        // original stays transparent.
                        GameObject particleUnkown = GameUtils.cloneToNode(unknow.gameObject, unknow.transform.parent);
                        GameUtils.playParticles("daily", icon.gameObject, 998);
                        Common.PlaySoundEffect("Common:016");
                        GameUtils.playUnlockPaticles(particleUnkown);
                    });

                    // Moving the slot from the new list to the old list makes the reveal happen
                    // only once; later refreshes take the shown branch.
                    Singleton<GameManager>.Instance.delNewRecipeFromFile((PageNumber)this.m_curPageIndex + 8, i);
                    Singleton<GameManager>.Instance.addRecipeToOldFile((PageNumber)this.m_curPageIndex + 8, i);
                }
                else
                {
                    // Not revealed and not new: only the shadow and the unknown mark are visible.
                    icon.color = new Color(1, 1, 1, 0);
                    UISprite shadow = (UISprite)DataManagerShortcuts.GetUserData(icon.gameObject, "SHADOW_ICON");
                    shadow.color = new Color(1, 1, 1, 1);
                    unknow.color = new Color(1, 1, 1, 1);
                }

            }
            else
            {
                UISprite shadow = (UISprite)DataManagerShortcuts.GetUserData(icon.gameObject, "SHADOW_ICON");
                shadow.color = new Color(1, 1, 1, 0);
                icon.color = new Color(1, 1, 1, 1);
                // A revealed slot shows its heart only while GameManager still reports that heart
                // as available; clicking it removes it.
                if (Singleton<GameManager>.Instance.isGetHeartRecipe((PageNumber)this.m_curPageIndex + 8, i))
                {
                    this.m_heartList[i].gameObject.SetActive(true);
                    GameUtils.playBreathAction(this.m_heartList[i].gameObject);
                    GameUtils.playTipAction(this.m_heartList[i].gameObject, true);
                }
            }
        }
        if (!isOpenNewFood)
        {
            this.m_lock.gameObject.SetActive(true);
        }
        else
        {
            this.m_lock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Identifies this scene as P005 to the base class.
    /// </summary>
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P005;
    }
}
