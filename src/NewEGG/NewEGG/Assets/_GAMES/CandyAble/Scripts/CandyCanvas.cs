using UnityEngine;

// A drawing canvas on the UITexture of its object. Its mask is a real texture (at most kMaxSize pixels a side,
// handed to the material as _DrawTex): a brush stroke along the touch paints the brush colour into the mask (a
// clear colour erases); the material shows the target texture (_TargetTex) where the mask is painted and the
// origin (_MainTex) elsewhere. The fill percentage is the share of painted mask pixels.
public class CandyCanvas : MonoBehaviour {

	const float kBrushRadius = 30f;
	const int kMaxSize = 256;

	Texture2D m_mask;
	Color[] m_pixels;
	float m_scale;
	bool m_drawing = false;
	Vector2 m_last;

	Material CanvasMaterial { get { return GetComponent<UITexture> ().material; } }

	public void SetDefaultCanvasMaterial () {
		UITexture widget = GetComponent<UITexture> ();
		m_scale = Mathf.Min (1f, (float)kMaxSize / Mathf.Max (widget.width, widget.height));
		m_mask = new Texture2D (Mathf.Max (1, Mathf.RoundToInt (widget.width * m_scale)), Mathf.Max (1, Mathf.RoundToInt (widget.height * m_scale)));
		m_pixels = new Color[m_mask.width * m_mask.height];
		if (CanvasMaterial != null) CanvasMaterial.SetTexture ("_DrawTex", m_mask);
		ClearDrawRender ();
	}

	public void SetOriginTexture (string path) {
		CanvasMaterial.SetTexture ("_MainTex", Resources.Load<Texture> (path));
	}

	public void SetTargetTexture (string path) {
		CanvasMaterial.SetTexture ("_TargetTex", Resources.Load<Texture> (path));
	}

	public void Clear () {
		ClearDrawRender ();
	}

	public void ClearDrawRender () {
		System.Array.Clear (m_pixels, 0, m_pixels.Length);
		m_mask.SetPixels (m_pixels);
		m_mask.Apply ();
	}

	public void BeginDraw (Vector3 worldPos, Color color, Vector3 scale) {
		m_drawing = false;
		DrawPoint (worldPos, color, scale);
	}

	// Paints the stroke from the last point to this one; true when the brush touched the canvas.
	public bool DrawPoint (Vector3 worldPos, Color color, Vector3 scale) {
		Vector3 local = transform.InverseTransformPoint (worldPos);
		Vector2 p = new Vector2 (local.x * m_scale + m_mask.width / 2f, local.y * m_scale + m_mask.height / 2f);
		float radius = Mathf.Max (1f, kBrushRadius * scale.x * m_scale);
		Vector2 from = m_drawing ? m_last : p;
		int steps = Mathf.Max (1, Mathf.CeilToInt (Vector2.Distance (from, p) / (radius / 2f)));
		bool touched = false;
		for (int i = 0; i <= steps; i++) {
			touched |= Stamp (Vector2.Lerp (from, p, (float)i / steps), radius, color);
		}
		m_drawing = true;
		m_last = p;
		m_mask.SetPixels (m_pixels);
		m_mask.Apply ();
		return touched;
	}

	bool Stamp (Vector2 c, float r, Color color) {
		bool touched = false;
		int w = m_mask.width, h = m_mask.height;
		for (int y = Mathf.Max (0, Mathf.FloorToInt (c.y - r)); y <= Mathf.Min (h - 1, Mathf.CeilToInt (c.y + r)); y++) {
			for (int x = Mathf.Max (0, Mathf.FloorToInt (c.x - r)); x <= Mathf.Min (w - 1, Mathf.CeilToInt (c.x + r)); x++) {
				if ((x - c.x) * (x - c.x) + (y - c.y) * (y - c.y) <= r * r) {
					m_pixels [y * w + x] = color;
					touched = true;
				}
			}
		}
		return touched;
	}

	public void EndDraw () {
		m_drawing = false;
	}

	public float GetFillPercent () {
		int painted = 0;
		foreach (Color c in m_pixels) {
			if (c.a > 0f) painted++;
		}
		return (float)painted / m_pixels.Length;
	}

	public bool IsFinishDraw (float percent) {
		return GetFillPercent () >= percent;
	}

	// The drawn picture at the texture's size: the target where the mask is painted, the origin elsewhere.
	public void SaveResultToTexture (ref Texture2D result) {
		Texture2D origin = CanvasMaterial.GetTexture ("_MainTex") as Texture2D;
		Texture2D target = CanvasMaterial.GetTexture ("_TargetTex") as Texture2D;
		Color[] pixels = new Color[result.width * result.height];
		for (int y = 0; y < result.height; y++) {
			for (int x = 0; x < result.width; x++) {
				bool painted = m_pixels [y * m_mask.height / result.height * m_mask.width + x * m_mask.width / result.width].a > 0f;
				Texture2D source = painted ? target : origin;
				pixels [y * result.width + x] = source == null ? default (Color) : source.GetPixel (x * source.width / result.width, y * source.height / result.height);
			}
		}
		result.SetPixels (pixels);
		result.Apply ();
	}
}
