// Stand-in for NGUI's panels and scrolling (NGUI is not here): UIPanel (alpha, depth, sorting, clip
// region and offset), UIScrollView (moves its content and shifts the clip region back, as NGUI does:
// MoveRelative, SetDragAmount, UpdatePosition, dragging through UIDragScrollView, springing
// back within its bounds, onDragStarted/onDragFinished/onStoppedMoving), its scroll bars (UIProgressBar,
// UIScrollBar: value in 0..1, onChange) and SpringPanel, which springs a panel to a position over time on
// the engine's clock. There is no momentum after a drag.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIPanel : MonoBehaviour, IStateText
{
	float mAlpha = 1f;
	Vector4 mClipRange;

	public List<UIWidget> widgets = new List<UIWidget>();
	public int depth;
	public int sortingOrder;
	public bool useSortingOrder;
	public string sortingLayerName;
	public Vector2 clipOffset;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>The clip rectangle: centre x, y and size z, w in the panel's space; a zero size clips nothing.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	internal bool clipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	/// <summary>The visible rectangle in the panel's space: the clip region moved by the clip offset, or the screen.</summary>
	internal Vector4 finalClipRegion
	{
		get
		{
			if (!clipped) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + clipOffset.x, mClipRange.y + clipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public void AddWidget(UIWidget w) { if (w != null && !widgets.Contains(w)) widgets.Add(w); }
	public void RemoveWidget(UIWidget w) { widgets.Remove(w); }

	/// <summary>How far content spanning min..max must move to lie within the visible rectangle (or to cover it, when larger).</summary>
	internal Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 areaMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		Vector2 areaMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		Vector3 offset = Vector3.zero;
		for (int i = 0; i < 2; i++)
		{
			float diff = (max[i] - min[i]) - (areaMax[i] - areaMin[i]);
			if (diff > 0f) { areaMin[i] -= diff; areaMax[i] += diff; }
			if (min[i] < areaMin[i]) offset[i] += areaMin[i] - min[i];
			if (max[i] > areaMax[i]) offset[i] -= max[i] - areaMax[i];
		}
		return offset;
	}

	public string StateText
	{
		get
		{
			string s = string.Format(CultureInfo.InvariantCulture, "alpha {0:0.##}, depth {1}", mAlpha, depth);
			if (clipped) s += string.Format(CultureInfo.InvariantCulture, ", clip {0}", finalClipRegion);
			return s;
		}
	}
}

public class UIProgressBar : MonoBehaviour, IStateText
{
	float mValue = 1f;

	public string StateText { get { return "value " + mValue.ToString("0.###", CultureInfo.InvariantCulture); } }

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (gameObject.activeInHierarchy && enabled) EventDelegate.Execute(onChange);
		}
	}
}

