/*
 * Exercises the game's dialogs and menus end to end. Each test starts a new run, drives it with
 * typed wait and tap commands, then checks the scene objects, the text printed to Game.Output and
 * EngineLoop.Errors. Purchases and reward videos happen only when a test calls PlatformServices,
 * so a store tap on its own just prints the request. Find resolves slash paths from an object that
 * Program.Lookup returns, and Page and Toolbar read components through it. GoToLockedGame brings a
 * run to the locked game that the store and preview tests share.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DialogsTests
{
	/// <summary>
	/// Buying GamePack alone leaves the store button visible, and only Full hides it, as the loop
	/// in StoreButtonHidesOnlyWhenEverythingIsPurchased checks.
	/// </summary>
	const string GamePack = "lb20180604pldessertsweetpack", Full = "lb20180604pldessertgetall";

	// an object by name, then down its children by name ("preview(Clone)/lock"); nothing is made
	static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		GameObject go = Program.Lookup(names[0]);
		// A missing name turns go null, which ends the loop, so an absent path returns null
		// instead of throwing.
		for (int i = 1; i < names.Length && go != null; i++)
		{
			Transform child = null;
			// The loop keeps overwriting child, so when siblings share a name the last one wins.
			foreach (Transform c in go.transform) if (c.name == names[i]) child = c;
			go = child == null ? null : child.gameObject;
		}
		return go;
	}

	static PBase Page() { return Find("UI Root").GetComponent<PBase>(); }

	static HomeToolbar Toolbar() { return Find("HomeToolbar(Clone)").GetComponent<HomeToolbar>(); }

	static void GoToLockedGame()
	{
		// Fifteen seconds covers the opening, play and ten seconds reach the main page, and
		// gotoScene then jumps straight to P015. The final seven seconds let the mini store and
		// the preview appear before the callers check them.
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10");
		Page().gotoScene(PageNumber.P015);
		Game.Do("wait 7");
	}

	[Fact]
	public void HomeToolbarButtons()
	{
		Game.Start();
		HomeToolbar bar = Toolbar();
		// With no platform service, the for-parent tap only prints its call. The sound tap mutes
		// WJSound2D and switches the music button's sprite to uiButton016.
		Game.Do("wait 15", "tap forParent", "tap sound");
		Assert.Contains("Platform (no service here): ShowForParentDialog(", Game.Output);
		Assert.True(WJSound2D.Mute);
		Assert.Equal("uiButton016", bar.mMusicBtn.GetComponent<UISprite>().spriteName);

		// Each info-dialog button prints its platform call, and ButtonClose removes the dialog
		// during the last wait.
		Game.Do("tap info", "wait 1", "tap ButtonFacebook", "tap ButtonEmail", "tap ButtonRate", "tap ButtonClose", "wait 1");
		Assert.Contains("OpenURL(http://www.facebook.com/", Game.Output);
		Assert.Contains("SendEMail(contact@gamestudio.example|Feedback", Game.Output);
		Assert.Contains("PromptForRating(", Game.Output);
		Assert.Null(Find("InfoDialog(Clone)"));

		Game.Do("tap store", "wait 1");
		Assert.Equal("Full Version ", Find("fulllabel").GetComponent<UILabel>().text);
		// Tapping full only prints the request. The store button is checked right after
		// MarkPurchased with no wait, so hiding it happens inside that call.
		Game.Do("wait 0.5", "tap full");
		PlatformServices.MarkPurchased(Full);
		Assert.False(bar.mStoreBtn.activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void StoreButtonHidesOnlyWhenEverythingIsPurchased()
	{
		// Each id gets its own new run, and the expected activeSelf is true only when GamePack was
		// the purchase.
		foreach (string bought in new[] { GamePack, Full })
		{
			Game.Start();
			PlatformServices.MarkPurchased(bought);
			Game.Do("wait 1");
			Assert.Equal(bought == GamePack, Toolbar().mStoreBtn.activeSelf);
		}
	}

	[Fact]
	public void MiniStoreSellsThePackUnpaidUntilTheTestMarksItPurchased()
	{
		GoToLockedGame();
		Assert.True(Find("ministore(Clone)/content/gamepack").activeSelf);
		Assert.False(Find("ministore(Clone)/content/dress").activeSelf);
		bool fired = false;
		// Store's static event is cleared by the reset in Game.Start, so only this handler can set
		// fired.
		Store.OnStorePurchasedCallback += () => fired = true;
		Game.Do("wait 0.5", "tap gamepack", "wait 3");
		// The tap prints InAppPurchase with 9002 and the pack id but completes nothing: the
		// callback stays silent, the preview stays open and the price still shows.
		Assert.Contains("InAppPurchase(9002, " + GamePack + ")", Game.Output);
		Assert.False(fired);
		Assert.NotNull(Find("preview(Clone)"));
		Assert.True(Find("gamepack/price").activeSelf);

		// Marking the pack bought fires the callback within half a second. It then swaps the
		// pack's price for purchased, leaves the full version priced and closes the preview, and a
		// further second removes the mini store.
		PlatformServices.MarkPurchased(GamePack);
		Game.Do("wait 0.5");
		Assert.True(fired);
		Assert.False(Find("gamepack/price").activeSelf);
		Assert.True(Find("gamepack/purchased").activeSelf);
		Assert.True(Find("full/price").activeSelf);
		Assert.Null(Find("preview(Clone)"));
		Game.Do("wait 1");
		Assert.Null(Find("ministore(Clone)"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void LockedGamePreviewOpensTheStoreAndCyclesPictures()
	{
		GoToLockedGame();
		Assert.NotNull(Find("ministore(Clone)"));
		Assert.True(Find("preview(Clone)/lock").activeSelf);
		// After the mini store closes, the preview shows pic001 with sprite 015_a, and three
		// seconds later it has moved on to pic002.
		Game.Do("tap close", "wait 2.5");
		Assert.True(Find("pic001").activeSelf);
		Assert.False(Find("pic002").activeSelf);
		Assert.Equal("015_a", Find("pic001").GetComponent<UISprite>().spriteName);
		Game.Do("wait 3");
		Assert.True(Find("pic002").activeSelf);

		// no reward video service: the preview offers no get-free
		Assert.Contains("inactive", TouchInput.Tap(Find("preview(Clone)/getfree")));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void GetFreeCountsWatchedVideosThenUnlocks()
	{
		Game.Start();
		// Tapping paneldesk003 on the main page opens table 3's get-free dialog, whose button has
		// no collider before any video is watched.
		Game.Do("wait 15", "tap play", "wait 10", "tap paneldesk003", "wait 2");
		Assert.True(Find("connect").activeSelf);
		Assert.Contains("collider disabled", TouchInput.Tap(Find("getfree(Clone)/button")));
		// Twelve recorded videos under desk3GetFreeCount fill the counter to 12/12 and show get.
		for (int i = 0; i < 12; i++) PlatformServices.WatchRewardVideo("desk3GetFreeCount");
		Game.Do("wait 1");
		Assert.Equal("12/12", Find("number").GetComponent<UILabel>().text);
		Assert.True(Find("get").activeSelf);

		// After the unlock, desk3GetFreeCount reads 1, getFreeCount reads 0, desk3 is unlocked and
		// the dialog is gone.
		Game.Do("tap button", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("desk3GetFreeCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("getFreeCount"));
		Assert.False(PBase.isGameLocked("desk3"));
		Assert.Null(Find("getfree(Clone)"));
		Assert.Empty(EngineLoop.Errors);
	}

	static void StartWithMenu()
	{
		// The run stops after the fifteen-second opening, without tapping play, and the tests
		// reach GameMenu from there.
		Game.Start();
		Game.Do("wait 15");
	}

	[Fact]
	public void MenuOpensClosesAndLeadsToStoreRateAndHome()
	{
		StartWithMenu();
		Assert.Null(Find("GameMenu/moregame"));
		Game.Do("tap menu", "wait 1");
		Assert.True(Find("GameMenu/home").activeSelf);
		// Tapping Mask closes the open menu again.
		Game.Do("tap Mask", "wait 1");
		Assert.False(Find("GameMenu/home").activeSelf);

		// store_popup opens the store and goes inactive itself, and rate then opens the
		// InfoDialog.
		Game.Do("tap menu", "wait 1", "tap store_popup", "wait 1");
		Assert.NotNull(Find("store(Clone)"));
		Assert.False(Find("GameMenu/store_popup").activeSelf);
		Game.Do("tap close", "wait 1", "tap menu", "wait 1", "tap rate", "wait 1");
		Assert.NotNull(Find("InfoDialog(Clone)"));

		Game.Do("tap menu", "wait 1", "tap home", "wait 10");
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void CameraShowsTheScreenshotToShareOrSave()
	{
		StartWithMenu();
		// GameMenu is hidden while the camera captures and comes back a second later, together
		// with a snapshot as wide as the screen.
		Game.Do("tap menu", "wait 1", "tap camera");
		Assert.False(Find("GameMenu").activeSelf);
		Game.Do("wait 1");
		Assert.True(Find("GameMenu").activeSelf);
		Assert.True(Find("SnapshotBg").activeSelf);
		Assert.Equal(Screen.width, Find("SnapshotTexture").GetComponent<UITexture>().mainTexture.width);

		// Share and photos each print a call naming screenshot.png in the temporary folder. The
		// file must exist on disk, and close hides SnapshotBg.
		Game.Do("tap ButtonShare", "tap ButtonEmail", "tap ButtonPhotos", "tap ButtonClose");
		string shot = WJUtils.GetTemporaryFolderPath() + "screenshot.png";
		Assert.Contains("SharePhoto(" + shot, Game.Output);
		Assert.Contains("Look at the best app for you!", Game.Output);
		Assert.Contains("SaveLastScreenshotToSystemAlbum(LibbyDessert, " + shot + ")", Game.Output);
		Assert.True(File.Exists(shot));
		Assert.False(Find("SnapshotBg").activeSelf);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void FoodPhotoGoesToTheAlbumAndToTheContest()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10");
		Page().gotoScene(PageNumber.P010_2);
		Game.Do("wait 5");
		// the end of the game: the food's photo, then the photo dialog
		foreach (string end in new[] { "captureFoodPic", "showGameFoodPhoto" })
			typeof(PBase).GetMethod(end, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Page(), null);
		Assert.Equal(512, Find("takepic(Clone)/content/frame/photo").GetComponent<UITexture>().mainTexture.width);
		// toalbum writes cache_P003_2.png, records index 2 as a new image and shows the save-album
		// message from its template.
		Game.Do("wait 1", "tap toalbum", "wait 3");
		Assert.True(File.Exists(WJUtils.GetTemporaryFolderPath() + "cache_P003_2.png"));
		Assert.Equal(new List<int> { 2 }, Singleton<GameManager>.Instance.getNewImageListFromFile());
		Assert.Equal(MessageTemplate.Tem("savealbum:savealbumtxt").Text, Find("MessageBox(Clone)/Description").GetComponent<UILabel>().text);
		Game.Do("tap Ok", "wait 1", "tap show", "wait 1");
		Assert.Null(Find("MessageBox(Clone)"));

		// showgo prints an email to the contest address from TextConfig and closes showtip.
		Game.Do("tap showgo", "wait 1");
		Assert.Contains("SendEMail(" + TextConfig.Tem("contest_email").text, Game.Output);
		Assert.Null(Find("showtip(Clone)"));
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void MessageBoxShowsItsButtonsAndAnswersTheOneTapped()
	{
		Game.Fresh();
		List<MessageBox.Result> answers = new List<MessageBox.Result>();
		// The result flags are combined and cast to int, so the box shows Yes and No but hides Ok.
		MessageBox.Popup("Leave?", (int)(MessageBox.Result.Yes | MessageBox.Result.No), r => answers.Add(r));
		Game.Do("wait 1");
		Assert.False(Find("Ok").activeSelf);
		Assert.Equal("Leave?", Find("Description").GetComponent<UILabel>().text);
		// Only the first tap answers, because the box closes on No, so the later Yes adds nothing
		// to answers.
		Game.Do("tap No", "tap Yes", "wait 1");
		Assert.Equal(new[] { MessageBox.Result.No }, answers);
		Assert.Null(Find("MessageBox(Clone)"));
	}
}
