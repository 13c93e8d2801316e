/*
 * Checks that Game.Start opens the welcome scene with its UI Root within one second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLoadsTheWelcomeScene()
	{
		Game.Start();
		Game.Do("wait 1");
		Assert.Equal("welcome", SceneManager.GetActiveScene().name);
		Assert.NotNull(Program.Lookup("UI Root"));
	}
}
