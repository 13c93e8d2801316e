// The sold cooking games P013 (popsicle), P014 (cookies) and P015 (cake), cooked from the recipe book: unpaid, the
// first page shows the lock and the store and stays there; the game pack bought through the platform removes the
// lock, and the steps, typed as a player types them, run to the ending.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoldGamesTests
{
	static void Do(params string[] commands) { Game.Do(commands); }

	static GameObject Find(string name) { return Program.Lookup(name); }

	/// <summary>What a typed drag printed.</summary>
	static string Drag(string from, string to)
	{
		int printed = Game.Output.Length;
		Do("drag " + from + " " + to);
		return Game.Output.Substring(printed);
	}

	/// <summary>Taps the n-th item of the scroll menu that is open.</summary>
	static void Item(int n) { Do("tap ScrollItemUtil(Clone)#" + n); }

	static void Until(string scene)
	{
		for (int i = 0; i < 300 && SceneManager.GetActiveScene().name != scene; i++) Do("wait 0.1");
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	static List<string> DecoSprites(GameObject layer)
	{
		List<string> names = new List<string>();
		foreach (Transform t in layer.transform)
			if (t.name == "Sprite") names.Add(t.GetComponent<UISprite>().spriteName);
		return names;
	}

	static string Saved(string file) { return Path.Combine(Application.persistentDataPath, file); }

	/// <summary>From the start through the recipe book to the game; the errors logged by then.</summary>
	static int Cook(int page)
	{
		Game.Start();
		Steps.Cook(page);
		Do("wait 6");
		return EngineLoop.Errors.Count;
	}

	/// <summary>Unpaid, the lock and the game pack's store show and the first page stays; closed, the store leaves the lock.
	/// The lock reopens the store, and its game pack bought through the platform removes the lock.</summary>
	static void StaysLockedThenBuy(string scene, string game)
	{
		Do("wait 20");
		Preview preview = Object.FindObjectOfType<Preview>();
		Assert.NotNull(preview);
		Assert.True(Find("UI Root/preview(Clone)/lock").activeInHierarchy);
		Assert.True(Find("gamepack").activeInHierarchy);
		Do("tap close", "wait 30");
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.True(preview != null && PBase.isGameLocked(game));
		Assert.Null(Find("ministore(Clone)"));

		Do("tap lock", "wait 2", "tap gamepack", "wait 2");
		Assert.True(PBase.isGameLocked(game) && preview != null);
		PlatformServices.MarkPurchased(StoreTemplate.Tem(game).IapId);
		Do("wait 3");
		Assert.False(PBase.isGameLocked(game));
		Assert.True(preview == null);
	}

	/// <summary>Next takes the food photo and shows it; Next again ends the game (its stars, the game done) and goes home.</summary>
	static void Ending(int game, int errors)
	{
		Do("tap next", "wait 6");
		Assert.True(File.Exists(Saved("p0" + game + "_foodpic.png")));
		Assert.NotNull(Find("takepic(Clone)"));
		Assert.Equal(errors, EngineLoop.Errors.Count);
		Do("tap next");
		Until("main");
		Assert.Equal(game, Singleton<GameManager>.Instance.getLastGameIndex());
		Assert.Contains("PBase: P0" + game + "_" + (game == 15 ? 6 : 5) + " goes to P000 (scene \"main\")", Game.Output);
	}

	[Fact]
	public void PopsicleIsLockedThenRunsToTheEnding()
	{
		int errors = Cook(5);
		Assert.Equal("P013_001", SceneManager.GetActiveScene().name);
		StaysLockedThenBuy("P013_001", "p013");
		Do("tap 1");
		Until("P013_002");
		Assert.Equal(1, PlayerPrefs.GetInt("P013"));

		Do("wait 4");
		foreach (string m in new[] { "milk_panel", "sugar_panel", "cream_spine", "egg_spine" })
		{
			Assert.Contains("the game had ended the touch", Drag(m, "bowl_panel"));
			Do("wait 8");
		}
		Do("tap tool_panel", "wait 8");
		Assert.Contains("the game had ended the touch", Drag("huhu_spine", "pot"));
		Do("wait 10", "tap off");
		Until("P013_003");

		Do("wait 2", "drag whitehuhu02 Click");
		Until("P013_004");
		Do("wait 3", "tap M001", "wait 4", "tap off");
		Until("P013_005");

		// the cream spread over the pattern, the parts onto their places, decorations from the menu
		Do("wait 3");
		Do("drag cream Texture 50 50", "wait 0.5");
		Assert.True(Find("Texture").GetComponent<CandyCanvas>().GetFillPercent() >= 0.9f);
		Do("wait 4");
		for (int i = 0; i < 5; i++) Do("drag \"UI Root/pattern001/part_panel/" + i + "\" \"UI Root/tip_panel/" + i + "\"");
		Assert.Equal("part_1_005", Find("part_panel").transform.GetChild(4).GetComponent<UISprite>().spriteName);
		Do("wait 4");
		Item(2);
		Do("wait 1");
		Item(3);
		Do("wait 1");
		Assert.Equal(new[] { "p013_deco_1", "p013_deco_2" }, DecoSprites(Find("decolayer")));
		Assert.Equal(Find("decolayer").transform, Object.FindObjectOfType<RotateScaleBox>().targetGo.transform.parent);
		Ending(13, errors);
	}

	[Fact]
	public void CookiesAreLockedThenRunToTheEnding()
	{
		int errors = Cook(6);
		StaysLockedThenBuy("P014_001", "p014");

		foreach (string m in new[] { "butter", "egg_spine", "flour_panel", "baking_panel" })
		{
			Assert.Contains("the game had ended the touch", Drag(m, "bowl_panel"));
			Do("wait 6");
		}
		Do("tap tool_panel");
		Until("P014_002");

		// the dough onto the dish, then five moulds from the menu
		Do("wait 3", "drag huhu_spine dish", "wait 8");
		int[] moulds = new int[5];
		for (int i = 0; i < 5; i++)
		{
			Item(2 + i % 3);
			Do("wait 0.5");
			moulds[i] = PlayerPrefs.GetInt("P014" + i);
		}
		Assert.Equal(new[] { 2, 3, 4, 2, 3 }, moulds);
		Do("wait 1", "tap next");
		Until("P014_003");
		Do("wait 3", "tap ovendish", "wait 3", "tap off");
		Until("P014_004");

		// a pattern, the dauber over a cookie; Next carries the cookies under the GameManager object
		Do("wait 4");
		Item(2);
		Do("wait 1", "drag dauber cookieT003");
		Assert.True(File.Exists(Saved("P0141.png")) && File.Exists(Saved("P0145.png")));
		Do("wait 1", "tap next", "wait 1");
		Assert.Equal("(singleton) GameManager", Find("cookieT001").transform.parent.name);
		Until("P014_005");
		Assert.Equal(new List<string> { "cookieT001", "cookieT002", "cookieT003", "cookieT004", "cookieT005" }, myUtils._P014_04);

		// the cookies into the first free place of the jar, then a jar from the menu
		Do("wait 5");
		for (int i = 0; i < 5; i++) Do("drag \"UI Root/Screen_Center/dish001/" + i + "\" \"UI Root/Screen_Center/tip_container/-1\"");
		Assert.Equal("cookieT001", Find("tip_container").transform.GetChild(0).GetChild(0).GetChild(0).name);
		Do("wait 1", "tap next", "wait 5");
		Item(3);
		Assert.True(Find("pot_003").activeSelf && !Find("pot_001").activeSelf);
		Do("wait 3");
		Ending(14, errors);
	}

	[Fact]
	public void CakeIsLockedThenRunsToTheEnding()
	{
		int errors = Cook(7);
		StaysLockedThenBuy("p015_001", "p015");

		// the butter's clip ends with the butter done
		Do("drag butter bowl", "wait 5");
		foreach (string m in new[] { "spine_egg", "flour", "spine_milk", "spine_sugar" }) Do("drag " + m + " bowl", "wait 6");
		Do("wait 2", "tap tool");
		Until("p015_002");

		// the moulds: a big one, then a small one
		Do("wait 5", "tap big006", "wait 4", "tap small002");
		Until("p015_003");

		// pour into the big mould, then into the small one; the page moves on once
		Do("wait 4", "drag spine_huhu big001", "wait 8", "drag spine_huhu small001");
		Until("p015_004");
		Assert.Single(Regex.Matches(Game.Output, "P015_3 goes to"));
		Do("wait 3", "tap dish_panel", "wait 3", "tap oven_off");
		Until("p015_005");

		// cream on the big cake with the knife, then on the small one
		Do("wait 4");
		Item(2);
		Do("wait 1", "drag bigcaketool001 bigcream 60 0");
		Assert.True(Find("bigcream").GetComponent<CandyCanvas3D>().GetFillPercent() > 0f);
		Do("wait 1", "tap next", "wait 4");
		Item(3);
		Do("wait 1", "tap next");
		Until("p015_006");
		Assert.True(File.Exists(Saved("p015bigcake.png")) && File.Exists(Saved("p015smallcake.png")));

		// a necklace, then a decoration on the cakes
		Do("wait 3");
		Item(2);
		Do("wait 2", "tap p015_decoC", "wait 2");
		Item(3);
		Do("wait 1");
		Assert.Equal(new[] { "p015_decoC_2" }, DecoSprites(Find("decolayer")));
		Assert.Equal(Find("decolayer").transform, Object.FindObjectOfType<RotateScaleBox>().targetGo.transform.parent);
		Ending(15, errors);
	}
}
