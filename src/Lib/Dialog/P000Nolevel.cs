/*
 * Opens a one-button popup at depth 2400 from the "prefab/nolevel" resource, with a spoken voice
 * clip as well as the usual popup sound. SuperAwake fills its label from the message table, and
 * the button only hides it.
 */
using UnityEngine;

public class Nolevel : PopupBoxBase
{
    public Nolevel()
    {

    }

    void Start()
    {
        GameUtils.setGameObjectDepth(this.gameObject, 2400);
        GameUtils.setBoxcolliderDepth(this.gameObject, 2400);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public static void ShowDialog()
    {
        GameObject dlgRoot = Common.InstantiateDump("prefab/nolevel", GameObject.Find("UI Root"), true);
        dlgRoot.GetComponent<Nolevel>().Show(null, PopupMode.ScaleOutback);
        GameUtils.playVoice("Common:041",0,0);
        Common.PlaySoundEffect("Common:popup");

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject frame = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "frame");
        UILabel label = WJUtils.FindGameObjectByNameInAllChildren(frame, "nolevellabel").GetComponent<UILabel>();
        if(label != null)
        {
            // The wording comes from the "nolevel:nolevellabel" message entry, so text changes
            // belong in that table, not in the prefab.
            label.text = MessageTemplate.Tem("nolevel:nolevellabel").Text;
        }
    }

    public void OnButtonClick()
    {
        Hide(null, true);
    }
}
