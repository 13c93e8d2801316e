// The sold cooking games P011 (cupcake) and P012 (waffle), cooked from the recipe book, behind the game
// pack lock: unpaid the lock holds; bought through the store it opened, each game plays to its ending.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class P011P012Tests
{
	/// <summary>
	/// Each search starts where the previous line was found, so the lines must appear in the given
	/// order. Because the search restarts at the match's start and not its end, a line listed twice
	/// is met by a single occurrence.
	/// </summary>
	static void AssertInOrder(params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			at = Game.Output.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(at >= 0, "missing, or out of order: " + line);
		}
	}

	[Fact]
	public void CupcakeCookedBehindTheLockToTheEnding()
	{
		Game.Start();
		Steps.Cook(3);
		Game.Do("wait 10");
		// The error count is taken once the game has loaded, so the final check allows only errors
		// logged before this point and fails on any new ones.
		int errors = EngineLoop.Errors.Count;
		Assert.NotNull(Program.Lookup("preview(Clone)"));
		Game.Do("tap flour");
		// While the lock preview is up, tapping the flour reaches nothing under it, and the game
		// prints that it was covered.
		Assert.Contains("flour: nothing touched (under", Game.Output);
		Game.Do("wait 0.1", "tap gamepack", "wait 2"); // the store the lock opened: a purchase asked
		Game.Do("wait 20");
		// Twenty seconds with no purchase leave the game locked, the preview showing and the first
		// scene still active.
		Assert.True(PBase.isGameLocked("p011") && Program.Lookup("preview(Clone)") != null);
		Assert.Equal("p011_001", SceneManager.GetActiveScene().name);
		// The purchase is marked with the game's IAP id from StoreTemplate, and the check two
		// seconds later expects the preview to be gone.
		PlatformServices.MarkPurchased(StoreTemplate.Tem("p011").IapId);
		Game.Do("wait 2");
		Assert.Null(Program.Lookup("preview(Clone)"));
		Game.Do("drag butter bowl", "wait 5", "drag egg bowl", "wait 5", "drag milk bowl", "wait 5", "drag flour bowl", "wait 8", "tap tool", "wait 15",
			"tap ScrollItemUtil(Clone)", "wait 1", "tap next", "wait 4", "drag huhu_spine cupdish", "wait 20",
			"tap cupdish", "wait 3", "tap off", "wait 16");
		// cream strokes across the cake, the first dish, the first decoration
		Game.Do("drag creamtool001 cream001 115 0", "wait 1", "drag creamtool001 cream001 -115 0", "wait 3", "tap ScrollItemUtil(Clone)", "wait 1", "tap next", "wait 2",
			"tap ScrollItemUtil(Clone)#8", "wait 1");
		// The decoration picked from the menu must sit under decolayer, and it is the object
		// RotateScaleBox is holding.
		Assert.Equal(Program.Lookup("decolayer").transform, UnityEngine.Object.FindObjectOfType<RotateScaleBox>().targetGo.transform.parent);
		Game.Do("tap next", "wait 5");
		Assert.Contains("p011_deco_1", GameManager.Instance.getRecipeKeyList());
		Game.Do("tap next", "wait 10");

		// The scene chain must run from P011 through P011_4 and back to P000 in that order.
		AssertInOrder("PBase: P011 goes to P011_2", "PBase: P011_2 goes to P011_3", "PBase: P011_3 goes to P011_4", "PBase: P011_4 goes to P000");
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Assert.True(File.Exists(Application.persistentDataPath + "/p011_foodpic.png"));
		// Commoneat's private static s_dishIndex is read through reflection, and 1 is expected
		// after the first dish was picked.
		Assert.Equal(1, typeof(Commoneat).GetField("s_dishIndex", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
		Assert.Equal(errors, EngineLoop.Errors.Count);
	}

	[Fact]
	public void WaffleCookedBehindTheLockToTheEnding()
	{
		Game.Start();
		Steps.Cook(4);
		Game.Do("wait 4");
		int errors = EngineLoop.Errors.Count;
		// The preview is still absent four seconds after cooking starts and present at ten, so the
		// lock appears only after a delay.
		Assert.Null(Program.Lookup("preview(Clone)"));
		Game.Do("wait 6");
		Assert.NotNull(Program.Lookup("preview(Clone)"));
		Game.Do("wait 0.1", "tap gamepack", "wait 2"); // the store the lock opened: a purchase asked
		PlatformServices.MarkPurchased(StoreTemplate.Tem("p012").IapId);
		Game.Do("wait 2");

		Game.Do("drag flour_panel bowl_panel 77 0", "wait 5", "drag milk_panel bowl_panel 77 0", "wait 5", "drag eggAnimation bowl_panel 77 0", "wait 5",
			"drag butter bowl_panel 77 0", "wait 9", "tap toolpanel", "wait 12", "tap 004", "wait 6", "drag huhuAnimation panelBox 77 0", "wait 8", "tap machine", "wait 20",
			"tap 2", "wait 2", "tap next", "wait 8", "tap ScrollItemUtil(Clone)", "wait 1", "tap p012_deco", "wait 2", "tap ScrollItemUtil(Clone)#2");
		Assert.Equal("cake04", Program.Lookup("cake").GetComponent<UISprite>().spriteName);
		Assert.True(Program.Lookup("circle").activeSelf);
		Assert.Equal(Program.Lookup("decolayer").transform, UnityEngine.Object.FindObjectOfType<RotateScaleBox>().targetGo.transform.parent);
		Assert.Contains("p012_waffle_4", GameManager.Instance.getRecipeKeyList());
		Game.Do("wait 1", "tap next", "wait 6", "tap next", "wait 10");

		AssertInOrder("PBase: P012 goes to P012_2", "PBase: P012_2 goes to P012_3", "PBase: P012_3 goes to P012_4", "PBase: P012_4 goes to P012_5", "PBase: P012_5 goes to P000");
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		// These are PlayerPrefs values the waffle game writes, and they are read after the return
		// to main.
		Assert.Equal(4, PlayerPrefs.GetInt("matrix"));
		Assert.Equal(2, PlayerPrefs.GetInt("P012indexIce"));
		Assert.True(File.Exists(Application.persistentDataPath + "/p012_foodpic.png"));
		Assert.Equal(errors, EngineLoop.Errors.Count);
	}
}
