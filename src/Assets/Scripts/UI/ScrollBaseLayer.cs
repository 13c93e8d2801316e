/*
 * A MonoBehaviour that drives a panel of item icons sliding in from the left or right screen edge,
 * with an optional category strip. Init stores the side and layout type, then initUI picks the
 * matching layout child, parks it off screen and starts a repeating refreshItems that turns item
 * config into lock states. loadItemsWithCategory rebuilds the icons through createScrollItems and
 * loadItems, and refreshItem applies each state change, including the unlock particle. Touches on
 * icons are passed on to the public events, and clicks go through clickedItem, which either
 * updates m_selectedItemsMap or opens a purchase, reward-video or dialog flow. Two static
 * collections are shared by every instance: m_playParticlesList and s_demoInfos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TORVILOR;
using DG.Tweening;

/// <summary>
/// Callbacks shared by this layer and each ZJScrollItem; the item passes itself and its DragObject,
/// which is null when clickedItem is called again after an unlock.
/// </summary>
public delegate bool EventNormal (ZJScrollItem sender,DragObject drag);
/// <summary>
/// The moving variant also carries the collision position reported by the item while it is dragged.
/// </summary>
public delegate bool EventMoving (ZJScrollItem sender,Vector3 collisionPos,DragObject drag);

/// <summary>
/// Subclasses call Init to build the panel; Awake only sets depths, starts the scroll-bar pinning
/// and adjusts anchors.
/// </summary>
public class ScrollBaseLayer : MonoBehaviour {

	/// <summary>
	/// These events only forward what the item callbacks report, and the setOn... setters replace
	/// each whole invocation list with a single handler.
	/// </summary>
	public event EventNormal OnTouchBegin;
	public event EventNormal OnTouchEnd;
	public event EventNormal OnClick;
	public event EventMoving OnMoving;
	public event EventNormal OnDragOut;

	/// <summary>
	/// Cached from Common.IsAdsRemoved in Init and again after each store purchase; when true,
	/// reward-video unlocks are treated as not ready.
	/// </summary>
	protected bool m_adsRemoved = false;


	/// <summary>
	/// 1 means an items bar only, any other value also uses the category bar; type 2 is the only
	/// type that looks up m_categoryScroll, and the add-icon methods do nothing for it.
	/// </summary>
	protected int m_scrollType = 1;
	protected GameObject m_uiLayer = null;
	protected eDirection m_direction = eDirection.eDirectionLeft;

	protected UISprite m_itemsBar = null;
	protected UISprite m_shrinkBtn = null;
	protected UISprite m_categoryBar = null;

	protected UIScrollView m_categoryScroll = null;
	protected  UIScrollView m_itemsScroll = null;
	protected  int m_categoryCount = 0;
	/// <summary>
	/// Keyed by big category; each list holds "userString_tag" keys of the selected icons, with one
	/// entry at most unless the category config allows multiSelect.
	/// </summary>
	protected  Dictionary<string,List<string>> m_selectedItemsMap = null;

	protected List<UISprite> m_firstIconList = null;
	/// <summary>
	/// Icons of the current category in on-screen order; an optional tag-0 slot (cancel, reset or
	/// diy) sits at index 0 and added icons are inserted right after it.
	/// </summary>
	protected List<ZJScrollItem> m_allItems = null;
	/// <summary>
	/// Set by updataCloseBtn; after that show and hide use the "down"/"up" sprites, and
	/// onClickCloseBtn reads those sprites to toggle a right-side panel.
	/// </summary>
	protected bool m_isScorllBack = false;
	/// <summary>
	/// Horizontal distance show and hide work with; it is the bar widths plus 50, see initUI.
	/// </summary>
	protected float m_uiWidth = 0;
	protected UISprite m_back = null;
	protected bool m_createRefresh = false;
	protected ZJScrollItem m_clickedItemIcon = null;
	/// <summary>
	/// Last applied state per "userString_tag" key; refreshItem ignores keys missing here and never
	/// changes an entry that is already eItemEnable.
	/// </summary>
	protected Dictionary<string,eItemState> m_itemsState = null;
	/// <summary>
	/// Keys that GameManager reports as waiting to be collected; an entry is cleared once its icon
	/// is seen inside the visible band of the items bar.
	/// </summary>
	protected  List<string> m_waitGetItems = null;
    protected Transform m_parent;
    protected GameObject m_dragLayer;
    protected ED_Void m_CloseScrollCallback;

    protected List<string> m_cancelAbleCategories = new List<string>();

	protected string m_gameNameKey = String.Empty;

	protected string m_selectedCategory = String.Empty;

	protected Vector3 mItemDragValue = new Vector3(-20.0f,0.0f);
	/// <summary>
	/// Static, so it outlives category reloads and panel instances: keys unlocked from the
	/// reward-video state, which refreshItem then always forces to enabled.
	/// </summary>
	static List<string> m_playParticlesList = new List<string>();

	/// <summary>
	/// Static record of demo keys whose scroll demo has already run, so later calls jump straight
	/// to the end.
	/// </summary>
	static Dictionary<string,string> s_demoInfos = new Dictionary<string, string>();

    /// <summary>
    /// Vertical spacing between icons; an icon at index i sits at offset + i * spacing downward,
    /// e.g. index 3 is 330 below mItemOffset.
    /// </summary>
    protected float mCategorySpace = 110;
    protected float mItemSpace = 110;
    protected Vector3 mCategoryOffset = Vector3.zero;
	protected Vector3 mItemOffset = Vector3.zero;
	protected float mScrollItemScale = 1.2f;
	protected float mScrollCategoryScale = 1.2f;

	/// <summary>
	/// Number of icons built from config by createScrollItems; icons beyond this count were added
	/// at runtime and are the ones the cap in m_maxIconCount trims.
	/// </summary>
	int m_oriIconCount = 0;
	/// <summary>
	/// Cap on runtime-added icons; -1 or any value up to 0 means no cap.
	/// </summary>
	int m_maxIconCount = -1;
	/// <summary>
	/// Set while an icon is being added so the repeating refreshItems returns without touching
	/// m_allItems.
	/// </summary>
	protected bool m_isAddDiyIcon = false;
	/// <summary>
	/// Icons queued by addItemByPath2(cate, path); every call to createScrollItems for that
	/// category appends them again.
	/// </summary>
	List<DiyIconInfo> m_diyIconList = new List<DiyIconInfo> ();
	ED_Void m_ScrollItemEndCallback;
	/// <summary>
	/// While true, updateScrollBar keeps pinning scroll bars to 0; show sets it false for good.
	/// </summary>
	bool m_updateScrollBar = true;

	/// <summary>
	/// Runs before Init, so updateScrollBar starts with the default type 1.
	/// </summary>
	void Awake() {
        SuperAwake();
		// Every 0.01 s updateScrollBar holds type-1 scroll bars at 0 until show cancels it.
		InvokeRepeating ("updateScrollBar",0f,0.01f);

		GameObject mask = WJUtils.FindGameObjectByName (this.gameObject, "mask");
		// The mask handler only logs; adding the NGUIEventDelegate makes the mask take the touch.
		NGUIEventDelegate event_mask = mask.AddComponent<NGUIEventDelegate> ();
		event_mask.OnTouchBegin += (NGUIEventDelegate sender) => {
			Debug.Log("---------------->11111111111111111111111");
		};

		InitAnchor ();
    }
	void Start() {
	}
	void OnDestroy(){
        SuperDestroy();
	}

	/// <summary>
	/// Only the four corner anchors and the Left and Right anchors are moved into the device safe
	/// area; the Bottom, Top and Center objects are looked up but left as they are.
	/// </summary>
	protected void InitAnchor(){
		GameObject top = this.gameObject;
		GameObject Screen_Bottom    = WJUtils.FindGameObjectByName (top, "Screen_Bottom");
		GameObject Screen_BottomLeft= WJUtils.FindGameObjectByName (top, "Screen_BottomLeft");
		GameObject Screen_BottomRight= WJUtils.FindGameObjectByName (top, "Screen_BottomRight");
		GameObject Screen_TopRight  = WJUtils.FindGameObjectByName (top, "Screen_TopRight");
		GameObject Screen_Center    = WJUtils.FindGameObjectByName (top, "Screen_Center");
		GameObject Screen_Left      = WJUtils.FindGameObjectByName (top, "Screen_Left");
		GameObject Screen_Top       = WJUtils.FindGameObjectByName (top, "Screen_Top");
		GameObject Screen_Right     = WJUtils.FindGameObjectByName (top, "Screen_Right");
		GameObject Screen_TopLeft   = WJUtils.FindGameObjectByName (top, "Screen_TopLeft");

		GameUtils.SetNguiUIAnchorInSafeArea (Screen_BottomLeft.GetComponent<UIAnchor> ());
		GameUtils.SetNguiUIAnchorInSafeArea (Screen_BottomRight.GetComponent<UIAnchor> ());
		GameUtils.SetNguiUIAnchorInSafeArea (Screen_Left.GetComponent<UIAnchor> ());
		GameUtils.SetNguiUIAnchorInSafeArea (Screen_Right.GetComponent<UIAnchor> ());
		GameUtils.SetNguiUIAnchorInSafeArea (Screen_TopRight.GetComponent<UIAnchor> ());
		GameUtils.SetNguiUIAnchorInSafeArea (Screen_TopLeft.GetComponent<UIAnchor> ());
	}

	/// <summary>
	/// Removes the handlers that Init added to the static WJUtils and Store events, so a destroyed
	/// layer is no longer called back.
	/// </summary>
	protected virtual void SuperDestroy(){
		setEventListener (false);
	}

	void Update() {
	}

    /// <summary>
    /// Puts the panel and its box colliders at depth 400; subclasses can override this and still
    /// have it run first in Awake.
    /// </summary>
    protected virtual void SuperAwake(){
        GameUtils.setGameObjectDepth(this.gameObject,400);
        GameUtils.setBoxcolliderDepth(this.gameObject,400);
    }

	/// <summary>
	/// m_direction and m_scrollType must be set before initUI, which uses both to choose the
	/// layout; then the listeners are attached, and the method always returns true.
	/// </summary>
	protected virtual bool Init(int scrollType,eDirection outDirection,Transform parent) {

		m_adsRemoved = Common.IsAdsRemoved();
		m_scrollType = scrollType;
		m_direction = outDirection;
		m_firstIconList = new List<UISprite> ();
		m_selectedItemsMap = new Dictionary<string, List<string>>();
		m_itemsState = new Dictionary<string, eItemState> ();
		initUI (parent);
		setEventListener (true);
		return true;
    }

    /// <summary>
    /// Resolves the layout, hides the unused side and variant, moves the layer off screen and
    /// starts item refreshing.
    /// </summary>
    protected void initUI(Transform parent){
		m_parent = parent;
		GameObject Content = WJUtils.FindGameObjectByNameInAllChildren (this.gameObject, "Screen_Center");
		m_dragLayer = WJUtils.FindGameObjectByNameInAllChildren (Content,"draglayer");

		// The panel's opposite screen edge is switched off, e.g. a left panel disables
		// Screen_Right.
		string oppSideTag = "Right";
		if (m_direction != eDirection.eDirectionLeft) {
			oppSideTag = "Left";
		}
		WJUtils.FindGameObjectByNameInAllChildren (this.gameObject,"Screen_"+oppSideTag).SetActive (false);

		string      sourceSideTag = m_direction == eDirection.eDirectionLeft ? "Left" : "Right";

        GameObject mSource = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Screen_" + sourceSideTag);
		// Child name built from side and type, e.g. left side with type 2 gives "left02"; the
		// sibling variant is disabled below, and every type other than 1 hides the 01 variant.
		string prefab = (m_direction == eDirection.eDirectionLeft ? "left" : "right")+"0"+m_scrollType;
		if(m_direction == eDirection.eDirectionLeft){
			if (m_scrollType == 1) {
				WJUtils.FindGameObjectByNameInAllChildren (mSource, "left02").SetActive (false);
			} else {
				WJUtils.FindGameObjectByNameInAllChildren (mSource, "left01").SetActive (false);
			}
		}else{
			if (m_scrollType == 1) {
				WJUtils.FindGameObjectByNameInAllChildren (mSource, "right02").SetActive (false);
			} else {
				WJUtils.FindGameObjectByNameInAllChildren (mSource, "right01").SetActive (false);
			}
		}
		m_uiLayer = WJUtils.FindGameObjectByNameInAllChildren (mSource, prefab);
		m_uiLayer.SetActive (true);

		GameObject _shrinkBtn = WJUtils.FindGameObjectByNameInAllChildren (m_uiLayer, "close");
		m_shrinkBtn = _shrinkBtn.GetComponent<UISprite> ();

		m_back = WJUtils.FindComponent<UISprite> (m_uiLayer, "back");
		m_categoryBar = WJUtils.FindComponent<UISprite> (m_uiLayer, "a001");
		m_itemsBar = WJUtils.FindComponent<UISprite> (m_uiLayer, "c001");
		m_itemsScroll = WJUtils.FindComponent<UIScrollView> (m_itemsBar.gameObject, "itemsScroll");
		if (m_categoryBar != null && m_scrollType == 2) {
			m_categoryScroll = WJUtils.FindComponent<UIScrollView> (m_categoryBar.gameObject,"categoryScroll");
		}

		// Example: items bar 200 wide, type 1, gives 250; type 2 with a 120-wide category bar
		// gives 370.
		m_uiWidth = m_scrollType == 1 ? m_itemsBar.width+50 : m_itemsBar.width + m_categoryBar.width + 50;
		// The saved position is where show slides to and the base that hide offsets from, so it
		// must be captured before the layer is moved off screen.
		DataManagerShortcuts.SaveCurrentLocalPosition (m_uiLayer);
		// Moves the layer one width plus 100 beyond its edge, e.g. 350 left of its saved x for a
		// 250-wide left panel.
		m_uiLayer.transform.localPosition = new Vector3 (m_uiLayer.transform.localPosition.x + (m_direction == eDirection.eDirectionLeft ? -m_uiWidth - 100 : m_uiWidth + 100) ,m_uiLayer.transform.localPosition.y,m_uiLayer.transform.localPosition.z);
		// show and hide restore these saved scales after MakePixelPerfect resizes the sprites.
		DataManagerShortcuts.SaveCurrentLocalScale (m_shrinkBtn.gameObject);

		DataManagerShortcuts.SaveCurrentLocalScale (m_back.gameObject);
		if(m_back != null){m_back.gameObject.SetActive(false);}
		// Both the close sprite and the back sprite route to onClickCloseBtn, so whichever one
		// updataCloseBtn leaves active works.
		m_shrinkBtn.gameObject.AddComponent<NGUIEventDelegate> ().OnSingleClick+= new NGUIEventDelegate.EventParams (onClickCloseBtn);
		m_back.gameObject.AddComponent<NGUIEventDelegate> ().OnSingleClick+= new NGUIEventDelegate.EventParams (onClickCloseBtn);

		m_waitGetItems = Singleton<GameManager>.Instance.getWaitGetItems();
		// Only when items are waiting: each time a drag of the items list ends, updateWaitIcon is
		// restarted every 0.5 s to check which waiting icons are now on screen.
		if (m_waitGetItems.Count > 0 && m_itemsScroll != null) {
			m_itemsScroll.onDragFinished += delegate() {
				CancelInvoke("updateWaitIcon");
				InvokeRepeating("updateWaitIcon",0.5f,0.5f);
			};
		}
		// Starts refreshItems every 0.5 s; it returns at once until m_allItems has been built.
		setIsRefresh (true, 0f);

	}

	protected void setScrollItemEndCallback(ED_Void callback){
		this.m_ScrollItemEndCallback = callback;
	}

	/// <summary>
	/// Collects waiting items whose icons are visible: only tags 1 to 49 with a config entry are
	/// checked, and the item key is the config modelName when it is longer than 2 characters, else
	/// "category_tag".
	/// </summary>
	public void refreshWaitGetItems(){
		for (int i = 0; i < m_allItems.Count; ++i) {
			string category = m_allItems[i].getUserString ();
			int usertag = m_allItems[i].getUserTag ();
			if (usertag <= 0 || usertag >= 50) {
				continue;
			}
			string key = category + "_" + usertag;

			ScrollItemsConfig ik = ScrollItemsConfig.Tem (key);
			if(ik == null){
				continue;
			}
			string itemModelName = ik.modelName;
			string itemKey = itemModelName.Length > 2 ? itemModelName : key;

			int itemIndex = -1;
			for (int j = 0; j < m_waitGetItems.Count; ++j) {
				if (m_waitGetItems [j].Equals (itemKey)) {
					itemIndex = j;
					break;
				}
			}
			if (itemIndex < 0) {
				continue;
			}

			// The icon position is taken in items-bar space; y between -170 and 120 is treated as
			// visible.
			Vector3 iconworldpos = GameTool.World2Location (m_itemsBar.gameObject,m_allItems[i].transform.position, true);
			Debug.Log (string.Format ("icon pos y:{0}", iconworldpos.y));
			if (m_allItems [i].gameObject.activeSelf && iconworldpos.y >= -170 && iconworldpos.y <= 120) {
				// Marks the item collected in GameManager and re-runs refreshItems so its lock
				// state updates at once.
				m_waitGetItems.Remove (m_waitGetItems [itemIndex]);
				Singleton<GameManager>.Instance.setItemWaitGet (itemKey, false);
				Singleton<GameManager>.Instance.setItemGetted (itemKey);
				refreshItems ();
			}
		}
	}


	public UIScrollView getCategoryScroll(){
		return m_categoryScroll;
	}

	public UIScrollView getItemScroll(){
		return m_itemsScroll;
	}

	/// <summary>
	/// Slides the panel in; returns when the slide ends, e.g. delay 1 gives 1.6, and the type-1
	/// demo scroll starts 0.5 s later at 2.1.
	/// </summary>
	public float show(bool animate = true,float delay = 1f,bool playSound = true) {

        CancelInvoke("updateWaitIcon");

		Debug.Log("galrara scroll show............1");
		float seqTime = delay;

		// Stops any running hide tween so the two moves don't fight.
		m_uiLayer.transform.DOKill (false);

		if (m_isScorllBack) {
			m_shrinkBtn.spriteName = "down";
		} else {
			m_shrinkBtn.spriteName = "close";
		}
		m_updateScrollBar = false;
		// From here on the type-1 scroll bars are no longer held at 0.
		CancelInvoke ("updateScrollBar");
		m_shrinkBtn.MakePixelPerfect ();
		m_shrinkBtn.transform.localScale = DataManagerShortcuts.GetSavedLocalScale (m_shrinkBtn.gameObject);
		// hide disables this collider; showing enables it again.
		m_shrinkBtn.GetComponent<BoxCollider> ().enabled = true;

		Vector3 mgoal = DataManagerShortcuts.GetSavedLocalPositon (m_uiLayer);
		// With animation the panel object is activated inside the sequence after the delay;
		// without it only the position is set, the object is not activated and the delay is
		// returned unchanged.
		if (animate) {
			Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (delay);
			seq.AppendCallback (delegate() {
				this.gameObject.SetActive(true);
				// The sound is skipped if the same effect is already playing.
				if(playSound && !Common.IsPlaySoundEffect("Common:005")) {
					Common.PlaySoundEffect("Common:005");
				}
			});
			seq.Append (m_uiLayer.transform.DOLocalMove (DataManagerShortcuts.GetSavedLocalPositon (m_uiLayer), 0.6f).SetEase (Ease.InOutBack));
			
			seqTime = delay + 0.6f;
		} else {
			m_uiLayer.transform.localPosition = DataManagerShortcuts.GetSavedLocalPositon (m_uiLayer);
		}
		if (m_scrollType == 1) {
			Debug.Log("show--------->playScrollBarDemoAction");
			playScrollBarDemoAction(m_itemsScroll,seqTime + 0.5f,m_selectedCategory);
		}
		Debug.Log("galrara scroll show............2");
		return seqTime;
	}

	/// <summary>
	/// Runs the demo on the category strip, which is only looked up for type 2, so a type-1 panel
	/// has no scroll to pass.
	/// </summary>
	public float playCategoryScrollBarDemoAction(float delay = 0f,string demoKey = ""){
		return playScrollBarDemoAction (m_categoryScroll, delay, demoKey);
	}
		
	public void setCloseScrollCallback(ED_Void callback){
		this.m_CloseScrollCallback = callback;
	}

	/// <summary>
	/// Slides the panel out; hideAll moves it fully off screen and deactivates it, otherwise it
	/// stays partly visible with its close button active.
	/// </summary>
	public void hide(bool animate = true,bool hideAll = true,float delay = 0f,bool isPlaySound = true,bool isHideSecendMenu = false) {
		CancelInvoke ("updateWaitIcon");

		m_uiLayer.transform.DOKill (false);
		deleteUnlockItemParticles ();
		// The button is disabled while the panel moves so it can't be clicked mid-tween.
		m_shrinkBtn.GetComponent<BoxCollider> ().enabled = false;
		if (m_isScorllBack) {
			m_shrinkBtn.spriteName = "up";
		} else {
			m_shrinkBtn.spriteName = "close";
		}
		m_shrinkBtn.MakePixelPerfect ();
		m_shrinkBtn.transform.localScale = DataManagerShortcuts.GetSavedLocalScale (m_shrinkBtn.gameObject);

		// Offsets are fractions of m_uiWidth; hideAll uses 1.5 widths, e.g. -375 for a 250-wide
		// left panel.
		float scaleafixAll = m_direction == eDirection.eDirectionLeft ? -1.5f : 1.5f;
		float scaleafix = -0.92f;
		if (m_direction == eDirection.eDirectionRight) {
			scaleafix = 0.78f;
		}
		// Partial hide keeps part of the panel on screen: type 1 right side with width 250 moves
		// 0.58 * 250 = 145 to the right, type 2 left side moves 0.92 widths to the left.
		if (m_scrollType == 1) {
			scaleafix = m_direction == eDirection.eDirectionLeft ? -0.82f : 0.58f;
		}
		float offset = m_uiWidth  * (hideAll == true ? scaleafixAll : scaleafix);
		Vector3 mgoal =DataManagerShortcuts.GetSavedLocalPositon(m_uiLayer) + new Vector3(offset , 0, 0);
		if (animate) {
			Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (delay);
			seq.AppendCallback (delegate() {
			});
			seq.Append (m_uiLayer.transform.DOLocalMove (mgoal, 0.6f).SetEase (Ease.InOutBack));
			// After the slide, child particles are removed and either the whole panel is
			// deactivated or the button is re-enabled.
			seq.AppendCallback (delegate() {
				GameUtils.removeChildParticleSystem(this.gameObject);
                if (hideAll)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    m_shrinkBtn.GetComponent<BoxCollider>().enabled = true;
                }
            });

		} else {
			// Without animation the collider is turned back on whether or not the panel was
			// deactivated.
			m_uiLayer.transform.localPosition = mgoal;
				GameUtils.removeChildParticleSystem(this.gameObject);
                if (hideAll)
                {
                    this.gameObject.SetActive(false);
                }
                m_shrinkBtn.GetComponent<BoxCollider>().enabled = true;
		}
	}
	void deleteUnlockItemParticles(){
	}

	/// <summary>
	/// Called by InvokeRepeating; does nothing while the items scroll object is inactive.
	/// </summary>
	public void updateWaitIcon(){
		if (m_itemsScroll.gameObject.activeSelf) {
			refreshWaitGetItems ();
		}
	}

	/// <summary>
	/// Switches the close control to the back sprite; show and hide then use the "down"/"up" sprite
	/// names for it.
	/// </summary>
	public void updataCloseBtn(){
		m_isScorllBack = true;
			if(m_back != null){
				m_shrinkBtn.gameObject.SetActive(false);
	            m_shrinkBtn =  m_back;
	            m_shrinkBtn.gameObject.SetActive(true);
	            // The new button's scale is saved so show and hide restore it after
	            // MakePixelPerfect.
	            DataManagerShortcuts.SaveCurrentLocalScale (m_shrinkBtn.gameObject);
			}
	}

	/// <summary>
	/// Sets the demo key show uses and the category for selection and refresh.
	/// </summary>
	public void setCategoryName(string name){
		m_selectedCategory = name;
	}
		
	/// <summary>
	/// Plays the scroll demo once per non-empty key; with an empty key it always plays and nothing
	/// is recorded.
	/// </summary>
	public float playScrollBarDemoAction(UIScrollView scrollLayer,float delay = 0f,string demoKey = ""){
		if (demoKey.Length > 0) {
			if (s_demoInfos.Count > 0) {
				string isDemoed = String.Empty;
				if (s_demoInfos.TryGetValue (demoKey, out isDemoed) && isDemoed != null) {
					// A key is only ever stored with the value "demoed", so any stored key takes
					// this path: the list is moved to its end with no delay and the given delay is
					// returned unchanged.
					if (isDemoed.Length >= 3) {
						scrollLayer.UpdatePosition ();
						scrollLayer.verticalScrollBar.value = 1;
						WJNGUITools.ScrollViewAutoScroll (scrollLayer, 9999999, 0f);
						return delay;
					}
				}
			}
			// Remove before Add so the Add cannot throw on a duplicate key.
			s_demoInfos.Remove(demoKey);
			s_demoInfos.Add (demoKey, "demoed");
		}
		// First run: the bar is set to 1 and the auto-scroll starts after the delay; the caller
		// gets delay + 0.5 back.
		scrollLayer.UpdatePosition ();
		scrollLayer.verticalScrollBar.value = 1;
		WJNGUITools.ScrollViewAutoScroll (scrollLayer,30,delay);
		return (delay + 0.5f);
	}

	/// <summary>
	/// Refreshing is paused so the repeating refreshItems can't run on icons being destroyed, and
	/// resumed once the new icons and their states exist.
	/// </summary>
	protected void loadItemsWithCategory(string bigCategory){

		setIsRefresh (false, 0f);
		m_selectedCategory = bigCategory;

		if (m_allItems != null && m_allItems.Count > 0) {
			for (int i = 0; i < m_allItems.Count; i++) {
				GameObject.Destroy(m_allItems[i].gameObject);
			}
		}
		m_allItems = createScrollItems(bigCategory);

        loadItems(m_allItems);

		refreshItems ();

		setIsRefresh (true, 0f);
		if (m_scrollType == 2) {
			playScrollBarDemoAction (m_itemsScroll,0.5f,m_selectedCategory);
		}
	}

	/// <summary>
	/// Runs every 0.01 s from Awake; only type-1 panels are affected, and only until show clears
	/// m_updateScrollBar.
	/// </summary>
	protected void updateScrollBar(){
		if (m_scrollType == 1 && m_updateScrollBar) {
			if (m_itemsScroll != null) {
				m_itemsScroll.verticalScrollBar.value = 0f;
			}
			if (m_categoryScroll != null) {
				m_categoryScroll.verticalScrollBar.value = 0f;
			}
		}
	}
	/// <summary>
	/// Adds categories whose selected icon is deselected by clicking it again, in addition to those
	/// whose config sets clickCancelAble; duplicates are kept.
	/// </summary>
	public void setClickCancelAbleCategories(params string[] values) {
		for (int i = 0; i < values.Length; i++) {
			m_cancelAbleCategories.Add(values[i]);
		}
	}

	/// <summary>
	/// itemsCount in the category config is a count with an optional suffix that adds a tag-0 slot
	/// at the top: "12+1" adds cancel, "12+2" reset, "12+3" diy (diy_zh when the language setting
	/// is Chinese), giving 13 icons; "12" gives tags 1 to 12.
	/// </summary>
	protected List<ZJScrollItem> createScrollItems(string subCategory) {
		ScrollCategoryConfig scrollCfg = ScrollCategoryConfig.Tem (subCategory);

		int objCount = 0;
		List<ZJScrollItem> itemsList = new List<ZJScrollItem>();
		int start = 1;
		int offsetItemCount = 0;
		if (scrollCfg.itemsCount.EndsWith ("+1")) {
			start = 0;
			offsetItemCount = 0;
			objCount = int.Parse (scrollCfg.itemsCount.Replace ("+1", string.Empty));
		} else if (scrollCfg.itemsCount.EndsWith ("+2")) {
			start = 0;
			offsetItemCount = 1;
			objCount = int.Parse (scrollCfg.itemsCount.Replace ("+2", string.Empty));
		} else if (scrollCfg.itemsCount.EndsWith ("+3")) {
			start = 0;
			offsetItemCount = 2;
			objCount = int.Parse (scrollCfg.itemsCount.Replace ("+3", string.Empty));
		} else {
			objCount = int.Parse(scrollCfg.itemsCount);
		}
		int itemsCount = 0;
		for (int i = start; i <= objCount; ++i)
		{
			string objName = subCategory + "_" + i;
			if (i == 0) {
				if (offsetItemCount == 0) {
					objName = "cancel";
				} else if (offsetItemCount == 1) {
					objName = "reset";
				} else if (offsetItemCount == 2) {
					string language = IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language.ToString().ToLower();
					if (language == "chinese") {
						objName = "diy_zh";
					} else {
						objName = "diy";
					}
				}
			}
			ZJScrollItem iconGrp = createScrollItem (subCategory, objName, i,itemsCount,false);
			// Building stops at the first icon that can't be created, so later tags are dropped.
			if (iconGrp == null) {
				break;
			}
			itemsList.Add (iconGrp);
			itemsCount += 1;
		}
		// Recorded before queued icons are added, so later caps count only runtime additions.
		m_oriIconCount = itemsList.Count;
		int tagOffset = 0;
		// A tag-0 first icon shifts tag numbering, e.g. 13 icons including cancel give the next
		// queued icon the key "cat_13".
		if (itemsList.Count > 0 && itemsList [0].getUserTag () == 0) {
			tagOffset = 1;
		}
		for (int i = 0; i < m_diyIconList.Count; ++i) {
			if (m_diyIconList [i].cate == subCategory) {
				addItemByPath2 (subCategory, m_diyIconList [i].spritepath,subCategory + "_" + (itemsList.Count - tagOffset + 1), ref itemsList);
			}
		}
		return itemsList;
	}

    /// <summary>
    /// Icons with a tag above 0 take their initial state and icon from the item config
    /// "subcategory_tag"; tag 0 and below are enabled and use a sprite named iconFile from the
    /// common atlas.
    /// </summary>
    protected ZJScrollItem createScrollItem(string subcategory, string iconFile, int usertag,int offsetIndex = 0,bool isNotLoadBg = false){
		ScrollCategoryConfig scrollCfg = ScrollCategoryConfig.Tem(subcategory);
		
		ZJScrollItem barItem = null;
		if (usertag > 0) {
			string key = subcategory + "_" + usertag;
            ScrollItemsConfig ik = ScrollItemsConfig.Tem(key);
            barItem = ZJScrollItem.create("prefab/ScrollItemUtil", m_itemsScroll.transform, (eItemState)ik.getType, usertag, subcategory, mItemOffset + (float)offsetIndex * Vector3.down * mItemSpace, m_dragLayer.transform);
            barItem.freshIconTexture(ik.iconPath,ik.IconName);
        } else {
            barItem = ZJScrollItem.create("prefab/ScrollItemUtil", m_itemsScroll.transform, eItemState.eItemEnable, usertag, subcategory, mItemOffset + (float)offsetIndex * Vector3.down * mItemSpace, m_dragLayer.transform);
            barItem.freshIconTexture("UI/Atlas/commonui", iconFile);
        }

        // The tag-0 slot can never be dragged; other icons follow the category's isCanDrag.
        if (usertag == 0)
        {
            barItem.setIsDragIcon(false);
        }
        else
        {
            barItem.setIsDragIcon(scrollCfg.isCanDrag);
        }
        // The drag value points away from the panel's edge, +20 x for a left panel and -20 for a
        // right one.
        if (m_direction == eDirection.eDirectionLeft) {
			barItem.setDragValue (new Vector2 (20.0f,0.0f));
		} else {
			barItem.setDragValue (new Vector2 (-20.0f,0.0f));
		}

		// Each item callback is routed through this layer so the public events and selection logic
		// apply.
		barItem.setOnTouchAble (new EventNormal (OnItemTouchAble));
		barItem.setOnWillMoveTo (new EventMoving (OnItemWillMoveTo));
		barItem.setOnTouchEnded (new EventNormal (OnItemTouchEnded));
		barItem.setDragEvent (new EventNormal (OnDragOutItem));
		barItem.setOnClick (new EventNormal (OnItemSelectedItem));

		// Hides the background by using the sprite name "none" for it and for the selected marker.
		if (isNotLoadBg) {
			barItem.m_itemBg.spriteName = "none";
			barItem.setSelectedIconName ("none");
		}

		return barItem;
	}

	/// <summary>
	/// Clicks go to clickedItem, which handles selection, purchases and dialogs.
	/// </summary>
	protected bool OnItemSelectedItem(ZJScrollItem item,DragObject sender){
		clickedItem (item, sender);
		return false;
	}

	protected bool OnItemTouchAble(ZJScrollItem item,DragObject drag){
		if (OnTouchBegin != null) {
			OnTouchBegin (item, drag);
		}
		return false;
	}

	protected bool OnDragOutItem(ZJScrollItem item,DragObject drag){
		if (OnDragOut != null) {
			OnDragOut (item, drag);
		}
		return false;
	}

	protected bool OnItemWillMoveTo(ZJScrollItem item,Vector3 collisionPos,DragObject drag){
		if (OnMoving != null) {
			OnMoving (item, collisionPos, drag);
		}
		// The sound is skipped if it is already playing, so continuous moves don't stack it.
		if(!Common.IsPlaySoundEffect("Common:009")) {
			Common.PlaySoundEffect("Common:009");
		}
		return false;
	}
	/// <summary>
	/// Unlike the other item callbacks this one returns true to the item.
	/// </summary>
	protected bool OnItemTouchEnded(ZJScrollItem item,DragObject drag){
		if (OnTouchEnd != null) {
			OnTouchEnd (item, drag);
		}
		return true;
	}

	/// <summary>
	/// Clicks within 0.5 s of the last one on the "scroll_shrink" key are ignored.
	/// </summary>
	protected void onClickCloseBtn(NGUIEventDelegate sender){
		if (WJUtils.CanClick ("scroll_shrink", 0.5f) == false) {
			return;
		}

		Common.PlaySoundEffect ("Common:close");

		// Left panels always hide fully; right panels cycle on the sprite: "close" hides fully,
		// "down" becomes "up" and hides partly, anything else becomes "down" and shows with no
		// delay.
		if (m_direction == eDirection.eDirectionLeft) {
			hide (true);
		} else if (m_direction == eDirection.eDirectionRight) {
			if (m_shrinkBtn.spriteName == "close") {
				hide (true);
			} else if (m_shrinkBtn.spriteName == "down") {
				m_shrinkBtn.spriteName = "up";
				hide (true,false);
			} else {
				m_shrinkBtn.spriteName = "down";
				show (true, 0f);
			}
		}
		// The close callback runs for every click that passes the 0.5 s check, whichever branch
		// ran.
		if (m_CloseScrollCallback != null) {
			m_CloseScrollCallback ();
		}
	}

    /// <summary>
    /// Applies the saved selection, then rebuilds m_itemsState from m_allItems (not the argument)
    /// using each icon's initial state; two icons with the same string and tag would make
    /// Dictionary.Add throw.
    /// </summary>
    protected void loadItems(List<ZJScrollItem> items) {
        CancelInvoke("updateWaitIcon");

        ScrollCategoryConfig scrollCfgTem = ScrollCategoryConfig.Tem(m_selectedCategory);

		refreshItemsSelectState(m_selectedCategory);
		m_createRefresh = true;
		m_itemsState.Clear ();
		for (int i = 0; i < m_allItems.Count; ++i) {
			string key = m_allItems [i].getUserString () + "_" + m_allItems [i].getUserTag ();
			m_itemsState.Add (key, m_allItems [i].getIconState ());
		}

		// m_createRefresh is true only during this first refresh.
		refreshItems ();

		m_createRefresh = false;
	}

	/// <summary>
	/// Works out each icon's lock state from config and current progress and passes it to
	/// refreshItem; icons with tag 0 or below, no config or getType 0 are skipped.
	/// </summary>
	protected void refreshItems() {
		if (m_allItems == null || m_isAddDiyIcon) {
			return;
		}
		for (int i = 0; i < m_allItems.Count; ++i) {
			if (m_allItems [i].getUserTag () <= 0) {
				continue;
			}
			string key = m_allItems [i].getUserString () + "_" + m_allItems [i].getUserTag ();
			ScrollItemsConfig ik = ScrollItemsConfig.Tem (key);
			if (ik == null) {
				continue;
			}
			if (ik.getType == 0) {
				continue;
			}
			eItemState state = eItemState.eItemEnable;

			// getTypeValue is '#'-separated: the last part is the purchase key and, for type 1,
			// the first part is the reward-video lock key; e.g. "hat01#_unlockItem_" gives lock
			// key "hat01" and purchase key "_unlockItem_".
			if(ik.getType == 2 || ik.getType == 1){
				string [] typeValues = ik.getTypeValue.Split ('#');
				bool isBought = Common.isInAppPurchasedByKey(typeValues[typeValues.Length - 1]);
                // Once purchased the icon is enabled; unpaid type 2 always needs the purchase.
                if (!isBought && ik.getType == 2)
                {
                    state = eItemState.eItemNeedIap;
                }
                // Unpaid type 1 needs the reward video when it is ready and not yet used, falls
                // back to the purchase when no video is ready, and always needs the purchase when
                // the game turns the feature off.
                if (!isBought && ik.getType == 1)
                {
                    bool hasGetted = Common.isGetFreeUnlocked(typeValues[0]);
                    bool isVideoReady = !m_adsRemoved && WJUtils.IsGetFreeRewardVideoReady(true, typeValues[0]);
                    if (!hasGetted && isVideoReady)
                    {
                        state = eItemState.eItemNeedGetfree;
                    }
                    if (!hasGetted && !isVideoReady)
                    {
                        state = eItemState.eItemNeedIap;
                    }
                    if (!Common.isGameGetFreeEnable())
                    {
                        state = eItemState.eItemNeedIap;
                    }
                }
			}else if (ik.getType == 3 || ik.getType == 4 || ik.getType == 6 || ik.getType == 5) {
				// For types 3 to 6 the progress key is the modelName when longer than 2
				// characters, otherwise "category_tag".
				if (ik.modelName.Length > 2) {
					key = ik.modelName;
				}
				bool hasGetted = Singleton<GameManager>.Instance.isItemGetted (key);
				// Type 6 items move to the waiting list once the role level reaches getTypeValue
				// (empty means 0), and the local list is reloaded from GameManager.
				if (ik.getType == 6 && !Singleton<GameManager>.Instance.isWaitItemGetted (key)) {
					string v = ik.getTypeValue;
					if (v == string.Empty) {
						v = "0";
					}
					int unlockLevel = int.Parse (v);
					if (Singleton<GameManager>.Instance.getRoleLevel () >= unlockLevel) {
						Singleton<GameManager>.Instance.setItemWaitGet (key, true);
						m_waitGetItems = Singleton<GameManager>.Instance.getWaitGetItems ();
					}
				}
				// Types 3 to 6 map straight onto eItemState values until GameManager reports the
				// item collected.
				if (!hasGetted) {
					state = (eItemState)ik.getType;
				}
			}
				// The key is rebuilt here because key may have been replaced by the modelName
				// above, while m_itemsState uses "string_tag".
				refreshItem (m_allItems [i].getUserString () + "_" + m_allItems [i].getUserTag (), m_allItems [i], state, ik.getTypeValue);
        }
    }

	/// <summary>
	/// Always cancels first, so calling it repeatedly never stacks several repeating refreshes.
	/// </summary>
	protected void setIsRefresh(bool isRefresh,float delay){
		CancelInvoke ("refreshItems");
		if (isRefresh) {
			InvokeRepeating ("refreshItems", delay, 0.5f);
		}
	}

	/// <summary>
	/// Applies a new state to one icon; it only acts on tracked keys whose icon has a positive tag
	/// and a state that is still locked.
	/// </summary>
	protected void refreshItem(string itemKey,ZJScrollItem item,eItemState state,string getValue){
		if (itemKey == null || itemKey.Length <= 0) {
			return;
		}
		if (m_itemsState == null) {
			return;
		}
		// Icons already unlocked through a reward video are forced to enabled without effects.
		if (m_playParticlesList.Contains (itemKey)) {
			refreshItem (itemKey, item);
			return;
		}

		int tag = item.getUserTag ();
		eItemState oldState;
		if (!m_itemsState.TryGetValue (itemKey, out oldState)) {
			return;
		}
		if (tag <= 0) {
			return;
		}
		if (oldState == eItemState.eItemEnable) {
			return;
		}

		// Icons whose unlock effect GameManager has already recorded are also enabled quietly.
		if (Singleton<GameManager>.Instance.isItemPlayedParticles(itemKey)) {
			refreshItem (itemKey, item);
			return;
		}

		m_itemsState.Remove (itemKey);
		m_itemsState.Add (itemKey, state);
		item.setIconState (state);

		ScrollItemsConfig ik = ScrollItemsConfig.Tem (itemKey);
		if (ik == null) {
			return;
		}
		if (state == eItemState.eItemEnable) {
			// If the user had clicked this icon while it was locked, the click is repeated so it
			// gets selected now that it is enabled.
			if (m_clickedItemIcon != null && m_clickedItemIcon == item) {
				clickedItem (m_clickedItemIcon, null);
				m_waitGetItems = Singleton<GameManager>.Instance.getWaitGetItems();
			}
			// Reward-video unlocks go to the static list for the rest of the session; level, star,
			// purchase and login unlocks are stored in GameManager so the effect isn't replayed.
			if (oldState == eItemState.eItemNeedGetfree) {
				m_playParticlesList.Add (itemKey);
			}
			if (oldState == eItemState.eItemNeedLevel || oldState == eItemState.eItemNeedStar || oldState == eItemState.eItemNeedIap || oldState == eItemState.eItemNeedLogin) {
				Singleton<GameManager>.Instance.setItemPlayedParticles (itemKey);
			}
			if (oldState == eItemState.eItemNeedLogin) {
				item.freshIconTexture (ik.iconPath,ik.IconName);
			}
            if (oldState == eItemState.eItemNeedGetfree)
            {
                // For reward-video unlocks the effect plays only while the related store unlock is
                // not owned: the dress unlock on page P001, the item unlock elsewhere.
                if (Singleton<GameManager>.Instance.getRunPageNumber() == PageNumber.P001)
                {
                    if (Store.isUnlockedLibbyDress() == false)
                    {
                        if (WJUtils.CanClick("Common:017", 0.5f))
                        {
                            Common.PlaySoundEffect("Common:016");
                        }
                        ParticleSystem particle = GameUtils.playParticles("itemunlock", item.gameObject, 998);
                        Common.PlaySoundEffect("Common:002");
                    }
                }
                else if (Store.isUnlockedItem() == false)
                {
                    if (WJUtils.CanClick("Common:017", 0.5f))
                    {
                        Common.PlaySoundEffect("Common:016");
                    }
                    ParticleSystem particle = GameUtils.playParticles("itemunlock", item.gameObject, 998);
                    Common.PlaySoundEffect("Common:002");
                }
            }
            else
            {
                ParticleSystem particle = GameUtils.playParticles("itemunlock", item.gameObject, 998);
                Common.PlaySoundEffect("Common:002");
            }
        } else {
			// A locked state is re-applied on every refresh, so heart and level numbers follow
			// config changes.
			if (state == eItemState.eItemNeedIap || state == eItemState.eItemNeedGetfree) {
                
			} else if (state == eItemState.eItemNeedStar) {
				string starnum = ik.getTypeValue;
				if (starnum == string.Empty) {
					starnum = "0";
				}
				item.setHeartNum (int.Parse(starnum));
			} else if (state == eItemState.eItemNeedLogin) {
				// Only when the item key splits on '_' into exactly three parts: parts x, y, z
				// give the sprite "bonus_x_y".
				string[] ids = item.getItemKey ().Split ('_');
				if (ids.Length == 3) {
					item.freshIconTexture ("UI/Atlas/dailybonus", "bonus_" + ids [0] + "_" + ids [1]);
				}
			} else if (state == eItemState.eItemNeedLevel) {
				string level = ik.getTypeValue;
				if (level == string.Empty) {
					level = "0";
				}
				item.setLevelNum (int.Parse (level));
			} else if (state == eItemState.eItemNeedMinigame) {
			}
		}
		item.doRefresh ();
	}

	/// <summary>
	/// Marks an icon enabled with no effects; nothing happens when the key has no item config.
	/// </summary>
	protected void refreshItem(string itemKey,ZJScrollItem item){
		ScrollItemsConfig ik = ScrollItemsConfig.Tem (itemKey);
		if (ik == null) {
			return;
		}

		m_itemsState.Remove (itemKey);
		m_itemsState.Add (itemKey, eItemState.eItemEnable);
		item.setIconState (eItemState.eItemEnable);

		item.doRefresh ();

	}

	/// <summary>
	/// Remembered so refreshItem can repeat the click once the icon unlocks.
	/// </summary>
	protected void clickedItem(ZJScrollItem icon,DragObject sender){
		m_clickedItemIcon = icon;
		int tag = icon.getUserTag ();
		// Tag-0 slots (cancel, reset, diy) clear the selection of that tag in the current
		// category, then raise OnClick.
		if (tag <= 0) {
			setItemIsSelected (m_selectedCategory, tag, false);
			if (OnClick != null) {
				OnClick (icon, sender);
			}
			return;
		}
		string key = icon.getUserString();
		string itemKey = icon.getItemKey();
		eItemState state;
		if (!m_itemsState.TryGetValue (itemKey, out state)) {
			return;
		}
		string getValue;
		ScrollItemsConfig ik = ScrollItemsConfig.Tem(itemKey);
		if (ik != null && ik.modelName.Length > 2) {
			getValue = ik.modelName;
		}
		// The cancel rule comes from the icon's own category config or from
		// m_cancelAbleCategories; the icon is selected unless it is already selected and
		// cancelable, in which case it is deselected.
		if (state == eItemState.eItemEnable) {
			Common.PlaySoundEffect ("Common:010");
			ScrollCategoryConfig ck = ScrollCategoryConfig.Tem (key);
			bool isCanCancal = ck.clickCancelAble;
			for (int i = 0; i < m_cancelAbleCategories.Count; i++) {
				if (m_cancelAbleCategories [i].Equals (m_selectedCategory)) {
					isCanCancal = true;
				}
			}
			setItemIsSelected (m_selectedCategory, tag, icon.isSelected () == false || isCanCancal == false,key);
			if (OnClick != null) {
				OnClick (icon, sender);
			}
		} else if (state == eItemState.eItemNeedIap) {
			// The last '#' part of getTypeValue picks the store page; each known key logs an
			// analytics event with m_gameNameKey.
			string[] typeValues = ik.getTypeValue.Split ('#');
			if ("_unlockItem_".Equals (typeValues [typeValues.Length - 1])) {
				WJUtils.UmengEvent ("buyitems_tapIn", m_gameNameKey);
				Store.ShowMainStore ("itempack");
			} else if ("_unlockLibbyDress_".Equals (typeValues [typeValues.Length - 1])) {
				WJUtils.UmengEvent ("buyitems_tapIn", m_gameNameKey);
				Store.ShowMainStore ("dress");
			} else if ("_unlockPetsDress_".Equals (typeValues [typeValues.Length - 1])) {
				WJUtils.UmengEvent ("buyitems_tapIn", m_gameNameKey);
			}
		} else if (state == eItemState.eItemNeedGetfree) {
			Common.PlaySoundEffect ("Common:010");
			// Refreshing stops while the video runs; OnNotityGetFree starts it again only if the
			// video unlocked its key.
			setIsRefresh (false, 0f);
			string[] typeValues = ik.getTypeValue.Split ('#');
			string message = TextConfig.Tem ("connect_failed").text;
			if (WJUtils.IsGetFreeRewardVideoReady (true, typeValues [0])) {
				WJUtils.PlayGetFreeRewardVideo (typeValues [0], true);

			} else {
				WJUtils.ShowMessageBox (message);
			}
		} else if (state == eItemState.eItemNeedStar) {
			string starnum = ik.getTypeValue;
			if (starnum == string.Empty) {
				starnum = "0";
			}

			// With enough hearts a confirm dialog spends them, marks the item collected and
			// refreshes; otherwise a not-enough dialog opens.
			bool hasstar = Singleton<GameManager>.Instance.getHeartNum () >= int.Parse (starnum);
			if (hasstar) {
				Usestar.ShowDialog (delegate() {
					int nowstar = (Singleton<GameManager>.Instance.getHeartNum ());
					Singleton<GameManager>.Instance.setHeartNum (nowstar - int.Parse (starnum),true);
					Singleton<GameManager>.Instance.setItemGetted (itemKey);
					refreshItems ();
				});
			} else {
				Nostar.ShowDialog ();
			}
		} else if (state == eItemState.eItemNeedLogin) {
			Dailytip.ShowDialog ();
		} else if (state == eItemState.eItemNeedLevel) {
			Nolevel.ShowDialog ();
		} else if (state == eItemState.eItemNeedMinigame) {
		}
	}
	
	/// <summary>
	/// Each true call adds another subscription to the static WJUtils and Store events, so it
	/// should be paired with exactly one false call, as Init and SuperDestroy do.
	/// </summary>
	protected void setEventListener(bool listen){
		if (listen) {
			WJUtils.OnGetFreeRewardVideoClose += OnNotityGetFree;
			Store.OnStorePurchasedCallback += OnNotityPurchased;
		} else {
			WJUtils.OnGetFreeRewardVideoClose -= OnNotityGetFree;
			Store.OnStorePurchasedCallback -= OnNotityPurchased;

		}
	}

	/// <summary>
	/// Refreshing restarts after 0.2 s only when the last reward video's lock key is now unlocked;
	/// otherwise it stays stopped from clickedItem.
	/// </summary>
	protected virtual void OnNotityGetFree(string getFreeLockKey, int rewarded){
		if(WJUtils.IsGetFreeUnlocked(WJUtils.GetLastRewardVideoLockKey())){
			setIsRefresh (true,0.2f);
		}
	}
	/// <summary>
	/// A purchase may remove ads, which changes reward-video handling, so the flag is read again
	/// before refreshing.
	/// </summary>
	protected virtual void OnNotityPurchased() {
		m_adsRemoved = Common.IsAdsRemoved();
		setIsRefresh (true,0.2f);
	}

	/// <summary>
	/// Marks each icon of the current category whose "userString_tag" key is in the saved list;
	/// other categories are ignored.
	/// </summary>
	protected void refreshItemsSelectState(string category){
		if (!m_selectedCategory.Equals (category)) {
			 return;
		}

		if (m_selectedItemsMap.Count <= 0) {
			return;
		}
		List<string> selectedItems;
		if (!m_selectedItemsMap.TryGetValue (m_selectedCategory, out selectedItems)) {
			return;
		}
		for (int i = 0; i < m_allItems.Count; ++i) {
			int tag = m_allItems[i].getUserTag();
			string itemKey = m_allItems[i].getUserString()+"_"+tag;
			bool isSelected = false;
			for (int j = 0; j < selectedItems.Count; ++j) {
				if (selectedItems [j].Equals (itemKey)) {
					isSelected = true;
					break;
				}
			}
			m_allItems [i].setSelectedIcon (isSelected);

		}
	}

	/// <summary>
	/// Selection is skipped for categories with iconDragRemove; keys use subcategory when given,
	/// e.g. single-select "hat" tag 3 leaves ["hat_3"], and a later call with isSelected false
	/// clears the list.
	/// </summary>
	public void setItemIsSelected(string bigcategory,int usertag,bool isSelected = true,string subcategory = ""){
		ScrollCategoryConfig ik = ScrollCategoryConfig.Tem (bigcategory);
		if (ik.iconDragRemove) {
			return;
		}
		string category = subcategory != string.Empty ? subcategory : bigcategory;
		List<string> list;
		m_selectedItemsMap.TryGetValue (bigcategory, out list);
		if (list == null) {
			list = new List<string> ();
		}
		string itemKey = category + "_" + usertag;

		// Multi-select adds or removes just this key and leaves other selected keys in place.
		if (ik.multiSelect && list != null) {
			int index = -1;
			for (int i = 0; i < list.Count; i++) {
				if (object.Equals (list [i], itemKey)) {
					index = i;
					break;
				}
			}
			if (isSelected == false && index >=0) {
				list.Remove (list [index]);
			}
			if (isSelected && index < 0) {
				list.Add (itemKey);
			}
		} else {
			list.Clear ();
			if (isSelected) {
				list.Add (itemKey);
			}
		}
		// The list is stored again under the big category, then the icons are redrawn.
		m_selectedItemsMap.Remove (bigcategory);

		m_selectedItemsMap.Add (bigcategory, list);
		refreshItemsSelectState (bigcategory);
	}

	/// <summary>
	/// Assignment replaces any handlers added with += through the events.
	/// </summary>
	public void setOnTouchAble(EventNormal _event){this.OnTouchBegin = _event;}
	public void setOnWillMoveTo(EventMoving _event){this.OnMoving = _event;}
	public void setOnTouchEnded(EventNormal _event){this.OnTouchEnd = _event;}
	public void setOnClick(EventNormal _event){this.OnClick = _event;}
	public void setOnDragOut(EventNormal _event){this.OnDragOut = _event;}

	public void setGameNumberKey(string key){
		m_gameNameKey = key;
	}

	public void setMaxIconCount(int count){
		m_maxIconCount = count;
	}

	/// <summary>
	/// Inserts an atlas icon just below the tag-0 slot; type-2 panels are ignored.
	/// </summary>
	public void addItemByAtlas(string subcategory,string atlasName,string spriteName,string key){
		if (m_scrollType == 2) {
			return;
		}
		m_isAddDiyIcon = true;
		ZJScrollItem barItem = null;
		int tagOffset = 0;
		if (m_allItems.Count > 0 && m_allItems [0].getUserTag () == 0) {
			tagOffset = 1;
		}
		int itemsCount = m_allItems.Count - m_oriIconCount;
		// At the cap the oldest added icon is dropped and the call repeats: e.g. 13 config icons
		// with cancel, cap 2 and 15 icons gives index 15 - 13 - 1 + 1 = 2, the earlier of the two
		// added icons.
		if (itemsCount >= m_maxIconCount && m_maxIconCount > 0) {
			int offset = m_allItems.Count - m_oriIconCount - 1 + tagOffset;
			GameObject.Destroy (m_allItems [offset].gameObject);
			m_allItems.RemoveAt (offset);
			addItemByAtlas (subcategory, atlasName, spriteName,key);
			return;
		}

		Vector3 mpos = mItemOffset + (float)tagOffset * Vector3.down * mItemSpace;
		barItem = ZJScrollItem.create("prefab/ScrollItemUtil", atlasName,spriteName,m_itemsScroll.transform, subcategory, eItemState.eItemEnable, key, mpos, m_dragLayer.transform);
		m_allItems.Insert (tagOffset, barItem);


		// Icons after the insert point move down one slot to keep spacing.
		for (int i = tagOffset + 1; i < m_allItems.Count; i++) {
			mpos = mItemOffset + (float)i * Vector3.down * mItemSpace;
			m_allItems [i].updateIconPos (mpos);
		}

		barItem.setIsDragIcon(true);
		if (m_direction == eDirection.eDirectionLeft) {
			barItem.setDragValue (new Vector2 (20.0f,0.0f));
		} else {
			barItem.setDragValue (new Vector2 (-20.0f,0.0f));
		}

		barItem.setOnTouchAble (new EventNormal (OnItemTouchAble));
		barItem.setOnWillMoveTo (new EventMoving (OnItemWillMoveTo));
		barItem.setOnTouchEnded (new EventNormal (OnItemTouchEnded));
		barItem.setDragEvent (new EventNormal (OnDragOutItem));
		barItem.setOnClick (new EventNormal (OnItemSelectedItem));

		// The list is moved to its end so the icon just added is visible.
		m_itemsScroll.UpdatePosition ();
		m_itemsScroll.verticalScrollBar.value = 1f;
		WJNGUITools.ScrollViewAutoScroll (m_itemsScroll, 9999999, 0f);

		m_isAddDiyIcon = false;
	}
	/// <summary>
	/// Only queues the icon; it appears when createScrollItems next builds this category.
	/// </summary>
	public void addItemByPath2(string cate,string spritePath2D){
		DiyIconInfo d = new DiyIconInfo ();
		d.cate = cate;
		d.spritepath = spritePath2D;
		m_diyIconList.Add (d);
	}
	/// <summary>
	/// Used during createScrollItems on a list that is not yet m_allItems; states are filled in
	/// afterwards by loadItems.
	/// </summary>
	public void addItemByPath2(string subcategory,string spritePath2D,string key,ref List<ZJScrollItem> list){
		m_isAddDiyIcon = true;
		ZJScrollItem barItem = null;
		int tagOffset = 0;
		if (list.Count > 0 && list [0].getUserTag () == 0) {
			tagOffset = 1;
		}
		int itemsCount = list.Count - m_oriIconCount;
		// At the cap the entry at list.Count - m_oriIconCount is removed along with its state, and
		// the call repeats with that entry's key; e.g. 13 config icons with cancel and 15 in the
		// list gives index 2.
		if (itemsCount >= m_maxIconCount && m_maxIconCount > 0) {
			int offset = list.Count - m_oriIconCount;
			string key2 = list [offset].getItemKey ();
			m_itemsState.Remove (key2);
			GameObject.Destroy (list [offset].gameObject);
			list.RemoveAt (offset);
			addItemByPath2 (subcategory, spritePath2D, key2, ref list);
			return;
		}

		Vector3 mpos = mItemOffset + (float)tagOffset * Vector3.down * mItemSpace;
		// The new tag is one past the last, e.g. 13 with 12 tagged icons and a cancel slot.
		barItem = ZJScrollItem.create("prefab/ScrollItemUtil", m_itemsScroll.transform, subcategory, list.Count - tagOffset + 1, spritePath2D, eItemState.eItemEnable, key, mpos, m_dragLayer.transform);
		list.Insert (tagOffset, barItem);

		for (int i = tagOffset + 1; i < list.Count; i++) {
			mpos = mItemOffset + (float)i * Vector3.down * mItemSpace;
			list [i].updateIconPos (mpos);
		}

		barItem.setIsDragIcon(true);
		if (m_direction == eDirection.eDirectionLeft) {
			barItem.setDragValue (new Vector2 (20.0f,0.0f));
		} else {
			barItem.setDragValue (new Vector2 (-20.0f,0.0f));
		}

		barItem.setOnTouchAble (new EventNormal (OnItemTouchAble));
		barItem.setOnWillMoveTo (new EventMoving (OnItemWillMoveTo));
		barItem.setOnTouchEnded (new EventNormal (OnItemTouchEnded));
		barItem.setDragEvent (new EventNormal (OnDragOutItem));
		barItem.setOnClick (new EventNormal (OnItemSelectedItem));

		m_itemsScroll.UpdatePosition ();
		m_itemsScroll.verticalScrollBar.value = 1f;
		WJNGUITools.ScrollViewAutoScroll (m_itemsScroll, 9999999, 0f);

		m_isAddDiyIcon = false;
	}
	/// <summary>
	/// Like addItemByAtlas but from a sprite path; it also registers the key in m_itemsState as
	/// enabled.
	/// </summary>
	public void addItemByPath(string subcategory,string spritePath2D,string key = ""){
		if (m_scrollType == 2) {
			return;
		}
		m_isAddDiyIcon = true;
		ZJScrollItem barItem = null;
		int tagOffset = 0;
		if (m_allItems.Count > 0 && m_allItems [0].getUserTag () == 0) {
			tagOffset = 1;
		}
		int itemsCount = m_allItems.Count - m_oriIconCount;
		// At the cap the entry at m_allItems.Count - m_oriIconCount is removed along with its
		// state, and its key is reused for the new icon.
		if (itemsCount >= m_maxIconCount && m_maxIconCount > 0) {
			int offset = m_allItems.Count - m_oriIconCount;
			string key2 = m_allItems [offset].getItemKey ();
			m_itemsState.Remove (key2);
			GameObject.Destroy (m_allItems [offset].gameObject);
			m_allItems.RemoveAt (offset);
			addItemByPath (subcategory,spritePath2D,key2);
			return;
		}
		// Default key is the next tag, e.g. "cat_13" when 12 tagged icons follow a cancel slot.
		if (key == string.Empty) {
			key = subcategory + "_" + (m_allItems.Count - tagOffset + 1);
		}
		Vector3 mpos = mItemOffset + (float)tagOffset * Vector3.down * mItemSpace;
		barItem = ZJScrollItem.create("prefab/ScrollItemUtil", m_itemsScroll.transform, subcategory, m_allItems.Count - tagOffset + 1, spritePath2D, eItemState.eItemEnable, key, mpos, m_dragLayer.transform);
		// Remove before Add so a reused key cannot throw.
		m_itemsState.Remove (key);
		m_itemsState.Add (key, eItemState.eItemEnable);
		
		m_allItems.Insert (tagOffset, barItem);


		for (int i = tagOffset + 1; i < m_allItems.Count; i++) {
			mpos = mItemOffset + (float)i * Vector3.down * mItemSpace;
			m_allItems [i].updateIconPos (mpos);
		}

		barItem.setIsDragIcon(true);
		if (m_direction == eDirection.eDirectionLeft) {
			barItem.setDragValue (new Vector2 (20.0f,0.0f));
		} else {
			barItem.setDragValue (new Vector2 (-20.0f,0.0f));
		}

		barItem.setOnTouchAble (new EventNormal (OnItemTouchAble));
		barItem.setOnWillMoveTo (new EventMoving (OnItemWillMoveTo));
		barItem.setOnTouchEnded (new EventNormal (OnItemTouchEnded));
		barItem.setDragEvent (new EventNormal (OnDragOutItem));
		barItem.setOnClick (new EventNormal (OnItemSelectedItem));

		m_itemsScroll.UpdatePosition ();
		m_itemsScroll.verticalScrollBar.value = 1f;
		WJNGUITools.ScrollViewAutoScroll (m_itemsScroll, 9999999, 0f);

		m_isAddDiyIcon = false;
	}

}
