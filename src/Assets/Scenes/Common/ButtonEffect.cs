using UnityEngine;

// Press feedback of a button: it shrinks a little while held.
public class ButtonEffect : MonoBehaviour {

	Vector3 m_scale;

	void OnPress (bool pressed) {
		if (pressed) {
			m_scale = transform.localScale;
			transform.localScale = m_scale * 0.9f;
		} else {
			transform.localScale = m_scale;
		}
	}
}
