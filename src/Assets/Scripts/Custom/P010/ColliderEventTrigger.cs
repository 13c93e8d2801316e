using UnityEngine;

// Tells whether its object is inside the collider of the object named triggerName (any collider when empty).
public class ColliderEventTrigger : MonoBehaviour {

	public string triggerName = "";
	public bool IsInCollider { get; private set; }
	int contactCount;

	bool Matches (Collider other) {
		return triggerName == "" || other.gameObject.name == triggerName;
	}

	void OnTriggerEnter (Collider other) {
		if (Matches (other)) {
			contactCount++;
			IsInCollider = true;
		}
	}

	void OnTriggerExit (Collider other) {
		if (Matches (other)) {
			// Counting contacts keeps IsInCollider true while another matching collider still
			// overlaps after one leaves.
			contactCount--;
			IsInCollider = contactCount > 0;
		}
	}
}
