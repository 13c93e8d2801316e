/*
 * Adds extension methods so page code can call the game's search, collider and animation helpers
 * on the GameObject itself. Every method except SetDepth passes its arguments unchanged and
 * returns the helper's result. SetDepth is the only one with logic of its own.
 */
using UnityEngine;

// The pages' shortcuts on their objects that hand on to the game's helpers (GameUtils, WJUtils,
// HfAnimationUtils), as DataManagerShortcuts does for the saved positions.
public static class GameObjectShortcuts
{
	public static GameObject FindGameObjectByName(this GameObject go, string name)
	{
		return WJUtils.FindGameObjectByName(go, name);
	}

	public static void ActiveBoxCollider(this GameObject go, bool enable)
	{
		GameUtils.SetBoxcolliderEnable(go, enable);
	}

	/// <summary>
	/// Sets the depth on whichever of UIWidget and UIPanel the object carries, on both if it has
	/// both; with neither it does nothing.
	/// </summary>
	public static void SetDepth(this GameObject go, int depth)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.depth = depth;
		}
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.depth = depth;
		}
	}

	public static float playBounceAction(this GameObject go, float timeScale = 1f, bool playSound = false)
	{
		return GameUtils.playBounceAction(go, timeScale, playSound);
	}

	public static void playBreathAction(this GameObject go)
	{
		GameUtils.playBreathAction(go);
	}

	public static void playBreathTipAction(this GameObject go, bool repeat = true)
	{
		GameUtils.playBreathTipAction(go, repeat);
	}

	/// <summary>
	/// Returns the float from GameUtils.playSkeletonAnimation; callback may be left null.
	/// </summary>
	public static float playSkeletonAnimation(this GameObject go, string aniName, ED_Void callback = null)
	{
		return GameUtils.playSkeletonAnimation(go, aniName, callback);
	}

	public static void ShowScaleHint(this GameObject go, float scaleRatio = 0.05f, float startDelay = 5f, bool isLoops = true, float restartDelay = 5f)
	{
		HfAnimationUtils.ShowScaleHint(go, scaleRatio, startDelay, isLoops, restartDelay);
	}
}