public class UIScrollBar : UIProgressBar { }

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;

	UIProgressBar mHorizontal, mVertical;
	bool mPressed, mDragStarted, mShouldMove, mIgnoreCallbacks;
	Vector3 mLastPos;
	Vector2 mDragStartOffset;

	public UIPanel panel { get { return (UIPanel)gameObject.FindComponent(typeof(UIPanel)); } }

	public UIProgressBar horizontalScrollBar { get { return Bar(ref mHorizontal, "Horizontal Scroll Bar"); } set { Wire(ref mHorizontal, value); } }
	public UIProgressBar verticalScrollBar { get { return Bar(ref mVertical, "Vertical Scroll Bar"); } set { Wire(ref mVertical, value); } }

	// A scroll view of the missing scene files has its scroll bars there too: blank ones, made on first lookup.
	UIProgressBar Bar(ref UIProgressBar bar, string name)
	{
		if (bar == null && gameObject.m_IsPlaceholder) Wire(ref bar, transform.Find(name).GetComponent<UIScrollBar>());
		return bar;
	}

	void Wire(ref UIProgressBar bar, UIProgressBar value)
	{
		bar = value;
		if (value != null) value.onChange.Add(new EventDelegate(OnScrollBar));
	}

	bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// <summary>The bounds of the widgets below the scroll view, in its own space.</summary>
	public Bounds bounds
	{
		get
		{
			bool any = false;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
				foreach (Vector3 corner in w.worldCorners)
				{
					Vector3 p = transform.InverseTransformPoint(corner);
					min = any ? Vector3.Min(min, p) : p;
					max = any ? Vector3.Max(max, p) : p;
					any = true;
				}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	/// <summary>Moves the content by an offset in its parent's space; the clip region shifts back so it stays in place.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
		UpdateScrollbars();
	}

	void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
	}

	/// <summary>Scrolls to a position between the content's ends: 0 shows the left (top) end, 1 the right (bottom) end.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = p.finalClipRegion;
		float ox = Mathf.Lerp(b.min.x + clip.z * 0.5f, b.max.x - clip.z * 0.5f, x);
		float oy = Mathf.Lerp(b.max.y - clip.w * 0.5f, b.min.y + clip.w * 0.5f, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		Vector4 cr = p.baseClipRegion;
		p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
		if (updateScrollbars) UpdateScrollbars();
	}

	/// <summary>Moves the content to where the scroll bars say.</summary>
	public void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		SetDragAmount(mHorizontal != null ? mHorizontal.value : 0f, mVertical != null ? mVertical.value : 0f, false);
		mIgnoreCallbacks = false;
	}

	/// <summary>Sets the scroll bars from where the content is.</summary>
	internal void UpdateScrollbars()
	{
		UIPanel p = panel;
		if (p == null || (mHorizontal == null && mVertical == null)) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		mIgnoreCallbacks = true;
		if (mHorizontal != null && b.max.x > b.min.x) mHorizontal.value = BarValue(b.min.x, b.max.x, clip.x, clip.z, false);
		if (mVertical != null && b.max.y > b.min.y) mVertical.value = BarValue(b.min.y, b.max.y, clip.y, clip.w, true);
		mIgnoreCallbacks = false;
	}

	static float BarValue(float min, float max, float center, float view, bool inverted)
	{
		float before = center - view * 0.5f - min, after = max - (center + view * 0.5f);
		float pad = before + after;
		if (Mathf.Abs(pad) <= 0.001f) return inverted ? 0f : 1f;
		return inverted ? 1f - before / pad : before / pad;
	}

	void DisableSpring()
	{
		SpringPanel sp = (SpringPanel)gameObject.FindComponent(typeof(SpringPanel));
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Springs the content back so that it lies within the panel's clip region (nothing without clipping).</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null || !p.clipped) return false;
		Bounds b = bounds;
		Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) constraint.x = 0f;
		if (!canMoveVertically) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (instant) { MoveRelative(constraint); return true; }
		Vector3 pos = transform.localPosition + constraint;
		SpringPanel.Begin(gameObject, new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z), 8f);
		return true;
	}

	/// <summary>A touch on the content pressed or released (UIDragScrollView hands it on).</summary>
	public void Press(bool pressed)
	{
		if (UICamera.currentTouch == null || !enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			DisableSpring();
			mLastPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
			mShouldMove = true;
			mPressed = true;
			mDragStarted = false;
			return;
		}
		if (!mPressed) return;
		mPressed = false;
		RestrictWithinBounds(false);
		if (mDragStarted && onDragFinished != null) onDragFinished();
	}

	/// <summary>The pressed touch moved: the content follows it along the scroll view's movement.</summary>
	public void Drag()
	{
		if (!mPressed || UICamera.currentTouch == null || !enabled || !gameObject.activeInHierarchy) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			mDragStartOffset = UICamera.currentTouch.totalDelta;
			if (onDragStarted != null) onDragStarted();
		}
		Vector3 current = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos - mDragStartOffset);
		Vector3 offset = transform.InverseTransformDirection(current - mLastPos);
		mLastPos = current;
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		MoveAbsolute(transform.TransformDirection(offset));
	}

	void LateUpdate()
	{
		if (!mShouldMove || mPressed) return;
		SpringPanel sp = (SpringPanel)gameObject.FindComponent(typeof(SpringPanel));
		if (sp != null && sp.enabled) return;
		mShouldMove = false;
		if (onStoppedMoving != null) onStoppedMoving();
	}
}

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	/// <summary>Springs the object's panel towards a local position.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	// A spring of the missing scene files is idle until the code sets it going.
	void Awake()
	{
		if (gameObject.m_IsPlaceholder) enabled = false;
	}

	void Update()
	{
		// NGUI's spring: each millisecond closes 0.001 * strength of the remaining distance.
		float ms = Mathf.Round(Mathf.Min(Time.deltaTime, 1f) * 1000f);
		float t = 1f - Mathf.Pow(1f - Mathf.Min(0.001f * strength, 1f), ms);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, t);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel p = (UIPanel)gameObject.FindComponent(typeof(UIPanel));
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
		UIScrollView sv = (UIScrollView)gameObject.FindComponent(typeof(UIScrollView));
		if (sv != null) sv.UpdateScrollbars();
		if (done && onFinished != null) onFinished();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnEnable()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag();
	}
}
