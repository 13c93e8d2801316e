/*
 * Drives the game with typed commands from the welcome page into two games: the balloon game
 * opened by ball001panel and the kitchen game opened by clean001panel. The tests check what each
 * game leaves behind, which is the active scene, PlayerPrefs keys, saved images, lit stars and
 * counted sound lines in Game.Output. Every test begins with Game.Start and the same opening taps.
 * The balloon and kitchen tests clear EngineLoop.Errors after that opening, so their final
 * Assert.Empty judges only the game itself.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class P006P007Tests
{
	[Fact]
	public void BalloonDiyBlowsThreeBalloonsSavesThemAndGoesHome()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10", "tap ball001panel", "wait 10");
		// Clearing here drops errors logged while the welcome and main scenes loaded, so the
		// Assert.Empty at the end looks only at this game.
		EngineLoop.Errors.Clear();
		Game.Do("tap ScrollItemUtil(Clone)", "wait 2", "tap next", "wait 8");
		// There are three rounds, one for each balloon. Each picks a style, taps bottonup eleven
		// times and drags the balloon to the rope box, and the three P006balloon0N_1 keys checked
		// later match these rounds.
		for (int n = 0; n < 3; n++)
		{
			Game.Do("tap ScrollItemUtil(Clone)", "wait 3");
			for (int i = 0; i < 11; i++) Game.Do("tap bottonup");
			Game.Do("wait 2", "drag balloonPanel ropeBox", "wait 3");
		}
		// The CommonUI is held in a variable so its star count can still be read after Next is
		// tapped.
		CommonUI stars = Program.Lookup("commonui(Clone)").GetComponent<CommonUI>();
		Game.Do("wait 3", "tap next", "wait 5");
		Assert.Equal(3, stars.getLightStarCnt());
		Game.Do("wait 10");

		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("P006Index"));
		Assert.Equal(1, PlayerPrefs.GetInt("P006IndexTwo"));
		Assert.Equal(1, PlayerPrefs.GetInt("P006pedestal_1"));
		for (int i = 1; i <= 3; i++) Assert.Equal(1, PlayerPrefs.GetInt("P006balloon0" + i + "_1"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "p006_cream_01.png")));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "p006_cream_01_s.png")));
		Assert.Empty(EngineLoop.Errors);
	}

	// Waiting after a balloon style is picked, the cheer sounds once every ten seconds, not ever more often.
	[Fact]
	public void CheerSoundRepeatsEveryTenSecondsWhileTheMachineWaits()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10", "tap ball001panel", "wait 10");
		Game.Do("tap ScrollItemUtil(Clone)", "wait 2", "tap next", "wait 8");
		// The output length is marked here so that only sound lines written after the style is
		// picked are counted.
		int before = Game.Output.Length;
		Game.Do("tap ScrollItemUtil(Clone)", "wait 45");
		// Splitting on the marker gives one more piece than there are matches. If the cheer sounds
		// at 0, 10, 20, 30 and 40 seconds, the 45-second wait holds five.
		Assert.Equal(5, Game.Output.Substring(before).Split("Sound: P006/001").Length - 1);
	}

	[Fact]
	public void KitchenCleaningTrashFloorAshThenP007_2()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10", "tap clean001panel", "wait 10");
		EngineLoop.Errors.Clear();
		CommonUI stars = Program.Lookup("commonui(Clone)").GetComponent<CommonUI>();
		for (int i = 1; i <= 8; i++)
			if (Program.Lookup("trash00" + i).activeInHierarchy) Game.Do("drag trash00" + i + " trash", "wait 1");
		Assert.Equal(1, stars.getLightStarCnt());

		Game.Do("wait 5", "drag mop dirty001", "wait 5");
		for (int n = 1; n <= 3; n++) Game.Do("drag bottle ash00" + n, "wait 2");
		Game.Do("wait 2");
		// rub each stain round its middle
		for (int n = 1; n <= 3; n++)
			foreach (string at in new[] { "0 0", "-25 -25", "25 -25", "-25 25" }) Game.Do("drag towel ashwater00" + n + " " + at, "wait 0.5");
		// The second star needs the floor mopped, all three ash spots wetted and each stain rubbed
		// at four points.
		Assert.Equal(2, stars.getLightStarCnt());
		Game.Do("wait 10");
		Assert.Equal("p007_002", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineLoop.Errors);
	}
}
