/*
 * Runs a feeding scene in which the player drags a dish to a guest or pet NPC. On start it picks
 * the NPC and its eat layer from the NPC index, keeps only the food panel that matches the
 * previous game page, and loads that page's saved food picture into it. After loading it plays an
 * order voice and shows a finger hint moving from the food to the NPC's "zui" bone. Dropping the
 * food on the eat layer chains eating, optional burping, a reaction, an effect and stars before
 * returning to P000. A miss sends the food back to its saved position and depth.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;


public class Commoneat : PBase
{
	/// <summary>
	/// Comes from GameManager in SuperStart. initNpc uses the pet layers for 8 to 13, and
	/// continueNextAni adds the burp stage for any value above 5.
	/// </summary>
	protected int m_npcIndex;
	private Model m_curModel = null;
	private Model m_curModelHand = null;
	private PageNumber m_lastGameNumber;
	private GameObject m_panel;
	private GameObject m_eatBox;
	/// <summary>
	/// Static, so it carries over between page instances. Its value at the end of the sequence is
	/// passed to showStar.
	/// </summary>
	protected static int s_starcnt;
	private GameObject m_finger;
	/// <summary>
	/// The default of -1 leaves the dish alone. Only a value above 0 on page P011 changes the
	/// sprite, for example 4 gives "dish004".
	/// </summary>
	protected static int s_dishIndex = -1;
	
	#region 重载函数
	protected override void SuperAwake()
	{
        Debug.Log("Commoneat..........................................................1");
        base.SuperAwake();
	}

    public static void setStarCnt(int cnt)
    {
        s_starcnt = cnt;
    }

    public static void setDishIndex(int index)
    {
        s_dishIndex = index;
    }
	
	protected override void SuperStart()
	{
		base.SuperStart();
		
		Debug.Log("Commoneat------------------->1");
		
		m_lastGameNumber = getLastGame();
		m_npcIndex = GameManager.Instance.getGameNpcNo();
		
		Debug.Log("Commoneat------------------->2");
		
		initNpc();
		initFood();
	}

    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        // m_finger stays null until OnFinishLoading creates the hint, so snapshots taken earlier
        // skip this.
        if (m_finger != null)
        {
            m_finger.SetActive(false);
        }
    }

    protected override void OnNotifySnapshotAfter()
    {
        base.OnNotifySnapshotAfter();
        if (m_finger != null)
        {
            m_finger.SetActive(true);
        }
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
        Debug.Log("Commoneat------------------->13");

        // Relies on SuperStart having already run initNpc and initFood, which set m_curModel and
        // m_panel.
        NPCVoice.playGuesOrderVoice(m_curModel.getNpcIndex(), false);

        var skeletonAnimation = m_curModel.getSkeletonAnimation();
        // The world position of the "zui" bone is the hint's target, the same point the food flies
        // to when it is eaten.
        var handPosition = skeletonAnimation.skeleton.FindBone("zui").GetWorldPosition(m_curModel.gameObject.transform);
        m_finger = WelneVan.TipUtil.PlayFingerMoveTip(WJUtils.FindGameObjectByName(m_panel, "food").transform.position, handPosition, 1.5f, 2f, 6f);

        Debug.Log("Commoneat------------------->14");
        Resources.UnloadUnusedAssets();
    }

    protected override void SuperDestroy()
	{
        base.SuperDestroy();
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.Commoneat;
	}
	#endregion
	
	#region 自定义函数
	protected void initNpc()
	{
		GameObject spine = null;
		
		Debug.Log("Commoneat------------------->3");
		
		// Both eat layers start with colliders off, so neither can catch anything until a drag
		// begins and onFoodTouchAble enables the chosen one.
		GameUtils.SetBoxcolliderEnable(GameObject.Find("petguesteatlayer"), false);
		GameUtils.SetBoxcolliderEnable(GameObject.Find("guesteatlayer"), false);
		
		Debug.Log("Commoneat------------------->4");
		
		// Indices 8 to 13 inclusive use the pet layer and pet spine panel. All other indices use
		// the guest ones.
		if(m_npcIndex >= 8 && m_npcIndex <= 13)//pet
		{
			m_eatBox = GameObject.Find("petguesteatlayer");
			spine = GameObject.Find("Panel_petguest_spine");
		}
		else
		{
			m_eatBox = GameObject.Find("guesteatlayer");
			spine = GameObject.Find("Panel_guest_spine");
		}
		
		GameTool.SaveCurrentLocalPosition(m_eatBox);
		
		GameObject curNpc = createNpc(m_npcIndex, eModelDirection.tFront, spine);
		
		m_curModel = curNpc.GetComponent<Model>();
		m_curModel.setAutoAnimationFromConfig();
		m_curModel.setClickAnimationFromConfig();
	
		m_curModel.setClickAnimationEnable(true, 0);
		m_curModel.setAutoAnimationEnable(true, 0, 13L);
		m_curModel.setClickHeartParticles(true);
		m_curModel.setBoxColliderEnable(true);
		
		GameTool.setAnimationSortOrder(m_curModel.gameObject, spine, 10);
		
		
		GameUtils.SetBoxcolliderEnable(curNpc, true);
		
		// The spine panels are only needed as references for createNpc and setAnimationSortOrder,
		// so both are removed afterwards.
		Destroy(GameObject.Find("Panel_petguest_spine"));
		Destroy(GameObject.Find("Panel_guest_spine"));
		
		
		Debug.Log("Commoneat------------------->7");
	}
	
	protected void initFood()
	{
		Debug.Log("Commoneat------------------->8");
		// The picture file is named after the previous page's number in three digits, for example
		// page 11 reads "/p011_foodpic.png".
		String filePath = Application.persistentDataPath + "/p" + ((int)m_lastGameNumber).ToString("D3") + "_foodpic.png";
		
		// Panels p008 to p015 are checked. The one equal to the previous page is shown and kept as
		// m_panel, and the others found are destroyed.
		for(int i = 8; i <= 15; i++)
		{
			GameObject gameObject = GameObject.Find("p" + i.ToString("D3"));
			if(gameObject != null)
			{
				if(i == (int)m_lastGameNumber)
				{
					m_panel = gameObject;
					gameObject.SetActive(true);
				}
				else
				{
					Destroy(gameObject);
				}
			}
		}
		
		GameObject food = WJUtils.FindGameObjectByName(m_panel, "food");
		// The saved local position is where a missed drop tweens the food back to.
		GameTool.SaveCurrentLocalPosition(food);
		GameTool.SaveCurrentLocalScale(food);
		GameTool.SetTexture2UITexture(food, filePath);
		
		// A separate NGUIEventDelegate component is added for each of the three events.
		food.AddComponent<NGUIEventDelegate>().OnTouchBegin += this.onFoodTouchAble;
		food.AddComponent<NGUIEventDelegate>().OnMoving += this.onFoodTouchMoving;
		food.AddComponent<NGUIEventDelegate>().OnTouchEnd += this.onFoodTouchEnded;
		
		if(m_lastGameNumber == PageNumber.P011 && s_dishIndex > 0)
		{
			GameObject panel = GameObject.Find("p011");
			
			UISprite dish = WJUtils.FindGameObjectByName(panel, "dish").GetComponent<UISprite>();
			GameTool.SaveCurrentLocalScale(dish.gameObject);
			dish.spriteName = "dish" + s_dishIndex.ToString("D3");
		}
	}
	
	private void onFoodTouchAble(NGUIEventDelegate sender)
	{
		WelneVan.TipUtil.StopFingerMoveTip();
		
		// While dragging, the eat box collider is on and the food's own collider is off. The food
		// collider comes back only after a miss returns it.
		GameUtils.SetBoxcolliderEnable(m_eatBox, true);
		GameUtils.SetBoxcolliderEnable(sender.gameObject, false);
		sender.DOKill();
		UITexture foodTexture = sender.gameObject.GetComponent<UITexture>();
		
		if(foodTexture != null)
		{
			// The original depth is stored under "DEPTH" and restored on a miss. The high value
			// keeps the dragged food drawn above other widgets.
			GameTool.SaveUserData(sender.gameObject, "DEPTH", foodTexture.depth);
			foodTexture.depth = 99999;
		}
		
		// A short tween snaps the food to the touch point. onFoodTouchMoving kills it so that
		// direct positioning takes over.
		sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
	}
	
	private void onFoodTouchMoving(NGUIEventDelegate sender)
	{
		sender.DOKill();
		sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
	}
	
	private void onFoodTouchEnded(NGUIEventDelegate sender)
	{
		// On a hit the eating animation loops until continueNextAni replaces it with later
		// animations.
		if(GameTool.RayCastHit2D(m_eatBox, sender.gameObject, null))
		{
			SkeletonAnimation skeletonAnimation = m_curModel.getSkeletonAnimation();
			
			skeletonAnimation.state.SetAnimation(0, "aniEat", true);
			
			playEatVoice(m_curModel.getModelName());
			
			var handPosition = skeletonAnimation.skeleton.FindBone("zui").GetWorldPosition(m_curModel.gameObject.transform);
			
			m_curModel.playHeartParitcles();
			
			// The food moves into the bone, shrinks to zero and then waits 3.5 seconds.
			// continueNextAni appends the remaining steps to the same sequence.
			Sequence s = DOTween.Sequence();
			s.Append(sender.gameObject.transform.DOMove(handPosition, 0.1f));
			s.Append(sender.gameObject.transform.DOScale(Vector3.zero, 0.2f));
			s.AppendInterval(3.5f);
			
			continueNextAni(s);
		}
		else
		{
			UITexture foodTexture = sender.gameObject.GetComponent<UITexture>();
			
			if(foodTexture != null)
			{
				object oNum = GameTool.GetUserData(sender.gameObject, "DEPTH");
				if(oNum != null)
				{
					foodTexture.depth = (int)(oNum);
				}
			}
			
			GameUtils.SetBoxcolliderEnable(m_eatBox, false);
			// The collider is re-enabled only when the return tween completes, so the food can't
			// be grabbed while it is moving back.
			sender.gameObject.transform.DOLocalMove(GameTool.GetSavedLocalPositon(sender.gameObject), 0.2f)
                .OnComplete( ()=>{
                GameUtils.SetBoxcolliderEnable(sender.gameObject, true);
            }
			);
			
		}
	}
	
	protected void continueNextAni(Sequence s)
	{
		var skeletonAnimation = m_curModel.getSkeletonAnimation();
		// The burp stage plays only for NPC indices above 5.
		if(m_npcIndex > 5)//pet
		{
			s.AppendCallback(()=>{

                playDageVoice(m_curModel.getModelName());
                
				skeletonAnimation.state.SetAnimation(0, "aniBurp002", false);
				
				skeletonAnimation.state.AddAnimation(0, "aniBurp003", false, 0);
				
				var name = m_curModel.getModelName();
				if(name == ModelBase.kModelMguest1 || name == ModelBase.kModelMguest2)
				{
					Common.PlaySoundEffect("Commoneat:002");
				}
				else
				{
					Common.PlaySoundEffect("Commoneat:003");
				}
				
				// This inner sequence plays the second sound after aniBurp002 ends. Meanwhile the
				// outer sequence waits for both burp animations before going on.
				DOTween.Sequence()
				.AppendInterval(GameUtils.getAnimationDuration(skeletonAnimation, "aniBurp002"))
				.OnComplete(()=>{

                    var _name = m_curModel.getModelName();
                    if (_name == ModelBase.kModelMguest1 || _name == ModelBase.kModelMguest2)
                    {
                        Common.PlaySoundEffect("Commoneat:004");
                    }
                    else
                    {
                        Common.PlaySoundEffect("Commoneat:005");
                    }
                }
				);
			}
			);
			
			s.AppendInterval(GameUtils.getAnimationDuration(skeletonAnimation, "aniBurp002") + GameUtils.getAnimationDuration(skeletonAnimation, "aniBurp003"));
		}
		
		s.AppendCallback( ()=> { 
			
			Model model = m_curModel.GetComponent<Model>();
			
			// Pets always loop aniHappy. Other NPCs loop either aniShock or aniSmile, picked at
			// random.
			if(model.isPet())
			{
				string[] animations = new[] {"aniClick", "aniHappy"};
				model.playAnimation("aniHappy", true);
			}
			else
			{
				string[] animations = new[] {"aniShock", "aniSmile"};
				
				model.playAnimation(animations[WJUtils.RandomInt(animations.Length)], true);
			}
			
			// The effect finishes, then stars are shown with s_starcnt, then the scene changes to
			// P000.
			showEffect(m_curModel.gameObject,
				           ()=>{showStar(s_starcnt,()=>{
					
					gotoScene(PageNumber.P000);
				});});
		});
	}
	
    public void playDageVoice(string npcname)
    {

    }
	
	/// <summary>
	/// The eating sound is chosen by model name. Any name not listed gets "Commoneat:010".
	/// </summary>
	public void playEatVoice(string npcname)
	{
		if(npcname == ModelBase.kModelNina)
		{
			Common.PlaySoundEffect("Commoneat:007");
		}
		else if(npcname == ModelBase.kModelBella)
		{
			Common.PlaySoundEffect("Commoneat:008");
		}
		else if(npcname == ModelBase.kModelFguest1 || npcname == ModelBase.kModelFguest2 || npcname == ModelBase.kModelFguest3)
		{
			Common.PlaySoundEffect("Commoneat:006");
		}
		else if(npcname == ModelBase.kModelMguest1 || npcname == ModelBase.kModelMguest2)
		{
			Common.PlaySoundEffect("Commoneat:009");
		}
		else
		{
			Common.PlaySoundEffect("Commoneat:010");
		}
	}
	#endregion
	
}
