using TORVILOR;
using Xunit;

public class FoundationTests
{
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
}
