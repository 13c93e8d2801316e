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

	[Fact]
	public void LevelItemWaitsToBeGotOnceThePlayerReachesItsLevel()
	{
		Game.Fresh();
		ScrollLayer menu = ScrollLayer.create(eDirection.eDirectionRight, "libby_hair", new GameObject("UI Root").transform);
		ZJScrollItem hair5 = System.Array.Find(menu.GetComponentsInChildren<ZJScrollItem>(true), i => i.getUserTag() == 5);
		GameManager.Instance.setRoleLevel(2);
		EngineLoop.Run(1f);
		Assert.Equal(eItemState.eItemNeedLevel, hair5.getIconState());
		Assert.False(GameManager.Instance.isWaitItemGetted("libby_hair_5"));

		GameManager.Instance.setRoleLevel(3);
		EngineLoop.Run(1f);
		Assert.True(GameManager.Instance.isWaitItemGetted("libby_hair_5"));
		Assert.Equal(eItemState.eItemNeedLevel, hair5.getIconState());
	}
}
