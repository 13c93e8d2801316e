/*
 * Drives a small pet hint that slides in from off screen, shows the icon of the item a guest
 * wants, slides back out, and repeats. create instantiates the prefab and runs init, which picks a
 * random entry side, remembers the on-screen position and parks the pet 400 units off screen. show
 * starts an endless slide-in, hold, slide-out cycle. complete replaces that cycle with a one-shot
 * reveal that ends with the pet hidden. Both sequences use m_Pet as their DOTween id, so killing
 * by that id stops whichever cycle is running. m_isScreenIn tracks whether the pet is currently on
 * screen, so complete knows whether to slide it in first.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

public class Pettips : MonoBehaviour
{

    GameObject m_icon;
    Transform m_parent;
    
    SKE_DIR m_skeDir;

    GameObject m_Pet;
    Vector3 m_saveBeginPos;
    Vector3  m_ScreenOutPos;
    GameObject m_air;

    GameObject m_skePet;

    string m_needIconString = string.Empty;

    /// <summary>
    /// Per-direction start positions and pet nodes, in the order pet_left, pet_right, pet_up, and
    /// indexed by the SKE_DIR integer value.
    /// </summary>
    Vector3[] m_beginArray = new Vector3[3];
    GameObject[] m_animationArray = new GameObject[3];

    /// <summary>
    /// m_isComplete blocks any further show or complete once the final reveal has started;
    /// m_isShowPets records that show ran, which complete requires.
    /// </summary>
    bool m_isComplete = false;
    bool m_isShowPets = false;
    bool m_isScreenIn = false;

    /// <summary>
    /// Returns null if init fails. In the shown code init always returns true, but the prefab
    /// instance is still created either way.
    /// </summary>
    public static Pettips create(string needKey, Transform parent)
    {
        GameObject back = WJUtils.InstantiatePrefab("prefab/pettip", parent.gameObject);
        Pettips tnInfo = back.AddComponent<Pettips>();
        if (tnInfo != null && tnInfo.init(needKey, parent))
        {
            return tnInfo;
        }
        return null;
    }

    bool init(string needKey, Transform parent)
    {
        m_parent = parent;
        m_needIconString = needKey;

        // Only left and up are in the draw, so each pet appears from one of those two sides,
        // chosen with equal odds.
        string[] node_array = { "pet_left", "pet_right", "pet_up" };
        SKE_DIR[] skeDir_array = { SKE_DIR._SKE_DIR_left, SKE_DIR._SKE_DIR_up };
        m_skeDir = skeDir_array[WJUtils.RandomInt(2)];

        for (int i = 0; i < 3; i++)
        {
            GameObject skeDirAnimation = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, node_array[i]);
            // Saving the local position before the pet is moved off screen is what lets show and
            // complete later tween back to this on-screen spot.
            DataManagerShortcuts.SaveCurrentLocalPosition(skeDirAnimation);
            skeDirAnimation.SetActive(false);
            m_animationArray[i] = skeDirAnimation;
            m_beginArray[i] = skeDirAnimation.transform.localPosition;
        }

        // The enum's integer value is used directly as the index into the node array.
        m_Pet = m_animationArray[(int)m_skeDir];

        m_saveBeginPos = m_Pet.transform.localPosition;
        m_Pet.SetActive(false);

        if((int)m_skeDir == 0)
        {
            m_beginArray[0].x = m_Pet.transform.localPosition.x;
            // The off-screen spot is 400 units from the saved position along the entry axis. For
            // example, a left pet at x = 120 waits at x = -280.
            m_ScreenOutPos = new Vector3(m_Pet.transform.localPosition.x - 400, m_Pet.transform.localPosition.y);
        }
        else if(m_skeDir == SKE_DIR._SKE_DIR_right)
        {
            m_beginArray[1].x = m_Pet.transform.localPosition.x;
            m_ScreenOutPos = new Vector3(m_Pet.transform.localPosition.x + 400, m_Pet.transform.localPosition.y);
        }
        else if(m_skeDir == SKE_DIR._SKE_DIR_up)
        {
            m_beginArray[2].y = m_Pet.transform.localPosition.y;
            m_ScreenOutPos = new Vector3(m_Pet.transform.localPosition.x , m_Pet.transform.localPosition.y + 400);
        }
        m_Pet.transform.localPosition = m_ScreenOutPos;

        GameObject icnpanel = WJUtils.FindGameObjectByNameInAllChildren(m_Pet, "icnpanel");

        m_skePet = WJUtils.FindGameObjectByNameInAllChildren(this.m_Pet, "Spine GameObject (pet)");

        m_icon = WJUtils.FindGameObjectByNameInAllChildren(icnpanel, "icon");
        DataManagerShortcuts.SaveCurrentLocalScale(m_icon);

        UISprite iconImg = m_icon.GetComponent<UISprite>();

        Debug.Log("needKey---->" + needKey);
        // An empty key leaves the icon sprite as the prefab has it. Otherwise the atlas and sprite
        // come from the item config, and the scale saved above is put back after MakePixelPerfect
        // resizes it.
        if (needKey.Length > 0)
          {

            ScrollItemsConfig itemConfig = ScrollItemsConfig.Tem(needKey);

            iconImg.atlas = Resources.Load(itemConfig.iconPath, typeof(UIAtlas)) as UIAtlas;
              iconImg.spriteName = itemConfig.IconName;
              iconImg.MakePixelPerfect();
              iconImg.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(m_icon);
          }

        m_icon.SetActive(false);

        m_air = WJUtils.FindGameObjectByNameInAllChildren(m_Pet, "Spine GameObject (air)");
        // Starting on aniEnd puts the bubble in its closed pose while the pet waits off screen.
        m_air.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniEnd",false);

        return true;
    }

    public void show()
    {
        if (m_isComplete)
            return;

        this.gameObject.SetActive(true);

        m_isShowPets = true;

        // Kills any sequence already tagged with m_Pet, so a repeated show restarts the cycle
        // instead of stacking a second one.
        DOTween.Kill(m_Pet);

        m_Pet.SetActive(true);
        
        DG.Tweening.Sequence seq = DOTween.Sequence();
        seq.SetId(m_Pet);
        seq.Append(m_Pet.transform.DOLocalMove(DataManagerShortcuts.GetSavedLocalPositon(m_Pet),0.2f));
        // Runs once the slide-in finishes: marks the pet as on screen and queues aniIdle to loop
        // after aniStart's length.
        seq.AppendCallback(()=>{
            int gameNpcNo = Singleton<GameManager>.Instance.getGameNpcNo();
            Common.PlaySoundEffect("Common:014", 0.5f, false, 1f, false, null);
            m_isScreenIn = true;
            TrackEntry te = m_air.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniStart",false);
            m_air.GetComponent<SkeletonAnimation>().state.AddAnimation(0, "aniIdle", true,te.animation.duration);
        });
        // Waits out aniStart so the icon only appears once the bubble has opened.
        seq.AppendInterval(GameUtils.getAnimationDuration(m_air.GetComponent<SkeletonAnimation>(), "aniStart"));
        seq.AppendCallback(()=>{
            m_icon.SetActive(true);
        });
        
        seq.AppendInterval(4f);
        
        seq.Append(m_Pet.transform.DOLocalMove(m_ScreenOutPos,0.2f));
        seq.AppendCallback(()=>{
            m_isScreenIn = false;
            m_icon.SetActive(false);
            m_air.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "aniEnd", false);
        });
        // One loop lasts 0.2 + aniStart + 4 + 0.2 + 10 seconds, and SetLoops(-1) repeats it until
        // it is killed.
        seq.AppendInterval(10f);
        seq.SetLoops(-1);
    }

    /// <summary>
    /// The direction argument is ignored; the side chosen in init is used.
    /// </summary>
    public void show(SKE_DIR _dir)
    {
        show();
    }

    public void hide()
    {
        this.gameObject.SetActive(false);
    }

    public void complete()
    {
        if (m_isComplete == true || m_isShowPets == false)
            return;

        m_isComplete = true;

        // Stops the looping show cycle before the one-shot reveal is built on the same id.
        DOTween.Kill(m_Pet);
        m_Pet.SetActive(true);

        if(m_isScreenIn == true)
        {
            DG.Tweening.Sequence seq = DOTween.Sequence();
            seq.SetId(m_Pet);
            // The pet is already in or near place, so this short tween only settles it before the
            // bubble particles and the icon.
            seq.Append(m_Pet.transform.DOLocalMove(DataManagerShortcuts.GetSavedLocalPositon(m_Pet),0.2f));
            seq.AppendCallback(()=>{
                GameObject icnpanel = WJUtils.FindGameObjectByNameInAllChildren(m_Pet, "icnpanel");
                GameUtils.playParticles("bubble", icnpanel, m_icon.gameObject.transform.position , 998);
                Common.PlaySoundEffect("Common:039");
                m_icon.SetActive(true);
            });
            seq.AppendInterval(2f);
            seq.AppendCallback(()=>{
                m_isScreenIn = false;
                m_icon.SetActive(false);
                m_air.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniEnd",false);
            });
            seq.Append(m_Pet.transform.DOLocalMove(m_ScreenOutPos,0.2f));
            seq.AppendCallback(()=>{
                m_icon.SetActive(false);
                // Deactivating the bubble at the end leaves the pet parked off screen with nothing
                // visible.
                m_air.SetActive(false);
            });
        }
        else
        {
            DG.Tweening.Sequence seq = DOTween.Sequence();
            seq.SetId(m_Pet);
            // The pet is off screen or sliding out, so this branch first replays the slide-in and
            // aniStart before the same reveal and exit.
            seq.Append(m_Pet.transform.DOLocalMove(DataManagerShortcuts.GetSavedLocalPositon(m_Pet),0.2f));
            seq.AppendCallback(()=>{
                Common.PlaySoundEffect("Common:014");
                m_isScreenIn = true;
                TrackEntry te = m_air.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniStart",false);
                m_air.GetComponent<SkeletonAnimation>().state.AddAnimation(0, "aniIdle", true,te.animation.duration);
            });
            seq.AppendInterval(GameUtils.getAnimationDuration(m_air.GetComponent<SkeletonAnimation>(), "aniStart"));
            seq.AppendCallback(()=>{
                GameObject icnpanel = WJUtils.FindGameObjectByNameInAllChildren(m_Pet, "icnpanel");
                GameUtils.playParticles("bubble", icnpanel, m_icon.gameObject.transform.position, 998 );
                m_icon.SetActive(true);
            });
            seq.AppendInterval(2f);
            seq.AppendCallback(()=>{
                m_isScreenIn = false;
                m_icon.SetActive(false);
                m_air.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"aniEnd",false);
            });
            seq.Append(m_Pet.transform.DOLocalMove(m_ScreenOutPos,0.2f));
            seq.AppendCallback(()=>{
                m_icon.SetActive(false);
                m_air.SetActive(false);
            });
        }

    }

    /// <summary>
    /// Empty keys never match; any other key matches only if it equals the guest's saved need key.
    /// </summary>
    public bool isRightItem(string key)
    {
        if (key.Length <= 0)
            return false;
        string needKey = Singleton<GameManager>.Instance.getSaveGuestNeedKey();
        if (key == needKey)
            return true;
        else return false;
    }

    /// <summary>
    /// Builds the keys Category_1 to Category_N from the category's item count and reports whether
    /// the saved need key is among them. For example, "hat" with itemsCount "5+2" becomes "5", so
    /// hat_1 to hat_5 are checked.
    /// </summary>
    public bool isNeedShowPettips(string Category)
    {
        string hintKey = Singleton<GameManager>.Instance.getSaveGuestNeedKey();
        string count = ScrollCategoryConfig.Tem(Category).itemsCount;
        // Each Replace strips every "+1", "+2" or "+3" from the count text. An empty result counts
        // as zero items, and anything left that is not an integer makes int.Parse throw.
        count = count.Replace("+1", string.Empty);
        count = count.Replace("+2", string.Empty);
        count = count.Replace("+3", string.Empty);
        if(count == string.Empty)
        {
            count = "0";
        }

        for(int j = 0; j < int.Parse(count); j++)
        {
            string key = Category+"_"+(j + 1).ToString();
            if (key == hintKey)
                return true;
        }

        return false;
    }

    public bool isComplete()
    {
        return m_isComplete;
    }

    void Start()
    {
        // Depth 3900 places the pet hint relative to the dialogs, which use their own fixed
        // depths.
        GameUtils.setGameObjectDepth(this.gameObject, 3900);
        GameUtils.setBoxcolliderDepth(this.gameObject, 3900);

    }
}
