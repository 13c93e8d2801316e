/*
 * Checks the welcome page and the loading screen. The intro ends and idles, a double tap on Play
 * sounds once and goes from P100 to main through an additively loaded loading2, and a direct
 * GotoScene fades in, swaps the scene, fades out and removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PBaseTests
{
	/// <summary>
	/// Splitting on the part yields one more piece than there are matches. For example, "xAyAz"
	/// split on "A" gives three pieces, which counts as 2.
	/// </summary>
	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void WelcomeIntroThenPlayGoesToMain()
	{
		Game.Start();
		Game.Do("wait 15");
		Assert.Contains("Anime: the intro ends", Game.Output);
		Assert.True(Program.Lookup("logospine").activeInHierarchy);
		Assert.InRange(Program.Lookup("play").transform.localScale.x, 0.8f, 1.2f);
		Assert.True(Program.Lookup("beginidle").GetComponent<ParticleSystem>().isPlaying);
		Game.Do("tree logospine");
		Assert.Contains("aniIdle loop", Game.Output);

		// A second tap on Play half a second after the first adds no second button sound and no
		// second scene change.
		Game.Do("tap play", "wait 0.5", "tap play");
		Assert.Equal(1, Count(Game.Output, "Sound: Common/button1"));

		Game.Do("wait 10");
		Assert.Equal(1, Count(Game.Output, "PBase: P100 goes to P000 (scene \"main\")"));
		Assert.Contains("scene \"loading2\" loaded additively", Game.Output);
		Assert.Equal("main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LoadingFadesInLoadsTheSceneFadesOutAndGoes()
	{
		Game.Start();
		Game.Do("wait 1");
		LoadingScene.GotoScene("P002Fly2");
		// At 0.3 seconds the welcome scene is still active while the fade is partway in.
		Game.Do("wait 0.3");
		Assert.Equal("welcome", SceneManager.GetActiveScene().name);
		UIWidget fade = Program.Lookup("Loading/Widget").GetComponent<UIWidget>();
		Assert.InRange(fade.alpha, 0.1f, 0.9f);

		// At 1.8 seconds P002Fly2 is active, but the fade has not finished and P002 has not yet
		// reported that loading finished.
		Game.Do("wait 1.5");
		Assert.Equal("P002Fly2", SceneManager.GetActiveScene().name);
		Assert.InRange(fade.alpha, 0.1f, 0.99f);
		Assert.DoesNotContain("PBase: P002 finished loading", Game.Output);

		// One second later the loading flag is down, the Loading object and the loading2 scene are
		// gone, and only now is the finish line printed.
		Game.Do("wait 1");
		Assert.False(LoadingScene.IsLoading);
		Assert.Null(Program.Lookup("Loading"));
		Assert.False(SceneManager.GetSceneByName("loading2").IsValid());
		Assert.Contains("PBase: P002 finished loading", Game.Output);
	}
}
