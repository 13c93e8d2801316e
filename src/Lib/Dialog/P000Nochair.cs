/*
 * Shows a one-button popup. ShowDialog creates the prefab under the scene's "UI Root" object and
 * opens it with a scale animation and a sound, SuperAwake fills the label from the message table,
 * and the button hides it again.
 */
using UnityEngine;

public class Nochair : PopupBoxBase
{
    public Nochair()
    {

    }

    void Start()
    {
        // Draw and touch depth 1400 sets where this popup sits in the ordering of the other
        // dialogs, each of which sets its own fixed depth in Start.
        GameUtils.setGameObjectDepth(this.gameObject, 1400);
        GameUtils.setBoxcolliderDepth(this.gameObject, 1400);
    }
    public static void ShowDialog()
    {
        GameObject dlgRoot = Common.InstantiateDump("prefab/nochair", GameObject.Find("UI Root"), true);
        dlgRoot.GetComponent<Nochair>().Show(null, PopupMode.ScaleOutback);
        Common.PlaySoundEffect("Common:popup");

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject frame = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "frame");
        UILabel label = WJUtils.FindGameObjectByNameInAllChildren(frame, "nochairlabel").GetComponent<UILabel>();
        if(label != null)
        {
            label.text = MessageTemplate.Tem("nochair:nochairlabel").Text;
        }
    }

    public void OnButtonClick()
        {
            Hide(null, true);
        }
}
