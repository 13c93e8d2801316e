/*
 * Photo popup. ShowDialog stores the file path and close callback in static fields, then
 * instantiates the prefab. SuperAwake reads the path to fill the photo and to load that image as
 * the current screenshot. Buttons are dispatched by name: share sends the last screenshot, close
 * hides and calls the callback, and show opens Showtip. Hiding releases the screenshot.
 */
using UnityEngine;

public class Albumpic : PopupBoxBase {
	static  string m_filepath= string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	static ED_Void m_closeCallback;
	public static void ShowDialog(string filepath,ED_Void callback=null)
	{
		m_closeCallback = callback;
		// Set before instantiating, so SuperAwake can read it; the static fields hold only one
		// dialog's path and callback at a time.
		m_filepath = filepath;
		GameObject go = Common.InstantiateDump ("prefab/albumpic", GameObject.Find ("UI Root"),true);
		go.GetComponent<Albumpic> ().Show (null, PopupMode.ScaleOutback);
		Common.PlaySoundEffect ("Common:popup");
	}
	protected override void SuperAwake()
	{
		base.SuperAwake();
		GameObject content = WJUtils.FindGameObjectByName(gameObject, "content");
		GameObject bg = WJUtils.FindGameObjectByName(content, "bg");
		GameObject photo = WJUtils.FindGameObjectByNameInAllChildren (bg, "photo");
		if (photo != null) {
			GameTool.SetTexture2UITexture(photo,  m_filepath);
		}

		// Tries Resources first, then falls back to GameUtils.GetTexture. The texture is saved to
		// disk and loaded as the screenshot that the share button later sends.
		Texture2D texture = Resources.Load<Texture2D>(m_filepath);
		if(texture == null)
			texture = GameUtils.GetTexture(m_filepath);
		if(texture != null)
		{
			string filename = GameUtils.saveTexture2dToDisk(texture);
			
			WJUtils.CaptureScreenFromFile(filename);
			
			
		}
	}
	protected override void OnHidedOver()
	{
		base.OnHidedOver();
		
		WJUtils.ReleaseLastScreenshot();
	}
	public void OnButtonClick()
	{
		string name = UIButton.current.name;
		if (name == "share") {
			WJUtils.UmengEvent("sharePhoto");
			Common.PlaySoundEffect ("Common:button");
			WJUtils.SharePhoto ( WJUtils.SaveLastScreenshot(true), string.Empty, "YOUR_SHARE_APP_ID");
		} else if (name == "close") {
			Common.PlaySoundEffect ("Common:close");
			Hide(null, true);
			if(m_closeCallback != null)
			{
				m_closeCallback();
			}
		} else if (name == "show") {
			Common.PlaySoundEffect ("Common:button");
			Showtip.ShowDialog();
		}
	}
}
