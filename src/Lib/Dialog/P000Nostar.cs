/*
 * Opens a one-button popup at depth 2600 from the "prefab/nostar" resource. SuperAwake fills its
 * label from the message table, and the button handler closes it.
 */
using UnityEngine;

public class Nostar : PopupBoxBase
{
    public Nostar()
    {

    }

    void Start()
    {
        GameUtils.setGameObjectDepth(this.gameObject, 2600);
        GameUtils.setBoxcolliderDepth(this.gameObject, 2600);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public static void ShowDialog()
    {
        GameObject dlgRoot = Common.InstantiateDump("prefab/nostar", GameObject.Find("UI Root"), true);
        // Show is called on the new instance's component, so the prefab root must carry a Nostar
        // component, or GetComponent returns null here.
        dlgRoot.GetComponent<Nostar>().Show(null, PopupMode.ScaleOutback);
        Common.PlaySoundEffect("Common:popup");

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject frame = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "frame");
        UILabel label = WJUtils.FindGameObjectByNameInAllChildren(frame, "nostarlabel").GetComponent<UILabel>();
        if(label != null)
        {
            label.text = MessageTemplate.Tem("nostar:nostarlabel").Text;
        }
    }

    public void OnButtonClick()
    {
        Hide(null, true);
    }
}
