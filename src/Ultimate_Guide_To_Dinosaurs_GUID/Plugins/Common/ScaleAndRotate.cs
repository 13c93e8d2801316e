using UnityEngine;

// Marks a sticker held by two fingers at once (a pinch), so that the release of the pinch is not taken as a move.
public class ScaleAndRotate : MonoBehaviour {

	int m_touches = 0;
	bool m_multTouch = false;

	void OnPress (bool pressed) {
		m_touches = Mathf.Max (0, m_touches + (pressed ? 1 : -1));
		if (m_touches >= 2) m_multTouch = true;
	}

	public bool isMultTouch () { return m_multTouch; }
	public void setMultTouchEnable (bool enable) { m_multTouch = enable; }
}
