// Stand-in for NGUI's UICamera (NGUI is not here). There is no screen to read touches from: the start's
// `tap` and `drag` commands (play/Touch.cs) fill UICamera.currentTouch and call ProcessTouch, which sends
// the messages as NGUI does: OnPress(true) on a press; OnDragStart once the touch has moved 40 pixels,
// then OnDrag(delta) on each move; on release OnDragEnd, OnPress(false), then OnClick when the touch
// did not drag away (released on the pressed object), or OnDrop(dragged) to the object under the
// release point. Messages go to active objects only. The UI camera is the scene's "UI Root/Camera".
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos, lastPos, delta, totalDelta;
		public GameObject current, last, pressed, dragged;
		public bool dragStarted;
		internal bool clickable;
	}

	const float DragThreshold = 40f;

	/// <summary>The UI camera sending events, while it sends them.</summary>
	public static UICamera current;

	/// <summary>The touch being processed.</summary>
	public static MouseOrTouch currentTouch;

	/// <summary>The camera of the first enabled UICamera; the scene's "UI Root/Camera" carries one.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in FindObjectsOfType<UICamera>())
				if (c.enabled) return c.GetComponent<Camera>();
			GameObject go = GameObject.Find("UI Root/Camera");
			if (go == null) return null;
			UICamera made = go.GetComponent<UICamera>() ?? go.AddComponent<UICamera>();
			return made.GetComponent<Camera>();
		}
	}

	/// <summary>Why a touch cannot reach the object (inactive, collider disabled, under a cover), or null if it can (the start asks before a touch).</summary>
	public static string Untouchable(GameObject go)
	{
		if (!go.activeInHierarchy) return "inactive";
		Collider col = (Collider)go.FindComponent(typeof(Collider));
		if (col != null && !col.enabled) return "collider disabled";
		Collider2D col2D = (Collider2D)go.FindComponent(typeof(Collider2D));
		if (col2D != null && !col2D.enabled) return "collider disabled";
		GameObject cover = CoverAbove(go);
		return cover == null ? null : "under " + cover.name;
	}

	// NGUI gives a touch to the topmost collider under it, panels drawn above first. Placeholders carry
	// no size and their widgets no prefab depth, so only a collider that covers the whole screen in a
	// panel drawn above the object's is known to take its touches.
	static GameObject CoverAbove(GameObject go)
	{
		Camera cam = mainCamera;
		Vector3 low = cam.ScreenToWorldPoint(Vector3.zero), high = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		int depth = PanelDepth(go);
		foreach (BoxCollider c in FindObjectsOfType<BoxCollider>())
		{
			if (!c.enabled || PanelDepth(c.gameObject) <= depth) continue;
			Bounds b = c.bounds;
			if (b.min.x <= low.x && b.min.y <= low.y && b.max.x >= high.x && b.max.y >= high.y) return c.gameObject;
		}
		return null;
	}

	static int PanelDepth(GameObject go)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
		return panel == null ? 0 : panel.depth;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Processes currentTouch: a press, its moves (the touch's delta), a release; a release while pressed ends the touch early.</summary>
	public void ProcessTouch(bool pressed, bool released)
	{
		MouseOrTouch t = currentTouch;
		if (t == null) return;
		if (t.pressed != null)
		{
			if (released) ProcessRelease(t);
			ProcessPress(t, pressed);
		}
		else if (pressed || released)
		{
			ProcessPress(t, pressed);
			if (released) ProcessRelease(t);
		}
	}

	static void ProcessPress(MouseOrTouch t, bool pressed)
	{
		if (pressed)
		{
			if (t.pressed != null) Notify(t.pressed, "OnPress", false);
			t.pressed = t.current;
			t.dragged = t.current;
			t.last = t.current;
			t.clickable = true;
			t.totalDelta = Vector2.zero;
			t.dragStarted = false;
			Notify(t.pressed, "OnPress", true);
			return;
		}
		if (t.pressed == null || (t.delta.sqrMagnitude == 0f && t.current == t.last)) return;
		t.totalDelta += t.delta;
		bool justStarted = false;
		if (!t.dragStarted && (t.last != t.current || t.totalDelta.sqrMagnitude > DragThreshold * DragThreshold))
		{
			t.dragStarted = justStarted = true;
			t.delta = t.totalDelta;
		}
		if (!t.dragStarted) return;
		if (justStarted) Notify(t.dragged, "OnDragStart", null);
		Notify(t.dragged, "OnDrag", t.delta);
		t.last = t.current;
		if (t.totalDelta.sqrMagnitude > DragThreshold * DragThreshold) t.clickable = false;
	}

	static void ProcessRelease(MouseOrTouch t)
	{
		if (t.dragStarted) Notify(t.dragged, "OnDragEnd", null);
		Notify(t.pressed, "OnPress", false);
		if (t.dragged == t.current || (t.clickable && t.totalDelta.sqrMagnitude < DragThreshold * DragThreshold))
		{
			if (t.clickable && t.pressed == t.current) Notify(t.pressed, "OnClick", null);
		}
		else if (t.dragStarted) Notify(t.current, "OnDrop", t.dragged);
		t.dragStarted = false;
		t.pressed = null;
		t.dragged = null;
	}
}
