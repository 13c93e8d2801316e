/*
 * Popup dialog with Yes, No and OK buttons selected by a bit mask. Popup instantiates the prefab
 * under "UI Root", adds this component and stores the text, flags and callback. SuperStart reads
 * those fields to wire the buttons and to show or hide each one. Each click hides the box and then
 * passes its Result to the callback.
 */
using UnityEngine;

public class MessageBox : PopupBoxBase
{
	/// <summary>
	/// Values are bit flags to combine with | in MsgBoxFlag; All (7) sets all three.
	/// </summary>
	public enum Result
	{
		Yes = 1,
		No = 2,
		OK = 4,
		All = 7,
	}
	
	public delegate void EventMessageBoxCallback(Result result);


	protected UILabel mLabelText;
	protected UIButton mButtonYes;
	protected UIButton mButtonNo;
	protected UIButton mButtonOK;

	public EventMessageBoxCallback OnCallback;
	//buttons
	public int MsgBoxFlag = (int)Result.Yes;
	public string Text = string.Empty;

	public static MessageBox Popup(
		  string text
		, int msgboxFlag = (int)Result.Yes | (int)Result.No
		, EventMessageBoxCallback callback = null
		, string prefabPath = "UI/MessageBox"
	)
	{
		GameObject go = WJUtils.InstantiatePrefab (
			                prefabPath
			                , GameObject.Find ("UI Root")
		                );
		
		MessageBox mb = go.AddComponent<MessageBox>();
		mb.Show(null, PopupMode.ScaleOutbackWithAlpha);
		// SuperStart reads these fields, so they must be set before it runs.
		mb.MsgBoxFlag = msgboxFlag;
		mb.OnCallback = callback;
		mb.Text = text;

		return mb;
	}

	protected override void SuperStart()
	{
		base.SuperStart();
		
		mLabelText = WJUtils.FindComponent<UILabel> (gameObject, "Description");
		mButtonYes = WJUtils.FindComponent<UIButton> (gameObject, "Yes");
		mButtonNo  = WJUtils.FindComponent<UIButton> (gameObject, "No");
		mButtonOK  = WJUtils.FindComponent<UIButton> (gameObject, "Ok");

		mButtonOK.onClick.Add(new EventDelegate(this, "OnClickOk"));
		mButtonNo.onClick.Add(new EventDelegate(this, "OnClickNo"));
		mButtonYes.onClick.Add(new EventDelegate(this, "OnClickYes"));

		
		// With the default flag 3 (Yes|No), Yes and No are shown and OK is hidden.
		mButtonNo.gameObject.SetActive  ((MsgBoxFlag & (int)Result.No)  == 0 ? false : true);
		mButtonOK.gameObject.SetActive  ((MsgBoxFlag & (int)Result.OK)  == 0 ? false : true );
		mButtonYes.gameObject.SetActive ((MsgBoxFlag & (int)Result.Yes) == 0 ? false : true);

		mLabelText.text = Text;
	}



	private void OnClickOk(){
		Hide(null, true);
		
		if(OnCallback != null)
			OnCallback(Result.OK);
	}

	private void OnClickYes(){
		Hide(null, true);

		if (OnCallback != null) {
			OnCallback (Result.Yes);
		}
	}

	private void OnClickNo(){
		Hide(null, true);
		
		
		if(OnCallback != null)
			OnCallback(Result.No);
	}
}
