using UnityEngine;

// Throws a deleted sticker away: it flies up and falls along a parabola from its place, spinning, and is
// destroyed after the given time.
public class PaoWuLine : MonoBehaviour {

	const float kSpeedX = 300f, kSpeedY = 600f, kGravity = 2000f, kSpin = 360f;
	float m_time = 0f, m_duration = 0f;
	Vector3 m_start;

	public void setPoint (float duration, Vector3 localStart) {
		m_duration = duration;
		m_start = localStart;
	}

	void Update () {
		m_time += Time.deltaTime;
		transform.localPosition = m_start + new Vector3 (kSpeedX * m_time, kSpeedY * m_time - 0.5f * kGravity * m_time * m_time, 0f);
		transform.Rotate (0f, 0f, -kSpin * Time.deltaTime);
		if (m_time >= m_duration) Destroy (gameObject);
	}
}
