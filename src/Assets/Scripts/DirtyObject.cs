using UnityEngine;

// A view that redraws itself (OnDoRefresh) once after Dirty() is called, and once at the start.
public class DirtyObject : MonoBehaviour {

	bool m_dirty = true;

	public void Dirty () {
		m_dirty = true;
	}

	void LateUpdate () {
		if (m_dirty) {
			m_dirty = false;
			OnDoRefresh ();
		}
	}

	protected virtual void OnDoRefresh () {
	}
}
