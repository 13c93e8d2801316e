// tap and drag: touches delivered through NGUI's UICamera stand-in.
using UnityEngine;

public static class TouchInput
{
	public static string Tap(GameObject target) { return "tap: touches are not delivered yet"; }

	public static string Drag(GameObject from, GameObject to) { return "drag: touches are not delivered yet"; }
}
