/*
 * Runs a level board of ten lock and paper pairs. Awake finds lock00N, paper00N and pin00N for N =
 * 1..10, fills their labels from message templates, shrinks the papers to zero and hides the pins.
 * It also prepares a check container whose close button reverses an opened paper. After loading,
 * the page runs an optional first-visit intro and then StartGameIn, which calls playLevelToIcon
 * for each reached level. That method plays a one-time unlock animation tracked in PlayerPrefs, or
 * directly shows the unlocked state. Clicking a paper opens it large with its texture, titles and
 * voice. On the very first run, paper001 opens automatically.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class P004Scene : PBase
{
    GameObject m_close;
    GameObject m_check_container;

    /// <summary>
    /// m_lockList and m_paperList are parallel: entry i belongs to level i + 1.
    /// </summary>
    List<GameObject> m_lockList = new List<GameObject>();
    List<GameObject> m_paperList = new List<GameObject>();

    GameObject m_mask;

    GameObject m_libbyintro;
    Model m_curLibbyModel;

    GameObject m_paperopen;

    public P004Scene()
    {

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();

        m_libbyintro = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "libbyintro");

        if (Singleton<GameManager>.Instance.isFirstGameInP004())
        {
            GameObject temp1 = WJUtils.FindGameObjectByNameInAllChildren(m_libbyintro, "libby");
            GameObject temp = createNpc(0, eModelDirection.tFront, temp1);
            m_curLibbyModel = temp.GetComponent<Model>();

            GameObject.Destroy(temp1);
        }
        else
        {
            m_libbyintro.SetActive(false);
        }

        // Example for i = 0: lock001, paper001 and pin001, titles from "p004:tittle_001" and
        // "p004:tittle02_001", and level label "level1" from "p004:level1".
        for (int i = 0; i < 10; ++i)
        {
            GameObject lockMDT = WJUtils.FindGameObjectByNameInAllChildren(mCenter, "lock" + (i + 1).ToString("D3"));
            lockMDT.SaveCurrentLocalScale(); lockMDT.SaveUserData("index", i);
            lockMDT.AddComponent<NGUIEventDelegate>().OnSingleClick += clickLock;

            m_lockList.Add(lockMDT);

            GameObject paperMDT = WJUtils.FindGameObjectByNameInAllChildren(mCenter, "paper" + (i + 1).ToString("D3"));

            paperMDT.SaveCurrentLocalScale(); paperMDT.SaveUserData("index", i);
            paperMDT.AddComponent<NGUIEventDelegate>().OnSingleClick += clickPaper;
            paperMDT.SaveCurrentLocalScale();
            // Papers start at zero scale; playLevelToIcon brings them back to the saved scale.
            paperMDT.transform.localScale = Vector3.zero;

            GameObject temp_pin = GameObject.Find("pin" + (i + 1).ToString("D3"));
            // The saved position is the resting spot the pin drops back to in playLevelToIcon.
            temp_pin.SaveCurrentLocalPosition();
            temp_pin.SetActive(false);

            m_paperList.Add(paperMDT);

            GameObject tittle = WJUtils.FindGameObjectByNameInAllChildren(paperMDT, "tittle");
            if (tittle != null)
            {
                UILabel tittle_label = tittle.GetComponent<UILabel>();
                tittle_label.text = MessageTemplate.Tem("p004:tittle_" + (i + 1).ToString("D3")).Text;
            }

            GameObject tittle02 = WJUtils.FindGameObjectByNameInAllChildren(paperMDT, "tittle02");
            if (tittle02 != null)
            {
                UILabel tittle02_label = tittle02.GetComponent<UILabel>();
                tittle02_label.text = MessageTemplate.Tem("p004:tittle02_" + (i + 1).ToString("D3")).Text;
            }

            UILabel Numlable = WJUtils.FindGameObjectByNameInAllChildren(lockMDT, "level" + (i + 1).ToString()).GetComponent<UILabel>();

            if (Numlable != null)
            {
                Numlable.text = MessageTemplate.Tem("p004:level" + (i + 1).ToString()).Text;
            }
        }

        m_check_container = WJUtils.FindGameObjectByNameInAllChildren(mCenter, "check_container");
        m_check_container.SaveCurrentLocalScale();
        m_check_container.SetActive(false);

        m_paperopen = WJUtils.FindGameObjectByNameInAllChildren(m_check_container, "paperopen");
        m_paperopen.GetComponent<ParticleSystem>().Stop();

        m_mask = WJUtils.FindGameObjectByNameInAllChildren(m_check_container, "mask"); m_mask.SetActive(false);
        m_close = WJUtils.FindGameObjectByNameInAllChildren(m_check_container, "close"); m_close.SetActive(false);

        // Closing stops the voices of all ten papers, because this handler does not know which one
        // is playing. It then shrinks the container over 0.2 seconds and re-enables paper clicks
        // only after the shrink finishes.
        m_close.AddComponent<NGUIEventDelegate>().OnSingleClick += delegate (NGUIEventDelegate sender)
        {
            Resources.UnloadUnusedAssets();
            for (int i = 0; i < 10; i++)
            {
                Common.StopSoundEffect("P004:002" + "_" + (i + 1).ToString("D3"));
            }
            Common.PlaySoundEffect("Common:010");
            m_paperopen.GetComponent<ParticleSystem>().Stop();

            m_mask.SetActive(false);
            m_check_container.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
            {
                m_close.SetActive(false);
                m_check_container.SetActive(false);
                setPaperEnable(true);
            });
        };
    }

    /// <summary>
    /// Only shows the no-level dialog. Example: lock003 gives index 3, so with current level 2 the
    /// dialog appears; at level 3 or higher, only the bounce plays.
    /// </summary>
    void clickLock(NGUIEventDelegate sender)
    {
        ((GameObject)sender.gameObject).playBounceAction();

        int index = ((int)((GameObject)sender.gameObject).GetUserData("index")) + 1;

        int curLevel = m_commonUI.getCurLevel();

        if (curLevel < index)
        {
            Nolevel.ShowDialog();
        }
    }

    void clickPaper(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("P004:003");
        GameObject targetGameObject = null;
        // A null sender comes from the automatic first-run open in StartGameIn, which always opens
        // paper001.
        if (sender == null)
        {
            targetGameObject = GameObject.Find("paper001");
        }
        else
        {
            targetGameObject = ((GameObject)sender.gameObject);
        }

        Resources.UnloadUnusedAssets();
        Common.PlaySoundEffect("Common:050");
        // Stops the breathing loop started in playLevelToIcon and restores the saved scale, so the
        // bounce starts from the resting size.
        DOTween.Kill(targetGameObject.name + "playBreathAction");

        targetGameObject.transform.localScale = targetGameObject.GetSavedLocalScale();
        targetGameObject.playBounceAction(targetGameObject.GetSavedLocalScale().x);
        m_mask.SetActive(true);

        setPaperEnable(false);

        int index = (int)targetGameObject.GetUserData("index");

        GameUtils.playVoice("P004:002_" + (index + 1).ToString("D3"), 0, 0);

        // Marks this level's paper as clicked; the key uses the 1-based level number.
        PlayerPrefs.SetInt("LEVEL_ClICK_ANI" + (index + 1).ToString(), 1);

        var paper = WJUtils.FindGameObjectByNameInAllChildren(m_check_container, "paper");
        paper.SaveCurrentLocalScale();
        // Texture names use two digits, so index 0 loads "UI/P004/paper01".
        GameTool.SetTexture2UITexture(paper.gameObject, "UI/P004/" + "paper" + (index + 1).ToString("D2"));

        m_check_container.SetActive(true);
        // The close handler leaves the container at zero scale, so the saved scale is put back
        // each time it opens.
        m_check_container.transform.localScale = m_check_container.GetSavedLocalScale();

        Animator animator = paper.GetComponent<Animator>();
        // Titles, particles and the close button depend on the paper having an Animator; close
        // becomes visible only when the "p004_unlock" animation ends.
        if (animator != null)
        {
            var temp_tittle = WJUtils.FindGameObjectByNameInAllChildren(m_check_container, "tittle");
            if (temp_tittle != null)
            {
                UILabel tittle_label = temp_tittle.GetComponent<UILabel>();
                tittle_label.text = MessageTemplate.Tem("p004:tittle_" + (index + 1).ToString("D3")).Text;
            }

            var temp_tittle02 = WJUtils.FindGameObjectByNameInAllChildren(m_check_container, "tittle02");
            if (temp_tittle02 != null)
            {
                UILabel tittle02_label = temp_tittle02.GetComponent<UILabel>();
                tittle02_label.text = MessageTemplate.Tem("p004:tittle02_" + (index + 1).ToString("D3")).Text;
            }

            m_paperopen.GetComponent<ParticleSystem>().Play();
            HfAnimationUtils.PlayAnimatorAnimation(animator, "p004_unlock", () =>
            {
                m_close.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Expects m_paperList to hold the ten papers added in Awake; papers without a BoxCollider are
    /// skipped.
    /// </summary>
    void setPaperEnable(bool _enable)
    {
        for (int i = 0; i < 10; ++i)
        {
            BoxCollider temp = m_paperList[i].GetComponent<BoxCollider>();
            if (temp != null)
            {
                temp.enabled = _enable;
            }
        }
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }


    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();

        if (Singleton<GameManager>.Instance.isFirstGameInP004())
        {
            Singleton<GameManager>.Instance.closeFirstGameInP004();
            showNewTech();
        }
        else
        {
            StartGameIn();
        }

    }

    void showNewTech()
    {
        m_curLibbyModel.updateBubbleIcon("UI/Atlas/main", "libbyicon004", 0.02f);
        m_curLibbyModel.showBubble();

        m_curLibbyModel.playAnimation("aniTalk", true, 1);

        int voiceid = Common.PlaySoundEffect("P004:001");
        WJSound2D.PlayingEffectInfo temp_info = WJSound2D.FindEffect(voiceid);
        //默认长度8s
        float time = 8;
        if (temp_info != null)
        {
            time = temp_info.Source.clip.length;
        }

        Invoke("StartGameIn", time);

    }
    void StartGameIn()
    {
        GameObject.Destroy(m_libbyintro);

        int curLevel = m_commonUI.getCurLevel();
        // Example: current level 3 runs levels 1, 2 and 3; the Count check keeps the level within
        // the ten entries.
        for (int i = 1; i <= curLevel && i <= m_lockList.Count; i++)
        {
            playLevelToIcon(i);
        }

        // GetInt returns 0 when the key is missing, so this runs on the first run; setting it to 1
        // before clickPaper keeps it from repeating.
        if (PlayerPrefs.GetInt("PLAY_AUTO_ROTATION") == 0)
        {
            // Touch stays off for the 1.7-second wait until paper001 has been opened.
            SetSceneTouchEnable(false);

            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(1.7f).OnComplete(() =>
            {
                PlayerPrefs.SetInt("PLAY_AUTO_ROTATION", 1);

                clickPaper(null);

                SetSceneTouchEnable(true);
            });
        }
    }

    //场景清理
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P004;
    }

    /// <summary>
    /// Takes a 1-based level. The flag is set before the animation starts, so the unlock sequence
    /// plays once per level; later calls take the else branch.
    /// </summary>
    protected void playLevelToIcon(int curLevel)
    {
        int isGetIcon = PlayerPrefs.GetInt("LEVEL_LOCK_ANI" + curLevel.ToString(), 0);

        if (isGetIcon == 0)
        {
            PlayerPrefs.SetInt("LEVEL_LOCK_ANI" + curLevel.ToString(), 1);

            var temp = WJUtils.FindGameObjectByName(m_lockList[curLevel - 1], "jiaobiao" + curLevel.ToString("D3"));
            if (temp)
            {
                Sequence sequence = DOTween.Sequence();
                // The sequence lowers the badge to local y -20 over 0.5 seconds, grows the paper
                // to 1.13 times its saved scale over 1 second, pops it to 1.2 times in 0.03
                // seconds and settles it back in 0.04 seconds.
                sequence.Append(temp.transform.DOLocalMoveY(-20f, 0.5f));
                sequence.Append(m_paperList[curLevel - 1].transform.DOScale(new Vector3(m_paperList[curLevel - 1].GetSavedLocalScale().x * 1.13f, m_paperList[curLevel - 1].GetSavedLocalScale().y * 1.13f, m_paperList[curLevel - 1].GetSavedLocalScale().z * 1.13f), 1f));
                sequence.Append(m_paperList[curLevel - 1].transform.DOScale(new Vector3(m_paperList[curLevel - 1].GetSavedLocalScale().x * 1.2f, m_paperList[curLevel - 1].GetSavedLocalScale().y * 1.2f, m_paperList[curLevel - 1].GetSavedLocalScale().z * 1.2f), 0.03f));
                sequence.Append(m_paperList[curLevel - 1].transform.DOScale(m_paperList[curLevel - 1].GetSavedLocalScale(), 0.04f));
                sequence.AppendCallback(() =>
                {
                    // Several levels can unlock together, so the sound starts only if it is not
                    // already playing.
                    if (!Common.IsPlaySoundEffect("P004:005"))
                    {
                        Common.PlaySoundEffect("P004:005");
                    }

                    m_lockList[curLevel - 1].SetActive(false);

                    GameUtils.playParticles("daily", m_paperList[curLevel - 1].gameObject, 998);

                    GameObject temp_pin = WJUtils.FindGameObjectByName(m_paperList[curLevel - 1], "pin" + curLevel.ToString("D3"));
                    temp_pin.SetActive(true);
                    // The pin starts 14 units above its saved spot at alpha 0.01, then drops and
                    // fades in over 0.07 seconds before the paper starts breathing.
                    temp_pin.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.01f);
                    temp_pin.transform.localPosition += new Vector3(0, 14f, 0);

                    Sequence sequence_pin = DOTween.Sequence();
                    sequence_pin.Append(temp_pin.transform.DOLocalMove(temp_pin.GetSavedLocalPositon(), 0.07f));

                    sequence_pin.Join(DOTween.ToAlpha(() => temp_pin.GetComponent<UISprite>().color, x => temp_pin.GetComponent<UISprite>().color = x, 1f, 0.07f));

                    sequence_pin.AppendCallback(delegate
                    {
                        m_paperList[curLevel - 1].playBreathAction();
                    });
                });
            }
        }
        else
        {
            // For an already unlocked level, the final state is set directly: lock hidden, paper
            // at saved scale and pin visible.
            m_lockList[curLevel - 1].SetActive(false);
            m_paperList[curLevel - 1].transform.localScale = m_paperList[curLevel - 1].GetSavedLocalScale();
            GameObject temp_pin = WJUtils.FindGameObjectByName(m_paperList[curLevel - 1], "pin" + curLevel.ToString("D3"));
            temp_pin.SetActive(true);
            temp_pin.SetActive(true);
        }
    }
}
