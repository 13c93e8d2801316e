using UnityEngine;

// The one-level scroll menu (prefab/ScrollLayer): the items of one category in a bar at the side of the screen.
public class ScrollLayer : ScrollBaseLayer {

	public static ScrollLayer create (eDirection direction, string category, Transform parent) {
		ScrollLayer layer = WJUtils.InstantiatePrefab ("prefab/ScrollLayer", parent.gameObject).AddComponent<ScrollLayer> ();
		layer.Init (1, direction, parent);
		layer.loadItemsWithCategory (category);
		return layer;
	}
}
