/*
 * Every public create overload funnels into the private one. It clones the prefab, binds the named
 * children, stores the item's data and hooks a new DragObject's begin, move and end events to this
 * item's handlers. onMoving sums drag steps until they pass the drag value, then clones the icon
 * object into the drag layer and moves that copy instead of the item. m_dragOut, reset on each
 * press, then gates the end callback and blocks OnClick.
 */
using UnityEngine;

// One item of a scroll menu (prefab/ScrollItemUtil: bg, icon, texture, selected, lock, num). It keeps the item's
// category, tag, key and lock state, shows them, and turns touches into the menu's callbacks: a click is OnClick;
// a drag out of the bar (past the drag value) of an unlocked draggable item takes a copy of its icon along
// (getUserData), firing the drag-out event, then OnWillMoveTo on each step and OnTouchEnded on release.
public class ZJScrollItem : MonoBehaviour {

	public UISprite m_itemBg;
	UISprite m_icon, m_selected, m_lock;
	UITexture m_texture;
	UILabel m_num;
	GameObject m_iconGo;

	string m_userString, m_itemKey;
	int m_userTag;
	eItemState m_state;
	bool m_isSelected = false, m_isDragIcon = false, m_dragOut = false;
	Vector2 m_dragValue, m_dragged;
	GameObject m_userData;
	Transform m_dragLayer;
	DragObject m_drag;
	EventNormal m_onTouchAble, m_onTouchEnded, m_onDragOut, m_onClick;
	EventMoving m_onWillMoveTo;

	public static ZJScrollItem create (string prefab, Transform parent, eItemState state, int usertag, string subcategory, Vector3 pos, Transform dragLayer) {
		// The key is subcategory, underscore, tag: subcategory "hat" with tag 3 gives "hat_3".
		return create (prefab, parent, subcategory, usertag, state, subcategory + "_" + usertag, pos, dragLayer);
	}

	public static ZJScrollItem create (string prefab, string atlasName, string spriteName, Transform parent, string subcategory, eItemState state, string key, Vector3 pos, Transform dragLayer) {
		// The tag is parsed from the text after the last underscore, so "hat_12" gives 12. With no
		// underscore the whole key is parsed, and a non-numeric tail makes int.Parse throw.
		ZJScrollItem item = create (prefab, parent, subcategory, int.Parse (key.Substring (key.LastIndexOf ('_') + 1)), state, key, pos, dragLayer);
		item.freshIconTexture (atlasName, spriteName);
		return item;
	}

	public static ZJScrollItem create (string prefab, Transform parent, string subcategory, int usertag, string spritePath2D, eItemState state, string key, Vector3 pos, Transform dragLayer) {
		ZJScrollItem item = create (prefab, parent, subcategory, usertag, state, key, pos, dragLayer);
		GameTool.SetTexture2UITexture (item.m_texture, spritePath2D);
		// The texture, not the sprite, becomes the object copied when the item is dragged out.
		item.m_iconGo = item.m_texture.gameObject;
		return item;
	}

	static ZJScrollItem create (string prefab, Transform parent, string subcategory, int usertag, eItemState state, string key, Vector3 pos, Transform dragLayer) {
		GameObject go = WJUtils.InstantiatePrefab (prefab, parent.gameObject);
		go.transform.localPosition = pos;
		ZJScrollItem item = go.AddComponent<ZJScrollItem> ();
		// Each of the six children must exist under these names, or GetComponent is called on null
		// and this throws.
		item.m_itemBg = go.transform.Find ("bg").GetComponent<UISprite> ();
		item.m_icon = go.transform.Find ("icon").GetComponent<UISprite> ();
		item.m_texture = go.transform.Find ("texture").GetComponent<UITexture> ();
		item.m_selected = go.transform.Find ("selected").GetComponent<UISprite> ();
		item.m_lock = go.transform.Find ("lock").GetComponent<UISprite> ();
		item.m_num = go.transform.Find ("num").GetComponent<UILabel> ();
		item.m_iconGo = item.m_icon.gameObject;
		item.m_userString = subcategory;
		item.m_userTag = usertag;
		item.m_state = state;
		item.m_itemKey = key;
		item.m_dragLayer = dragLayer;
		// The DragObject on the same object receives NGUI's press and drag messages and forwards
		// them to the three handlers below.
		item.m_drag = go.AddComponent<DragObject> ();
		item.m_drag.OnTouchBegin += item.onTouchBegin;
		item.m_drag.OnMoving += item.onMoving;
		item.m_drag.OnTouchEnd += item.onTouchEnd;
		item.setSelectedIcon (false);
		item.doRefresh ();
		return item;
	}

