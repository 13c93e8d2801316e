using UnityEngine;

// Removes a played particle effect once its system has run its duration.
public class ParticleAutoDestruction : MonoBehaviour {

	void Start () {
		Destroy (gameObject, GetComponent<ParticleSystem> ().main.duration);
	}
}
