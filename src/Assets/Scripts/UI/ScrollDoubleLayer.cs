/*
 * Builds a two-level menu in two steps. create loads the prefab and calls Init with 2, and
 * initCategoryIcons only stores the offset, count and names. Start later turns those into
 * clickable icons and loads the first category's items. Each icon's click reloads the item bar
 * through loadItemsWithCategory and then runs the callback set by setClickCategoryCallback.
 */
using UnityEngine;

// The two-level scroll menu (prefab/ScrollLayer): a bar of category icons, and beside it the items of the
// category last tapped (the first one at the start).
public class ScrollDoubleLayer : ScrollBaseLayer {

	ED_Void m_clickCategoryCallback;
	int m_categoryCount;
	string[] m_categories;

	public static ScrollDoubleLayer create (eDirection direction, Transform parent) {
		ScrollDoubleLayer layer = WJUtils.InstantiatePrefab ("prefab/ScrollLayer", parent.gameObject).AddComponent<ScrollDoubleLayer> ();
		layer.Init (2, direction, parent);
		return layer;
	}

	//菜单的图标和第一类的物品在菜单Start时才做出来(打开菜单的页面Start之后)
	public void initCategoryIcons (int count, float offsetX, float offsetY, params string[] categories) {
		mCategoryOffset = new Vector3 (offsetX, offsetY);
		m_categoryCount = count;
		m_categories = categories;
	}

	void Start () {
		// Nothing is built if initCategoryIcons has not run before Start.
		if (m_categories == null) return;
		for (int i = 0; i < m_categoryCount; i++) {
			string category = m_categories [i];
			ScrollCategoryConfig cfg = ScrollCategoryConfig.Tem (category);
			UISprite icon = NGUITools.AddSprite (m_categoryScroll.gameObject, Resources.Load (cfg.iconPath, typeof (UIAtlas)) as UIAtlas, cfg.IconName);
			icon.name = category;
			// Icons stack downward from the offset, one category space per index, so the third
			// icon (i = 2) sits two spaces below it.
			icon.transform.localPosition = mCategoryOffset + (float)i * Vector3.down * mCategorySpace;
			icon.gameObject.AddComponent<BoxCollider> ();
			// category is declared inside the loop, so each icon's handler keeps its own name.
			icon.gameObject.AddComponent<NGUIEventDelegate> ().OnSingleClick += delegate (NGUIEventDelegate sender) {
				loadItemsWithCategory (category);
				if (m_clickCategoryCallback != null) m_clickCategoryCallback ();
			};
			m_firstIconList.Add (icon);
		}
		loadItemsWithCategory (m_categories [0]);
	}

	public void setClickCategoryCallback (ED_Void callback) {
		m_clickCategoryCallback = callback;
	}
}
