/*
 * Sets the shared flag myUtils.OnclickBool when a collider with the same name as the stored touch
 * object myUtils.m_OnclickObj enters this trigger.
 */
using UnityEngine;

public class OnClickBool : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (myUtils.m_OnclickObj != null)
        {
            if (other.gameObject.name == myUtils.m_OnclickObj.name)
            {
                myUtils.OnclickBool = true;
            }
        }
        Debug.Log("123456789");
    }

    private void OnTriggerStay(Collider other)
    {

    }

    private void OnTriggerExit(Collider other)
    {

    }
}
