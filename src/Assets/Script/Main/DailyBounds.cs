/*
 * Runs the daily bonus panel: seven hanging gifts drop in, the player picks one, and a random
 * reward is shown and handed out. create builds the prefab and calls init, which records each
 * rope's resting position, lifts it 300 units and keeps its gift icon unclickable. moveIn plays
 * the intro animation and then drops the ropes, and the icons become clickable only once the last
 * rope has landed. A click runs iconBtnClick and then showGiftOpen, which awards either hearts or
 * a wearable item and finally calls the callback that was passed to moveIn.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DailyBounds : MonoBehaviour
{
    private GameObject m_whole;
    private GameObject m_balloonpanel;
    private GameObject m_giftopen;
	/// <summary>
	/// Main scene object; the end-of-flow code reads its common UI, scroll control, current model,
	/// deco object and panels.
	/// </summary>
	P000Main m_main;
	/// <summary>
	/// Set by moveIn and called once the reward has been delivered; it may stay null.
	/// </summary>
	ED_Void  m_callEndBack;
    Transform m_parent;

	/// <summary>
	/// Both lists are filled in the same loop, so index i of one matches index i of the other.
	/// </summary>
	List<GameObject> m_ropeList = new List<GameObject>();
	List<GameObject> m_ropeIconList = new List<GameObject>();
    GameObject m_mask;

    public DailyBounds ()
    {
    }

    void Start()
    {
        GameUtils.setGameObjectDepth (gameObject,4100);
        GameUtils.setBoxcolliderDepth (gameObject,4100);
    }

    /// <summary>
    /// Returns null when the component cannot be added or init fails. The panel depth is set to
    /// 1001 here, and Start later raises the hierarchy to depth 4100.
    /// </summary>
    static public DailyBounds create(Transform parent,P000Main _main){
        
        GameObject obj = WJUtils.InstantiatePrefab("prefab/dailybonus", parent.gameObject);
		obj.GetComponent<UIPanel>().depth = 1001;
        DailyBounds com = null;
        com = obj.AddComponent<DailyBounds>();

        if (com != null && com.init (parent, _main)) {
            return com;
        } else {
            return null;
        }
    }

    private bool init(Transform parent, P000Main _main){
        m_parent = parent;
        m_main = _main;

        m_mask = WJUtils.FindGameObjectByName (gameObject, "mask");

        GameObject labelpanelObj = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "labelpanel");
		UILabel titleLabel = WJUtils.FindGameObjectByNameInAllChildren (labelpanelObj, "label").GetComponent<UILabel> ();
		if (titleLabel != null) {
			titleLabel.text = MessageTemplate.Tem ("dailybonus:Label").Text;		
		}
        m_whole = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "whole");

        // Ends up holding the scale of the last gift icon, which is used as the starting scale of
        // the opening-gift object.
        Vector3 iconScale = new Vector3 (0.5f, 0.5f, 0.5f);

        //init  rope
        for (int i = 0; i < 7; i++)
        {
            // The rope children are looked up as rope01 to rope07 through D2 formatting. Their
            // resting positions are saved before they are raised, so moveInRope can drop them back
            // to the saved Y.
            GameObject ropeObj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "rope" + (i + 1).ToString("D2"));
            DataManagerShortcuts.SaveCurrentLocalPosition(ropeObj);
            ropeObj.transform.localPosition = ropeObj.transform.localPosition + new Vector3(0, 300, 0);
            ropeObj.SetActive(false);
            m_ropeList.Add(ropeObj);

            GameObject ropeIcon = WJUtils.FindGameObjectByNameInAllChildren(ropeObj, "gift" + (i + 1).ToString("D2"));
            DataManagerShortcuts.SaveCurrentLocalScale(ropeIcon);
            m_ropeIconList.Add(ropeIcon);

            NGUIEventDelegate dele = ropeIcon.AddComponent<NGUIEventDelegate>();
            dele.OnSingleClick += iconBtnClick; 
			iconScale = ropeIcon.transform.localScale;
        }

        //init giftopen
        setIconEnabl(false);
        m_balloonpanel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "balloonpanel");
        m_giftopen = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "giftopen");
        DataManagerShortcuts.SaveCurrentLocalPosition(m_giftopen);
        m_giftopen.transform.localScale = iconScale;
        m_giftopen.SetActive(false);
        GameObject light = WJUtils.FindGameObjectByNameInAllChildren(m_giftopen, "light");
        DataManagerShortcuts.SaveCurrentLocalScale(light);
        // The light starts at zero scale and showGiftOpen grows it back to the scale saved above.
        light.transform.localScale = Vector3.zero;
        
        return true;
    }



	protected void setIconEnabl(bool _isbool){
		for (int i = 0; i < m_ropeIconList.Count; i++) {
			BoxCollider itemCollider = m_ropeIconList [i].GetComponent<BoxCollider> ();
			if (itemCollider != null) {
				itemCollider.enabled = _isbool;
			}
		}
	}

    /// <summary>
    /// Turns off every icon collider first, so a second gift cannot be opened. The opened gift
    /// starts at the clicked gift's world position and scale, then takes 0.2s to move to its saved
    /// local position and grow to scale 1. Only after that is today's date stored as the bonus date
    /// and the reward shown.
    /// </summary>
    protected void iconBtnClick(NGUIEventDelegate sender){   
        setIconEnabl(false);
        GameObject gift = sender.gameObject;
        m_giftopen.transform.position = gift.transform.position;
        m_giftopen.SetActive(true);
        gift.SetActive(false);

        Common.PlaySoundEffect("Common:083",0.3f);

        Sequence rotaionSeq = DOTween.Sequence();

        rotaionSeq.Append(m_giftopen.transform.DOLocalMove(DataManagerShortcuts.GetSavedLocalPositon(m_giftopen), 0.2f));
        rotaionSeq.Join(m_giftopen.transform.DOScale(new Vector3(1,1,1),0.2f));
        rotaionSeq.AppendCallback(() => {
            string ymd = WJUtils.GetSystemYMD();
            Singleton<GameManager>.Instance.setDailybonusDate(ymd);

            gift.SetActive(false);
            showGiftOpen();
        });
    }

	protected void showGiftOpen(){
        GameObject light =  WJUtils.FindGameObjectByNameInAllChildren(m_giftopen, "light");

        Sequence seq = DOTween.Sequence();

        seq.Append(light.transform.DOScale(DataManagerShortcuts.GetSavedLocalScale(light),0.2f));
        // Adds ten full turns over 160 seconds on the local axis, which keeps the light spinning
        // slowly behind the reward.
        seq.Append(light.transform.DORotate(new Vector3(0,0,360*10), 160,RotateMode.LocalAxisAdd));


        //give gift

        List<string> giftList = new List<string>();

        if (!Singleton<GameManager>.Instance.isItemGetted("libby_hair_14") && !Singleton<GameManager>.Instance.isWaitItemGetted("libby_hair_14")) {
            giftList.Add("libby_hair_14");
        }

        if (!Singleton<GameManager>.Instance.isItemGetted("libby_mask_11")&& !Singleton<GameManager>.Instance.isWaitItemGetted("libby_mask_11")) {
            giftList.Add("libby_mask_11");
        }

        if (!Singleton<GameManager>.Instance.isItemGetted("libby_shoes_10")&& !Singleton<GameManager>.Instance.isWaitItemGetted("libby_shoes_10")) {
            giftList.Add("libby_shoes_10");
        }

        if (!Singleton<GameManager>.Instance.isItemGetted("libby_dress_14")&& !Singleton<GameManager>.Instance.isWaitItemGetted("libby_dress_14")) {
            giftList.Add("libby_dress_14");
        }

        giftList.Add("heart01");
        giftList.Add("heart02");
        giftList.Add("heart03");
        giftList.Add("heart04");

        // The first entry after GetRandomList becomes the reward.
        giftList = GameUtils.GetRandomList (giftList);
        GameObject icon = WJUtils.FindGameObjectByNameInAllChildren(m_giftopen, "icon");

        UISprite iconSprite = icon.GetComponent<UISprite>();

        int spriteDepth = iconSprite.depth;

        // MakePixelPerfect resizes the widget to the sprite, so the scale and depth are saved
        // first and restored after it.
        DataManagerShortcuts.SaveCurrentLocalScale(iconSprite.gameObject);

        iconSprite.spriteName = giftList[0];
        iconSprite.MakePixelPerfect();
        iconSprite.depth = spriteDepth;
        iconSprite.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(iconSprite.gameObject);

        m_giftopen.SetActive(true);

        Common.PlaySoundEffect("Common:030");

        ParticleSystem prat1 =  WJUtils.FindComponent<ParticleSystem>(m_giftopen,"dailyopen");
        ParticleSystem prat2 =  WJUtils.FindComponent<ParticleSystem>(prat1.gameObject,"dailyopen02");

        prat1.Play ();
        prat2.Play ();

        if (giftList [0].StartsWith ("heart")) {
            
            GameUtils.playVoice("Common:033");

            // Maps heartNN to a count through NN-1. For example, heart02 gives index 1 and 10
            // hearts, and heart04 gives index 3 and 3 hearts.
            int[] coinArray = new int[4]{5,10,7,3 };
            int coinNum = int.Parse (giftList [0].Replace ("heart", string.Empty),System.Globalization.NumberStyles.Integer);
            int curCnt = coinArray [coinNum-1];

            m_mask.SetActive (false);

            // Holds the reward for 2s, shrinks the panel over 0.5s, and then adds the hearts at
            // the icon's position before calling the end callback.
            Sequence seq_1 = DOTween.Sequence ();
            seq_1.AppendInterval (2f);
            seq_1.Append (transform.DOScale(Vector3.zero,0.5f));
            seq_1.AppendCallback (() => {
                m_main.m_commonUI.addHeart(icon.transform.position,curCnt,0f);
                if(m_callEndBack != null){
					m_callEndBack();
				}
            });

        } else {
            GameUtils.playVoice("Common:032");

            // A copy of the icon is made under the parent of the daily bonus panel, so it can fly
            // to the character while this panel shrinks away.
            GameObject cloneIcon = GameUtils.cloneToNode (icon, m_main.m_Panel_dailybounds.transform.parent);
            cloneIcon.transform.localScale = new Vector3 (1,1,1);
            DataManagerShortcuts.SaveCurrentLocalScale(cloneIcon);

            // Marks the item as waiting to be collected, which keeps it out of future gift lists.
            Singleton<GameManager>.Instance.setItemWaitGet (giftList [0], true);

            Sequence seq_2 = DOTween.Sequence ();
            seq_2.AppendInterval (2);
            seq_2.AppendCallback(() => {
                icon.SetActive(false);

            });
            seq_2.Append(transform.DOScale(Vector3.zero,0.2f));
            seq_2.AppendCallback (() => {

				m_mask.SetActive (false);
                m_main.m_scrollPosControl.moveScroll(0.5f, 0.1f);

                GameObject libby_dress_pos = null;
                
                // Names containing "p002" fly to the deco object. Every other item flies to the
                // libby_dress_pos child of the current model.
                if(!giftList[0].Contains("p002")){
                    libby_dress_pos = WJUtils.FindGameObjectByNameInAllChildren(m_main.m_curLibbyModel.gameObject,"libby_dress_pos");

                }else{
                    libby_dress_pos = m_main.m_deco;
                }
                

                // The target is converted into the local space of the daily bonus panel so that
                // DOLocalMove can use it.
                Vector3 icomStarPos = GameTool.World2Location (m_main.m_Panel_dailybounds, libby_dress_pos.transform.position);

                Sequence seq_flay = DOTween.Sequence ();
                seq_flay.Append (cloneIcon.transform.DOLocalMove (icomStarPos, 0.3f));
                seq_flay.Join (cloneIcon.transform.DORotate (new Vector3 (0, 0, 360*2), 0.3f, RotateMode.LocalAxisAdd));
                // Over the same 0.3s the copy spins twice and shrinks to 20% of its saved scale.
                seq_flay.Join (cloneIcon.transform.DOScale (0.2f * DataManagerShortcuts.GetSavedLocalScale(cloneIcon), 0.3f));

                seq_flay.AppendCallback (() => {
                    
                    if(giftList[0].Contains("p002")){
                        Common.PlaySoundEffect("P006:010");
                        string effectName = "starend";
                        GameUtils.playParticles (effectName, m_main.mBottomLeft.gameObject, m_main.m_deco.transform.position,998);
                    }else{
                        GameUtils.playVoice("Common:034");

                        GameUtils.playParticles ("magic", m_main.m_curLibbyModel.gameObject, libby_dress_pos.transform.position, 998);
                    }
                        
                    Common.PlaySoundEffect("Common:029");
                    UnityEngine.Object.Destroy (cloneIcon);

                    if(m_callEndBack != null){
                        m_callEndBack();
                    }

                    // The panel is only deactivated here, not destroyed.
                    gameObject.SetActive(false);

                });
            });
        }

    }
        

    /// <summary>
    /// Stores the end callback before the intro starts. The ropes drop only after the
    /// "dailybonus_in" animator clip has finished.
    /// </summary>
    public void moveIn(ED_Void callEndBack = null)
    {
		m_callEndBack = callEndBack;
        Animator animator = m_whole.GetComponent<Animator>();

        HfAnimationUtils.PlayAnimatorAnimation(animator,"dailybonus_in", () =>
        {
            GameObject labelPanelObj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "labelpanel");
            DataManagerShortcuts.SaveCurrentLocalPosition(labelPanelObj);
            WelneVan.AnimationHelper.PlaySuspenAnim(labelPanelObj);
            GameUtils.playVoice("Common:025");

            moveInRope();
        });
       
    }
	/// <summary>
	/// Ropes 0 to 2 drop after 0.5s and ropes 3 to 6 after 1.0s, each moving back to its saved Y
	/// over 0.2s with an OutBack ease. Colliders are enabled in the callback of the last rope's
	/// sequence.
	/// </summary>
	private void moveInRope()
	{ 
		
		for (int i = 0; i < m_ropeList.Count; i++) {
			int ii = i;
			float delay = 0.5f;

			if (i >= 3) {
				delay = 1.0f;
			}

			m_ropeList [i].SetActive (true);
			GameUtils.playBreathAction (m_ropeIconList[i]);

			Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (delay);
			seq.Append (m_ropeList [i].transform.DOLocalMoveY (DataManagerShortcuts.GetSavedLocalPositon (m_ropeList [i]).y , 0.2f).SetEase (Ease.OutBack));
			seq.AppendCallback(()=>{
				Debug.Log(ii);
				//set icon
				if(ii == m_ropeList.Count - 1){
					setIconEnabl(true);
				}

			});

		}


		// Plays the drop sound at 0.5s and again at 1.0s, matching the start of each group of
		// ropes.
		Sequence seq_final = DOTween.Sequence ();
		seq_final.AppendInterval (0.5f);
		seq_final.AppendCallback (() => {
			Common.PlaySoundEffect ("Common:006"); 
		});
        seq_final.AppendInterval(0.5f);
        seq_final.AppendCallback (() => {
            Common.PlaySoundEffect ("Common:006"); 
        });

    }

}
