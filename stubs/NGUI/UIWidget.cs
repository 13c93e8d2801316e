// Stand-in for NGUI's widgets (NGUI is not here): UIWidget, UISprite, UILabel, UITexture and the atlas
// data sprites read (UIAtlas, UISpriteData). Nothing is drawn: each widget keeps its state (colour and
// alpha, depth, size, pivot, sprite and atlas, fill, text, texture, material), computes its corners
// and sides as NGUI does, and shows its state in the start's `tree`. An atlas holds blank placeholder
// data: a blank 100x100 texture, and for any sprite name a blank sprite covering it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour, IStateText
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Changing the pivot keeps the widget's rectangle where it is on screen, as NGUI does.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			float z = transform.localPosition.z;
			Vector3 pos = transform.position;
			pos.x += before.x - after.x;
			pos.y += before.y - after.y;
			transform.position = pos;
			pos = transform.localPosition;
			transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), z);
		}
	}

	/// <summary>The panel the widget draws in: the one set, or the nearest UIPanel up the hierarchy.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			return mPanel;
		}
		set { mPanel = value; }
	}

	internal void ParentHasChanged() { mPanel = null; }

	/// <summary>Left, bottom, right, top of the widget's rectangle in its own space.</summary>
	internal Vector4 LocalRect()
	{
		int i = (int)mPivot;
		float x0 = -(i % 3) * 0.5f * mWidth;
		float y0 = -(1f - (i / 3) * 0.5f) * mHeight;
		return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
	}

	/// <summary>Bottom-left, top-left, top-right, bottom-right corners in world space.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 r = LocalRect();
			return new Vector3[] {
				transform.TransformPoint(r.x, r.y, 0f), transform.TransformPoint(r.x, r.w, 0f),
				transform.TransformPoint(r.z, r.w, 0f), transform.TransformPoint(r.z, r.y, 0f) };
		}
	}

	/// <summary>The middles of the left, top, right and bottom sides, relative to the given transform (world space if null).</summary>
	public Vector3[] GetSides(Transform relativeTo)
	{
		Vector4 r = LocalRect();
		float cx = (r.x + r.z) * 0.5f, cy = (r.y + r.w) * 0.5f;
		Vector3[] sides = {
			transform.TransformPoint(r.x, cy, 0f), transform.TransformPoint(cx, r.w, 0f),
			transform.TransformPoint(r.z, cy, 0f), transform.TransformPoint(cx, r.y, 0f) };
		if (relativeTo != null)
			for (int i = 0; i < 4; i++) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	/// <summary>Rounds the position to whole pixels and the scale to 1, keeping its sign.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	/// <summary>Marks the widget for redrawing; nothing is drawn here.</summary>
	public void MarkAsChanged() { }

	/// <summary>Fits the object's box collider, if it has one, to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		Vector4 r = LocalRect();
		Vector3 center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f);
		BoxCollider box = gameObject.FindComponent(typeof(BoxCollider)) as BoxCollider;
		if (box != null)
		{
			box.center = new Vector3(center.x, center.y, box.center.z);
			box.size = new Vector3(mWidth, mHeight, 0f);
		}
		BoxCollider2D box2D = gameObject.FindComponent(typeof(BoxCollider2D)) as BoxCollider2D;
		if (box2D != null)
		{
			box2D.offset = center;
			box2D.size = new Vector2(mWidth, mHeight);
		}
	}

	public virtual string StateText
	{
		get
		{
			string s = string.Format(CultureInfo.InvariantCulture, "depth {0}, {1}x{2}, alpha {3:0.##}", mDepth, mWidth, mHeight, mColor.a);
			if (mColor.r != 1f || mColor.g != 1f || mColor.b != 1f)
				s += string.Format(CultureInfo.InvariantCulture, ", color ({0:0.##}, {1:0.##}, {2:0.##})", mColor.r, mColor.g, mColor.b);
			return s;
		}
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";
	float mFillAmount = 1f;

	/// <summary>The sprite's atlas; a sprite of the missing scene files reads a blank atlas.</summary>
	public UIAtlas atlas
	{
		get
		{
			if (mAtlas == null && gameObject.m_IsPlaceholder) mAtlas = Resources.Load<UIAtlas>("Atlas");
			return mAtlas;
		}
		set { mAtlas = value; }
	}

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public Texture mainTexture { get { return atlas != null ? atlas.texture : null; } }

	public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(mSpriteName) : null; }

	/// <summary>Sizes the widget to its sprite (with padding, rounded up to even), as NGUI does.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp == null || mainTexture == null) return;
		int x = sp.width + sp.paddingLeft + sp.paddingRight;
		int y = sp.height + sp.paddingTop + sp.paddingBottom;
		width = (x & 1) == 1 ? x + 1 : x;
		height = (y & 1) == 1 ? y + 1 : y;
	}

	public override string StateText
	{
		get
		{
			string s = base.StateText + ", sprite \"" + mSpriteName + "\"";
			if (mAtlas != null) s += " of \"" + mAtlas.name + "\"";
			if (mFillAmount < 1f) s += string.Format(CultureInfo.InvariantCulture, ", fill {0:0.##}", mFillAmount);
			return s;
		}
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public override string StateText { get { return base.StateText + ", text \"" + mText + "\""; } }
}

public class UITexture : UIWidget
{
	Texture mTexture;
	Material mMaterial;

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : mMaterial != null ? mMaterial.mainTexture : null; }
		set { mTexture = value; }
	}

	/// <summary>The texture's material; a texture of the missing scene files has a blank one.</summary>
	public Material material
	{
		get
		{
			if (mMaterial == null && gameObject.m_IsPlaceholder) mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			return mMaterial;
		}
		set { mMaterial = value; }
	}

	/// <summary>Sizes the widget to its texture (rounded up to even), as NGUI does.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null) return;
		width = (tex.width & 1) == 1 ? tex.width + 1 : tex.width;
		height = (tex.height & 1) == 1 ? tex.height + 1 : tex.height;
	}

	public override string StateText
	{
		get { return base.StateText + (mainTexture != null ? ", texture \"" + mainTexture.name + "\"" : ", no texture"); }
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	Texture2D mTexture;
	Dictionary<string, UISpriteData> mSprites = new Dictionary<string, UISpriteData>();

	/// <summary>The atlas texture: blank here, as the atlas files are not; opaque, as its sprites cover their rectangles.</summary>
	public Texture texture
	{
		get
		{
			if (mTexture == null)
			{
				mTexture = new Texture2D(100, 100) { name = name };
				Color32[] opaque = new Color32[100 * 100];
				for (int i = 0; i < opaque.Length; i++) opaque[i] = new Color32(255, 255, 255, 255);
				mTexture.SetPixels32(opaque);
			}
			return mTexture;
		}
	}

	/// <summary>The sprite of that name: blank placeholder data covering the blank texture (null for no name).</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		UISpriteData sp;
		if (!mSprites.TryGetValue(name, out sp))
			mSprites[name] = sp = new UISpriteData { name = name, width = texture.width, height = texture.height };
		return sp;
	}
}
