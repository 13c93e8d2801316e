using UnityEngine;
using System;

// An object the finger can hold and drag: NGUI's press and drag messages become OnTouchBegin, OnMoving (with the
// drag step) and OnTouchEnd. While held it is raised by TouchEffectPositionBy and grown by TouchEffectScaleBy;
// a drag step that no OnMoving handler takes (returns true) moves it with the finger.
public class DragObject : MonoBehaviour {

	public event Func<DragObject, bool> OnTouchBegin;
	public event Func<DragObject, Vector2, bool> OnMoving;
	public event Func<DragObject, bool> OnTouchEnd;

	public Vector3 TouchEffectPositionBy = Vector3.zero;
	public Vector3 TouchEffectScaleBy = new Vector3 (0.1f, 0.1f, 0f);

	void OnPress (bool pressed) {
		float sign = pressed ? 1f : -1f;
		transform.localPosition += TouchEffectPositionBy * sign;
		transform.localScale += TouchEffectScaleBy * sign;
		Func<DragObject, bool> handler = pressed ? OnTouchBegin : OnTouchEnd;
		if (handler != null) handler (this);
	}

	void OnDrag (Vector2 delta) {
		if (OnMoving != null && OnMoving (this, delta)) return;
		Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
		transform.position = new Vector3 (pos.x, pos.y, transform.position.z);
	}
}
