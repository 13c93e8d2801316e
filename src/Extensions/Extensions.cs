/*
 * Extension methods let page code call object and rendering operations directly on GameObjects,
 * components, panels, skeletons, colors and strings. Most forward to UnityEngine or to the game's
 * helper classes. Parent, layer and order are kept through SaveUserData under fixed keys, so each
 * Save call pairs with its Restore on the same object.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using WelneVan;

namespace Extensions
{
	// Shortcuts of the pages on their objects; where the game's helpers hold the work, they call them.
	public static partial class Extensions
	{
		public static T Show<T>(this T target) where T : Object
		{
			GameObjectOf(target).SetActive(true);
			return target;
		}

		public static T Hide<T>(this T target) where T : Object
		{
			GameObjectOf(target).SetActive(false);
			return target;
		}

		private static GameObject GameObjectOf(Object target)
		{
			// A target that is neither a GameObject nor a Component fails this cast with an
			// InvalidCastException.
			return target is GameObject go ? go : ((Component)target).gameObject;
		}

		public static void Destroy(this GameObject go)
		{
			// Object.Destroy removes the object at the end of the current frame, not at once.
			Object.Destroy(go);
		}

		public static void ShowGracefully<T>(this T component) where T : Component
		{
			// Same as Show: the object is activated at once.
			component.Show();
		}

		public static void HideGracefully<T>(this T component) where T : Component
		{
			component.Hide();
		}

		public static bool IsVisiable(this GameObject go)
		{
			return go.activeInHierarchy;
		}

		public static GameObject Parent(this GameObject go)
		{
			Transform parent = go.transform.parent;
			// A root object has no parent, so this gives null.
			return parent == null ? null : parent.gameObject;
		}

		public static void Parent(this GameObject go, GameObject parent)
		{
			// Assigning transform.parent keeps the world position, like ChangeParent with
			// worldPositionStays true.
			go.transform.parent = parent.transform;
		}

		public static void ChangeParent(this GameObject go, GameObject parent, bool worldPositionStays)
		{
			go.transform.SetParent(parent.transform, worldPositionStays);
		}

		public static void SaveCurrentPatent(this GameObject go)
		{
			// Stores the current parent, null for a root, under the key SavedParent that
			// RestoreSavedParent reads.
			go.SaveUserData("SavedParent", go.transform.parent);
		}

		public static void RestoreSavedParent(this GameObject go, bool worldPositionStays)
		{
			// Without a saved parent the object stays where it is.
			if (go.ContainsUserData("SavedParent"))
			{
				go.transform.SetParent((Transform)go.GetUserData("SavedParent"), worldPositionStays);
			}
		}

		public static void MarkParentAsChanged(this GameObject go)
		{
			NGUITools.MarkParentAsChanged(go);
		}

		public static GameObject FindGameObjectByNameInAllChildren(this GameObject go, string name)
		{
			return WJUtils.FindGameObjectByNameInAllChildren(go, name);
		}

		public static void ResetTransform(this GameObject go)
		{
			GameUtils.ResetTransform(go);
		}

		// Whether a point of the screen's plane is inside the box (its depth does not count).
		public static bool ContainsPoint(this BoxCollider collider, Vector3 point)
		{
			Bounds bounds = collider.bounds;
			// Edges count as inside, and z is ignored, so the point only needs to lie in the box's
			// x-y extent.
			return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
		}

		public static void Alpha(this GameObject go, float alpha)
		{
			GameUtils.SetAlpha(go, alpha);
		}

		// Sorting layer and order of the object's renderer (particles, spines) or panel.
		public static void Layer(this GameObject go, string layerName)
		{
			// An object with both a renderer and a UIPanel gets the layer on both; one with
			// neither is left unchanged.
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null)
			{
				renderer.sortingLayerName = layerName;
			}
			UIPanel panel = go.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.Layer(layerName);
			}
		}

		public static void Order(this GameObject go, int order)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null)
			{
				renderer.sortingOrder = order;
			}
			UIPanel panel = go.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.SortingOrder(order);
			}
		}

		public static void Layer(this UIPanel panel, string layerName)
		{
			panel.sortingLayerName = layerName;
		}

		public static void SortingOrder(this UIPanel panel, int order)
		{
			panel.sortingOrder = order;
		}

		public static void SaveCurrentLayerAndOrder(this GameObject go)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null)
			{
				// Nothing is saved for an object without a renderer, so a later restore does
				// nothing for it.
				go.SaveUserData("SavedLayer", renderer.sortingLayerName);
				go.SaveUserData("SavedOrderInLayer", renderer.sortingOrder);
			}
		}

		public static int GetSavedOrderInLayer(this GameObject go)
		{
			return (int)go.GetUserData("SavedOrderInLayer");
		}

		public static void RestoreSavedLayerAndOrder(this GameObject go)
		{
			Renderer renderer = go.GetComponent<Renderer>();
			// Only the order key is checked, since the save step stores layer and order together.
			if (renderer != null && go.ContainsUserData("SavedOrderInLayer"))
			{
				renderer.sortingLayerName = (string)go.GetUserData("SavedLayer");
				renderer.sortingOrder = go.GetSavedOrderInLayer();
			}
		}

		public static void PlayShakeAnim(this GameObject go, float firstDelay = 0.0f, float duration = 0.6f, float interval = 6.0f, int repeatTimes = -1)
		{
			AnimationHelper.PlayShakeAnim(go, firstDelay, duration, interval, repeatTimes);
		}

		public static void PlaySuspenAnim(this GameObject go)
		{
			AnimationHelper.PlaySuspenAnim(go);
		}

		public static TrackEntry Play(this SkeletonAnimation anim, string animationName, bool loop = false)
		{
			// Sets the animation on track 0, replacing whatever plays there, and returns its track
			// entry.
			return anim.state.SetAnimation(0, animationName, loop);
		}

		public static Color SetColorTransparent(this Color color)
		{
			// Color is a struct, so the caller's value is unchanged; only the returned copy has
			// alpha 0.
			color.a = 0f;
			return color;
		}

		public static int GetNumberInName(this string name, int length = 1)
		{
			return Utility.GetNumberInName(name, length);
		}

		public static GameObject WJFind(this string name)
		{
			return Utility.WJFind(name);
		}
	}
}
