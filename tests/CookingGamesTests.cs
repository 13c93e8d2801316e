using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The free cooking games P008 (cake), P009 and P010 (ice cream), each from its first step to the end it
// writes, and the guest eating the food of its game (Commoneat).
public class CookingGamesTests
{
	static string Scene() { return SceneManager.GetActiveScene().name; }

	static GameManager Manager { get { return Singleton<GameManager>.Instance; } }

	// The recipe book's page of the game, its "cook" and Cookcheck's yes.
	static void CookFromRecipeBook(int page)
	{
		// Start resets PlayerPrefs and the game's statics, so the saved lists asserted after a
		// game hold that game's entries alone.
		Game.Start();
		Steps.Cook(page);
		Game.Do("wait 10");
		EngineLoop.Errors.Clear(); // the welcome page's own
	}

	// The tool dragged from its place to points round the canvas's centre, until the game takes it away.
	static void Sweep(string tool, string canvas)
	{
		// The eight points lie at 50 round the centre, with a wait of 1 after each drag.
		foreach (string point in new[] { "50 0", "50 50", "0 50", "-50 50", "-50 0", "-50 -50", "0 -50", "50 -50" })
			Game.Do("drag " + tool + " " + canvas + " " + point, "wait 1");
	}

	// Next: the food picture and its photo; the photo closed, Next again ends the game.
	static void Finish()
	{
		Game.Do("tap next", "wait 6");
		Assert.NotNull(Program.Lookup("takepic(Clone)"));
		Game.Do("tap UI Root/takepic(Clone)/content/close", "wait 1", "tap next", "wait 10");
	}

	static void PlayP008()
	{
		// each material that the board asks for, dragged into the bowl
		for (int i = 0; i < 6; i++)
		{
			// The icon's sprite name less "powder" and "icon" is the material's name: "flouricon"
			// gives "flour".
			string wanted = Program.Lookup("UI Root/circle/icon").GetComponent<UISprite>().spriteName.Replace("powder", "").Replace("icon", "");
			Game.Do("drag " + wanted + " bowl", "wait 8");
		}
		Game.Do("tap UI Root/desk_panel/tool/tool", "wait 15");
		// Each step's scene is checked before its own drags, so a stuck step fails here and not on
		// a drag into a scene that isn't there.
		Assert.Equal("p008_002", Scene());
		Sweep("butter01", "Texture");
		// That object's name holds spaces, so it is quoted to stay one argument of the drag.
		Game.Do("wait 5", "drag \"Spine GameObject (huhu)\" muzi", "wait 10", "tap muzipanel", "wait 3", "tap off", "wait 12");
		Assert.Equal("p008_004", Scene());
		Sweep("creamtool", "Texture");
		Game.Do("wait 6", "tap ScrollItemUtil(Clone)", "wait 2"); // the first doll
		Game.Do("tap p008_deco", "wait 2", "tap ScrollItemUtil(Clone)#3", "wait 2"); // a decoration, on the cake with its box
		// The chosen decoration is the target of the rotate-and-scale box and hangs under
		// decolayer, on the cake.
		Assert.Equal(Program.Lookup("decolayer").transform, Object.FindObjectOfType<RotateScaleBox>().targetGo.transform.parent);
		Finish();
	}

	static void PlayP009()
	{
		foreach (string name in new[] { "sugar_panel", "flour_panel", "egg_spine" })
			Game.Do("drag " + name + " bowl_panel", "wait 7");
		Game.Do("tap tool_panel", "wait 10");
		Assert.Equal("P009_002", Scene());
		Game.Do("drag huhu_spine machine_panel", "wait 8", "tap off001", "wait 12", "tap cuipiSpine", "wait 10");
		Assert.Equal("P009_004", Scene());
		// the first ball (after the DIY item), next, the first decoration
		Game.Do("tap ScrollItemUtil(Clone)#2", "wait 2", "tap next", "wait 3", "tap ScrollItemUtil(Clone)#2", "wait 2");
		Finish();
	}

