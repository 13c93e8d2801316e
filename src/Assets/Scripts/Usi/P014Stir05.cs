/*
 * Defines touch-drag data with drag-direction tests, and a page where the player drags five
 * ingredient sprites from a dish into five slots and then picks a pot from a scroll menu. Each
 * slot's GameObject name records its occupant: "-1" when empty, otherwise the index of the cookie
 * placed in it. Cookies are renamed to their index so touch handlers can recover that index with
 * int.Parse. The next button appears only once no slot is "-1". The next button then moves the
 * page through three phases: show the pot menu, run the finishing sequence, and leave the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WelneVan;
using DG.Tweening;
/// <summary>
/// Holds the screen and world touch state for one drag. The IsDragOut checks read only
/// deltaOnScreen and the max width or height fields.
/// </summary>
public struct EventData_NGUI
{
	private const float DRAG_OUT_RATIO = 0.0026041667f;
	public Vector3 touchPositon;							//触摸屏幕位置(以左下角为原点,像素单位)
	public Vector3 touchWorldPosition;			//触摸世界位置(以世界坐标原点为原点)
	public Vector3 lastTouchPosition;				//上一次触摸屏幕位置(以左下角为原点,像素单位)
	public Vector3 lastTouchWorldPosition;	//上一次触摸世界位置(以世界坐标原点为原点)
	public Vector3 deltaOnScreen;						//屏幕触摸偏移值
	public Vector3 deltaInWorld;							//触摸世界偏移值
	public float maxWidthInWorld;						//水平方向最大偏移值
	public float maxHeightInWorld;					//垂直方向最大偏移值
	public Vector3 touchBeganPositionInWorld;	//触摸开始位置(世界坐标)
	public Vector3 touchBeganOffsetInWorld;		//触摸开始偏移值

	/// <summary>
	/// 是否触摸向左拖出
	/// </summary>
	public bool IsDragOutLeft(float minDistance = 0.052083336f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		// A leftward drag needs x beyond -startDistance, a vertical extent below maxDistance, and
		// |x|/|y| above minDistance/maxDistance. With the defaults that ratio is 0.4, so delta
		// (-0.05, 0.1) passes with 0.5. With y exactly 0 the float division gives infinity and
		// passes, while 0/0 gives NaN and fails.
		return (deltaOnScreen.x < -startDistance) && (maxHeightInWorld < maxDistance) && (Mathf.Abs(deltaOnScreen.x) / Mathf.Abs(deltaOnScreen.y) > minDistance / maxDistance);
	}

	/// <summary>
	/// 是否触摸向右拖出
	/// </summary>
	public bool IsDragOutRight(float minDistance = 0.052083336f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		return (deltaOnScreen.x > startDistance) && (maxHeightInWorld < maxDistance) && (Mathf.Abs(deltaOnScreen.x) / Mathf.Abs(deltaOnScreen.y) > minDistance / maxDistance);
	}

	/// <summary>
	/// 是否触摸左右拖出
	/// </summary>
	public bool IsDragOutLeftRight(float minDistance = 0.052083336f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		return (Mathf.Abs(deltaOnScreen.x) > startDistance) && (maxHeightInWorld < maxDistance) && (Mathf.Abs(deltaOnScreen.x) / Mathf.Abs(deltaOnScreen.y) > minDistance / maxDistance);
	}

	/// <summary>
	/// 是否触摸拖出
	/// </summary>
	public bool IsDragOutUp(float minDistance = 0.078125f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		// This is the vertical mirror of the horizontal tests. The ratio is |y|/|x| and the
		// perpendicular limit applies to maxWidthInWorld.
		return (deltaOnScreen.y > startDistance) && (maxWidthInWorld < maxDistance) && (Mathf.Abs(deltaOnScreen.y) / Mathf.Abs(deltaOnScreen.x) > minDistance / maxDistance);
	}

	/// <summary>
	/// 是否触摸拖出
	/// </summary>
	public bool IsDragOutDown(float minDistance = 0.078125f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		return (deltaOnScreen.y < -startDistance) && (maxWidthInWorld < maxDistance) && (Mathf.Abs(deltaOnScreen.y) / Mathf.Abs(deltaOnScreen.x) > minDistance / maxDistance);
	}

	/// <summary>
	/// 是否触摸上下拖出
	/// </summary>
	public bool IsDragOutUpDown(float minDistance = 0.078125f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		return (Mathf.Abs(deltaOnScreen.y) > startDistance) && (maxWidthInWorld < maxDistance) && (Mathf.Abs(deltaOnScreen.y) / Mathf.Abs(deltaOnScreen.x) > minDistance / maxDistance);
	}

	/// <summary>
	/// 是否触摸拖出
	/// </summary>
	public bool IsDragOut(float minDistance = 0.078125f, float maxDistance = 0.13020834f, float startDistance = 0.026041668f)
	{
		// Both axes use the same minDistance default here, so the horizontal test runs with the
		// vertical default of 0.078125 rather than its own 0.052083336.
		return this.IsDragOutLeftRight(minDistance, maxDistance, startDistance) || this.IsDragOutUpDown(minDistance, maxDistance, startDistance);
	}
}
public class P014Stir05 : PBase
{
    protected GameObject Screen_Center;
    protected GameObject Screen_Right;

	protected GameObject dish001;   //炒菜

	/// <summary>
	/// Keys 0 to 4 map to the draggable ingredient sprites. After init each cookie's name is its
	/// key as a string.
	/// </summary>
	protected Dictionary<int, GameObject> _cookie001;

    protected bool nextOnBool;


    protected GameObject tip_container;

    /// <summary>
    /// Keys 0 to 4 map to the drop slots. Each slot's name is its occupant marker: "-1" when empty,
    /// otherwise the cookie index.
    /// </summary>
    protected Dictionary<int, GameObject> _dicTip;

    protected ScrollLayer m_scrollMenu;
    protected GameObject bigfinish03, daily;
    protected bool haveCollision;
    /// <summary>
    /// This is an ever-increasing NGUI depth counter, starting at 1000. Each grab or release bumps
    /// it so the touched cookie and its attached texture draw above everything placed earlier.
    /// </summary>
    protected int tipLayr;
    protected List<int> _list;

    protected GameObject fingerMoveTipGo;
    protected GameObject c001;
    protected List<GameObject> _listObj;
    /// <summary>
    /// These two dictionaries hold six pot variants, keyed 0 to 5. Pot menu tags are 1-based, so
    /// tag n shows entry n-1.
    /// </summary>
    protected Dictionary<int, GameObject> pot_001;
    protected Dictionary<int, GameObject> pot_f_001;
    /// <summary>
    /// This is the round-robin cursor into the six particle objects in _dicSystem.
    /// </summary>
    int sysTreamIndex;
    /// <summary>
    /// This holds the last chosen pot tag, and ClickNext builds the recipe key from it.
    /// </summary>
    int indexjs;
    /// <summary>
    /// Each entry is parented to the cookie with the same key, so it follows that cookie while
    /// dragged.
    /// </summary>
    protected Dictionary<int, GameObject> _receive;
    private Dictionary<int, GameObject> _dicSystem;
    /// <summary>
    /// nextOnBool and nextBool are the phase flags read by onClickNextButton.
    /// </summary>
    bool nextBool;
    bool scrollInBool;

    GameObject Top_Ui;
    GameObject PanelBox;
    GameObject pot;

    Vector3 SaveGameObjVec;
    protected override void SuperAwake()
    {
        base.SuperAwake();
        initGameStart();
        m_commonUI.showStar(true, 1.0f, false);
		m_commonUI.lightToStar(myUtils.rating,false,true);
    }
    protected void initGameStart()
    {
        haveCollision = false;

        tipLayr = 1000;
		
		pot_001 = new Dictionary<int, GameObject>();
		pot_f_001 = new Dictionary<int, GameObject>();

		_list = new List<int>();

        pot = GameObject.Find("pot");
		
		_listObj = new List<GameObject> ();
		_dicSystem = new Dictionary<int, GameObject> ();

		_cookie001 = new Dictionary<int, GameObject>();
		_dicTip = new Dictionary<int, GameObject>();
		_receive = new Dictionary<int, GameObject> ();


		
		Top_Ui = GameObject.Find ("Top_Ui");
		PanelBox = GameObject.Find ("PanelBox");
        Screen_Center = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Center");
        Screen_Right = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "Screen_Right");

        dish001 = WJUtils.FindGameObjectByName(GameObject.Find("Screen_Center"), "dish001");
        // The dish's position is saved before it is pushed off-screen below, so GameShowStart can
        // slide it back to this saved spot.
        DataManagerShortcuts.SaveCurrentPosition(dish001);
        tip_container = WJUtils.FindGameObjectByName(GameObject.Find("Screen_Center"), "tip_container");

        for (int i = 0; i < 5; i++)
        {
            //材料
            int indexCook001 = myUtils.MyGetDataInt("P014" + i.ToString());
            // A missing or non-positive saved ingredient index falls back to sprite 1.
            if (indexCook001 <= 0)
                indexCook001 = 1;
            _cookie001.Add(i, WJUtils.FindGameObjectByName(GameObject.Find("dish001"), "cookie00" + (i + 1)));
            DataManagerShortcuts.SaveCurrentPosition(_cookie001[i]);
            _cookie001[i].GetComponent<UISprite>().spriteName = "cookie00" + indexCook001;
            // The name becomes "0" to "4" so the touch handlers and slot logic can int.Parse it
            // into a key for _cookie001 and _receive.
            _cookie001[i].gameObject.name = i.ToString();
			DataManagerShortcuts.SaveCurrentLocalScale(_cookie001[i]);
			
            //材料Tip
            _dicTip.Add(i,WJUtils.FindGameObjectByName(GameObject.Find("tip_container"), "tip00" + (i+1)));
            DataManagerShortcuts.SaveCurrentPosition(_dicTip[i]);
			_dicTip[i].name = "-1";
			_dicTip[i].SetActive(false);
			
			
			//animation
			_receive.Add(i,GameObject.Find(myUtils._P014_04[i]));
			DataManagerShortcuts.SaveCurrentPosition(_receive[i]);
            _receive[i].transform.parent = _cookie001[i].transform;
            _receive[i].transform.position = _cookie001[i].transform.position;

			// Depths are assigned in pairs: cookie 0 gets 1000 and its texture 1001, cookie 1 gets
			// 1002, and so on. Each texture therefore draws over its own cookie.
			_cookie001[i].GetComponent<UISprite>().depth = tipLayr ++;
			_receive[i].GetComponent<UITexture>().depth = tipLayr++;
			
			_receive[i].GetComponent<UITexture>().width = 158;
			_receive[i].GetComponent<UITexture>().height = 162;
		}
		
		daily = WJUtils.FindGameObjectByName(GameObject.Find("Screen_Center"), "daily");
		daily.GetComponent<ParticleSystem>().Stop();
		
        bigfinish03 = WJUtils.FindGameObjectByName(GameObject.Find("Screen_Center"), "bigfinish03");
		bigfinish03.GetComponent<ParticleSystem> ().Stop ();

		// This parks the dish one unit right of the right screen anchor so it starts out of view.
		dish001.transform.position = new Vector3 (Screen_Right.transform.position.x+1, dish001.transform.position.y, dish001.transform.position.z);

		
		for (int i = 0; i < 6; i++) {
			pot_001.Add(i,GameObject.Find("pot_00"+(i+1)));
			pot_f_001.Add(i,GameObject.Find("pot_s_00"+(i+1)));
			
			pot_001[i].SetActive (false);
			pot_f_001[i].SetActive (false);
			
			// These are six particle objects created under Top_Ui002 and stopped at once.
			// PlayParticles later moves and plays them in turn.
			_dicSystem.Add (i,myUtils.InstantiateDump (GameObject.Find ("Top_Ui002"), "deco0" + (i + 1)));
			myUtils.PlayStopParticles (_dicSystem[i],new Vector3 (0,0,0),false);
		}
		

		// Only the first pot variant is visible at start.
		pot_001 [0].SetActive (true);
		pot_f_001 [0].SetActive (true);
		
    }
	
	
	/// <summary>
	/// This hides all six pot variants whatever the argument is. Callers then enable the one they
	/// want.
	/// </summary>
	public void PlayPotActive (bool actibe = false)
	{
		for (int i = 0; i < 6; i++) {
			pot_001 [i].SetActive (false);
			pot_f_001 [i].SetActive (false);
		}
	}
    public override void startGame()
    {
        base.startGame();
        showGameStart();
		m_commonUI.showStar (true, 1.0f, false);
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    // 展示开始游戏效果
    protected void showGameStart()
    {
        StartCoroutine("GameShowStart");
    }
    /// <summary>
    /// The dish slides in after one second with touch disabled. Drag handlers are attached only
    /// after the slide, so cookies cannot be grabbed mid-entrance.
    /// </summary>
    protected IEnumerator GameShowStart()
    {
        yield return new WaitForSeconds(1.0f);
		myUtils.MoveIn(dish001,DataManagerShortcuts.GetSavedPositon(dish001),false);
		
		SetSceneTouchEnable(false);
        yield return new WaitForSeconds(0.5f);

        foreach (var item in _cookie001.Values)
        {
            NGUIEventDelegate d = item.AddComponent<NGUIEventDelegate>();
            d.OnTouchBegin += OnCookieTouchBegin;
            d.OnMoving += OnCookieMoving;
            d.OnTouchEnd += OnCookieTouchEnd;

        }


        foreach (var item in _dicTip.Values)
        {
			
            item.SetActive(true);
        }


		DishPlayFingerMoveTip ();
		
		MouldGradient ();
        SetSceneTouchEnable(true);
    }

    private void OnCookieTouchBegin(NGUIEventDelegate sender)
    {
        Common.PlaySoundEffect("Common:010");
        // Raising depth on grab puts the dragged cookie, and then its texture, above all other
        // cookies.
        sender.gameObject.GetComponent<UISprite>().depth = tipLayr ++;

        _receive[int.Parse(sender.gameObject.name)].GetComponent<UITexture>().depth = tipLayr++;

		StopFingerMoveTip ();

        // This is a near-instant tween that snaps the cookie under the finger before
        // OnCookieMoving takes over.
        sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.01f);
    }
    private void OnCookieMoving(NGUIEventDelegate sender)
    {
        // The cookie tracks the finger each move event with no tween.
        sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }

    private void OnCookieTouchEnd(NGUIEventDelegate sender)
    {
        sender.gameObject.GetComponent<UISprite>().depth = tipLayr++;
        _receive[int.Parse(sender.gameObject.name)].GetComponent<UITexture>().depth = tipLayr++;

        // dicTipOnClickBool both tests the drop and, on a hit, seats the cookie and updates slot
        // names.
        if (dicTipOnClickBool(sender.gameObject))
        {
			// This restarts the slot hints on every slot, then StopMouldGradient stops them and
			// hides the slot sprite only on occupied slots.
			MouldGradient ();

            StopMouldGradient();

			
			StartCoroutine (TouchEndBox(sender.gameObject));
        }
        else
        {
            // A miss frees any slot still recording this cookie and returns the cookie to the
            // dish. It is then tweened back to its saved position over 0.3 s.
            for (int i = 0; i < 5; i++)
            {
                if (_dicTip[i].name == sender.gameObject.name)
                {
                    _dicTip[i].name = "-1";
                    sender.gameObject.transform.parent = dish001.transform;
                }
            }
            Sequence s = DOTween.Sequence();
            s.Append(sender.gameObject.transform.DOMove(DataManagerShortcuts.GetSavedPositon(sender.gameObject), 0.3f));
            s.InsertCallback(0.4f, delegate()
            {

            });

            // The hint refresh is delayed by 0.3 s, matching the return tween above.
            StartCoroutine(CookieTouchEnd(sender.gameObject));
        }
		
		
		StopFingerMoveTip ();
		DishPlayFingerMoveTip ();
        // The next button stays hidden while any slot is "-1". With five cookies and five slots,
        // it shows only when every slot is filled.
        for (int i = 0; i < _dicTip.Count; i++)
        {
            if (_dicTip[i].name == "-1")
            {
                hideNextBtn();
                return;
            }
        }


        showNextBtn();
    }
    IEnumerator TouchEndBox(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator CookieTouchEnd(GameObject obj)
    {
        yield return new WaitForSeconds(0.3f);
        MouldGradient();

        StopMouldGradient();

    }

    /// <summary>
    /// This scans the slots in key order and acts on the first one whose 2D raycast hits the
    /// dropped object. It returns false if none is hit.
    /// </summary>
    protected bool dicTipOnClickBool(GameObject obj)
    {
        for (int i = 0; i < _dicTip.Count; i++)
        {
            if (GameTool.RayCastHit2D(_dicTip[i], obj, null))
            {
				// When the slot is empty, the cookie is reparented and snapped to it, and the slot
				// records the cookie's name.
				if(_dicTip[i].name == "-1")
				{
					obj.transform.parent = _dicTip[i].transform;
					obj.transform.position = _dicTip[i].transform.position;
					_dicTip[i].name = obj.name;
					
					daily.transform.position = _dicTip[i].transform.position;
					
					GameUtils.playBounceAction(obj);
					
					Common.PlaySoundEffect("P014:017");
					
					daily.GetComponent<ParticleSystem>().Play();
					

                    OnTouchEndEable(obj,0.3f);
				}
				else
				{

                    // When the slot is occupied, the current occupant is sent back to its saved
                    // place on the dish and the dropped cookie takes the slot. For example, if
                    // slot 0 holds "2" and cookie "3" is dropped on it, cookie 2 returns to the
                    // dish and slot 0 becomes "3".
                    obj.transform.position = SaveGameObjVec;

                    _cookie001[int.Parse(_dicTip[i].name)].transform.parent = dish001.transform;
                    _cookie001[int.Parse(_dicTip[i].name)].transform.position = DataManagerShortcuts.GetSavedPositon(_cookie001[int.Parse(_dicTip[i].name)]);
					
                    obj.transform.parent = _dicTip[i].transform;
                    obj.transform.DOMove(_dicTip[i].transform.position,0.001f);

                    daily.transform.DOMove(_dicTip[i].transform.position,0.001f);
					
                    OnTouchEndEable(obj, 0.3f);

                    GameUtils.playBounceAction(obj);
                    
					Common.PlaySoundEffect("P014:017");
					
					daily.GetComponent<ParticleSystem>().Play();
					
					
					// This clears any slot that listed the dropped cookie, freeing the slot it
					// came from. It must run before the assignment below, or it would also reset
					// slot i.
					foreach(var val in _dicTip.Values)
					{
						if(val.name == obj.name)
						{
							val.name = "-1";
						}
					}
					
                    _dicTip[i].name = obj.name;
					
				}
				return true;
            }
        }
        return false;
    }
    IEnumerator OnTouchEndEable(GameObject obj,float time)
    {
        yield return new WaitForSeconds(time);
        obj.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// scrollInBool makes this run only once. It plays the finish effect, slides the dish out
    /// right, centres the pot and slots, then builds the pot scroll menu with its click, touch and
    /// drop callbacks.
    /// </summary>
    protected IEnumerator ShowScrollItems()
    {
        if (scrollInBool == false)
        {
            scrollInBool = true;
            yield return new WaitForSeconds(1.0f);

			bigfinish03.GetComponent<ParticleSystem>().Play();
			Common.PlaySoundEffect("Common:045");

			Sequence idleSeq = DOTween.Sequence();
			idleSeq.Append(dish001.transform.DOMove(new Vector3(Screen_Right.transform.position.x+1,
				dish001.transform.position.y,dish001.transform.position.z),0.5f).SetEase(Ease.InBack));
			yield return new WaitForSeconds(0.5f);
			pot.transform.DOMove(new Vector3(Screen_Center.transform.position.x+0.1f,pot.transform.position.y,pot.transform.position.z),0.5f).SetEase(Ease.InBack);
			tip_container.transform.DOMove(new Vector3(Screen_Center.transform.position.x+0.1f,tip_container.transform.position.y,tip_container.transform.position.z),0.5f).SetEase(Ease.InBack);
			
			yield return new WaitForSeconds(1.0f);

            m_scrollMenu = ScrollLayer.create(eDirection.eDirectionRight, "p014_pot", Top_Ui.transform);
            m_scrollMenu.setGameNumberKey("p014_pot");

            m_scrollMenu.setOnClick(PotItemClicked);
			m_scrollMenu.setOnTouchAble(PotItemClickedAble);
			m_scrollMenu.setOnTouchEnded(PotItemClickedEnd);
            m_scrollMenu.updataCloseBtn();
            m_scrollMenu.show(true, 1.0f, true);
			
			MoveInUiDecorate();
			

            yield return new WaitForSeconds(2.0f);
			// The finger hint from the menu item to the pot runs only while P001403 is 0. The flag
			// is then set so later runs skip it.
			if(myUtils.P001403 == 0)
			{
				c001 = GameObject.Find(myUtils.scrollName);
				if(c001 != null)
				{
					PlayFingerMoveTip(c001.transform.position,tip_container.transform.position);
				}
				myUtils.P001403 = 1;
			}

        }
    }
	
	
	void MoveInUiDecorate ()
	{
		
		bool flag = m_Pettips.isNeedShowPettips("p014_pot");
		if (flag) {
			m_Pettips.show ();
		}
	}

	/// <summary>
	/// When the pet-tip reports the key as right, this awards three stars and completes the tip.
	/// The obj argument is not read.
	/// </summary>
	void IsRightItem(GameObject obj, string key = "")
	{
		bool flag = m_Pettips.isRightItem(key);
		if (flag){
			showCommonUIRating(3);
			m_Pettips.complete ();
		}
	}
	private void showCommonUIRating(int ratingIndex)
	{
		myUtils.rating = ratingIndex;
		//已经有的星就不点亮了
		if(m_commonUI.getLightStarCnt() != 3)
		{
			m_commonUI.lightToStar(myUtils.rating, true, true);
		}
	}
	
	
	
	/// <summary>
	/// This returns true, with no hint played, as soon as any slot is occupied, because a becomes 1
	/// and the count of 5 is at least 1. Otherwise it may point from a cookie on the dish to the
	/// slot container.
	/// </summary>
	bool DishPlayFingerMoveTip()
	{
		StopFingerMoveTip ();

        int a = 0;
        foreach (var item in _dicTip.Values)
        {
            if (item.name != "-1")
            {
                a ++;

                if (_dicTip.Count >= a)
                {
                    return true;
                }
            }
        }

		// GetComponentsInChildren includes dish001 itself. If the last entry found is the dish, no
		// cookie remains under it.
		Transform[] tr = dish001.GetComponentsInChildren<Transform>();
		
		GameObject g = null;
		foreach(var val in tr)
		{
			g =	val.gameObject;
		}

        if (g.name == dish001.name)
        {
            return true;
        }

		int rand = Random.Range(0,tr.Length-1);

		
		
		PlayFingerMoveTip(tr[rand].gameObject.transform.position,tip_container.transform.position);
		
		return false;
	}
	
	/// <summary>
	/// A single FingerMoveTip instance is created lazily under panelTip and reused. Each call only
	/// reconfigures it and restarts it on a repeating loop.
	/// </summary>
	void PlayFingerMoveTip(Vector3 startPos,Vector3 endPos)
	{
		StopFingerMoveTip ();
		if (fingerMoveTipGo == null)
		{
			fingerMoveTipGo = Common.InstantiateDump("prefab/Tip/FingerMoveTip", GameObject.Find("panelTip"), true);
		}
		FingerMoveTip fingerTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
		fingerTip.startDelay = 6;
		fingerTip.tipCount = 2;
		fingerTip.restartDelay = 6;
		fingerTip.repeatForver = true;
		fingerTip.startPos = startPos;
		fingerTip.endPos = endPos;
		fingerTip.duration = myUtils.tipTime;
		fingerTip.PlayFingerTip();
	}
	
	void StopFingerMoveTip()
	{
		if (fingerMoveTipGo != null)
		{			
			FingerMoveTip fingerTip = fingerMoveTipGo.GetComponent<FingerMoveTip>();
			fingerTip.StopFingerTip ();
		}
	}

    protected override void onClickNextButton()
    {
        base.onClickNextButton();
		StopFingerMoveTip ();
		
		if (fingerMoveTipGo != null)
		{
			fingerMoveTipGo.SetActive (false);
		}
		
		if (m_Pettips != null)
		{
			m_Pettips.hide ();
		}
		
        // The first press locks the cookies by disabling their colliders and opens the pot menu.
        if (!nextOnBool)
        {
            StartCoroutine(ShowScrollItems());
            foreach (var item in _cookie001.Values)
            {
                item.GetComponent<BoxCollider>().enabled = false;
            }
            nextOnBool = true;
            return;
        }
        // The second press runs ClickNext. Once ClickNext sets nextBool, a later press leaves the
        // page, through the star screen to P000 when coming from a recipe, otherwise to Commoneat.
        if (!nextBool)
        {

            StartCoroutine(ClickNext());

        }

        else
        {
            if (isFromRecipe())
            {
                showStar(m_commonUI.getLightStarCnt(), delegate()
                {
                    gotoScene(PageNumber.P000);
                });
                return;
            }

            gotoScene(PageNumber.Commoneat);
        }
    }
    /// <summary>
    /// This hides the camera, menu and decorations, then waits three seconds before recording the
    /// recipe key. For example, pot tag 4 gives "p014_pot_4". It then captures the food picture and
    /// shows the photo one second later.
    /// </summary>
    IEnumerator ClickNext()
    {
		StopFingerMoveTip();
		
        GameObject StageHorn = myUtils.GameOverNext();
        Common.PlaySoundEffect("P012:008");

        m_commonUI.m_camera.SetActive(false);
        m_scrollMenu.hide(true, true, 0f, true, false);

        GameObject.Find("Top_Ui002").SetActive(false);

        yield return new WaitForSeconds(3f);

        string key = "p014_pot_" +indexjs;
        Singleton<GameManager>.Instance.addKeyToRecipeList(key);
        StageHorn.SetActive(false);
        captureFoodPic();
        Commoneat.setStarCnt(m_commonUI.getLightStarCnt());
        WelneVan.Interaction.DelayExec(1.0f, delegate()
        {
            showGameFoodPhoto();
        });
        nextBool = true;
    }
	
	
	
	/// <summary>
	/// A plain click on a menu item applies that pot. Tags are 1-based, so tag 1 shows pot_001[0].
	/// The pet-tip key joins the item string and tag, so "x" with tag 3 gives "x_3".
	/// </summary>
	protected bool PotItemClicked(ZJScrollItem item, DragObject sender)
	{
        showNextBtn();
		StopFingerMoveTip();
		myUtils.P001403 = 1;
		PlayParticles ();
        Common.PlaySoundEffect("P014:018");
		
		int tag = item.getUserTag();
		indexjs = tag;
		int indexPot = item.getUserTag();
        string userString = item.getUserString();
        string userS = userString + "_" + indexPot.ToString();
		PlayPotActive(false);
		pot_001 [tag - 1].SetActive (true);
		pot_f_001 [tag - 1].SetActive (true);
		
		c001 = GameObject.Find (myUtils.scrollName);
		
		IsRightItem(item.getUserData(), userS);
        return true;
    }
	
	protected bool PotItemClickedAble(ZJScrollItem item, DragObject sender)
	{
		StopFingerMoveTip ();
        return true;
    }

    /// <summary>
    /// A dragged menu item applies its pot only when dropped over PanelBox. The dragged object is
    /// destroyed whether or not it hit.
    /// </summary>
    protected bool PotItemClickedEnd(ZJScrollItem item, DragObject sender)
    {
		int tag = item.getUserTag();
		indexjs = tag;
        StopFingerMoveTip();
        myUtils.P001403 = 1;

        string userString = item.getUserString();

        string userS = userString + "_" + tag.ToString();
        if (GameTool.RayCastHit2D(PanelBox, item.getUserData(), null))
        {
            Common.PlaySoundEffect("P014:018");
            
			showNextBtn ();
            PlayParticles();
            IsRightItem(item.getUserData(), userS);
			int indexPot = item.getUserTag();
			PlayPotActive(false);
			pot_001 [indexPot - 1].SetActive (true);
			pot_f_001 [indexPot - 1].SetActive (true);
        }
        Destroy(item.getUserData());

        return true;
    }

    /// <summary>
    /// The cursor advances before use, so the first call plays index 1. After index 5 it wraps to
    /// 0, cycling through the six effects placed at PanelBox.
    /// </summary>
    private void PlayParticles()
    {
		sysTreamIndex ++;
		if(sysTreamIndex >= 6)
		{
			sysTreamIndex = 0;
		}
		
		_dicSystem[sysTreamIndex].transform.position = PanelBox.transform.position;
		
		_dicSystem[sysTreamIndex].GetComponent<ParticleSystem>().Play();
    }



    /// <summary>
    /// The first pass stops every running slot hint. The second pass adds a FingerMoveTip where
    /// needed and sets start and end to the slot's saved position, so the hint plays in place.
    /// </summary>
    protected void MouldGradient()
    {
        foreach (GameObject item in _dicTip.Values)
        {
            FingerMoveTip fingerTip = item.GetComponent<FingerMoveTip>();
            
            if (fingerTip != null)
            {
                fingerTip.StopFingerTip();
            }
        }
        
        foreach (GameObject item in _dicTip.Values)
        {
            FingerMoveTip fingerTip = item.GetComponent<FingerMoveTip>();
            if (fingerTip == null)
            {
                item.AddComponent<FingerMoveTip>();
            }
            fingerTip = item.GetComponent<FingerMoveTip>();
            fingerTip.startDelay = 1f;
            fingerTip.tipCount = 1;
            fingerTip.restartDelay = 1f;
            fingerTip.repeatForver = true;
			fingerTip.alphaTime = 1f;

            fingerTip.startPos = DataManagerShortcuts.GetSavedPositon(item);
            fingerTip.endPos = DataManagerShortcuts.GetSavedPositon(item);
            fingerTip.PlayFingerTip();
        }
    }

    /// <summary>
    /// Only occupied slots are affected. Their hint stops and the slot sprite's alpha is set to 0.
    /// </summary>
    private void StopMouldGradient()
    {
        foreach (GameObject item in _dicTip.Values)
        {
			
            if (item.name != "-1")
            {
                FingerMoveTip fingerTip = item.GetComponent<FingerMoveTip>();
                if (fingerTip != null)
                {
                    fingerTip.StopFingerTip();
                    item.GetComponent<UISprite>().alpha = 0;
                }
            }
        }
    }

    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
    }

    /// <summary>
    /// Top_Ui and the pot menu are hidden for the snapshot and shown again when it closes.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        if (Top_Ui)
        {
            Top_Ui.SetActive(false);
        }
        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(false);
        }
    }
    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        if (Top_Ui)
        {
            Top_Ui.SetActive(true);
        }

        if (m_scrollMenu != null)
        {
            m_scrollMenu.gameObject.SetActive(true);
        }
    }

    protected override PageNumber getStartGameNumber()
    {
        return PageNumber.P014;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P014_5;
    }
}
