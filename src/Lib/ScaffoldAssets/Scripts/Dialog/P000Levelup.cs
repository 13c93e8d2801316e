/*
 * Runs the level-up popup. ShowDialog stores the levels, main screen and callback in static
 * fields, then instantiates the prefab. SuperAwake picks the Chinese or default spine by the
 * language setting and sets its level digits. Start plays that spine's enter animation and, two
 * seconds after it ends, calls showQDialog. showQDialog reveals the reward panel and fills it
 * through showLevel, which sets up hearts above level 10 or up to three unlocked item icons
 * otherwise. When the popup finishes hiding, OnHidedOver grants the hearts or runs the callback.
 * The static fields hold one dialog's state at a time, so a second ShowDialog replaces it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using Spine.Unity;

public class Levelup : PopupBoxBase
{
    private GameObject btn;
    private GameObject m_panel;
    private GameObject m_lightpanel;
    private GameObject m_levelUpAnimation;
    
    /// <summary>
    /// Static so ShowDialog can set them before the instance exists. Each call overwrites the
    /// values of the last one.
    /// </summary>
    private static int m_lastLevel;
    private static int m_curLevel;
    /// <summary>
    /// 1 means the heart reward layout was shown, 0 the item-unlock layout; showLevel sets it and
    /// OnHidedOver reads it.
    /// </summary>
    private static int m_dialogType = 0;

    private static ED_Void m_getCallback;
    private static P000Main m_main;

    public static void ShowDialog(int lastLevel, int curLevel, P000Main _main, ED_Void _getCallback = null)
    {
        // The fields are assigned before the prefab is created because SuperAwake reads m_curLevel
        // to build the level digits.
        m_main = _main;
        m_lastLevel = lastLevel;
        m_curLevel = curLevel;
        m_getCallback = _getCallback;

        GameObject dlgRoot = Common.InstantiateDump("prefab/levelup", GameObject.Find("UI Root"), true);
        
        dlgRoot.GetComponent<Levelup>().Show(null, PopupMode.ScaleOutback);

        GameUtils.playVoice("Common:042");
        Common.PlaySoundEffect("Common:048");
        Common.PlaySoundEffect("Common:popup");
    }

    protected void showLevel()
    {

        // The analytics label depends on the previous level: 10 or more gives "level_over10",
        // anything lower gives "level_" plus the new level, such as "level_4".
        if(m_lastLevel >= 10)
        {
            
            WJUtils.UmengEvent("level_up", "level_over10");
        }
        else
        {
            WJUtils.UmengEvent("level_up", string.Format ("level_{0}", m_curLevel));
        }
        

        GameObject lessThan10 = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "lessthan10");
        GameObject over10     = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "over10");
        // Caps the level at 99 for the rest of this method and for OnHidedOver.
        if (m_curLevel >= 100)
        {
            m_curLevel = 99;
        }
        // Above level 10 the reward is five breathing heart sprites, heart01 to heart05;
        // OnHidedOver later adds five hearts.
        if(m_curLevel > 10)
        {
            m_dialogType = 1;
            lessThan10.SetActive(false);

            for(int i = 0; i < 5; i++)
            {
                GameObject heart = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "heart" + (i + 1).ToString("D2"));
                DataManagerShortcuts.SaveCurrentLocalScale(heart);
                GameUtils.playBreathAction(heart);
            }
        }
        else
        {
            m_dialogType = 0;
            over10.SetActive(false);
            List<string> ItemsUnlockKey = new List<string>();

            // Scans map-level configs 1 to 18 and collects the item keys whose type value equals
            // the new level; an empty type value counts as 0.
            for(int i = 0; i < 18; i++)
            {
                ScrollItemsConfigMapLevel mapLevelConfig = ScrollItemsConfigMapLevel.Tem((i+1).ToString());
                ScrollItemsConfig config                 = ScrollItemsConfig.Tem(mapLevelConfig.ScrollItemsConfigKey);
                string typeValue = config.getTypeValue;
                if (typeValue == string.Empty)
                {
                    typeValue = "0";
                }
                if(int.Parse(typeValue) == m_curLevel)
                {
                    ItemsUnlockKey.Add(mapLevelConfig.ScrollItemsConfigKey);
                }
            }

            // All three popup slots start hidden, and only as many as there are unlocked items, at
            // most three, are shown again.
            for(int i = 0; i < 3; i++)
            {
                WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup" + (i + 1).ToString("D3")).SetActive(false);
            }

            List<UISprite> sprites = new List<UISprite>();
            for (int i = 0; i < ItemsUnlockKey.Count && i < 3; i++)
            {
                WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup"+(i+1).ToString("D3")).SetActive(true);
                ScrollItemsConfig itemConfig = ScrollItemsConfig.Tem(ItemsUnlockKey[i]);
                UISprite iconImg = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "icon" + (i + 1).ToString("D3")).GetComponent<UISprite>();
                DataManagerShortcuts.SaveCurrentLocalScale(iconImg.gameObject);
                iconImg.atlas = Resources.Load(itemConfig.iconPath, typeof(UIAtlas)) as UIAtlas;
                iconImg.spriteName = itemConfig.IconName;
                iconImg.MakePixelPerfect();
                // Scale is forced to 1 after MakePixelPerfect, so the icon shows at the sprite's
                // native size.
                iconImg.transform.localScale = new Vector3(1,1,1);
                sprites.Add(iconImg);
                GameUtils.playBreathAction(iconImg.gameObject);
            }
            // One item moves popup001 onto popup002's spot. Two items put popup001 100 units left
            // of popup002's original position and popup002 100 units right of it. Three keep the
            // prefab layout.
            if(ItemsUnlockKey.Count == 1)
            {

                GameObject popup1 = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup001");
                GameObject popup2 = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup002");

                popup1.transform.localPosition = popup2.transform.localPosition;
            }
            else if(ItemsUnlockKey.Count == 2)
            {
                GameObject popup1 = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup001");
                GameObject popup2 = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup002");

                popup1.transform.localPosition = popup2.transform.localPosition -  new Vector3(100, 0, 0);
                popup2.transform.localPosition = popup2.transform.localPosition +  new Vector3(100, 0, 0);

            }
        }
    }

    protected override void OnHidedOver()
    {
        base.OnHidedOver ();
        // The heart reward is granted from the dialog's world position once the popup has finished
        // hiding.
        if(m_dialogType == 1)
        {
            m_main.m_commonUI.addHeart(base.gameObject.transform.position, 5);
        }
        // The callback runs only for the item-unlock case, level 10 or below, and only when one
        // was given.
        if(m_curLevel <= 10 && m_getCallback != null)
        {
            m_getCallback();
        }
    }
    
    protected override void OnShowedOver()
    {
        base.OnShowedOver ();
    }

    void Start()
    {
        GameUtils.setGameObjectDepth(this.gameObject, 3700);
        GameUtils.setBoxcolliderDepth(this.gameObject, 3700);

        // The level-up spine was deactivated in SuperAwake; it is shown here, and aniIdle loops
        // once aniEnter ends.
        m_levelUpAnimation.SetActive(true);
        SkeletonAnimation skeleton =  m_levelUpAnimation.GetComponent<SkeletonAnimation>();
        skeleton.state.SetAnimation(0,"aniEnter",false);
        skeleton.state.AddAnimation(0,"aniIdle",true,0);

        // The spine stays up for aniEnter's length plus two seconds before being hidden for the
        // reward panel.
        DOTween.Sequence().AppendInterval(GameUtils.getAnimationDuration(skeleton,"aniEnter") + 2).OnComplete(()=>{
            m_levelUpAnimation.SetActive(false);
            showQDialog();
        });


    }

    protected void showQDialog()
    {
        Common.PlaySoundEffect("Common:049");
        Common.PlaySoundEffect("Common:084");
        m_lightpanel.SetActive(true);

        Sequence seq = DOTween.Sequence();
        seq.Append(m_lightpanel.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(m_lightpanel),0.2f));
        // 3,600,000 degrees over 160,000 seconds gives a steady spin of 22.5 degrees per second,
        // which lasts for as long as the dialog is open.
        seq.Append(m_lightpanel.transform.DORotate(new Vector3(0,0,360 * 10000),160000,RotateMode.LocalAxisAdd));

        m_panel.SetActive(true);
        showLevel();

        // The panel grows from 0.85 to full size with an overshoot; Kill first drops any tween
        // still running on its transform.
        m_panel.transform.localScale = Vector3.one * 0.85f;
        DOTween.Kill(m_panel.transform, false);
        m_panel.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).OnComplete(()=>{
		    GameUtils.playBounceAction(btn, 1);
		});
    }
    
    protected override void SuperAwake()
    {
        base.SuperAwake();

        m_panel = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Panel");
        m_panel.SetActive(false);

        // The language name is lowercased before the comparison. Only "chinese" picks the _zh
        // spine, and the spine not picked is destroyed.
        var lang = TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString().ToLower();
        if(lang == "chinese")
        {
            m_levelUpAnimation = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "levelupspine_zh");
            GameObject.Destroy(WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "levelupspine"));
        }
        else
        {
            m_levelUpAnimation = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "levelupspine");
            GameObject.Destroy(WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "levelupspine_zh"));
        }

        // Digit panels Panel0 to Panel2 start hidden. One-digit levels use Panel0, and two-digit
        // levels use Panel1 and Panel2.
        for(int i = 0;i < 3; i++)
        {
            GameObject panel = WJUtils.FindGameObjectByNameInAllChildren(m_levelUpAnimation, "Panel"+i.ToString());
            panel.SetActive(false);
        }

        if(m_curLevel > 9)
        {
            // The level is split into tens and units digits, which name the digit sprites. For
            // example, 23 shows "2" in Panel1 and "3" in Panel2.
            int d1 = m_curLevel / 10;
            int d2 = m_curLevel % 10;

            GameObject panel1 = WJUtils.FindGameObjectByNameInAllChildren(m_levelUpAnimation, "Panel1");
            panel1.SetActive(true);
            GameObject panel1_sprite = WJUtils.FindGameObjectByName(panel1, "Sprite");
            if(panel1_sprite != null)
            {
                panel1_sprite.GetComponent<UISprite>().spriteName = d1.ToString();
                panel1_sprite.GetComponent<UISprite>().MakePixelPerfect();
            }

            GameObject panel2 = WJUtils.FindGameObjectByNameInAllChildren(m_levelUpAnimation, "Panel2");
            panel2.SetActive(true);
            GameObject panel2_sprite = WJUtils.FindGameObjectByName(panel2, "Sprite");
            if(panel2_sprite != null)
            {
                panel2_sprite.GetComponent<UISprite>().spriteName = d2.ToString();
                panel2_sprite.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        else
        {
            GameObject panel = WJUtils.FindGameObjectByNameInAllChildren(m_levelUpAnimation, "Panel0");
            panel.SetActive(true);
            GameObject panel_sprite = WJUtils.FindGameObjectByName(panel, "Sprite");
            if(panel_sprite != null)
            {
                panel_sprite.GetComponent<UISprite>().spriteName = m_curLevel.ToString();
                panel_sprite.GetComponent<UISprite>().MakePixelPerfect();
            }
        }

        m_levelUpAnimation.SetActive(false);

        GameObject popup = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "popup");
        UILabel label = WJUtils.FindGameObjectByNameInAllChildren(popup, "levellabel").GetComponent<UILabel>();
        if(label != null)
        {
            label.text = MessageTemplate.Tem("levelup:levellabel").Text;
        }

        label = WJUtils.FindGameObjectByNameInAllChildren(popup, "checklabel").GetComponent<UILabel>();
        if(label != null)
        {
            label.text = MessageTemplate.Tem("levelup:checklabel").Text;
        }

        btn = WJUtils.FindGameObjectByNameInAllChildren(popup, "botton");
        // The button's scale is saved and the button hidden until showQDialog reveals the panel
        // and starts its bounce.
        DataManagerShortcuts.SaveCurrentLocalScale(btn);
        btn.SetActive(false);
        m_lightpanel = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "lightpanel");
        DataManagerShortcuts.SaveCurrentLocalScale(m_lightpanel);
	}

    public void OnGetButtonClick()
    {

        Hide(null, true);
    }
}
