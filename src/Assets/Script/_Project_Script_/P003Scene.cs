/*
 * Runs a photo album page. On the first visit, Awake swaps a placeholder for a talking NPC, and
 * OnFinishLoading clears the first-visit flag and plays an intro voice before StartGameIn runs;
 * later visits call StartGameIn directly. StartGameIn plays the book-opening animation and then
 * shows the album through showImg. The arrow buttons change m_curSelLabelIndex and call showImg,
 * which hides the four photo panels, plays a page-flip animation and then refills the slots for
 * that page from cached files or bundled textures. Clicking a filled slot opens the photo dialog,
 * and clicking an empty slot opens a tip dialog.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class P003Scene : DressLayer
{
    GameObject m_spine_open;
    GameObject m_book_layer;
    /// <summary>
    /// Current album page. Each page shows four slots, so slot numbers run from index * 4; showImg
    /// hides the up arrow at 2 and the down arrow at 0, which keeps this in 0..2.
    /// </summary>
    int m_curSelLabelIndex;

    GameObject m_arrowup;
    GameObject m_arrowdown;

    GameObject m_spine_fanshu;
    GameObject m_libbyintro;

    /// <summary>
    /// Set only on the first visit, when showNewTech uses it to play the intro.
    /// </summary>
    Model m_curLibbyModel;

    public P003Scene()
    {

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        m_spine_open = GameObject.Find("Spine GameObject (magicbook)");

        m_book_layer = GameObject.Find("album");
        m_book_layer.SetActive(false);

        m_spine_fanshu = GameObject.Find("Spine GameObject (book001)");
        m_spine_fanshu.SetActive(false);

        m_libbyintro = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "libbyintro");

        if (Singleton<GameManager>.Instance.isFirstGameInP003())
        {
            // The "libby" child only marks where the NPC is created and is destroyed once the NPC
            // exists.
            GameObject temp1 = WJUtils.FindGameObjectByNameInAllChildren(m_libbyintro, "libby");
            GameObject temp = createNpc(0, eModelDirection.tFront, temp1);
            m_curLibbyModel = temp.GetComponent<Model>();

            GameObject.Destroy(temp1);
        }
        else
        {
            m_libbyintro.SetActive(false);
        }

        initPhoto();
    }

    void initPhoto()
    {
        m_curSelLabelIndex = 0;

        m_arrowup = WJUtils.FindGameObjectByNameInAllChildren(m_book_layer, "arrow1");
        m_arrowup.SaveCurrentLocalScale();
        m_arrowup.SetActive(false);
        m_arrowup.AddComponent<NGUIEventDelegate>().OnSingleClick += arrowupClick;

        m_arrowdown = WJUtils.FindGameObjectByNameInAllChildren(m_book_layer, "arrow2");
        m_arrowdown.SaveCurrentLocalScale();
        m_arrowdown.SetActive(false);
        m_arrowdown.AddComponent<NGUIEventDelegate>().OnSingleClick += arrowdownClick;

        // Each of the four panels, Panel001 to Panel004, holds a photo slot "kuang00N_s" that
        // opens the photo dialog and a placeholder "kuang00N" that opens the tip dialog; for i = 0
        // these are "Panel001", "kuang001_s" and "kuang001".
        for (int i = 0; i < 4; ++i)
        {
            GameObject temp_p = WJUtils.FindGameObjectByNameInAllChildren(m_book_layer, "Panel" + (i + 1).ToString("D3"));
            GameObject targetGameObject = WJUtils.FindGameObjectByNameInAllChildren(temp_p, string.Format("kuang00{0}_s", i + 1));
            targetGameObject.AddComponent<NGUIEventDelegate>().OnSingleClick += photoClick;

            GameObject targetGameObject1 = WJUtils.FindGameObjectByNameInAllChildren(temp_p, string.Format("kuang00{0}", i + 1));
            targetGameObject1.AddComponent<NGUIEventDelegate>().OnSingleClick += photo2Click;
        }
    }
    void arrowupClick(NGUIEventDelegate sender)
    {
        if (!WJUtils.CanClick("Arrow"))
            return;

        Resources.UnloadUnusedAssets();

        ((GameObject)sender.gameObject).playBounceAction();
        Common.PlaySoundEffect("P003:005");

        // Moving up selects the "aniIdle" flip through dir 1. The index is not clamped here; the
        // arrow's visibility set in showImg keeps it in range.
        m_curSelLabelIndex++;
        showImg(false, 1);

    }
    void arrowdownClick(NGUIEventDelegate sender)
    {
        if (!WJUtils.CanClick("Arrow"))
            return;

        Resources.UnloadUnusedAssets();

        ((GameObject)sender.gameObject).playBounceAction();
        Common.PlaySoundEffect("P003:005");

        // Moving down selects the "aniIdle02" flip through dir 0.
        m_curSelLabelIndex--;
        showImg(false, 0);
    }
    /// <summary>
    /// isInit is true only for the first display after the book opens: no flip animation plays and
    /// the refill callback runs without delay.
    /// </summary>
    void showImg(bool isInit, int dir = 0)
    {
        // Both arrows stay unclickable until the refill callback re-enables the ones valid for the
        // new page, so a flip cannot be started twice.
        GameUtils.SetBoxcolliderEnable(m_arrowup, false);
        GameUtils.SetBoxcolliderEnable(m_arrowdown, false);

        if (!isInit)
            m_spine_fanshu.SetActive(true);

        // Every panel is hidden at near-zero alpha and both of its slots lose their colliders
        // before the new page is filled.
        for (int i = 0; i < 4; ++i)
        {
            GameObject temp = WJUtils.FindGameObjectByNameInAllChildren(m_book_layer, "Panel" + (i + 1).ToString("D3"));

            DOTween.Kill(temp);
            temp.GetComponent<UIPanel>().alpha = 0.01f;
            temp.SetActive(false);

            GameObject temp1 = WJUtils.FindGameObjectByNameInAllChildren(temp, string.Format("kuang00{0}_s", i + 1));
            GameUtils.SetBoxcolliderEnable(temp1, false);
            temp1.SetActive(false);

            GameObject temp2 = WJUtils.FindGameObjectByNameInAllChildren(temp, string.Format("kuang00{0}", i + 1));
            GameUtils.SetBoxcolliderEnable(temp2, false);
            temp2.SetActive(false);
        }

        // A time of 0 makes the refill run at once; otherwise it waits for the flip animation's
        // duration.
        float time = 0;
        if (!isInit)
        {
            string action;
            if (dir == 0)
            {
                action = "aniIdle02";
            }
            else
            {
                action = "aniIdle";
            }
            time = m_spine_fanshu.playSkeletonAnimation(action);
        }

        Sequence sequence = DOTween.Sequence();
        // Killing tweens with this id before reusing it cancels a pending refill from an earlier
        // flip, so only the latest page is filled.
        DOTween.Kill(m_spine_fanshu);
        sequence.SetId(m_spine_fanshu);
        sequence.AppendInterval(time);
        sequence.AppendCallback(() =>
        {
            m_spine_fanshu.SetActive(false);

            if (m_curSelLabelIndex == 0)
            {
                m_arrowup.SetActive(true);
                m_arrowdown.SetActive(false);
                GameUtils.SetBoxcolliderEnable(m_arrowup, true);
            }
            else if (m_curSelLabelIndex == 2)
            {
                m_arrowup.SetActive(false);
                m_arrowdown.SetActive(true);
                GameUtils.SetBoxcolliderEnable(m_arrowdown, true);
            }
            else
            {
                m_arrowup.SetActive(true);
                m_arrowdown.SetActive(true);
                GameUtils.SetBoxcolliderEnable(m_arrowup, true);
                GameUtils.SetBoxcolliderEnable(m_arrowdown, true);
            }

            // Example: on page 1, num runs 4 to 7 and the cached files looked up are
            // "cache_P003_4.png" through "cache_P003_7.png" in the temporary folder.
            int num = m_curSelLabelIndex * 4;
            for (int i = 0; i < 4; ++i)
            {
                GameObject temp = WJUtils.FindGameObjectByNameInAllChildren(m_book_layer, "Panel" + (i + 1).ToString("D3"));

                DOTween.Kill(temp);
                UIPanel temp_panel = temp.GetComponent<UIPanel>();
                temp_panel.alpha = 0.01f;
                temp.SetActive(true);
                // Fades the panel from 0.01 to full alpha over 0.3 seconds.
                DOTween.To(() => { return temp_panel.alpha; }, (a) => temp_panel.alpha = a, 1f, 0.3f).SetEase(Ease.Linear);

                GameObject temp1 = WJUtils.FindGameObjectByNameInAllChildren(temp, string.Format("kuang00{0}_s", i + 1));
                GameUtils.SetBoxcolliderEnable(temp1, true);
                temp1.SetActive(true);

                UITexture temp1_uitexture = temp1.GetComponent<UITexture>();

                GameObject temp2 = WJUtils.FindGameObjectByNameInAllChildren(temp, string.Format("kuang00{0}", i + 1));
                GameUtils.SetBoxcolliderEnable(temp2, true);
                temp2.SetActive(true);

                string path = WJUtils.GetTemporaryFolderPath() + "cache" + string.Format("_P003_{0}.png", num);
                // The stored path is what photoClick passes to the photo dialog.
                temp1.SaveUserData("FilePath", path);

                // Slots 0 and 1 fall back to bundled textures "UI/P003/001" and "UI/P003/002" and
                // store that resource path instead. Other slots without a cache file show the
                // placeholder and hide the photo.
                if (num == 0 || num == 1)
                {
                    if (GameTool.FileExists(path))
                    {
                        GameTool.SetTexture2UITexture(temp1, path);
                    }
                    else
                    {
                        GameTool.SetTexture2UITexture(temp1, string.Format("UI/P003/00{0}", num + 1));
                        temp1.SaveUserData("FilePath", string.Format("UI/P003/00{0}", num + 1));
                    }
                }
                else
                {
                    if (GameTool.FileExists(path))
                    {
                        GameTool.SetTexture2UITexture(temp1, path);
                    }
                    else
                    {
                        temp2.SetActive(true);
                        temp1.SetActive(false);
                    }
                }

                // When a photo is shown, only the photo takes clicks. Otherwise the placeholder
                // keeps the collider it got above, so a click opens the tip.
                if (temp1.activeSelf)
                {
                    GameUtils.SetBoxcolliderEnable(temp2, false);
                    GameUtils.SetBoxcolliderEnable(temp1, true);
                }

                // Removing the index from the new-image list means the sound and light particles
                // play only the first time this slot is shown.
                if (isNewGetImgage(num))
                {
                    Singleton<GameManager>.Instance.delNewImageFromFile(num);
                    Common.PlaySoundEffect("P006:010");
                    GameUtils.playParticles("light", temp, temp1.transform.position, 998);
                }

                num++;
            }
        });
    }
    /// <summary>
    /// Reads the list from GameManager on each call and searches it in order; it returns false when
    /// the list is empty.
    /// </summary>
    bool isNewGetImgage(int index)
    {
        List<int> newImageList = Singleton<GameManager>.Instance.getNewImageListFromFile();

        for (int i = 0; i < newImageList.Count; i++)
        {
            if (newImageList[i] == index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Toggles only the photo slots' colliders; the placeholders are left as they are.
    /// </summary>
    void setPhotoEnable(bool isEnable)
    {
        for (int i = 0; i < 4; ++i)
        {
            GameObject temp = WJUtils.FindGameObjectByNameInAllChildren(m_book_layer, "Panel" + (i + 1).ToString("D3"));
            GameObject targetGameObject = WJUtils.FindGameObjectByNameInAllChildren(temp, string.Format("kuang00{0}_s", i + 1));
            GameUtils.SetBoxcolliderEnable(targetGameObject, isEnable);
        }
    }
    void photo2Click(NGUIEventDelegate sender)
    {
        P003Tip.ShowDialog();
    }
    void photoClick(NGUIEventDelegate sender)
    {
        // Photo clicks stay off while the dialog is open and come back in its close callback.
        setPhotoEnable(false);

        Resources.UnloadUnusedAssets();

        Common.PlaySoundEffect("Common:popup");
        GameUtils.playParticles("click002", sender.gameObject.transform.parent.gameObject, sender.gameObject.transform.position, 998);

        string path = sender.gameObject.GetUserData("FilePath").ToString();
        Albumpic.ShowDialog(path, () =>
        {
            setPhotoEnable(true);
        });

    }

    protected override void SuperStart()
    {
        base.SuperStart();

    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();

        // The flag is cleared before the intro plays, so the intro runs on only one visit.
        if (Singleton<GameManager>.Instance.isFirstGameInP003())
        {
            Singleton<GameManager>.Instance.closeFirstGameInP003();
            showNewTech();
        }
        else
        {
            StartGameIn();
        }
    }

    /// <summary>
    /// Waits for the intro voice's clip length before StartGameIn. If the effect cannot be found,
    /// it waits 8 seconds.
    /// </summary>
    void showNewTech()
    {
        m_curLibbyModel.updateBubbleIcon("UI/Atlas/main", "libbyicon003", 0.02f);
        m_curLibbyModel.showBubble();

        m_curLibbyModel.playAnimation("aniTalk", true, 1);

        int voiceid = Common.PlaySoundEffect("P003:002");
        WJSound2D.PlayingEffectInfo temp_info = WJSound2D.FindEffect(voiceid);
        //默认长度8s
        float time = 8;
        if (temp_info != null)
        {
            time = temp_info.Source.clip.length;
        }

        // Invoke calls by method name, so renaming StartGameIn also requires changing this string.
        Invoke("StartGameIn", time);
    }
    /// <summary>
    /// Also runs on later visits, where the intro object was only deactivated in Awake and is now
    /// destroyed.
    /// </summary>
    void StartGameIn()
    {
        GameObject.Destroy(m_libbyintro);

        Common.PlaySoundEffect("P003:006");
        m_spine_open.playSkeletonAnimation("aniOpen", () =>
        {
            GameObject.Destroy(m_spine_open);

            // After the opening animation, the album appears with the up arrow active and
            // clickable, because page 0 shows only that arrow.
            m_book_layer.SetActive(true);
            m_arrowup.SetActive(true);
            GameUtils.SetBoxcolliderEnable(m_arrowup, true);
            m_arrowup.playBreathTipAction();
            m_arrowdown.playBreathTipAction();
            showImg(true);
        });
    }

    //场景清理
    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P003;
    }
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
    }
    protected override void OnNotifySnapshotAfter()
    {
        base.OnNotifySnapshotAfter();
    }
}
