// The game's tool helpers: whether an object's screen point lies on a target's enabled collider,
// positions between an object's space and the world, textures from files or Resources onto
// UITextures, springs and sorting orders of panels and Spine animations, and the saved positions,
// scales and user data of objects (kept by DataManagerShortcuts).
using System.IO;
using UnityEngine;

public static class GameTool
{
	public enum PointType { x }

	public static T FindComponent<T>(GameObject go, bool inChildren) where T : Component
	{
		return inChildren ? go.GetComponentInChildren<T>(true) : go.GetComponent<T>();
	}

	/// <summary>Whether the screen point of obj lies on an enabled collider of target (an active one).</summary>
	public static bool RayCastHit2D(GameObject target, GameObject obj, Camera camera = null)
	{
		if (target == null || obj == null || !target.activeInHierarchy) return false;
		Camera cam = camera != null ? camera : Camera.main;
		Vector3 point = cam.WorldToScreenPoint(obj.transform.position);
		foreach (Collider c in target.GetComponents<Collider>())
			if (c.enabled && IsUnder(cam, c.bounds, point)) return true;
		foreach (Collider2D c in target.GetComponents<Collider2D>())
			if (c.enabled && IsUnder(cam, c.bounds, point)) return true;
		return false;
	}

	static bool IsUnder(Camera cam, Bounds bounds, Vector3 point)
	{
		Vector3 lo = cam.WorldToScreenPoint(bounds.min), hi = cam.WorldToScreenPoint(bounds.max);
		return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y;
	}

	public static Vector3 World2Location(GameObject obj, Vector3 world, bool self = false) { return GameUtils.World2Location(obj, world, self); }
	public static Vector3 World2Location(Transform tf, Vector3 world, bool self = false) { return GameUtils.World2Location(tf, world, self); }
	public static Vector3 Location2World(GameObject obj, Vector3 location, bool self = false) { return GameUtils.Location2World(obj, location, self); }

	public static Vector3 OnlySetVectorOne(float f, Vector3 old, PointType t)
	{
		old[(int)t] = f;
		return old;
	}

	public static SpringPanel SpringPanelBegin(GameObject go, Vector3 pos, float strength, bool destroyOld = true)
	{
		return GameUtils.SpringPanelBegin(go, pos, strength, destroyOld);
	}

	public static void SetTexture2UITexture(GameObject go, string path) { SetTexture2UITexture(go.GetComponent<UITexture>(), path); }

	/// <summary>The texture of a file when there is one at the path, else of Resources.</summary>
	public static void SetTexture2UITexture(UITexture uiTexture, string path)
	{
		Texture2D tex = GameUtils.GetTexture(path);
		uiTexture.mainTexture = tex != null ? tex : Resources.Load<Texture2D>(path);
	}

	public static bool FileExists(string path) { return File.Exists(path); }

	public static void setAnimationSortOrder(Component anim, Component reference, int offset = 0)
	{
		setAnimationSortOrder(anim.gameObject, reference.gameObject, offset);
	}

	/// <summary>Draws the animation's renderer at the reference's sorting order (its renderer's, else its panel's) plus offset.</summary>
	public static void setAnimationSortOrder(GameObject anim, GameObject reference, int offset = 0)
	{
		MeshRenderer r = anim.GetComponent<MeshRenderer>();
		if (r != null) r.sortingOrder = SortingOrderOf(reference) + offset;
	}

	static int SortingOrderOf(GameObject go)
	{
		MeshRenderer r = go.GetComponent<MeshRenderer>();
		if (r != null) return r.sortingOrder;
		UIPanel panel = go.GetComponentInParent<UIPanel>();
		return panel != null ? panel.sortingOrder : 0;
	}

	/// <summary>The panels of target take the sorting order of the panel that holds from.</summary>
	public static void SetPanelSortingOrder(GameObject from, GameObject target)
	{
		UIPanel panel = from.GetComponentInParent<UIPanel>();
		if (panel == null) return;
		foreach (UIPanel p in target.GetComponentsInChildren<UIPanel>(true)) p.sortingOrder = panel.sortingOrder;
	}

	public static void SaveCurrentLocalPosition(GameObject go) { DataManagerShortcuts.SaveCurrentLocalPosition(go); }
	public static Vector3 GetSavedLocalPositon(GameObject go) { return DataManagerShortcuts.GetSavedLocalPositon(go); }
	public static void SaveCurrentLocalScale(GameObject go) { DataManagerShortcuts.SaveCurrentLocalScale(go); }
	public static void SaveUserData(Object target, object key, object value) { DataManagerShortcuts.SaveUserData(target, key, value); }
	public static object GetUserData(Object target, object key) { return DataManagerShortcuts.GetUserData(target, key); }
}
