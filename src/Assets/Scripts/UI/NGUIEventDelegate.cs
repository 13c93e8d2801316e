using UnityEngine;

// The game's touch events on an object: NGUI's OnPress/OnDrag/OnClick messages become OnTouchBegin (press),
// OnMoving (each drag step), OnTouchEnd (release) and OnSingleClick (a click).
public class NGUIEventDelegate : MonoBehaviour {

	public delegate void EventParams (NGUIEventDelegate sender);

	public EventParams OnTouchBegin;
	public EventParams OnMoving;
	public EventParams OnTouchEnd;
	public EventParams OnSingleClick;

	bool m_lostFocus = false;

	void OnPress (bool pressed) {
		if (pressed) {
			m_lostFocus = false;
			if (OnTouchBegin != null) OnTouchBegin (this);
		} else if (!m_lostFocus && OnTouchEnd != null) {
			OnTouchEnd (this);
		}
	}

	void OnDrag (Vector2 delta) {
		if (!m_lostFocus && OnMoving != null) OnMoving (this);
	}

	void OnClick () {
		if (!m_lostFocus && OnSingleClick != null) OnSingleClick (this);
	}

	// The rest of the current touch (moves, release, click) is no longer this object's.
	public void RemoveEventFocus () {
		m_lostFocus = true;
	}

	// Whether new touches can start on the object; a touch already under way goes on.
	public void SetEnable (bool enable) {
		GetComponent<BoxCollider> ().enabled = enable;
	}
}
