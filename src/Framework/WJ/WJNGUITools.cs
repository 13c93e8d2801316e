// The game's NGUI helpers: sprites and buttons added under a parent, and a scroll view scrolled back to
// its start after a delay, quicker the higher the strength (30: half a second).
using DG.Tweening;
using UnityEngine;

public static class WJNGUITools
{
	/// <summary>A pixel-perfect sprite named after its sprite, under the parent.</summary>
	public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName, int depth)
	{
		UISprite sprite = NGUITools.AddSprite(parent, atlas, spriteName, depth);
		sprite.name = spriteName;
		sprite.MakePixelPerfect();
		return sprite;
	}

	/// <summary>A button named after its sprite, under the parent: the sprite, a collider of its size, and a click calling the target's method.</summary>
	public static GameObject AddButton(GameObject parent, UIAtlas atlas, string spriteName, int depth, MonoBehaviour target, string method)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = spriteName;
		UISprite sprite = AddSprite(go, atlas, spriteName, depth);
		go.AddComponent<BoxCollider>().size = new Vector3(sprite.width, sprite.height, 0f);
		UIButton button = go.AddComponent<UIButton>();
		button.tweenTarget = sprite.gameObject;
		button.onClick.Add(new EventDelegate(target, method));
		return go;
	}

	public static void ScrollViewAutoScroll(UIScrollView scrollView, int strength, float delay)
	{
		float duration = 15f / strength;
		var h = scrollView.horizontalScrollBar;
		if (h != null) DOTween.To(() => h.value, v => h.value = v, 0f, duration).SetDelay(delay);
		var v2 = scrollView.verticalScrollBar;
		if (v2 != null) DOTween.To(() => v2.value, v => v2.value = v, 0f, duration).SetDelay(delay);
	}
}
