/*
 * Shared NGUI overlay for game screens: star bar, camera and next buttons, home button, heart
 * counter and level/experience bar. Awake runs the virtual SuperAwake, which finds each widget by
 * child name, saves its current properties, hides it and reads the heart count, experience and
 * role level from GameManager. Callers then reveal widgets through the show/set methods and play
 * reward flights with addHeart and addExp; these write the new totals to GameManager and return
 * how long the animations last. The heart label listens for REFRESH_HEART from Awake until
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CommonUI : MonoBehaviour
{
	#region outer-resource
	/// <summary>
	/// Assigned in SuperAwake by child name, overwriting any Inspector value; a field is null when
	/// no child has that name.
	/// </summary>
	public GameObject m_diystarbar;
	public GameObject m_camera;
	public GameObject m_next;
	public GameObject m_home;
	public GameObject m_heart;
	public GameObject m_level;
	public GameObject m_testLevel;
	#endregion
	
	#region inner
	/// <summary>
	/// Set through setHomeClickBtn and invoked by the home button's click handler; while null,
	/// clicks do nothing.
	/// </summary>
	protected ED_Void mHomeBtnCallBack = null;
	/// <summary>
	/// Number of lit stars, 0 to 3; m_stars[i-1] holds star i.
	/// </summary>
	protected int m_starNumber	= 0;
	protected List<UISprite> m_stars = new List<UISprite>();
	protected List<ParticleSystem> m_starsParticles = new List<ParticleSystem>();

	private UILabel mHeartNumLbl = null;
	private int mHeartNum = 0;
	
	private UISprite mLevelProcess = null;
	private UILabel mLevelNumLbl = null;
	private UILabel mLevelTxtLbl = null;
	/// <summary>
	/// mLastLevel and mCurLevel hold the levels before and after the latest addExp for isLevelUp.
	/// mSumLevelCnt is the experience needed to finish the current level, set by updateSumExpCnt.
	/// </summary>
	private int mLastLevel = 1, mCurLevel = 1,mLevelNum = 0, mSumLevelCnt = 0;
	#endregion
	
	// Use this for initialization
	void Start ()
	{
        GameUtils.setGameObjectDepth(gameObject, (int)UIDepthDefine.UI_COMMONUI_LEVEL);
        GameUtils.setBoxcolliderDepth(gameObject, (int)UIDepthDefine.UI_COMMONUI_LEVEL);
		
        GameUtils.setAllBoxcollidderButtonEffect(this.gameObject);
	}

    /// <summary>
    /// Moves the four corner anchors and the left and right anchors into the device safe area. Each
    /// of those six children must exist, or the GetComponent call throws.
    /// </summary>
    protected void InitAnchor()
    {
        GameObject goRoot = gameObject;
        
        //底部
        GameObject goBottom = WJUtils.FindGameObjectByName(goRoot, "Screen_Bottom");
        GameObject goBottomLeft = WJUtils.FindGameObjectByName(goRoot, "Screen_BottomLeft");
        GameObject goBottomRight = WJUtils.FindGameObjectByName(goRoot, "Screen_BottomRight");

        GameObject goTopRight = WJUtils.FindGameObjectByName(goRoot, "Screen_TopRight");

        //中间部分
        GameObject goCenter = WJUtils.FindGameObjectByName(goRoot, "Screen_Center");
        GameObject goLeft = WJUtils.FindGameObjectByName(goRoot, "Screen_Left");

        //顶部
        GameObject goTop = WJUtils.FindGameObjectByName(goRoot, "Screen_Top");
        
        GameObject goRight = WJUtils.FindGameObjectByName(goRoot, "Screen_Right");

        GameObject goTopleft = WJUtils.FindGameObjectByName(goRoot, "Screen_TopLeft");

        GameUtils.SetNguiUIAnchorInSafeArea(goBottomLeft.GetComponent<UIAnchor>());

        GameUtils.SetNguiUIAnchorInSafeArea(goBottomRight.GetComponent<UIAnchor>());

        GameUtils.SetNguiUIAnchorInSafeArea(goLeft.GetComponent<UIAnchor>());

        GameUtils.SetNguiUIAnchorInSafeArea(goRight.GetComponent<UIAnchor>());

        GameUtils.SetNguiUIAnchorInSafeArea(goTopRight.GetComponent<UIAnchor>());

        GameUtils.SetNguiUIAnchorInSafeArea(goTopleft.GetComponent<UIAnchor>());
    }

    private void Awake()
	{
		SuperAwake();
	}

	private void OnDestroy()
	{
		// Pairs with the registration in SuperAwake so the notification centre stops calling into
		// this component once it is destroyed.
		NotifacitionCenter.getInstance().removeObserver(NotifyType.REFRESH_HEART, refreshHeartNum);
	}
	
	protected void refreshHeartNum(NotifyEvent evt)
	{
		int num = Singleton<GameManager>.Instance.getHeartNum();
		// Shows the real count below 999 and the text "999" from 999 upward; for example, 1200
		// hearts display as 999.
		if(num < 999){
			mHeartNumLbl.text = num.ToString();
		}
		else{
			mHeartNumLbl.text = "999";
		}
	}
	
	/// <summary>
	/// Virtual so subclasses can add setup. An override that skips base.SuperAwake leaves every
	/// widget reference and the heart observer unset.
	/// </summary>
	protected virtual void SuperAwake()
	{
		NotifacitionCenter.getInstance().registerObserver(NotifyType.REFRESH_HEART, refreshHeartNum);
		
		#region outer-init
		m_diystarbar = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"diystarbar");
		m_camera = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"camera");
		m_next = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"next");
		m_home = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"home");
		m_heart = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"heart");
		m_testLevel = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"testLevel");
		m_level = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject,"level");
		#endregion
		
		if(m_diystarbar != null)
		{
			GameUtils.saveCurrentPropertys(m_diystarbar);
			m_diystarbar.SetActive(false);
			
			// Stars are children named by a three-digit index: i = 0 looks up "001", up to "003",
			// and all three must exist under diystarbar.
			for(int i=0;i<3;i++)
			{
				UISprite star = WJUtils.FindComponent<UISprite>(m_diystarbar,(i+1).ToString("D3"));
				star.gameObject.SetActive(false);
				
				m_stars.Add(star);
			}	
			
			// m_starNumber is still 0 here, so all three stars are set active at scale 0.
			updateStarLight(0,false);
		}
		
		if(m_camera != null)
		{
			GameUtils.saveCurrentPropertys(m_camera);
			m_camera.SetActive(false);
		}
		
		if(m_next != null)
		{
			GameUtils.saveCurrentPropertys(m_next);
			m_next.SetActive(false);
		}
		
		if(m_home != null )
		{
			GameUtils.saveCurrentPropertys(m_home);
			m_home.SetActive(false);
			GameUtils.playBreathAction(m_home);
			m_home.AddComponent<NGUIEventDelegate>().OnSingleClick += onHomeBtnclick;
		}
		
		if(m_heart != null)
		{
			GameUtils.saveCurrentPropertys(m_heart);
			
			m_heart.SetActive(false);
			
			GameUtils.playBreathAction(m_heart);
			//添加红心数量
			GameObject pHearLblObj = WJUtils.FindGameObjectByNameInAllChildren(m_heart, "heartlabel");
			mHeartNumLbl = pHearLblObj.GetComponent<UILabel>();
			mHeartNum = Singleton<GameManager>.Instance.getHeartNum();
			mHeartNumLbl.text = mHeartNum.ToString();
		}
		
		if(m_testLevel != null)
		{
			m_testLevel.SetActive(false);
		}
		if(m_level != null)
		{
			//等级
			GameObject pLblObj = WJUtils.FindGameObjectByNameInAllChildren(m_level,"levellabel");
			GameObject pLblNumObj = WJUtils.FindGameObjectByNameInAllChildren(m_level,"levellabel02");
			GameObject pLblBgObj = WJUtils.FindGameObjectByNameInAllChildren(m_level,"levelbg");

			GameUtils.saveCurrentPropertys(m_level);

			m_level.SetActive(false);
			
			GameUtils.playBreathAction(m_level);
			
			mLevelTxtLbl = pLblObj.GetComponent<UILabel>();
			mLevelTxtLbl.text = MessageTemplate.Tem("commonui:levellabel").Text;
			mLevelNumLbl = pLblNumObj.GetComponent<UILabel>();
			mLevelNum = Singleton<GameManager>.Instance.getExpCnt();
			mLevelNumLbl.text = mLevelNum.ToString();
			mLevelProcess = pLblBgObj.GetComponent<UISprite>();
			mLevelProcess.fillAmount = 0;
			// After the stored level data is read, updateProcess may promote the role at once if
			// stored experience already meets the threshold for its level.
			mCurLevel = Singleton<GameManager>.Instance.getRoleLevel();
			mLastLevel = Singleton<GameManager>.Instance.getLastLevel();
			updateSumExpCnt();
			updateProcess();
			updateLevel();
		}

        //初始化四个坐标
        InitAnchor();
    }
	
	void onHomeBtnclick(NGUIEventDelegate sender)
	{
		if(mHomeBtnCallBack != null)
		{
			mHomeBtnCallBack();
		}
	}
	
	public void setHomeBtnActive(bool _isVisible)
	{
		m_home.SetActive(_isVisible);
	}
	
	public void setHomeClickBtn(ED_Void callback)
	{
		mHomeBtnCallBack = callback;
	}
	
	/// <summary>
	/// Expects both home and heart to exist; the heart takes the home button's world position while
	/// home is hidden.
	/// </summary>
	public void updateMainSceneCommonUI()
	{
		m_home.SetActive(false);
		m_heart.transform.position = m_home.transform.position;
	}
	
	public void setHeartBtnActive(bool _isActive)
	{
		m_heart.SetActive(_isActive);
	}
	
	public void heartMoveToHomePos()
	{
		if (m_home == null||m_heart == null)
		{
			return;
		}
		m_home.SetActive(false);
		// Targets home's local position, which matches home's spot only when both share a parent.
		m_heart.transform.DOLocalMove(m_home.transform.localPosition, 0.2f);
	}
	
	/// <summary>
	/// Spawns heartNum sprites under m_heart at the start point, converted into m_heart's local
	/// space, each starting 0.1s after the previous. Each sprite pops over 0.3s to a random offset
	/// while scaling to 0.5 and fading in, pauses briefly, then flies 0.35s to the heart label. On
	/// arrival it bounces the heart, plays particles, adds one heart in GameManager and fades out
	/// before being destroyed. Returns the longest sequence duration; startDelay only sets a floor
	/// on that value.
	/// </summary>
	public float addHeart(Vector3 startWorldPos , int heartNum , float startDelay = 0)
	{
		startWorldPos = GameUtils.World2Location(m_heart, startWorldPos,true);
		float t = startDelay;
		Vector3 locationPos = mHeartNumLbl.transform.localPosition;
		for(int i = 0 ; i < heartNum; i++)
		{
			UISprite heartSp = WJNGUITools.AddSprite(m_heart , m_heart.GetComponent<UISprite>().atlas , "diybarStar",99);
			// The first random value picks a sign, placing the sprite left or right of the start;
			// the vertical part adds 50 to a random value.
			Vector3 endPos = startWorldPos + new Vector3( (WJUtils.RandomInt(2) == 0 ? 1 : -1)*WJUtils.RandomInt(100) , WJUtils.RandomInt(50)+50 ,0);
			heartSp.transform.localPosition = startWorldPos;
			heartSp.transform.localScale = Vector3.zero;
			heartSp.alpha = 0;

			var seq = DOTween.Sequence();
			seq.AppendInterval(i*0.1f);
			seq.Append(heartSp.transform.DOLocalMove(endPos , 0.3f));
			seq.Join(heartSp.transform.DOScale(new Vector3(0.5f ,0.5f ,0.5f) , 0.3f));
			seq.Join(DOTween.ToAlpha(()=>heartSp.color , x=> heartSp.color = x , 1f , 0.3f));
			seq.AppendInterval(WJUtils.RandomInt(10)*0.02f + 0.02f);
			seq.Append(heartSp.transform.DOLocalMove(locationPos,0.35f));
			seq.AppendCallback(()=>
			     {                
					GameUtils.playBounceAction(m_heart);
				    GameUtils.playParticles("starend" , heartSp.gameObject , (int)UIDepthDefine.UI_COMMONUI_EFFECT);
				    int num = Singleton<GameManager>.Instance.getHeartNum() + 1 ;
				    Singleton<GameManager>.Instance.setHeartNum(num , false);
				    DOTween.ToAlpha(()=>heartSp.color , x=> heartSp.color = x , 0 , 0.1f).OnComplete(()=>{Destroy(heartSp);});
				    // The label follows the count only below 999; after that it keeps its last
				    // text.
				    if(num < 999){
					    mHeartNumLbl.text = num.ToString();
				    }
				    Common.PlaySoundEffect("Common:008");
				 });
			
			t = Mathf.Max(seq.Duration(true) , t);
		}
		
		return t;
	}
	
	/// <summary>
	/// Flies existing nodes instead of new sprites: nodeList needs at least heartNum entries, each
	/// node is hidden on arrival rather than destroyed, and one heart is added per node.
	/// </summary>
	public float addHeart(List<GameObject> nodeList , int heartNum , float startDelay = 0)
	{
		float t = startDelay;
		Vector3 locationPos = mHeartNumLbl.transform.localPosition;
		for (int i = 0; i < heartNum; i++)
		{
			// Per-iteration copy so each callback hides its own node rather than the loop's final
			// index.
			int index = i;
			var seq = DOTween.Sequence();
			seq.AppendInterval(i * 0.1f);
			seq.AppendInterval(WJUtils.RandomInt(10) * 0.02f + 0.02f);
			seq.Append(nodeList[index].transform.DOLocalMove(locationPos, 0.35f));
			seq.AppendCallback(()=>
			                   {         
				GameUtils.playBounceAction(m_heart);
				int num = Singleton<GameManager>.Instance.getHeartNum() + 1 ;
				Singleton<GameManager>.Instance.setHeartNum(num , false);
				nodeList[index].SetActive(false);
				if(num < 999){
					mHeartNumLbl.text = num.ToString();
				}
				Common.PlaySoundEffect("Common:heartfly");
			});
			t = Mathf.Max(seq.Duration(true), t);
			Common.PlaySoundEffect("Common:fly");
		}
		
		return t;
	}
	
	/// <summary>
	/// Experience needed per level: 3 up to level 2, 4 for levels 3 to 7, 5 for 8 to 10, and 6
	/// above that; for example, level 9 needs 5.
	/// </summary>
	protected void updateSumExpCnt()
	{
		int level = Singleton<GameManager>.Instance.getRoleLevel();
		if(level <= 2){
			mSumLevelCnt = 3;
		}
		else if(level >= 3 && level <= 7){
			mSumLevelCnt = 4;
		}
		else if(level >= 8 && level <= 10){
			mSumLevelCnt = 5;
		}
		else{
			mSumLevelCnt = 6;
		}
	}
	
	/// <summary>
	/// Shows experience as a fill fraction and levels up when the bar is full. With level 2 and 4
	/// experience, fill would be 4/3, so the role becomes level 3 with experience reset to 0. The
	/// threshold then becomes 4, and the recursive call sets fill to 0. The surplus point is not
	/// carried over, and levels stop at 99.
	/// </summary>
	protected void updateProcess()
	{
		int curCnt = Singleton<GameManager>.Instance.getExpCnt();
		mLevelProcess.fillAmount = 1.0f * curCnt/mSumLevelCnt;
		if(curCnt >= mSumLevelCnt){
			int curLevel = Singleton<GameManager>.Instance.getRoleLevel();
			curLevel++;
			if(curLevel >= 100){
				curLevel = 99;
			}
			mCurLevel = curLevel;
			Singleton<GameManager>.Instance.setRoleLevel(curLevel);
			Singleton<GameManager>.Instance.setExpCnt(0);
			updateSumExpCnt();
			updateProcess();
		}
	}
	
	protected void updateLevel()
	{
		int level = Singleton<GameManager>.Instance.getRoleLevel();
		mLevelNumLbl.text = level.ToString();
	}
	
	protected void addExpCnt(int cnt)
	{
		int oldcnt = Singleton<GameManager>.Instance.getExpCnt();
		oldcnt += cnt;
		Singleton<GameManager>.Instance.setExpCnt(oldcnt);
	}

    /// <summary>
    /// Adds expCount to stored experience at once, promoting the role as needed, then animates
    /// expCount icons from the start point to the level frame, in the same way addHeart does.
    /// mLastLevel keeps the level before the gain and mCurLevel the level after. callback runs when
    /// the last icon lands, so with expCount 0 it never runs. Returns the longest sequence
    /// duration, floored by startDelay.
    /// </summary>
    public float addExp(Vector3 startWorldPos , int expCount , float startDelay = 0, ED_Void callback=null)
	{
		mLastLevel = Singleton<GameManager>.Instance.getRoleLevel();
		mCurLevel = mLastLevel;
		addExpCnt(expCount);
		updateProcess();
		updateLevel();
		updateSumExpCnt();

		startWorldPos = GameUtils.World2Location(m_level, startWorldPos,false);
		float t = startDelay;
		Vector3 locationPos = WJUtils.FindGameObjectByNameInAllChildren(m_level ,"frame").transform.localPosition;
		
		for(int i = 0 ; i < expCount; i++)
		{
			UISprite levelSp = WJNGUITools.AddSprite(m_level , mLevelProcess.atlas , "levelflyicon",99);
			Vector3 endPos = startWorldPos + new Vector3( (WJUtils.RandomInt(2) == 0 ? 1 : -1)*WJUtils.RandomInt(100) , WJUtils.RandomInt(50) + 50 ,0);
			levelSp.transform.localPosition = startWorldPos;
			levelSp.transform.localScale = Vector3.zero;
			levelSp.alpha = 0;
			
			var seq = DOTween.Sequence();
			seq.AppendInterval(i*0.1f);
			seq.Append(levelSp.transform.DOLocalMove(endPos , 0.3f));
			seq.Join(levelSp.transform.DOScale(new Vector3(0.5f ,0.5f ,0.5f) , 0.3f));
			seq.Join(DOTween.ToAlpha(()=>levelSp.color , x=> levelSp.color = x , 1f , 0.3f));
			seq.AppendInterval(WJUtils.RandomInt(10)*0.02f+ 0.02f);
			seq.Append(levelSp.transform.DOLocalMove(locationPos,0.35f));
			// Captured per iteration so only the final icon's callback matches expCount - 1.
			int curindex = i;
			seq.AppendCallback(()=>
			                   {                
								           Common.PlaySoundEffect("Common:008");
									       GameUtils.playBounceAction(m_level);
										   GameUtils.playParticles("starend" , levelSp.gameObject , (int)UIDepthDefine.UI_COMMONUI_EFFECT);
										   int expCnt = Singleton<GameManager>.Instance.getExpCnt() + 1 ;
										   DOTween.ToAlpha(()=>levelSp.color , x=> levelSp.color = x , 0 , 0.1f);
										   if(curindex == expCount -1 && callback !=null)
										    {
											    callback();
										    }
									       Common.PlaySoundEffect("Common:heartfly");
			                   });
			
			t = Mathf.Max(seq.Duration(true) , t);
			Common.PlaySoundEffect("Common:fly");
		}
		
		return t;
	}
	
	/// <summary>
	/// Compares the levels recorded by the latest addExp, or by SuperAwake if addExp has not been
	/// called.
	/// </summary>
	public bool isLevelUp(){
		return mLastLevel < mCurLevel;
	}
	
	public int getLastLevel(){
		return mLastLevel;
	}
	
	public int getCurLevel(){
		return mCurLevel;
	}
	
	public void setLevelBtnActive(bool _isActive)
	{
		m_level.SetActive(_isActive);
	}
	
	/// <summary>
	/// If next is already shown, only its collider is re-enabled. Otherwise the camera button
	/// returns to its saved spot, from which hideNextBtn may have moved it. Next then fades in over
	/// 0.5s with its collider off until the fade completes, and the optional nexthint particles
	/// start.
	/// </summary>
	public void showNextBtn()
	{
		//正常显示流程
		if(m_next == null)
		{
            Debug.Log("---->1");
            return;
		}
		
		if(m_next.activeSelf)
		{
            Debug.Log("---->2");
            GameUtils.SetBoxcolliderEnable(m_next , true);
			return;
		}
		
        if (m_camera != null)
        {
            m_camera.transform.DOLocalMove(DataManagerShortcuts.GetSavedLocalPositon(m_camera) , 0.1f);
        }
		
		m_next.GetComponent<BoxCollider>().enabled = false;
        GameUtils.showCommonButton(m_next , 0.5f , eBtnActionType.eBtnActionFade , () =>
           {
                Debug.Log("---->3");

                #region hintnext
                GameObject hintnext = WJUtils.FindGameObjectByName(m_next , "nexthint");
				if(hintnext != null)
				{
					hintnext.GetComponent<ParticleSystem>().Play();
				}
				#endregion
				
				m_next.GetComponent<BoxCollider>().enabled = true;
				GameUtils.playBreathAction(m_next);
		   });
		
	}
	
	/// <summary>
	/// Hides next immediately and slides a visible camera button into next's spot over 0.2s.
	/// </summary>
	public void hideNextBtn()
	{
		//正常显示流程
		if(m_next == null || m_next.activeSelf == false)
		{
			return;
		}
		
		GameUtils.hideCommonButton(m_next , 0);
        if (m_camera != null && m_camera.activeSelf)
        {
			m_camera.transform.DOLocalMove(m_next.transform.localPosition , 0.2f);
		}
	}
	
	public void showCameraBtn()
	{
		//正常显示流程
		if(m_camera == null)
		{
			return;
		}
		
		if(m_camera.activeSelf)
		{
			GameUtils.SetBoxcolliderEnable(m_camera , true);
			return;
		}
		
		// With next hidden, the camera button appears in next's place, matching where hideNextBtn
		// moves it.
		if(m_next != null && m_next.activeSelf == false)
		{
			m_camera.transform.localPosition = m_next.transform.localPosition;
		}
		
		// The collider stays off during the 0.5s fade, so the button cannot be tapped until the
		// completion callback.
		GameUtils.SetBoxcolliderEnable(m_camera , false);
        GameUtils.showCommonButton(m_camera, 0.5f , eBtnActionType.eBtnActionFade , () =>
           {
				GameUtils.playBreathAction2(m_camera);
				GameUtils.SetBoxcolliderEnable(m_camera , true);
		   });
		
	}
	
	/// <summary>
	/// Updates only stars fromStarNumber+1 through 3, so callers pass the previous count to leave
	/// lower stars alone. A star is lit when its number is at most m_starNumber. Lit stars with
	/// animate play the scale-rotate action and then getstar particles; all others are shown at
	/// scale 1 or 0. Example: m_starNumber 2, from 0, no animation gives stars 1 and 2 at scale 1
	/// and star 3 at scale 0.
	/// </summary>
	protected void updateStarLight(int fromStarNumber,bool animate)
	{
		for(int i =  fromStarNumber + 1 ; i <= 3 ; i++)
		{
			bool lighting = m_starNumber >= i;
			float scale = lighting ? 1f : 0f;
			
			if(animate && lighting)
			{
				// Copy of i for the completion callback, which runs after the loop has moved on.
				int k = i;
				GameUtils.playScaleRotateInAction(m_stars[i-1].gameObject , 0 , () =>
				                                  {
						GameUtils.playParticles("getstar", m_stars[k - 1].gameObject, (int)UIDepthDefine.UI_COMMONUI_EFFECT);
				});
			}
			else
			{
				m_stars[i-1].gameObject.SetActive(true);
				m_stars[i-1].transform.localScale = new Vector3(scale,scale , scale);
			}
		}
	}
	
	public void clearStars()
	{
		m_starNumber = 0;
		updateStarLight(0,false);
	}
	
	public void showStar(bool animate = true , float delay = 1, bool playSound = false)
	{
		if(animate)
		{
            // Eases the bar in from the left to the position saved in SuperAwake after delay; the
            // other branch snaps it there.
            GameUtils.playEaseMoveInScreenAction(m_diystarbar , eDirection.eDirectionLeft , DataManagerShortcuts.GetSavedLocalPositon(m_diystarbar) , delay, ()=>{});
		}
		else
		{
			m_diystarbar.SetActive(true);
            m_diystarbar.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon(m_diystarbar);
		}
	}
	
	public void hideStar(bool animate)
	{
		if(animate)
		{
            GameUtils.playEaseMoveOutScreenAction(m_diystarbar, eDirection.eDirectionLeft , 0, null , true);
		}
		else
		{
            GameUtils.setNodeOutScreen(m_diystarbar , eDirection.eDirectionLeft);
		}
	}
	
	/// <summary>
	/// Ignores values outside 1 to 3 and the current count. Stars above the old count are updated,
	/// animated only when both playSound and playParticle are true; for example, going from 1 to 3
	/// lights stars 2 and 3.
	/// </summary>
	public void lightToStar(int star, bool playSound = true , bool playParticle = true)
	{
		if(star < 1 || star > 3 || m_starNumber == star)
		{
			return;
		}				
		
		int ole_m_starNumber = m_starNumber;
		m_starNumber = star;		
		updateStarLight(ole_m_starNumber, playSound && playParticle);	
		if(playSound)
		{
			if(star == 1)
			{
				Common.PlaySoundEffect("Common:011", 0.3f);	       
			}
			else if(star == 2)
			{
				Common.PlaySoundEffect("Common:011", 0.3f);	       
			}
			else
			{
				Common.PlaySoundEffect("Common:011", 0.3f);	       
			}
		}
	}	
	
	public int getLightStarCnt()
	{
		return m_starNumber;
	}
}
