/*
 * Runs an oven step. At wake it binds scene objects found under "UI Root", hides the closed door,
 * the on-state button and the red glow, and swaps bowl sprites to the names kept in global data.
 * startGame restores the star count and, 1.5 s later, shows a blinking arrow and makes the dish
 * panel tappable. Tapping the panel tweens it to "panel_pos", then closes the door and enables the
 * bouncing off-button. Clicking the button runs a timed bake, opens the door, adds a star and goes
 * to P015_5. The button's collider stays off until the panel step is done, so the two taps can
 * only happen in that order.
 */
using UnityEngine;
using WelneVan;
using DG.Tweening;
using Extensions;


public class P015Scene04 : PBase
{
    /// <summary>
    /// Length of the bake in seconds: the red glow fades in over it, the door opens this long after
    /// the smoke starts, and the sprite cross-fades and a sound use 80% of it. With 4, the fades
    /// take 3.2 s and the door opens 2 + 4 = 6 s after the click.
    /// </summary>
    public float BakingTime = 4;

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P015_4;
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P015;
    }

    /// <summary>
    /// FindGameObject has to run first because InitAllState and RegisterEventClick dereference the
    /// fields it fills.
    /// </summary>
    protected override void SuperAwake()
    {
        base.SuperAwake();
        FindGameObject();		//找物体的		把Edit工具生成的物体赋值到变量上


        InitAllState();			//一些初始化。初始化了关闭和团的样子
        RegisterEventClick();		//注册触发事件

    }



    public override void startGame()
    {
        base.startGame();
        PlayArrowTip();

        // star stays 0 when the global value is missing or is not an int, because the cast sits
        // inside the try.
        int star = 0;m_commonUI.showStar(true, 1);
        try
        {
            star = (int)DataManager.instance.GetGlobleData("p015start");
        }
        catch (System.Exception e)
        {

        }
        m_commonUI.lightToStar(star, false, true);

        Interaction.DelayExec(1.5f, () =>
        {
            SoundUtil.PossiblePlay("Common:060", 0.5f);
        });

    }


    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        Interaction.HideFingerTipPanel();

        // StopArrowTip destroys _arrowPnl, so Unity's null check skips it after the panel has been
        // tapped.
        if (_arrowPnl)
        {
            _arrowPnl.SetActive(false);
        }


        // _isParticleHide records that the hint was visible here, so OnNotifySnapshotClose only
        // brings it back if this method hid it.
        if (_buttonParticle && _buttonParticle.IsVisiable())
        {
            _buttonParticle.Hide();
            _isParticleHide = true;
        }


    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        Interaction.ShowFingerTipPanel();

        if (_arrowPnl)
        {
            _arrowPnl.SetActive(true);
        }

        if (_buttonParticle && _isParticleHide)
        {
            _isParticleHide = false;
            _buttonParticle.Show();
            _buttonParticle.GetComponent<ParticleSystem>().Play();
        }
    }







    void PlayArrowTip()
    {
        // Invoke calls DelayShowTip by name after 1.5 s. Until then the dish panel's collider
        // stays disabled from InitAllState.
        Invoke("DelayShowTip", 1.5f);
    }

    void DelayShowTip()
    {
        _tipSequence = WelneVan.Interaction.PlayArrowBlinkTip(_tipArrow, 3, 6);
        _muziPanel.GetComponent<BoxCollider>().enabled = true;
    }
    void InitAllState()
    {
        _closedBoor.SetActive(false);
        _buttonOnState.SetActive(false);
        _buttonOffState.SaveCurrentLocalScale();
        _buttonOffState.GetComponent<BoxCollider>().enabled = false;//关闭按钮点击
        _muziPanel.SaveCurrentPosition();
        _muziPanel.GetComponent<BoxCollider>().enabled = false;//关闭一开始点击
        _redBg.SetActive(false);
        _tipArrow.SetActive(false);

        // Both bowl names must be saved, or the default sprites stay. If GetNumberInName returns 3
        // for the big name, the texture names become "bighuhu003" and "UI/P015/bighuhu003_b".
        if (DataManager.instance.ContainsGlobleData("smallBowlName") && DataManager.instance.ContainsGlobleData("bigBowlName"))
        {

            string bigBowlName = (string)DataManager.instance.GetGlobleData("bigBowlName");
            string smallBowlName = (string)DataManager.instance.GetGlobleData("smallBowlName");

            UISprite sprite = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "big001").GetComponent<UISprite>();
            sprite.spriteName = bigBowlName;
            WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "big001_f").GetComponent<UISprite>().spriteName = bigBowlName + "_f";

            int bigIndex = bigBowlName.GetNumberInName();
            string bigHuhu = "bighuhu00" + bigIndex;
            Utility.ChangeUiSpriteTexture("big001_s", bigBowlName + "_s");
            Utility.ChangeUiSpriteTexture("bighuhu001", bigHuhu);
            // The "_b" textures sit over the plain ones. OnButtonClick fades them in while the
            // plain ones fade out.
            Utility.ChangeUITexture("bighuhu001_b", "UI/P015/" + bigHuhu + "_b");

            UISprite dishSprite = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "small001").GetComponent<UISprite>();
            dishSprite.spriteName = smallBowlName;
            WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "small001_f").GetComponent<UISprite>().spriteName = smallBowlName + "_f";
            
            int smallIndex = smallBowlName.GetNumberInName();
            string smallHuhu = "smallhuhu00" + smallIndex;

            Utility.ChangeUiSpriteTexture("smallhuhu001", smallHuhu);
            Utility.ChangeUiSpriteTexture("small001_s", smallBowlName + "_s");
            Utility.ChangeUITexture("smallhuhu001_b", "UI/P015/" + smallHuhu + "_b");
        }
    }


    void FindGameObject()
    {
        // Every lookup searches the whole "UI Root" hierarchy by object name, so these names must
        // match the scene.
        _closedBoor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "oven002_A");
        _openedDoor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "oven002_C");
        _buttonOffState = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "oven_off");
        _buttonOnState = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "oven_on");
        _muziPanel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "dish_panel");
        _redBg = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "oven002_B");
        _tipArrow = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "arrow");
        _buttonParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "switchHint");
        _smokeParticle = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "smoke02");
        _arrowPnl = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "arrowtip");
    }

    void RegisterEventClick()
    {
        // The panel reacts on touch begin, not on release. The button waits for a single click.
        NGUIEventDelegate muziTouch = _muziPanel.AddComponent<NGUIEventDelegate>();
        muziTouch.OnTouchBegin += OnMoveMuzi;

        NGUIEventDelegate buttonTouch = _buttonOffState.AddComponent<NGUIEventDelegate>();
        buttonTouch.OnSingleClick += OnButtonClick;
    }

    /// <summary>
    /// Holds the looping bounce started in ShowButtonTip so that the click can stop it.
    /// </summary>
    Sequence _buttonAnim;

    void OnButtonClick(NGUIEventDelegate sender)
    {
        WelneVan.SoundUtil.PlayOvenWorkSound();
        WelneVan.SoundUtil.PlayOvenButtonClickSound();


        _buttonAnim.Kill(false);
        _buttonOffState.SetActive(false);
        // Turning the collider off right away stops a second click from starting another bake.
        _buttonOffState.GetComponent<BoxCollider>().enabled = false;
        _buttonOnState.SetActive(true);
        _buttonParticle.SetActive(false);


        StopFingerClickTip();

        Interaction.FadeIn(_redBg, BakingTime, 1.5f);
        // Timeline from the click: 0 s red fade starts; 2 s smoke and cross-fades; 2 +
        // 0.8·BakingTime sound; 2 + BakingTime door opens and star is added; then 1.5 s more
        // before the scene change.
        Interaction.DelayExec(2, () =>
        {
            _smokeParticle.SetActive(true);
            _smokeParticle.GetComponent<ParticleSystem>().Play();

            Interaction.FadeOut(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "smallhuhu001"), BakingTime * 0.8f, 0);
            Interaction.FadeOut(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bighuhu001"), BakingTime * 0.8f, 0);
            Interaction.FadeIn(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "smallhuhu001_b"), BakingTime * 0.8f, 0);
            Interaction.FadeIn(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "bighuhu001_b"), BakingTime * 0.8f, 0);

            SoundUtil.DelayPlaySound("P015:015", BakingTime * 0.8f);
            Interaction.DelayExec(BakingTime, () =>
            {
                SoundUtil.StopOvenWorkSound();
                OpenDoor();
                SoundUtil.PlayOvenComplete();
                _redBg.SetActive(false);


                // If the star value is missing or of the wrong type, the exception is swallowed
                // and no star is added, but the particles and the scene change still run.
                try
                {
                    int star = (int)DataManager.instance.GetGlobleData("p015start");
                    ++star;
                    DataManager.instance.SaveGlobleData("p015start", star);
                    m_commonUI.lightToStar(star, true, true);
                }
                catch (System.Exception e)
                {
                }


                Interaction.PlayParticle("magic");
                Interaction.PlayParticle("bigfinish02", 0.5f);
                SoundUtil.PlayBigStepComplete(0.5f);
                Interaction.DelayExec(1.5f, () =>
                {
                    gotoScene(PageNumber.P015_5);
                });
            });
        });
    }
    void OnMoveMuzi(NGUIEventDelegate sender)
    {
        // The collider goes off before the tween so a second tap during the 0.8 s move can't
        // restart it.
        _muziPanel.ActiveBoxCollider(false);

        StopArrowTip();

        SoundUtil.PlayObjectClick();
        Vector3 toPositon = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "panel_pos").transform.position;

        _muziPanel.transform.DOMove(toPositon, 0.8f).OnComplete(() =>
        {
            SoundUtil.PlaySmallStepComplete();
            _muziPanel.GetComponent<BoxCollider>().enabled = false;
            // The door closes 1 s after the panel arrives, and only then does the button hint
            // start.
            Interaction.DelayExec(1, delegate()
            {
                CloseDoor();
                ShowButtonTip();
            });


            ParticleSystem ps = WJUtils.InstantiatePrefab("Particles/finish02", "ovendish".WJFind()).GetComponent<ParticleSystem>();
            // Sorting layer "5" with order 999 puts the particle in front of the other renderers
            // in that layer.
            ps.GetComponent<Renderer>().sortingLayerName = "5";
            ps.GetComponent<Renderer>().sortingOrder = 999;
            ps.gameObject.ResetTransform();
            ps.Play();


        });



    }


    void StopFingerClickTip()
    {
        TipUtil.StopFingerClickTip();
    }
    void ShowButtonTip()
    {
        _buttonParticle.SetActive(true);
        _buttonParticle.GetComponent<ParticleSystem>().Play();

        Interaction.DelayExec(0.5f, () =>
              {

                  _buttonOffState.GetComponent<BoxCollider>().enabled = true;
                  // The tween is kept in _buttonAnim so OnButtonClick can kill it.
                  _buttonAnim = Interaction.PlayBounceAction(_buttonOffState, -1);

                  // The finger tip is placed at the on-state button's position even though that
                  // object is inactive at this point.
                  ShowFingerClickTip(_buttonOnState);
              });


    }

    void ShowFingerClickTip(GameObject go)
    {
        TipUtil.PlayFingerClickTip(go.transform.position);
    }

    void CloseDoor()
    {
        _closedBoor.SetActive(true);
        _openedDoor.SetActive(false);
        SoundUtil.PlayOvenCloseDoorSound();
    }

    void StopArrowTip()
    {
        _tipSequence.Kill(false);

        if (_tipArrow)
        {
            _tipArrow.transform.DOKill();
            _tipArrow.SetActive(false);
        }

        // After this, the snapshot handlers see _arrowPnl as null and skip it.
        Destroy(_arrowPnl);
    }

    /// <summary>
    /// Shows the off-state sprite again, but its collider stays disabled from OnButtonClick, so the
    /// bake can't be restarted.
    /// </summary>
    void OpenDoor()
    {
        _closedBoor.SetActive(false);
        _openedDoor.SetActive(true);
        SoundUtil.PlayOvenOpenDoorSound();

        _buttonOnState.Hide();
        _buttonOffState.Show();
    }

    Sequence _tipSequence;

    GameObject _openedDoor;

    GameObject _closedBoor;

    GameObject _buttonOffState;

    GameObject _buttonOnState;

    GameObject _buttonParticle;

    GameObject _smokeParticle;

    GameObject _muziPanel;

    GameObject _redBg;

    GameObject _tipArrow;

    GameObject _arrowPnl;

    /// <summary>
    /// Set only when OnNotifySnapshotBefore hid a visible button hint. Cleared when the hint is
    /// restored.
    /// </summary>
    bool _isParticleHide;
}
