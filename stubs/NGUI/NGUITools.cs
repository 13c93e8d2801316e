// Stand-in for NGUI's buttons, event delegates, anchors and helpers (NGUI is not here): UIButton runs its
// onClick list on a click (UIButton.current set meanwhile) and keeps its colours and normal sprite;
// EventDelegate calls a callback or a method by name (a parameter left unset); UIAnchor places its object at a side of the
// screen plus a pixel offset when it starts; NGUITools adds children, widgets and sprites, finds
// components up the hierarchy and re-finds widgets' panels after a move.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Calls the callback, or the target's method of that name (a parameter gets its default value, as NGUI passes an unset one); false if there is none to call.</summary>
	public bool Execute()
	{
		if (mCallback == null && mTarget != null)
		{
			MethodInfo m = EngineLoop.FindMethod(mTarget.GetType(), mMethodName, 0);
			if (m == null || m.ReturnType != typeof(void)) return false;
			MonoBehaviour target = mTarget;
			if (m.GetParameters().Length == 0) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, m);
			else mCallback = () => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[1], null);
		}
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Runs each delegate of the list; an exception is logged and the rest still run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			try { d.Execute(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	static UIButton() { EngineLoop.OnReset += () => current = null; }

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	string mNormalSprite;

	/// <summary>The sprite shown when the button is not pressed; setting it shows it on the target's sprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = (UISprite)(tweenTarget != null ? tweenTarget : gameObject).FindComponent(typeof(UISprite));
			if (sp != null) sp.spriteName = value;
		}
	}

	void OnClick()
	{
		if (current != null || !enabled || UICamera.Untouchable(gameObject) != null) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 pixelOffset = Vector2.zero;

	/// <summary>Puts the object at its side of the screen, moved by the pixel offset.</summary>
	void Start()
	{
		Camera cam = UICamera.mainCamera;
		if (cam == null) return;
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
			: side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? Screen.width : Screen.width * 0.5f;
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
			: side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? Screen.height : Screen.height * 0.5f;
		Vector3 v = cam.ScreenToWorldPoint(new Vector3(Mathf.Round(x + pixelOffset.x), Mathf.Round(y + pixelOffset.y), 0f));
		transform.position = new Vector3(v.x, v.y, transform.position.z);
	}
}

public static class NGUITools
{
	/// <summary>A new child object at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child object carrying a T, named after T ("UIWidget" gives "Widget").</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string name = typeof(T).Name;
		go.name = name.StartsWith("UI") ? name.Substring(2) : name;
		return go.AddComponent<T>();
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	/// <summary>A new child sprite of the atlas, drawn above the widgets under go unless a depth is given.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = int.MaxValue)
	{
		if (depth == int.MaxValue)
		{
			depth = 0;
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth + 1);
		}
		UISprite sprite = AddChild<UISprite>(go);
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>The T on the object or the nearest of its parents that has one; nothing is made.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			Component c = t.gameObject.FindComponent(typeof(T));
			if (c != null) return (T)c;
		}
		return null;
	}

	/// <summary>After the object moved to another parent, its widgets find their panel again.</summary>
	public static void MarkParentAsChanged(GameObject go)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.ParentHasChanged();
	}
}
