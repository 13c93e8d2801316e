/*
 * Walks Libby's pages starting from the main page. ToMain starts a run, gets past the opening and
 * play, and clears the errors logged on the way, so each test's final Errors check covers only its
 * own steps. Tests move by taps and waits and check the active scene, objects found through
 * Program.Lookup and PlayerPrefs keys. Where a game's end cannot be reached by tapping, they call
 * PBase's private methods by reflection.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Libby's pages: dress-up (P001), P002, album (P003), level board (P004), recipe book (P005).
public class LibbyPagesTests
{
	static void ToMain()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10");
		EngineLoop.Errors.Clear(); // the welcome page's own
	}

	static string Scene() { return SceneManager.GetActiveScene().name; }

	[Fact]
	public void DressUpClickAndDragChangeLibbyStarsFollowAndNextSavesHerDressForP000AndTheNextVisit()
	{
		ToMain();
		Game.Do("tap libbytouchevent", "wait 15");
		Assert.Equal("p001", Scene());
		// Taps choose shoes and a dress, and the drag then drops a dress item onto Libby's spine
		// object. Afterwards the dress index is 2 and two stars are lit.
		Game.Do("tap ScrollItemUtil(Clone)", "wait 1", "tap libby_shoes", "wait 2", "tap ScrollItemUtil(Clone)", "wait 1", "tap libby_dress", "wait 2",
			"drag ScrollItemUtil(Clone)#2 libby_spine(Clone)", "wait 1");
		Assert.Equal(2, Program.Lookup("libby_spine(Clone)").GetComponent<Model>().getCategorySelectedIndex(ModelBase.kLibbyDress));
		Assert.Equal(2, Program.Lookup("commonui(Clone)").GetComponent<CommonUI>().getLightStarCnt());
		Game.Do("tap libby_hair", "wait 1", "tap ScrollItemUtil(Clone)#14", "wait 1"); // a daily-bonus item
		Assert.NotNull(Program.Lookup("dailytip(Clone)"));
		Game.Do("tap ok", "wait 2");
		Assert.Null(Program.Lookup("dailytip(Clone)"));

		// next returns to main and saves the outfit in libby_dressup as category:index pairs.
		// MainLibby wears dress 2, and a second visit to p001 reads shoes 1 back.
		Game.Do("tap next", "wait 15");
		Assert.Equal("main", Scene());
		Assert.Equal("libby_hair:1,libby_shoes:1,libby_dress:2", PlayerPrefs.GetString("libby_dressup"));
		Assert.Equal(2, Program.Lookup("MainLibby").GetComponent<Model>().getCategorySelectedIndex(ModelBase.kLibbyDress));
		Game.Do("tap libbytouchevent", "wait 15");
		Assert.Equal(1, Program.Lookup("libby_spine(Clone)").GetComponent<Model>().getCategorySelectedIndex(ModelBase.kLibbyShoes));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void P002LoadsWithItsHomeButtonWhichGoesBackToP000()
	{
		ToMain();
		// The scene is loaded by name, and the two asserted lines are what PBase prints when P002
		// loads and when it leaves.
		LoadingScene.GotoScene("P002Fly2");
		Game.Do("wait 5");
		Assert.Contains("PBase: P002 finished loading", Game.Output);
		Game.Do("tap home", "wait 5");
		Assert.Contains("PBase: P002 goes to P000 (scene \"main\")", Game.Output);
		Assert.Equal("main", Scene());
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void AlbumShowsTakepicsPhotoOpensAlbumpicToShareAndShowAndAnEmptyFrameOpensTheTip()
	{
		ToMain();
		// the food photo as Takepic's "toalbum" keeps it
		int index = Singleton<GameManager>.Instance.getP003AlbumIndex();
		File.WriteAllBytes(WJUtils.GetTemporaryFolderPath() + "cache_P003_" + index + ".png", new Texture2D(8, 8).EncodeToPNG());
		Singleton<GameManager>.Instance.addNewImageToFile(index);
		Game.Do("tap album001panel", "wait 20");
		Assert.Equal("p003", Scene());
		Assert.False(Singleton<GameManager>.Instance.isHaveNewImage());
		Assert.True(Program.Lookup("kuang003_s").activeSelf);
		Assert.False(Program.Lookup("kuang004_s").activeSelf);

		Game.Do("tap kuang003_s", "wait 1");
		Assert.Equal(8, Program.Lookup("photo").GetComponent<UITexture>().mainTexture.width);
		Game.Do("tap share");
		Assert.Contains("SharePhoto(", Game.Output);
		Game.Do("tap show", "wait 1");
		Assert.NotNull(Program.Lookup("showtip(Clone)"));

		// arrow1 turns the page, and the empty frame kuang001 opens the tip instead of a photo.
		Game.Do("tap arrow1", "wait 3");
		Assert.False(Program.Lookup("kuang001_s").activeSelf);
		Game.Do("tap kuang001", "wait 1");
		Assert.NotNull(Program.Lookup("p003_tip(Clone)"));
		Game.Do("tap ok", "wait 2");
		Assert.Null(Program.Lookup("p003_tip(Clone)"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void LevelBoardOpensPapersUpToTheLevelAndALockAboveItTellsNolevelAndAboveLevelTenAllTen()
	{
		Game.Start();
		// ROLE_LEVEL is set before play so the board reads level 3. Papers up to 3 open, lock004
		// shows, and the board marks LEVEL_LOCK_ANI3.
		PlayerPrefs.SetInt("ROLE_LEVEL", 3);
		Game.Do("wait 15", "tap play", "wait 10");
		EngineLoop.Errors.Clear();
		Game.Do("tap level001panel", "wait 20");
		Assert.False(Program.Lookup("lock003").activeSelf);
		Assert.True(Program.Lookup("lock004").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_LOCK_ANI3"));

		// Opening paper002 shows the paper02 texture and marks LEVEL_ClICK_ANI2.
		Game.Do("tap close", "wait 1", "tap paper002", "wait 2");
		Assert.Equal("paper02", Program.Lookup("check_container").transform.Find("paper").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_ClICK_ANI2"));
		// Tapping lock003, whose level is reached, opens nothing, while lock004 opens nolevel.
		Game.Do("tap close", "wait 1", "tap lock003", "wait 1");
		Assert.Null(Program.Lookup("nolevel(Clone)"));
		Game.Do("tap lock004", "wait 1");
		Assert.NotNull(Program.Lookup("nolevel(Clone)"));
		Game.Do("tap ok", "wait 2");
		Assert.Null(Program.Lookup("nolevel(Clone)"));

		// At level 12, with every lock animation already marked, the board opens all ten papers:
		// lock010 is hidden and paper010 is at full scale.
		PlayerPrefs.SetInt("ROLE_LEVEL", 12);
		for (int i = 1; i <= 12; i++) PlayerPrefs.SetInt("LEVEL_LOCK_ANI" + i, 1);
		Game.Do("wait 1", "tap home", "wait 10", "tap level001panel", "wait 20");
		Assert.False(Program.Lookup("lock010").activeSelf);
		Assert.Equal(Vector3.one, Program.Lookup("paper010").transform.localScale);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void RecipeBookPagesCooksFromTheBookAndRevealsTheRecipeAGameAddedWhoseHeartGivesThree()
	{
		ToMain();
		Game.Do("tap menu001panel", "wait 15");
		Assert.Equal("p005", Scene());
		// jt001 turns to page p009 and jt002 back to p008.
		Game.Do("tap jt001", "wait 1");
		Assert.True(Program.Lookup("p009").activeSelf);
		Game.Do("tap jt002", "wait 1");
		Assert.True(Program.Lookup("p008").activeSelf);

		// Cooking from the book loads p008_001, and the desk position index reads -1.
		Game.Do("tap cook", "wait 1", "tap yes", "wait 5");
		Assert.Equal("p008_001", Scene());
		Assert.Equal(-1, Singleton<GameManager>.Instance.getGameNpcDeskPosIndex());

		// the game's end: the cake's mould goes to the recipe list, stars, back to P000
		PBase game = Program.Lookup("UI Root").GetComponent<PBase>();
		Singleton<GameManager>.Instance.addKeyToRecipeList("p008_modal_2");
		// The lambda is cast to ED_Void to give Invoke the delegate type. showStar gets 3 stars
		// and a callback back to P000.
		typeof(PBase).GetMethod("showStar", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(game, new object[] { 3, (ED_Void)(() => game.gotoScene(PageNumber.P000)) });
		Game.Do("wait 10");
		Assert.True(Program.Lookup("new_menu").activeSelf);

		Game.Do("tap menu001panel", "wait 5");
		// The recipe the game added reveals sprite 002 on page p008 and keeps 001 hidden.
		Assert.Equal(1f, Program.Lookup("p008").transform.Find("002").GetComponent<UISprite>().alpha);
		Assert.Equal(0f, Program.Lookup("p008").transform.Find("001").GetComponent<UISprite>().alpha);
		int hearts = Singleton<GameManager>.Instance.getHeartNum();
		// heart002 gives three hearts, and isGetHeartRecipe(P008, 1) reads false afterwards.
		Game.Do("tap heart002", "wait 3");
		Assert.Equal(hearts + 3, Singleton<GameManager>.Instance.getHeartNum());
		Assert.False(Singleton<GameManager>.Instance.isGetHeartRecipe(PageNumber.P008, 1));
		Assert.Empty(EngineLoop.Errors);
	}
}
