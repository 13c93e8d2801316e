/*
 * Checks single classes on a fresh run. CommonUI's heart label follows setHeartNum only when the
 * second argument is true, and stops following once its object is destroyed. StringsTemplate text
 * follows the settings' language, and OK with no age entered shows the hint.
 */
using TORVILOR;
using UnityEngine;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void HeartsShownRefreshAfterAPost()
	{
		Game.Fresh();
		GameObject ui = EngineLoop.NewPlaceholder("CommonUI");
		ui.AddComponent<CommonUI>();
		UILabel hearts = WJUtils.FindComponent<UILabel>(ui, "heartlabel");
		Assert.Equal("0", hearts.text);

		GameManager.Instance.setHeartNum(12, true);
		Assert.Equal("12", hearts.text);
		GameManager.Instance.setHeartNum(13);
		Assert.Equal("12", hearts.text);

		// Destroy takes effect at the next engine step, so Step must run before the post the label
		// should no longer receive.
		Object.Destroy(ui);
		EngineLoop.Step();
		GameManager.Instance.setHeartNum(14, true);
		Assert.Equal("12", hearts.text);
	}

	[Fact]
	public void TemplatesFollowTheSettingsLanguage()
	{
		Game.Fresh();
		Assert.Equal("Please enter your age", StringsTemplate.Tem("survey:ageHint").text);

		Game.Fresh();
		SettingReader.ScriptableObject.Language = Language.Chinese;
		try
		{
			Assert.Equal("请输入你的年龄", StringsTemplate.Tem("survey:ageHint").text);
		}
		finally
		{
			SettingReader.ScriptableObject.Language = Language.English;
		}
	}

	[Fact]
	public void SurveyAnswersAnEmptyAgeWithItsHint()
	{
		Game.Start();
		LBPlayerSurvey.ShowAge();
		Game.Do("wait 1", "tap ok", "wait 1");
		Assert.Equal("Please enter your age", WJUtils.FindComponent<UILabel>(Program.Lookup("MessageBox(Clone)"), "Description").text);
		Assert.Equal(0, PlayerPrefs.GetInt("playerSurveyAge", 0));
	}
}
