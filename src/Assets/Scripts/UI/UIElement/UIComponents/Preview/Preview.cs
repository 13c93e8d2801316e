/*
 * Builds and runs the preview shown for a locked game. create instantiates the preview prefab, and
 * init loads three store images for the page number, hides them below the screen and prepares the
 * lock and an optional get-free button. show plays the lock's entrance and then opens the store;
 * when the store closes with the game still locked, the get-free button appears and the previews
 * begin cycling. Each image swings up beside the lock, pauses and drops away, alternating left and
 * right. stopPlayPreviewAni halts the cycle through m_isStopPreview and by killing tweens tagged
 * with each image. Clicking the lock or get-free stops the cycle, opens a store or dialog, and
 * restarts it if the game is still locked.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Preview : MonoBehaviour
{
    //游戏大框
    private Transform m_parent = null;
    //游戏包锁
    private GameObject iapLockSprite = null;
    //得到免费
    private GameObject getfreeSprite = null;
    //播放预览的时候是否正在动态动画过程
    private bool m_isMoveInPlayPreview = false;
    //存放三张预览图片
    private List<GameObject> m_previewList = new List<GameObject>();
    //当前显示的预览图的索引
    private int m_curPreviewIndex = 0;
    //存储当前弹出动画方向
    private int m_saveCurDir = -1;
    //基类
    private PBase m_base = null;
    //left位置
    private Vector3 m_leftPos;
    //right位置
    private Vector3 m_rightPos;
    //关卡号
    private PageNumber m_gamenumber;

    /// <summary>
    /// Set by stopPlayPreviewAni and cleared by playPreviewAni; showPreview returns early while it
    /// is set, so a callback that still fires after a stop starts no image.
    /// </summary>
    private bool m_isStopPreview = false;

    public static Preview create(Transform parent, PBase _base, PageNumber gamenumber)
    {
        GameObject go = WJUtils.InstantiatePrefab("prefab/preview", parent.gameObject);
        UIPanel panel = go.GetComponent<UIPanel>();
        panel.depth = 1001;
        Preview ret = go.GetComponent<Preview>();
        // Null only when the prefab lacks a Preview component; init always returns true.
        if (ret != null && ret.init(parent, _base, gamenumber)) {
            return ret;
        }

        return null;
    }

    private bool init(Transform parent, PBase _base, PageNumber gamenumber)
    {
        m_gamenumber = gamenumber;

        m_parent = parent;
        m_base = _base;
        string[] suffixStr = { "a", "b", "c" };
        //获取预览的三张图并且进行处理是为了动作执行完毕之后便于还原
        for (int i = 0; i < 3; i++) {
            // The D3 format of i+1 looks up children named pic001, pic002 and pic003.
            var curPreviewPic = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "pic" + (i + 1).ToString("D3"));
            // MakePixelPerfect below resets the sprite's size and scale, so the scale saved here
            // is put back right after it.
            DataManagerShortcuts.SaveCurrentLocalScale(curPreviewPic);
            DataManagerShortcuts.SaveCurrentLocalPosition(curPreviewPic);
            var widget = curPreviewPic.GetComponent<UIWidget>();
            widget.pivot = UIWidget.Pivot.TopRight;
            // Integer math places each image 100 units below half the screen height; for example,
            // height 768 gives y = -484.
            curPreviewPic.transform.localPosition = new Vector3(curPreviewPic.transform.localPosition.x,
                -Screen.height / 2 - 100, 0);
            var spriteCom = curPreviewPic.GetComponent<UISprite>();
            spriteCom.atlas = Resources.Load("UI/Atlas/Store", typeof(UIAtlas)) as UIAtlas;
            // For example, page 7 gives sprite names 007_a, 007_b and 007_c.
            spriteCom.spriteName = ((int)gamenumber).ToString("D3") + "_" + suffixStr[i];
            spriteCom.MakePixelPerfect();
            spriteCom.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(curPreviewPic);
            m_previewList.Add(curPreviewPic);
            curPreviewPic.SetActive(false);
        }
        //取出内购锁并进行相关处理
        iapLockSprite = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "lock");
        DataManagerShortcuts.SaveCurrentLocalScale(iapLockSprite);
        iapLockSprite.SetActive(false);
        // Starts at zero scale so show() can scale the lock up to its saved scale.
        iapLockSprite.transform.localScale = Vector3.zero;
        // The lock stays unclickable until show() enables its collider after the entrance.
        GameUtils.SetBoxcolliderEnable(iapLockSprite, false);
        // The get-free button is used only when both checks pass; otherwise getfreeSprite stays
        // null, which show() checks before showing it.
        bool isShow = true;
        //条件1：判断该游戏是否支持得到免费
        if (Common.isGameGetFreeEnable() == false) {
            isShow = false;
        }
        //条件2：判断当前游戏是否开启得到免费功能
        if (m_base.getGameGetFreeKey().Length == 0) {
            isShow = false;
        }

        //如果当前游戏满足以上两个条件则把设定需求统一变量加载进来。免费得锁显示
        if (isShow) {
            getfreeSprite = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "getfree");
            DataManagerShortcuts.SaveCurrentLocalScale(getfreeSprite);
            getfreeSprite.SetActive(false);
            GameUtils.SetBoxcolliderEnable(getfreeSprite, false);
        } else {
            WJUtils.FindGameObjectByNameInAllChildren(gameObject, "getfree").SetActive(false);
        }

        //计算left和right的位置
        m_leftPos = iapLockSprite.transform.localPosition - new Vector3(110, 0, 0);
        m_rightPos = iapLockSprite.transform.localPosition + new Vector3(110, 0, 0);
        return true;
    }

    public void iapLockSpriteClick()
    {
        // Repeated taps are gated by WJUtils.CanClick under the "iapLock" key, and a tap it
        // rejects is ignored.
        if (WJUtils.CanClick("iapLock", 2.0f) == false) {
            return;
        }
        //1.关闭掉所有预览图片动画
        stopPlayPreviewAni();
        //2.打开store界面
        Store store = Store.ShowMainStore("gamepack");
        //3.store界面关闭完毕之后开启预览动画
        if (store != null) {
            // The previews restart only if the game is still locked when the store closes;
            // otherwise they stay hidden.
            store.SetStoreCloseEnd(() => {
                if (m_base.isGameLocked()) {
                    playPreviewAni(true, 1.5f);
                }
            });
        }
    }

    public void getfreeSpriteClick()
    {
        if (WJUtils.CanClick("getfreeSprite", 2.0f) == false) {
            return;
        }
        //1.关闭预览动画
        stopPlayPreviewAni();
        //2.取得免费的key,获取名字
        string key = m_base.getGameLockKey();
        string str = MessageTemplate.Tem("getfree:namelabel" + ((int)m_gamenumber).ToString("D3")).Text;
        GetFreeDialog.ShowDialog(m_base.getGameGetFreeKey(), m_base.getGameGetFreeNeedCount(key), PBase.getGameIapKey(key), str, () => {
            if (m_base.isGameLocked()) {
                playPreviewAni(true, 1.5f);
            } else {
                // If the dialog leaves the game unlocked, the lock is removed and the game starts
                // instead of the previews.
                m_base.removeGameLockAndPlay();
            }
        });
    }

    public void show()
    {
        // Timeline: wait 0.3 s, show the lock with particles and sound, scale it up over 0.5 s
        // while adding ten full turns (3600 degrees), wait 1.5 s, then start breathing, enable
        // clicks and open the store, 2.3 s in total.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.3f);
        //播放相关声音和播放锁的出现动画。之后开启预览图片动画
        seq.AppendCallback(() => {
            iapLockSprite.SetActive(true);
            ParticleSystem particle = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "getfree_particles").GetComponent<ParticleSystem>();
            particle.Play();

            Common.PlaySoundEffect("Common:024");
        });
        seq.Append(iapLockSprite.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(iapLockSprite), 0.5f));
        seq.Join(iapLockSprite.transform.DORotate(new Vector3(0, 0, 3600f), 0.5f, RotateMode.LocalAxisAdd));
        seq.AppendInterval(1.5f);
        //弹出store界面,之后开启锁和获得免费的lock的动画效果
        seq.AppendCallback(() => {
            //开启持续播放的锁的动画
            GameUtils.playBreathAction(iapLockSprite);
            GameUtils.SetBoxcolliderEnable(iapLockSprite, true);
            Store store = Store.ShowMainStore("gamepack");
            if (store != null) {
                store.SetStoreCloseEnd(() => {
                    if (m_base.isGameLocked()) {
                        //竖直动画完成后开启锁和免费锁的动画效果
                        if (getfreeSprite != null) {
                            Sequence seq1 = DOTween.Sequence();
                            seq1.AppendInterval(0.5f);
                            seq1.AppendCallback(() => {
                                getfreeSprite.SetActive(true);
                                GameUtils.playBreathAction(getfreeSprite);
                                GameUtils.SetBoxcolliderEnable(getfreeSprite, true);
                            });

                        }
                        // Previews start 1.5 s after the store closes, while the get-free button
                        // appears 0.5 s after it closes.
                        playPreviewAni(true, 1.5f);
                    }
                });
            }
        });
    }

    private void showPreview(bool isLoop)
    {
        if (m_previewList.Count <= 0) {
            return;
        }
        if (m_isStopPreview) {
            return;
        }
        // Non-loop mode stops after one pass. Starting from index 0 with the flag cleared, the
        // first image sets the flag, indices 1 and 2 follow, and the wrap back to 0 with the flag
        // still set resets the state and returns.
        if (isLoop == false) {
            if (m_curPreviewIndex == 0 && m_isMoveInPlayPreview == true) {
                m_isMoveInPlayPreview = false;
                m_curPreviewIndex = 0;
                return;
            }
        }

        m_isMoveInPlayPreview = true;

        UISprite curPreviewSprite = m_previewList[m_curPreviewIndex].GetComponent<UISprite>();
        Vector3 endPos;
        // m_saveCurDir is -1 for left and +1 for right; it flips after each image, so images
        // alternate sides starting on the left.
        if (m_saveCurDir < 0) //坐left弹出
        {
            // Pivot Right anchors the image's right edge at the left point so it extends away from
            // the lock; the right side mirrors this with Pivot Left.
            curPreviewSprite.pivot = UIWidget.Pivot.Right;
            curPreviewSprite.transform.localPosition = new Vector3(m_leftPos.x,
                -Screen.height / 2 - 100.0f, 0);
            endPos = m_leftPos;
        } else //坐right弹出
        {
            curPreviewSprite.pivot = UIWidget.Pivot.Left;
            curPreviewSprite.transform.localPosition = new Vector3(m_rightPos.x,
                -Screen.height / 2 - 100, 0);
            endPos = m_rightPos;
        }
        //设置旋转
        curPreviewSprite.transform.Rotate(new Vector3(0, 0, m_saveCurDir * 60 * -1));

        m_previewList[m_curPreviewIndex].SetActive(true);

        Sequence seq = DOTween.Sequence();
        // Tagging with the image GameObject lets stopPlayPreviewAni kill this sequence, including
        // its closing callback that would chain the next image.
        seq.SetId(m_previewList[m_curPreviewIndex]);
        seq.Append(curPreviewSprite.transform.DOLocalMove(endPos, 0.6f)
                                .SetEase(Ease.OutBack));
        //旋转
        seq.Join(curPreviewSprite.transform.DORotate(new Vector3(0, 0, 0), 0.6f)
                                .SetEase(Ease.OutBack));
        //延迟1秒
        seq.AppendInterval(1.0f);
        //转下去
        seq.Append(curPreviewSprite.transform.DOLocalMove(new Vector3(endPos.x, -700, 0), 0.6f)
                                .SetEase(Ease.InBack));

        seq.AppendInterval(0.5f);

        // Each image takes 0.6 + 1.0 + 0.6 + 0.5 = 2.7 s before this callback moves to the next.
        seq.AppendCallback(() => {
            m_saveCurDir = -1 * m_saveCurDir;
            //index向前进一位 比如0变为1,2变为0
            m_curPreviewIndex = (m_curPreviewIndex + 1) % 3;
            //播放预览动画
            showPreview(isLoop);
        });
    }

    private void playPreviewAni(bool isLoop, float delayTime = 1.5f)
    {
        //判断当前预览图片是否在移动
        m_isMoveInPlayPreview = false;
        //设置当前预览索引为0
        m_curPreviewIndex = 0;

        // The stop resets the index and direction and hides every image; the flag is cleared
        // afterwards so the delayed start below can run.
        stopPlayPreviewAni();

        m_isStopPreview = false;
        Sequence seq = DOTween.Sequence();
        // This start sequence carries no id, so a later stop does not kill it; only the
        // m_isStopPreview check in showPreview keeps it from showing an image.
        seq.AppendInterval(delayTime);
        seq.AppendCallback(() => {
            showPreview(isLoop);
        });
    }

    private void stopPlayPreviewAni()
    {
        m_isStopPreview = true;

        //判断当前预览图片是否在移动
        m_isMoveInPlayPreview = false;
        //设置当前预览索引为0
        m_curPreviewIndex = 0;
        //存储当前弹出动画方向
        m_saveCurDir = -1;

        for (int i = 0; i < m_previewList.Count; i++) {
            DOTween.Kill(m_previewList[i]);
            m_previewList[i].SetActive(false);
        }
    }

    private void Start()
    {
        // Raises widget and collider depth to 1600 for the whole preview hierarchy.
        GameUtils.setGameObjectDepth(gameObject, 1600);
        GameUtils.setBoxcolliderDepth(gameObject, 1600);
    }
}