	static void PlayP010()
	{
		foreach (string name in new[] { "milk_spine", "sesu_spine", "ball001", "ball002", "ball003" })
			Game.Do("drag " + name + " glass", "wait 6");
		Game.Do("tap on", "wait 12");
		Assert.Equal("p010_002", Scene());
		Game.Do("drag pink_cup cup", "wait 8", "drag purple_cup cup", "wait 8");
		Sweep("knife", "sauce");
		Game.Do("wait 6", "drag suisui01 cup", "wait 10", "tap ScrollItemUtil(Clone)", "wait 2"); // the first mermaid
		Finish();
	}

	static string FoodPic(int game)
	{
		// D3 pads the game to three digits: game 8 gives ".../p008_foodpic.png".
		return Application.persistentDataPath + "/p" + game.ToString("D3") + "_foodpic.png";
	}

	// a guest's bubble showing that icon, as a player names it
	static string Bubble(string icon)
	{
		// Bubbles are numbered from 1, and the walk stops at the first number with no object. The
		// first active bubble whose sprite starts with the icon wins; the result is null when none
		// does.
		for (int n = 1; Program.Lookup("bubbleicon#" + n) != null; n++)
		{
			GameObject bubble = Program.Lookup("bubbleicon#" + n);
			if (bubble.activeInHierarchy && bubble.GetComponent<UISprite>().spriteName.StartsWith(icon)) return "bubbleicon#" + n;
		}
		return null;
	}

	/// <summary>
	/// Every error logged must be the P009Make02 one; an empty list passes too.
	/// </summary>
	static void AssertRanClean()
	{
		// P009Make02 invokes its click handler, which takes a parameter: Unity refuses and logs it
		Assert.All(EngineLoop.Errors, e => Assert.Contains("P009Make02.OnItemClick couldn't be called", e));
	}

	// From the recipe book, the cake's four steps end at P000: the food picture is written, the doll
	// chosen reveals the book's first P008 recipe with its heart, and the two stars become two hearts.
	[Fact]
	public void CakeFromTheRecipeBookEndsAtTheRestaurantWithItsPictureRecipeAndHearts()
	{
		// Page 0 of the book is the cake, 1 is P009 and 2 is the ice cream.
		CookFromRecipeBook(0);
		Assert.Equal("p008_001", Scene());
		PlayP008();
		Assert.Equal("main", Scene());
		Assert.True(File.Exists(FoodPic(8)));
		// A saved list holds "game:recipe|" per entry, here P008's recipe 0.
		Assert.Equal("P008:0|", PlayerPrefs.GetString("SaveNewRecipeList"));
		Assert.Equal("P008:0|", PlayerPrefs.GetString("SaveHeartRecipeList"));
		Assert.Equal(8, Manager.getLastGameIndex());
		// Nothing is left in the recipe key list at the game's end.
		Assert.Empty(Manager.getRecipeKeyList());
		Assert.Equal(2, Manager.getHeartNum());
		AssertRanClean();
	}

	// A game step's camera: the screenshot shown to save, then closed, and the step goes on with its buttons back.
	[Fact]
	public void GameStepCameraShowsTheScreenshotToSaveThenTheStepGoesOn()
	{
		CookFromRecipeBook(0);
		Game.Do("tap camera", "wait 2");
		Assert.True(Program.Lookup("SnapshotBg").activeSelf);
		Assert.False(Program.Lookup("UI Root/commonui(Clone)/camera").activeSelf);
		Game.Do("tap ButtonPhotos", "tap ButtonClose", "wait 2");
		string shot = WJUtils.GetTemporaryFolderPath() + "screenshot.png";
		Assert.Contains("SaveLastScreenshotToSystemAlbum(LibbyDessert, " + shot + ")", Game.Output);
		Assert.True(File.Exists(shot));
		Assert.False(Program.Lookup("SnapshotBg").activeSelf);
		Assert.True(Program.Lookup("UI Root/commonui(Clone)/camera").activeSelf);
		UISprite asked = Program.Lookup("UI Root/circle/icon").GetComponent<UISprite>();
		// The board asks for flour first, and the drag makes it ask for another.
		Assert.Equal("flouricon", asked.spriteName);
		Game.Do("drag flour bowl", "wait 8");
		Assert.NotEqual("flouricon", asked.spriteName);
		Assert.Empty(EngineLoop.Errors);
	}

