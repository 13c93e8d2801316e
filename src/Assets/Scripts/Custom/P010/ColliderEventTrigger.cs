using UnityEngine;

// Tells whether its object is inside the collider of the object named triggerName (any collider when empty).
public class ColliderEventTrigger : MonoBehaviour {

	public string triggerName = "";
	public bool IsInCollider { get; private set; }

	bool Matches (Collider other) {
		return triggerName == "" || other.gameObject.name == triggerName;
	}

	void OnTriggerEnter (Collider other) {
		if (Matches (other)) IsInCollider = true;
	}

	void OnTriggerExit (Collider other) {
		if (Matches (other)) IsInCollider = false;
	}
}
