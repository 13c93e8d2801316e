/*
 * Shows a yes/no tip popup at depth 3300. ShowDialog stores an optional callback, and
 * OnButtonClick runs it only when the pressed button is named "yes"; every press then hides the
 * popup.
 */
using UnityEngine;

public class P006Tip : PopupBoxBase
{
    /// <summary>
    /// Static, so each ShowDialog replaces the callback of the last one, including with null when
    /// none is passed.
    /// </summary>
    static ED_Void m_YesCallback = null;
    public P006Tip()
    {

    }

    void Start()
    {
        GameUtils.setGameObjectDepth(this.gameObject, 3300);
        GameUtils.setBoxcolliderDepth(this.gameObject, 3300);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public static void ShowDialog(ED_Void yescallback  = null)
    {
        GameObject dlgRoot = Common.InstantiateDump("prefab/p006_tip", GameObject.Find("UI Root"), true);
        dlgRoot.GetComponent<P006Tip>().Show(null, PopupMode.ScaleOutback);
        m_YesCallback = yescallback;
        Common.PlaySoundEffect("Common:popup");

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        GameObject content = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "content");
        UILabel label = WJUtils.FindGameObjectByNameInAllChildren(content, "diytip").GetComponent<UILabel>();
        if(label != null)
        {
            label.text = MessageTemplate.Tem("p006:diytip").Text;
        }
    }

    public void OnButtonClick()
    {
        // The button is identified by its GameObject name through NGUI's UIButton.current, so the
        // prefab's buttons must keep the names "yes" and "no".
        string name = UIButton.current.name;
        if(name == "no")
        {

        }
        else if (name == "yes")
        {
            if(m_YesCallback != null)
                m_YesCallback();
        }
        // Any button closes the popup, whether or not the callback ran.
        Hide(null, true);
    }
}