	// P009's four steps, its first ball revealing the book's first P009 recipe.
	[Fact]
	public void P009FromTheRecipeBookEndsAtTheRestaurantWithItsPictureRecipeAndHearts()
	{
		CookFromRecipeBook(1);
		Assert.Equal("P009_001", Scene());
		PlayP009();
		Assert.Equal("main", Scene());
		Assert.True(File.Exists(FoodPic(9)));
		Assert.Equal("P009:0|", PlayerPrefs.GetString("SaveNewRecipeList"));
		Assert.Equal("P009:0|", PlayerPrefs.GetString("SaveHeartRecipeList"));
		Assert.Equal(9, Manager.getLastGameIndex());
		Assert.Equal(2, Manager.getHeartNum());
		AssertRanClean();
	}

	// A recipe the book has already shown is not new again, but its heart is due again.
	[Fact]
	public void IceCreamFromTheRecipeBookEndsAtTheRestaurantAKnownRecipeOnlyGivesItsHeart()
	{
		CookFromRecipeBook(2);
		Assert.Equal("p010_001", Scene());
		// This is set after the start, which resets PlayerPrefs, and before the game's end. The
		// recipe then counts as already shown, and the new list stays empty.
		PlayerPrefs.SetString("SaveOldRecipeList", "P010:0|");
		PlayP010();
		Assert.Equal("main", Scene());
		Assert.True(File.Exists(FoodPic(10)));
		Assert.Equal("", PlayerPrefs.GetString("SaveNewRecipeList"));
		Assert.Equal("P010:0|", PlayerPrefs.GetString("SaveHeartRecipeList"));
		Assert.Equal(10, Manager.getLastGameIndex());
		Assert.Equal(2, Manager.getHeartNum());
		AssertRanClean();
	}

	// A seated guest's game, cooked from its Guestpop, ends at Commoneat: the guest eats the food picture of
	// that game dragged to its mouth; back at P000 its table holds the stars as hearts, and the recipe is recorded.
	[Fact]
	public void GuestEatsTheFoodOfItsGameThenTheRestaurantReturns()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10", "tap gift01", "wait 20");
		Game.Do("tap " + Bubble("chairicon"), "wait 10");
		string guest = Bubble("guesticon");
		// The guest's Model names its game, which picks the steps played below.
		int game = Program.Lookup(guest).GetComponentInParent<Model>().getGameNo();
		Game.Do("tap " + guest, "wait 2", "tap cook", "wait 10");
		EngineLoop.Errors.Clear(); // the restaurant's own
		// Any game but 8 and 9 is played as P010.
		if (game == 8) PlayP008();
		else if (game == 9) PlayP009();
		else PlayP010();
		Assert.Equal("commoneat", Scene());

		GameObject food = Program.Lookup("UI Root/p" + game.ToString("D3") + "/food");
		// 512 is the width of the food picture a game writes, as the takepic photo also shows.
		Assert.Equal(512, food.GetComponent<UITexture>().mainTexture.width); // the game's food picture
		int npc = Manager.getGameNpcNo();
		// Guests 8 to 13 eat on the pet layer and the others on the guest layer: guest 9 takes
		// petguesteatlayer.
		Game.Do("drag \"UI Root/p" + game.ToString("D3") + "/food\" " + (npc >= 8 && npc <= 13 ? "petguesteatlayer" : "guesteatlayer"), "wait 2");
		Assert.StartsWith("aniEat", ((IStateText)Object.FindObjectOfType<Model>().getSkeletonAnimation()).StateText);
		Game.Do("wait 15");
		Assert.Contains("PBase: Commoneat goes to P000", Game.Output);
		Assert.Equal("main", Scene());
		// The guest's table is the entry of the eat list with its index.
		EatNpc table = NPCManager.instance.getEatList().Find(e => e.m_npcIndex == npc);
		Assert.True(table.m_isComplete);
		Assert.Equal(2, table.m_nHeartCnt);
		Assert.Equal(game, Manager.getLastGameIndex());
		Assert.Equal("P" + game.ToString("D3") + ":0|", PlayerPrefs.GetString("SaveNewRecipeList"));
		AssertRanClean();
	}
}
