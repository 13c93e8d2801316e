/*
 * Shows a popup with a localized daily tip; it scales in and any button press hides it.
 */
using UnityEngine;

public class Dailytip : PopupBoxBase
{
    public Dailytip ()
    {
    }

    void Start()
    {
        GameUtils.setGameObjectDepth (gameObject,2000);
        GameUtils.setBoxcolliderDepth (gameObject,2000);
    }

    void Update()
    {
     
    }
        

    static public void ShowDialog(){
        // Created under "UI Root", shown with the ScaleOutback mode, and given a popup sound.
        GameObject prefab = Common.InstantiateDump ("prefab/dailytip", GameObject.Find("UI Root"),true);

        prefab.GetComponent<Dailytip>().Show(null, PopupBoxBase.PopupMode.ScaleOutback);
        Common.PlaySoundEffect("Common:popup");
    }

	protected override void SuperAwake()
	{
		base.SuperAwake ();

		// Reads the localized text when the popup wakes, so it is in place before Show runs.
		GameObject contentObj = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "content");
		UILabel label = WJUtils.FindGameObjectByNameInAllChildren (contentObj, "dailytiplabel").GetComponent<UILabel> ();
		if (label != null) {
			label.text = MessageTemplate.Tem ("dailytip:dailytiplabel").Text;		
		}
	}
    public void OnButtonClick ()
    {    
		Hide(null, true);
    }

}
