/*
 * Builds the editing frame for a sticker and keeps the frame and its target moving, turning and
 * scaling together. CreateRotateScaleBox wires three touch handlers, so setCloseCallBack must be
 * called before the close handle is tapped.
 */
using UnityEngine;
using System;

// The frame around the sticker being edited (prefab/RotateScaleBox, with "close" and "rotate" handles):
// dragging the frame moves the sticker (OnMoveEnd on release), dragging the rotate handle turns and scales it
// about its centre, tapping close calls the close callback.
public class RotateScaleBox : MonoBehaviour {

	public GameObject targetGo;
	public event Action<RotateScaleBox> OnMoveEnd;
	ED_Void m_closeCallBack;

	public static RotateScaleBox CreateRotateScaleBox (GameObject target) {
		// The target must have a parent, because the frame is placed beside the target under that
		// parent.
		GameObject go = WJUtils.InstantiatePrefab ("prefab/RotateScaleBox", target.transform.parent.gameObject);
		go.transform.position = target.transform.position;
		RotateScaleBox box = go.AddComponent<RotateScaleBox> ();
		box.targetGo = target;
		NGUIEventDelegate frame = go.AddComponent<NGUIEventDelegate> ();
		frame.OnMoving += box.OnFrameMoving;
		frame.OnTouchEnd += delegate (NGUIEventDelegate sender) {
			if (box.OnMoveEnd != null) box.OnMoveEnd (box);
		};
		go.transform.Find ("close").gameObject.AddComponent<NGUIEventDelegate> ().OnSingleClick += delegate (NGUIEventDelegate sender) {
			box.m_closeCallBack ();
		};
		go.transform.Find ("rotate").gameObject.AddComponent<NGUIEventDelegate> ().OnMoving += box.OnRotateMoving;
		return box;
	}

	public void setCloseCallBack (ED_Void callback) {
		m_closeCallBack = callback;
	}

	static Vector3 TouchPosition () {
		return UICamera.mainCamera.ScreenToWorldPoint (UICamera.currentTouch.pos);
	}

	void OnFrameMoving (NGUIEventDelegate sender) {
		Vector3 pos = TouchPosition ();
		// The frame keeps its own depth, and the target is then given that same position.
		pos.z = transform.position.z;
		transform.position = pos;
		targetGo.transform.position = pos;
	}

	void OnRotateMoving (NGUIEventDelegate sender) {
		Vector3 from = sender.transform.position - transform.position;
		Vector3 to = TouchPosition () - transform.position;
		// If the handle sat on the centre, the scale division below would be by zero.
		if (from.magnitude < 0.0001f) return;
		// Example: the handle is at (1,0) from the centre and the touch is at (0,2), which gives a
		// 90 degree turn and a scale of 2.
		float angle = (Mathf.Atan2 (to.y, to.x) - Mathf.Atan2 (from.y, from.x)) * Mathf.Rad2Deg;
		float scale = new Vector2 (to.x, to.y).magnitude / new Vector2 (from.x, from.y).magnitude;
		// The handle turns and scales with the frame, so each move applies only the change since
		// the last move.
		foreach (Transform t in new Transform[] { transform, targetGo.transform }) {
			t.Rotate (0f, 0f, angle);
			t.localScale *= scale;
		}
	}
}
