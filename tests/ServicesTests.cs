/*
 * Checks two timed services that are advanced by EngineLoop.Run: WJUtils.CanClick's refusal window
 * for a key, and the lifetime of a sound effect measured against its clip length.
 */
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void CanClickRefusesASecondClickWithinTheTime()
	{
		Game.Fresh();
		Assert.True(WJUtils.CanClick("start", 2f));
		// At one second the click is inside the two-second window and is refused. At 2.1 seconds
		// it has passed, and the click is allowed again.
		EngineLoop.Run(1f);
		Assert.False(WJUtils.CanClick("start", 2f));
		EngineLoop.Run(1.1f);
		Assert.True(WJUtils.CanClick("start", 2f));
	}

	[Fact]
	public void ASoundPlaysForItsClipsLength()
	{
		Game.Fresh();
		int id = Common.PlaySoundEffect("Common:button1");
		float length = WJSound2D.FindEffect(id).Source.clip.length;
		Assert.Contains("Sound: Common/button1", Game.Output);
		// Two tenths of a second before the clip ends the sound is still playing. A tenth after
		// the end it has stopped and its effect record is gone.
		EngineLoop.Run(length - 0.2f);
		Assert.True(Common.IsPlaySoundEffect("Common:button1"));
		EngineLoop.Run(0.3f);
		Assert.False(Common.IsPlaySoundEffect("Common:button1"));
		Assert.Null(WJSound2D.FindEffect(id));
	}
}
