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
		Game.Start();
		Steps.Cook(page);
		Game.Do("wait 10");
		EngineLoop.Errors.Clear(); // the welcome page's own
	}

	// The tool dragged from its place over the canvas to points round its edge, until the game takes it away.
	static void Sweep(string tool, string canvas)
	{
		for (int i = 0; i < 8; i++)
		{
			GameObject from = Program.Lookup(tool);
			if (from == null || !from.activeInHierarchy) return;
			float a = i * Mathf.PI / 4f;
			TouchInput.Drag(from, Steps.Mark(Program.Lookup(canvas), Mathf.Round(Mathf.Cos(a)) * 50f, Mathf.Round(Mathf.Sin(a)) * 50f));
			Game.Do("wait 1");
		}
	}

	static void TapItem(string key)
	{
		foreach (ZJScrollItem item in Object.FindObjectsOfType<ZJScrollItem>())
			if (item.gameObject.activeInHierarchy && item.getItemKey() == key) TouchInput.Tap(item.gameObject);
		Game.Do("wait 2");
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
		// the scene's touch boxes of the materials and the bowl's
		foreach (string name in new[] { "bowl", "milk", "butter", "egg", "sugar", "flour", "baking" })
			Program.Lookup(name).AddComponent<BoxCollider>();
		for (int i = 0; i < 6; i++)
		{
			string wanted = Program.Lookup("UI Root/circle/icon").GetComponent<UISprite>().spriteName.Replace("powder", "").Replace("icon", "");
			Game.Do("drag " + wanted + " bowl", "wait 1");
			if (wanted == "butter") Object.FindObjectOfType<P008Scene>().OnButterAnimComplete(); // the event at the end of the butter's clip
			Game.Do("wait 7");
		}
		TouchInput.Tap(Program.Lookup("UI Root/desk_panel/tool/tool"));
		Game.Do("wait 15");
		Assert.Equal("p008_002", Scene());
		Sweep("butter01", "Texture");
		Game.Do("wait 5");
		TouchInput.Drag(Program.Lookup("Spine GameObject (huhu)"), Program.Lookup("muzi"));
		Game.Do("wait 10", "tap muzipanel", "wait 3", "tap off", "wait 12");
		Assert.Equal("p008_004", Scene());
		Program.Lookup("Pen").transform.SetParent(Program.Lookup("creamtool").transform, false); // the pen is the tip of the cream tool
		Sweep("creamtool", "Texture");
		Game.Do("wait 6");
		TapItem("p008_modal_1");
		for (int i = 1; i <= 6; i++) Program.Lookup("doll00" + i).GetComponent<UISprite>().spriteName = "doll00" + i; // the dolls' pictures
		Finish();
	}

	static void PlayP009()
	{
		// the scene's drop box of the bowl, as big as its picture
		Program.Lookup("bowl_panel").AddComponent<BoxCollider>().size = new Vector3(300f, 300f, 1f);
		foreach (string name in new[] { "sugar_panel", "flour_panel", "egg_spine" })
		{
			TouchInput.Drag(Program.Lookup(name), Steps.Mark(Program.Lookup("UI Root"), 200f, 0f));
			Game.Do("wait 7");
		}
		Game.Do("tap tool_panel", "wait 10");
		Assert.Equal("P009_002", Scene());
		Program.Lookup("machine_panel").AddComponent<BoxCollider>().size = new Vector3(300f, 300f, 1f); // the machine's drop box
		TouchInput.Drag(Program.Lookup("huhu_spine"), Steps.Mark(Program.Lookup("UI Root"), 200f, 0f));
		Game.Do("wait 8", "tap off001", "wait 12", "tap cuipiSpine", "wait 10");
		Assert.Equal("P009_004", Scene());
		TapItem("p009_ball_1");
		Game.Do("tap next", "wait 3");
		TapItem("p009_deco_1");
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
		Game.Do("wait 6", "drag suisui01 cup", "wait 10");
		TapItem("p010_mermaid_1");
		Finish();
	}

	static string FoodPic(int game)
	{
		return Application.persistentDataPath + "/p" + game.ToString("D3") + "_foodpic.png";
	}

	static Model Bubble(string icon)
	{
		return System.Array.Find(Object.FindObjectsOfType<Model>(), m => m.getBubbleIcon().activeInHierarchy && m.getBubbleIcon().GetComponent<UISprite>().spriteName.StartsWith(icon));
	}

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
		CookFromRecipeBook(0);
		Assert.Equal("p008_001", Scene());
		PlayP008();
		Assert.Equal("main", Scene());
		Assert.True(File.Exists(FoodPic(8)));
		Assert.Equal("P008:0|", PlayerPrefs.GetString("SaveNewRecipeList"));
		Assert.Equal("P008:0|", PlayerPrefs.GetString("SaveHeartRecipeList"));
		Assert.Equal(8, Manager.getLastGameIndex());
		Assert.Empty(Manager.getRecipeKeyList());
		Assert.Equal(2, Manager.getHeartNum());
		AssertRanClean();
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
		TouchInput.Tap(Bubble("chairicon").getBubbleIcon());
		Game.Do("wait 10");
		Model guest = Bubble("guesticon");
		int game = guest.getGameNo();
		TouchInput.Tap(guest.getBubbleIcon());
		Game.Do("wait 2", "tap cook", "wait 10");
		EngineLoop.Errors.Clear(); // the restaurant's own
		if (game == 8) PlayP008();
		else if (game == 9) PlayP009();
		else PlayP010();
		Assert.Equal("commoneat", Scene());

		GameObject food = Program.Lookup("UI Root/p" + game.ToString("D3") + "/food");
		Assert.Equal(512, food.GetComponent<UITexture>().mainTexture.width); // the game's food picture
		int npc = Manager.getGameNpcNo();
		TouchInput.Drag(food, Program.Lookup(npc >= 8 && npc <= 13 ? "petguesteatlayer" : "guesteatlayer"));
		Game.Do("wait 2");
		Assert.StartsWith("aniEat", ((IStateText)Object.FindObjectOfType<Model>().getSkeletonAnimation()).StateText);
		Game.Do("wait 15");
		Assert.Contains("PBase: Commoneat goes to P000", Game.Output);
		Assert.Equal("main", Scene());
		EatNpc table = NPCManager.instance.getEatList().Find(e => e.m_npcIndex == npc);
		Assert.True(table.m_isComplete);
		Assert.Equal(2, table.m_nHeartCnt);
		Assert.Equal(game, Manager.getLastGameIndex());
		Assert.Equal("P" + game.ToString("D3") + ":0|", PlayerPrefs.GetString("SaveNewRecipeList"));
		AssertRanClean();
	}
}
