/*
 * Shows a yes/no popup built from the "prefab/leave" prefab under "UI Root", and when either
 * button is pressed it runs the matching stored callback and hides. ShowDialog creates and shows
 * the popup, stores both callbacks and swaps the close sound for the popup sound. SuperAwake fills
 * the label from a message template.
 */
using UnityEngine;

public class Leave:PopupBoxBase
{
    /// <summary>
    /// The callbacks are static, so each ShowDialog call replaces those stored by the previous one.
    /// A null callback means that button only hides the dialog.
    /// </summary>
    static ED_Void m_YesCallback = null;
    static ED_Void m_NoCallback = null;

    void Start()
    {
		// The widget depth and the collider depth both get the same value, so drawing order and
		// click order agree.
		GameUtils.setGameObjectDepth(gameObject, 2200);
		GameUtils.setBoxcolliderDepth(gameObject, 2200);
    }

    void Update()
    {

    }

    public static void ShowDialog(ED_Void yescallback = null, ED_Void nocallback = null)
    {
        GameObject temp = Common.InstantiateDump("prefab/leave", GameObject.Find("UI Root"), true);
        temp.GetComponent<Leave>().Show(null, PopupBoxBase.PopupMode.ScaleOutback);
        m_YesCallback = yescallback;
        m_NoCallback = nocallback;
        Common.StopSoundEffect("Common:close");
        Common.PlaySoundEffect("Common:popup");
    }
    
    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject frame = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "frame");
        UILabel leaveLabel = WJUtils.FindGameObjectByNameInAllChildren(frame, "leavelabel").GetComponent<UILabel>();
        if (leaveLabel != null)
        {
            leaveLabel.text = MessageTemplate.Tem("leave:leavelabel").Text;
        }
    }

    public void OnButtonClick()
    {
        // Chooses the action by the name of the clicked button's GameObject. Any other name skips
        // both callbacks and just hides.
        string btname = UIButton.current.name;
        if (btname == "no")
        {
            if (m_NoCallback != null)
            {
                m_NoCallback();
            }
        }
        else if (btname == "yes")
        {
            if (m_YesCallback != null)
            {
                m_YesCallback();
            }
        }
        // Runs after the callback, whichever button was pressed.
        Hide(null, true);
    }
}
