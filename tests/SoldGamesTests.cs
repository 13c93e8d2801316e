// The sold cooking games P013 (popsicle), P014 (cookies) and P015 (cake), cooked from the recipe book: unpaid, the
// first page shows the lock and the store and stays there; the game pack bought through the platform removes the
// lock, and the steps run to the ending. What only the scene and prefab files would give is laid out here: the
// positions and drop boxes of the things dragged onto, the bowls of P015 and their sprites, the screen anchors,
// and the butter clip's event of P015.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoldGamesTests
{
	static void Do(params string[] commands) { Game.Do(commands); }

	static GameObject Find(string name) { return Program.Lookup(name); }

	static void Tap(GameObject go) { TouchInput.Tap(go); }

	static string Drag(GameObject from, GameObject to) { return TouchInput.Drag(from, to); }

	static string Drag(string from, string to) { return Drag(Find(from), Find(to)); }

	/// <summary>The i-th item of the scroll menu that is open.</summary>
	static GameObject Item(int i) { return Find("itemsScroll").transform.GetChild(i).gameObject; }

	/// <summary>Puts a scene object where the scene has it, with the drop box the scene gives it (size in pixels, 0 for none).</summary>
	static GameObject Lay(GameObject go, float x, float y, float box = 0f)
	{
		go.transform.position = new Vector3(x, y, 0f);
		if (box > 0f) go.AddComponent<BoxCollider>().size = Vector3.one * box;
		return go;
	}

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
		Lay(Find("bowl_panel"), 0.5f, 0f, 200f);
		foreach (string m in new[] { "milk_panel", "sugar_panel", "cream_spine", "egg_spine" })
		{
			Assert.Contains("the game had ended the touch", Drag(m, "bowl_panel"));
			Do("wait 8");
		}
		Do("tap tool_panel", "wait 8");
		Find("pot").AddComponent<BoxCollider>().size = Vector3.one * 200f;
		Lay(Find("huhu_spine"), -0.5f, 0f, 1f).AddComponent<OnClickBool>();
		Assert.Contains("the game had ended the touch", Drag("huhu_spine", "pot"));
		Do("wait 10", "tap off");
		Until("P013_003");

		Do("wait 2");
		Lay(Find("Click"), 0.5f, 0f, 200f);
		Drag("whitehuhu02", "Click");
		Until("P013_004");
		Do("wait 3", "tap M001", "wait 4", "tap off");
		Until("P013_005");

		// the cream spread over the pattern, the parts onto their places, decorations from the menu
		Do("wait 3");
		GameObject canvas = Find("Texture");
		foreach (Vector2 p in new[] { new Vector2(50, 50), new Vector2(-50, 50), new Vector2(50, -50), new Vector2(-50, -50), new Vector2(50, 0), new Vector2(-50, 0) })
		{
			if (!Find("cream").GetComponent<BoxCollider>().enabled) break;
			Drag(Find("cream"), Steps.Mark(canvas, p.x, p.y));
			Do("wait 0.5");
		}
		Assert.True(canvas.GetComponent<CandyCanvas>().GetFillPercent() >= 0.9f);
		Do("wait 4");
		Transform places = Find("tip_panel").transform, parts = Find("part_panel").transform;
		for (int i = 0; i < 5; i++)
		{
			Lay(places.GetChild(i).gameObject, -0.6f + 0.3f * i, 0.5f, 1f);
			Drag(parts.GetChild(i).gameObject, places.GetChild(i).gameObject);
		}
		Assert.Equal("part_1_005", parts.GetChild(4).GetComponent<UISprite>().spriteName);
		Do("wait 4");
		Tap(Item(1));
		Do("wait 1");
		Tap(Item(2));
		Do("wait 1");
		Assert.Equal(new[] { "p013_deco_1", "p013_deco_2" }, DecoSprites(Find("decolayer")));
		Ending(13, errors);
	}

	[Fact]
	public void CookiesAreLockedThenRunToTheEnding()
	{
		int errors = Cook(6);
		StaysLockedThenBuy("P014_001", "p014");

		Lay(Find("bowl_panel"), 0.6f, 0f, 200f).AddComponent<OnClickBool>();
		foreach (string m in new[] { "butter", "egg_spine", "flour_panel", "baking_panel" })
		{
			Find(m).AddComponent<BoxCollider>();
			Assert.Contains("the game had ended the touch", Drag(m, "bowl_panel"));
			Do("wait 6");
		}
		Do("tap tool_panel");
		Until("P014_002");

		// the dough onto the dish, then five moulds from the menu
		Do("wait 3");
		Lay(Find("dish"), 0.6f, 0f, 200f);
		Drag("huhu_spine", "dish");
		Do("wait 8");
		int[] moulds = new int[5];
		for (int i = 0; i < 5; i++)
		{
			Tap(Item(1 + i % 3));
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
		Tap(Item(1));
		Do("wait 1");
		Drag(Find("dauber"), Lay(Find("cookieT003"), 0.4f, 0f));
		Assert.True(File.Exists(Saved("P0141.png")) && File.Exists(Saved("P0145.png")));
		Do("wait 1", "tap next", "wait 1");
		Assert.Equal("(singleton) GameManager", Find("cookieT001").transform.parent.name);
		Until("P014_005");
		Assert.Equal(new List<string> { "cookieT001", "cookieT002", "cookieT003", "cookieT004", "cookieT005" }, myUtils._P014_04);

		// the cookies into their places (the scene's, as the page saved them), then a jar from the menu
		Transform places = Find("tip_container").transform, dish = Find("dish001").transform;
		for (int i = 0; i < 5; i++)
		{
			GameObject place = Lay(places.GetChild(i).gameObject, -0.6f + 0.3f * i, 0.5f, 100f);
			DataManager.GetInstance().SaveUserData(place.GetHashCode() + "[SavedPosition]", place.transform.position);
		}
		Do("wait 5");
		for (int i = 0; i < 5; i++) Drag(dish.GetChild(0).gameObject, places.GetChild(i).gameObject);
		Assert.Equal("cookieT001", places.GetChild(0).GetChild(0).GetChild(0).name);
		Do("wait 1", "tap next", "wait 5");
		Tap(Item(2));
		Assert.True(Find("pot_003").activeSelf && !Find("pot_001").activeSelf);
		Do("wait 3");
		Ending(14, errors);
	}

	[Fact]
	public void CakeIsLockedThenRunsToTheEnding()
	{
		int errors = Cook(7);
		StaysLockedThenBuy("p015_001", "p015");

		GameObject bowl = Lay(Find("bowl"), 0.6f, 0f, 200f);
		Drag(Find("butter"), bowl);
		Do("wait 3");
		// the event at the end of the butter's clip
		Find("UI Root").GetComponent<P015Scene>().OnButterEnd();
		Do("wait 2");
		foreach (string m in new[] { "spine_egg", "flour", "spine_milk", "spine_sugar" })
		{
			Drag(Find(m), bowl);
			Do("wait 6");
		}
		Do("wait 2", "tap tool");
		Until("p015_002");

		// the moulds: a big one, then a small one (the scene's bowls with their sprites, the screen's anchors)
		Vector3 lo = UICamera.mainCamera.ScreenToWorldPoint(Vector3.zero), hi = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		foreach (Transform t in Find("UI Root").GetComponentsInChildren<Transform>(true))
		{
			if (!t.name.StartsWith("Screen_") || t.name == "Screen_Center") continue;
			string side = t.name.Substring(7);
			t.position = new Vector3(side.EndsWith("Left") ? lo.x : side.EndsWith("Right") ? hi.x : 0f, side.StartsWith("Bottom") ? lo.y : side.StartsWith("Top") ? hi.y : 0f, 0f);
		}
		GameObject small = Find("mujuSmall_panel").transform.Find("small002").gameObject;
		small.GetComponent<UISprite>().spriteName = "small002";
		Do("wait 5");
		Find("big006").GetComponent<UISprite>().spriteName = "big006";
		Tap(Find("big006"));
		Do("wait 4");
		Tap(small);
		Until("p015_003");

		// pour into the big mould, then into the small one
		GameObject big = Find("big_panel").transform.Find("big001").gameObject;
		Lay(Find("big_panel"), -0.5f, 0f);
		Do("wait 4");
		Drag(Find("spine_huhu"), big);
		Do("wait 8");
		Drag(Find("spine_huhu"), Lay(Find("UI Root/small001"), -0.5f, 0f));
		Until("p015_004");
		Do("wait 3", "tap dish_panel", "wait 3", "tap oven_off");
		Until("p015_005");

		// cream on the big cake with the knife, then on the small one
		Do("wait 4");
		Tap(Item(1));
		Do("wait 1");
		Drag(Find("bigcaketool001"), Steps.Mark(Find("bigcream"), 60f, 0f));
		Assert.True(Find("bigcream").GetComponent<CandyCanvas3D>().GetFillPercent() > 0f);
		Do("wait 1", "tap next", "wait 4");
		Tap(Item(2));
		Do("wait 1", "tap next");
		Until("p015_006");
		Assert.True(File.Exists(Saved("p015bigcake.png")) && File.Exists(Saved("p015smallcake.png")));

		Do("wait 3");
		Tap(Item(1));
		Do("wait 2");
		Ending(15, errors);
	}
}
