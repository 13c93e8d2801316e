/*
 * Runs two one-time player surveys, gender and age, each guarded by its own PlayerPrefs flag. When
 * the flag is already 1, ShowGender and ShowAge just call onclosed. Otherwise they instantiate the
 * dialog, wire its clicks with InitGender or InitAge, store onclosed and show it. An answer sends
 * an event through WJUtils.UmengEvent, keyed CN or EN by the configured language, sets the flag
 * and hides the dialog, passing onclosed to Hide. The flag is set only when an answer is given.
 */
using UnityEngine;

public class LBPlayerSurvey : PopupBoxBase
{
	/// <summary>
	/// Handed to Hide when the survey closes; stored after Init and before Show.
	/// </summary>
	private ED_Void mOnclosed;
	private UILabel mInputLabel;
	private GameObject mDeleteGo;
	public static void ShowGender(ED_Void onclosed=null)
	{
		if (PlayerPrefs.GetInt("playerSurveyGender", 0) == 1)
		{
			if(onclosed!=null)
			{
				onclosed();
			}
			return;
		}
		GameObject dialog = Common.InstantiateDump("UI/Base/survey/prefabs/gender_survey", GameObject.Find("UI Root/Screen_Center"),true);
		dialog.name = "genderDialog";
		LBPlayerSurvey bScript = dialog.GetComponent<LBPlayerSurvey>();
		bScript.InitGender();
		bScript.SetCloseEvent(onclosed);
		bScript.Show(null, PopupMode.ScaleOutback);
	}
	public static void ShowAge(ED_Void onclosed=null)
	{
		if (PlayerPrefs.GetInt("playerSurveyAge", 0) == 1)
		{
			if(onclosed!=null)
			{
				onclosed();
			}
			return;
		}
		GameObject dialog = Common.InstantiateDump("prefab/age_survey_pink", GameObject.Find("UI Root"),true);
		dialog.name = "ageDialog";
		LBPlayerSurvey bScript = dialog.GetComponent<LBPlayerSurvey>();
		bScript.InitAge();
		bScript.SetCloseEvent(onclosed);
		bScript.Show(null, PopupMode.ScaleOutback);
		Common.PlaySoundEffect("Common:popup");
	}
	private void InitAge()
	{
		mInputLabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ageLabel").GetComponent<UILabel>();
		// num0 to num9, ok and age_delete all share OnAgeClick, which tells them apart by
		// GameObject name.
		for (int index = 0; index <= 9; ++index)
		{
			GameObject numbg1 = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "num" + index);
			NGUIEventDelegate sc = numbg1.AddComponent<NGUIEventDelegate>();
			sc.OnSingleClick += this.OnAgeClick;
		}
		NGUIEventDelegate sc2 = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ok").AddComponent<NGUIEventDelegate>();
		sc2.OnSingleClick += this.OnAgeClick;
		mDeleteGo = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "age_delete");
		NGUIEventDelegate sc3 = mDeleteGo.AddComponent<NGUIEventDelegate>();
		sc3.OnSingleClick += this.OnAgeClick;
		// The delete button stays hidden until a digit has been entered.
		mDeleteGo.SetActive(false);
		
		UILabel titleLabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "@survey:agetitle").GetComponent<UILabel>();
		titleLabel.text = MessageTemplate.Tem("age_survey_pink:@survey:agetitle").Text;
		UILabel contentLabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "@survey:agecontent").GetComponent<UILabel>();
		contentLabel.text = MessageTemplate.Tem("age_survey_pink:@survey:agecontent").Text;
		UILabel ageLabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "@survey:age").GetComponent<UILabel>();
		ageLabel.text = MessageTemplate.Tem("age_survey_pink:@survey:age").Text;
		UILabel okLabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "@survey:ok").GetComponent<UILabel>();
		okLabel.text = MessageTemplate.Tem("age_survey_pink:@survey:ok").Text;
	}
	private void InitGender()
	{
		GameObject girlGo = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "girl");
		GameObject boyGo = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "boy");
		NGUIEventDelegate sc3 = girlGo.AddComponent<NGUIEventDelegate>();
		sc3.OnSingleClick += this.OnGenderClick;
		NGUIEventDelegate sc4 = boyGo.AddComponent<NGUIEventDelegate>();
		sc4.OnSingleClick += this.OnGenderClick;
	}
	private void OnGenderClick(NGUIEventDelegate sender)
	{
		string vLanguage = "";
		if (TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString().ToLower() == "chinese")
		{
			vLanguage = "genderCN";
		}
		else
		{
			vLanguage = "genderEN";
		}
		// The event value is the clicked object's name, girl or boy.
		WJUtils.UmengEvent(vLanguage, sender.name);
		PlayerPrefs.SetInt("playerSurveyGender", 1);
		Close();
	}
	private void OnAgeClick(NGUIEventDelegate sender)
	{
		switch (sender.name)
		{
		case "ok":
			// An empty entry shows a hint and keeps the dialog open without setting the flag.
			if (mInputLabel.text.Length == 0)
			{
				WJUtils.ShowMessageBox(StringsTemplate.Tem("survey:ageHint").text);
				return;
			}
			string vLanguage = "";
			if (TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language.ToString().ToLower() == "chinese")
			{
				vLanguage = "ageCN";
			}
			else
			{
				vLanguage = "ageEN";
			}
			Debug.Log("player click ..." + vLanguage);
			WJUtils.UmengEvent(vLanguage, mInputLabel.text);
			PlayerPrefs.SetInt("playerSurveyAge", 1);
			Close();
			break;
		case "age_delete":
			// Clears the whole entry, not just the last digit, and hides the delete button again.
			mInputLabel.text = "";
			mDeleteGo.SetActive(false);
			break;
		default:
			if (sender.name.StartsWith("num"))
			{
				// At most two digits are kept and a leading zero is ignored. For example, num1
				// then num2 gives 12, a third press changes nothing, and num0 as the first press
				// is dropped.
				if (mInputLabel.text.Length >= 2)
				{
					return;
				}
				if (mInputLabel.text.Length == 0 && sender.name == "num0")
				{
					return;
				}
				mDeleteGo.SetActive(true);
				// The digit is the last character of the button name, e.g. num7 appends 7.
				mInputLabel.text += sender.name.Substring(sender.name.Length - 1);
			}
			break;
		}
	}
	
	protected override void SuperAwake()
	{
		base.SuperAwake();
	}
	private void Start()
	{
		GameUtils.setGameObjectDepth(this.gameObject, 6100);
		GameUtils.setBoxcolliderDepth(this.gameObject, 6100);
	}
	private void Close()
	{
		Hide(this.mOnclosed, true);
	}
	public void SetCloseEvent(ED_Void onclosed)
	{
		mOnclosed = onclosed;
	}
}
