/*
 * Opens a one-button tip popup at depth 3500 from the "prefab/p003_tip" resource. SuperAwake fills
 * its text from the "p003:pictip" message entry, and the button handler closes it.
 */
using UnityEngine;

public class P003Tip : PopupBoxBase
{
    public P003Tip()
    {

    }

    void Start()
    {
        GameUtils.setGameObjectDepth(this.gameObject, 3500);
        GameUtils.setBoxcolliderDepth(this.gameObject, 3500);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public static void ShowDialog()
    {
        GameObject dlgRoot = Common.InstantiateDump("prefab/p003_tip", GameObject.Find("UI Root"), true);
        dlgRoot.GetComponent<P003Tip>().Show(null, PopupMode.ScaleOutback);
        Common.PlaySoundEffect("Common:popup");

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject content = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "content");
        UILabel label = WJUtils.FindGameObjectByNameInAllChildren(content, "pictip").GetComponent<UILabel>();
        if(label != null)
        {
            // The label is filled during SuperAwake, so the text is set while the popup is being
            // prepared, before Start sets its depth.
            label.text = MessageTemplate.Tem("p003:pictip").Text;
        }
    }

    public void OnButtonClick()
    {
        Hide(null, true);
    }
}
