// tap and drag: a touch delivered through NGUI's UICamera stand-in, a frame passing between its steps
// so that the game's Update and coroutines see the touch held. A touch reaches an object that is active
// in the hierarchy, whose collider, if it has one, is enabled, and that no cover drawn above takes.
using UnityEngine;

public static class TouchInput
{
	const int DragSteps = 10;

	/// <summary>Presses and releases on the object, a frame between.</summary>
	public static string Tap(GameObject target)
	{
		string path = Path(target), why = UICamera.Untouchable(target);
		if (why != null) return "tap " + path + ": nothing touched (" + why + ")";
		UICamera.MouseOrTouch touch = NewTouch(target);
		Send(touch, true, false);
		EngineLoop.Step();
		string held = touch.pressed != null ? "released" : "the game had ended the touch";
		Send(touch, false, true);
		return "tap " + path + ": pressed, " + held;
	}

	/// <summary>Presses on one object, moves the touch in steps (a frame each) to the other's screen position, or to
	/// the point that many pixels right and up of it, releases there.</summary>
	public static string Drag(GameObject from, GameObject to, Vector2 offset = default(Vector2))
	{
		string fromPath = Path(from), toPath = Path(to), why = UICamera.Untouchable(from);
		if (why != null) return "drag " + fromPath + ": nothing touched (" + why + ")";
		UICamera.MouseOrTouch touch = NewTouch(from);
		Vector2 start = touch.pos, end = (Vector2)UICamera.mainCamera.WorldToScreenPoint(to.transform.position) + offset;
		Send(touch, true, false);
		EngineLoop.Step();
		for (int i = 1; i <= DragSteps; i++)
		{
			touch.lastPos = touch.pos;
			touch.pos = Vector2.Lerp(start, end, (float)i / DragSteps);
			touch.delta = touch.pos - touch.lastPos;
			Send(touch, false, false);
			EngineLoop.Step();
		}
		touch.delta = Vector2.zero;
		string over = UICamera.Untouchable(to);
		touch.current = over == null ? to : null;
		string moved = "pressed, moved " + Mathf.RoundToInt((end - start).magnitude) + " px, ";
		if (touch.pressed == null) moved += "the game had ended the touch";
		else moved += (touch.dragStarted ? "dragged" : "too short to drag") + ", released over " + (over == null ? toPath : "nothing (" + toPath + " " + over + ")");
		Send(touch, false, true);
		return "drag " + fromPath + ": " + moved;
	}

	static UICamera.MouseOrTouch NewTouch(GameObject target)
	{
		Vector2 pos = UICamera.mainCamera.WorldToScreenPoint(target.transform.position);
		return new UICamera.MouseOrTouch { pos = pos, lastPos = pos, current = target };
	}

	static void Send(UICamera.MouseOrTouch touch, bool pressed, bool released)
	{
		UICamera.current = UICamera.mainCamera.GetComponent<UICamera>();
		UICamera.currentTouch = touch;
		UICamera.current.ProcessTouch(pressed, released);
		UICamera.current = null;
		UICamera.currentTouch = null;
	}

	static string Path(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