	bool onTouchBegin (DragObject drag) {
		m_dragged = Vector2.zero;
		m_dragOut = false;
		if (m_onTouchAble != null) m_onTouchAble (this, drag);
		return false;
	}

	bool onMoving (DragObject drag, Vector2 delta) {
		if (!m_dragOut) {
			m_dragged += delta;
			// Returning true stops DragObject from moving the item itself. The item drags out only
			// when it is draggable and enabled, and the summed drag projected on the drag value
			// reaches its length. With drag value (100, 0), a sum of (60, 30) gives 6000 < 10000
			// and stays, while (110, -40) gives 11000 and drags out. A zero drag value drags out
			// on the first step.
			if (!m_isDragIcon || m_state != eItemState.eItemEnable || Vector2.Dot (m_dragged, m_dragValue) < m_dragValue.sqrMagnitude) {
				return true;
			}
			m_dragOut = true;
			// The copy starts at the icon's world position. The lines below then move it to the
			// finger on this and every later step, keeping its own depth.
			m_userData = Instantiate (m_iconGo, m_dragLayer);
			m_userData.transform.position = m_iconGo.transform.position;
			if (m_onDragOut != null) m_onDragOut (this, drag);
		}
		Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
		m_userData.transform.position = new Vector3 (pos.x, pos.y, m_userData.transform.position.z);
		if (m_onWillMoveTo != null) m_onWillMoveTo (this, m_userData.transform.position, drag);
		return true;
	}

	bool onTouchEnd (DragObject drag) {
		// Only a touch that dragged out reports its end; a plain press and release reports nothing
		// here.
		if (m_dragOut && m_onTouchEnded != null) m_onTouchEnded (this, drag);
		return false;
	}

	void OnClick () {
		// A touch that dragged out is not also a click; the flag stays set until the next press.
		if (!m_dragOut && m_onClick != null) m_onClick (this, m_drag);
	}

	public void freshIconTexture (string atlasName, string spriteName) {
		m_icon.atlas = Resources.Load (atlasName, typeof (UIAtlas)) as UIAtlas;
		m_icon.spriteName = spriteName;
	}

	// Shows the lock state: the lock mark for a locked item, with its heart cost or level.
	public void doRefresh () {
		m_lock.gameObject.SetActive (m_state != eItemState.eItemEnable);
		m_lock.spriteName = "lock_" + (int)m_state;
		m_num.gameObject.SetActive (m_state == eItemState.eItemNeedStar || m_state == eItemState.eItemNeedLevel);
	}

	public void setHeartNum (int num) { m_num.text = num.ToString (); }
	public void setLevelNum (int num) { m_num.text = num.ToString (); }

	public void setSelectedIcon (bool selected) {
		m_isSelected = selected;
		m_selected.gameObject.SetActive (selected);
	}

	public void setSelectedIconName (string name) { m_selected.spriteName = name; }
	public bool isSelected () { return m_isSelected; }
	public eItemState getIconState () { return m_state; }
	/// <summary>
	/// Changing the state does not redraw the lock; call doRefresh afterwards.
	/// </summary>
	public void setIconState (eItemState state) { m_state = state; }
	public string getItemKey () { return m_itemKey; }
	public string getUserString () { return m_userString; }
	public int getUserTag () { return m_userTag; }
	public GameObject getUserData () { return m_userData; }
	public void updateIconPos (Vector3 pos) { transform.localPosition = pos; }
	public void setIsDragIcon (bool isDrag) { m_isDragIcon = isDrag; }
	public void setDragValue (Vector2 value) { m_dragValue = value; }
	public void setOnTouchAble (EventNormal e) { m_onTouchAble = e; }
	public void setOnWillMoveTo (EventMoving e) { m_onWillMoveTo = e; }
	public void setOnTouchEnded (EventNormal e) { m_onTouchEnded = e; }
	public void setDragEvent (EventNormal e) { m_onDragOut = e; }
	public void setOnClick (EventNormal e) { m_onClick = e; }
}
