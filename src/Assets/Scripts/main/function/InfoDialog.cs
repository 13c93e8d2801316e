/*
 * Shows an info popup whose three link buttons get localized captions, each found through a label
 * named after its text key. One click handler tells the buttons apart by the name of
 * UIButton.current. The close button hides the dialog. The other buttons play a click sound and
 * then open a web page, compose an email or prompt for a store rating through WJUtils.
 */
using UnityEngine;

public class InfoDialog : PopupBoxBase
{
	// Use this for initialization
	void Start ()
	{
		GameUtils.setGameObjectDepth(this.gameObject, 5900);
		GameUtils.setBoxcolliderDepth (this.gameObject, 5900);
	}
	
	public static void ShowDialog()
	{
		GameObject dialog = Common.InstantiateDump("prefab/InfoDialog", GameObject.Find("UI Root"),true);
		dialog.GetComponent<InfoDialog>().Show(null, PopupMode.ScaleOutback);
		Common.PlaySoundEffect("Common:popup");
	}
	
	protected override void SuperAwake()
	{
		base.SuperAwake();
		GameObject facebook = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ButtonFacebook");
		// The null check applies only to the UILabel component looked up on the found label
		// object.
		UILabel titleLabel = WJUtils.FindGameObjectByNameInAllChildren(facebook, "@1003").GetComponent<UILabel>();
		if(titleLabel!=null)
		{
			titleLabel.text = MessageTemplate.Tem("infoDialog:@1003").Text;
		}
		facebook = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ButtonRate");
		titleLabel = WJUtils.FindGameObjectByNameInAllChildren(facebook, "@1004").GetComponent<UILabel>();
		if(titleLabel!=null)
		{
			titleLabel.text = MessageTemplate.Tem("infoDialog:@1004").Text;
		}
		facebook = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ButtonEmail");
		titleLabel = WJUtils.FindGameObjectByNameInAllChildren(facebook, "@1002").GetComponent<UILabel>();
		if(titleLabel!=null)
		{
			titleLabel.text = MessageTemplate.Tem("infoDialog:@1002").Text;
		}
	}
	
	public void OnButtonClick()
	{
		// These names must match the button GameObject names in the prefab; any other name does
		// nothing.
		string name = UIButton.current.name;
		if(name=="ButtonClose")
		{
			Hide(null, true);
		}
		else if(name=="ButtonFacebook")
		{
			Common.PlaySoundEffect("Common:button");
			WJUtils.OpenURL("http://www.facebook.com/ExampleGameStudio");
		}
		else if(name=="ButtonEmail")
		{
			Common.PlaySoundEffect("Common:button");
			// The single argument joins the recipient and the subject with a vertical bar, and the
			// subject ends with the app's version name.
			WJUtils.SendEMail("contact@gamestudio.example|Feedback about Princess Libby Dessert Maker!(Android) V"+WJUtils.GetThisAppVerName());
		}
		else if(name=="ButtonRate")
		{
			Common.PlaySoundEffect("Common:button");
			WJUtils.PromptForRating("","If you like this game please rate it to keep free updates coming. Thanks!","https://play.google.com/store/apps/details?id=com.example.dessertmaker");
		}
	}
}
