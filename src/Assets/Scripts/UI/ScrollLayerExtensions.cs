using UnityEngine;
using System.Collections.Generic;

// Hiding a scroll menu for a moment (a snapshot) and bringing it back as it was.
public static class ScrollLayerExtensions {

	static List<ScrollBaseLayer> s_hidden = new List<ScrollBaseLayer> ();

	public static void HideGracefully<T> (this T layer) where T : ScrollBaseLayer {
		if (layer.gameObject.activeSelf) {
			s_hidden.Add (layer);
			layer.gameObject.SetActive (false);
		}
	}

	public static void ShowGracefully<T> (this T layer) where T : ScrollBaseLayer {
		if (s_hidden.Remove (layer)) {
			layer.gameObject.SetActive (true);
		}
	}
}
