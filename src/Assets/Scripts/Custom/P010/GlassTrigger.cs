/*
 * Tracks whether this object's trigger collider currently overlaps an object whose name equals
 * GoName, setting IsInGlass on enter and clearing it on exit.
 */
using UnityEngine;

public class GlassTrigger : MonoBehaviour {

    public bool IsInGlass = false;
    public string GoName = "glass";

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == GoName)
        {
            IsInGlass = true;
            Debug.Log("Enter");
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.name == GoName) {
            IsInGlass = false;
            Debug.Log("Exit");
        }
    }
}
