using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The restaurant (P000Main): its ways to the other pages, its guests, its decoration, table 3, the daily
// bonus and the age survey, from the start.
public class P000Tests
{
	static void ToRestaurant()
	{
		Game.Start();
		// The gift closes the daily bonus that a fresh run opens on its first day.
		Game.Do("wait 15", "tap play", "wait 10", "tap gift01", "wait 10");
	}

	static string Scene() { return SceneManager.GetActiveScene().name; }

	static UIScrollBar Bar() { return Program.Lookup("Scroll").GetComponent<ScrollPositionControl>().m_scrollBar; }

	[Fact]
	public void LibbyAndThePanelsLeadToTheirPagesAndTheScrollPositionIsKept()
	{
		ToRestaurant();
		// With the age taken, the survey doesn't open on each return home.
		PlayerPrefs.SetInt("playerSurveyAge", 1);
		// Only errors logged after this count; the start's own are left out.
		int errors = EngineLoop.Errors.Count;
		string[] taps = { "libbytouchevent", "album001panel", "clean001panel", "ball001panel", "menu001panel", "level001panel" };
		string[] pages = { "p001", "p003", "p007", "p006", "p005", "p004" };
		for (int i = 0; i < taps.Length; i++)
		{
			// This is the scroll as it was before leaving, which the return must restore and save.
			float left = Bar().value;
			Game.Do("tap " + taps[i], "wait 8");
			Assert.Equal(pages[i], Scene());
			if (i == 0)
			{
				// the restaurant's timers end when they next fire: no guest walks into Libby's page
				Game.Do("wait 12");
				// After the wait, no Model in Libby's page carries a guest index.
				Assert.All(Object.FindObjectsOfType<Model>(), m => Assert.Equal(0, m.getNpcIndex()));
				Assert.False(DOTween.IsTweening(20180723001L) || DOTween.IsTweening(201807024001L));
			}
			Game.Do("tap home", "wait 5");
			Assert.Equal("main", Scene());
			Assert.Equal(left, PlayerPrefs.GetFloat("P000_PosX"));
			Assert.Equal(left, Bar().value);
		}
		Assert.Equal(errors, EngineLoop.Errors.Count);
	}

	// A seated guest's order: close, or out then no, brings the order back; out, yes, the guest leaves. Another
	// guest's cook goes to its game; after the game the guest eats (Commoneat) and, back in the restaurant,
	// gives its hearts and experience: the third experience point levels up (Levelup, then Getnew).
	[Fact]
	public void GuestsOrderLeaveOrEatAndGiveHeartsAndExperience()
	{
		ToRestaurant();
		Game.Do("wait 10");
		int errors = EngineLoop.Errors.Count;
		List<Model> waiting = Guests("chairicon");
		// Tapping two chair bubbles seats two guests, at the first two tables of the eat list.
		TouchInput.Tap(waiting[0].getBubbleIcon());
		TouchInput.Tap(waiting[1].getBubbleIcon());
		Game.Do("wait 2");
		EatNpc leaving = NPCManager.instance.getEatList()[0], eating = NPCManager.instance.getEatList()[1];
		Model guest = Seated(leaving);
		TouchInput.Tap(guest.getBubbleIcon());
		Game.Do("wait 1", "tap UI Root/guestpop(Clone)/content/close", "wait 2");
		Assert.True(guest.getBubbleIcon().activeInHierarchy);
		TouchInput.Tap(guest.getBubbleIcon());
		// Out then no keeps the guest; out then yes sends it away.
		Game.Do("wait 1", "tap out", "wait 1", "tap no", "wait 1", "tap out", "wait 1", "tap yes", "wait 5");
		Assert.True(leaving.isFree);
		// Unity's == is true for a destroyed object, so this checks the guest was removed.
		Assert.True(guest == null);

		int game = eating.m_gameno;
		TouchInput.Tap(Seated(eating).getBubbleIcon());
		Game.Do("wait 1", "tap cook", "wait 5");
		Assert.Equal(GameManager.Instance.GetSceneName((PageNumber)game), Scene());
		// the game's last step gives its stars and goes to the guest (the games' own steps are theirs to test)
		Commoneat.setStarCnt(3);
		LoadingScene.GotoScene("commoneat");
		Game.Do("wait 5", "drag food guesteatlayer", "wait 20");
		Assert.Equal("main", Scene());
		Assert.True(eating.m_isComplete);

		int hearts = GameManager.Instance.getHeartNum();
		// With 2 points, the guest's one makes 3, which reaches level 2.
		PlayerPrefs.SetInt("ROLE_EXP", 2);
		guest = Seated(eating);
		TouchInput.Tap(guest.gameObject);
		Game.Do("wait 3");
		// Three stars give three hearts.
		Assert.Equal(hearts + 3, GameManager.Instance.getHeartNum());
		Assert.Equal(2, GameManager.Instance.getRoleLevel());
		Assert.True(eating.isFree);
		Assert.NotNull(Object.FindObjectOfType<Levelup>());
		Game.Do("wait 5", "tap botton", "wait 2");
		Assert.NotNull(Object.FindObjectOfType<Getnew>());
		Assert.Equal(errors, EngineLoop.Errors.Count);
	}

	// The deco menu: a free desk changes the tables and is kept; a desk of level 8 answers Nolevel; a
	// cleaning corner of 15 hearts answers Nostar, then Usestar once there are hearts enough, whose yes spends
	// them on it; the balloon category's first item asks whether to go and make one (P006Tip).
	[Fact]
	public void DecorationChangesTheRestaurantAndLockedItemsSayWhy()
	{
		ToRestaurant();
		int errors = EngineLoop.Errors.Count;
		Game.Do("tap deco", "wait 2", "tap p002_desk", "wait 1", "tap ScrollItemUtil(Clone)#2", "wait 2");
		// The chosen desk, item 2, is saved for the restaurant.
		Assert.Equal(2, PlayerPrefs.GetInt("P002_p002_desk"));
		Assert.True(Program.Lookup("UI Root/Container/paneldesk001/style002").activeSelf);
		Assert.False(Program.Lookup("UI Root/Container/paneldesk001/style001").activeSelf);

		Game.Do("tap ScrollItemUtil(Clone)#4", "wait 1");
		Assert.NotNull(Object.FindObjectOfType<Nolevel>());
		Game.Do("tap ok", "wait 2", "tap p002_clean", "wait 1", "tap ScrollItemUtil(Clone)#4", "wait 1");
		Assert.Null(Object.FindObjectOfType<Nolevel>());
		Assert.NotNull(Object.FindObjectOfType<Nostar>());
		Assert.Null(Object.FindObjectOfType<Usestar>());
		// Hearts are set without posting, enough for the 15 the corner costs.
		GameManager.Instance.setHeartNum(20);
		Game.Do("tap ok", "wait 2", "tap ScrollItemUtil(Clone)#4", "wait 1", "tap ButtonClose", "wait 2");
		Assert.Null(Object.FindObjectOfType<Nostar>());
		Assert.Null(Object.FindObjectOfType<Usestar>());
		// Closing Usestar spends nothing and leaves the lock.
		Assert.Equal(20, GameManager.Instance.getHeartNum());
		GameObject corner = Program.Lookup("ScrollItemUtil(Clone)#4");
		Assert.True(corner.transform.Find("lock").gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("P002_p002_clean"));
		Game.Do("tap ScrollItemUtil(Clone)#4", "wait 1", "tap ButtonYes", "wait 2");
		Assert.Null(Object.FindObjectOfType<Usestar>());
		// 20 less the corner's 15 leaves 5.
		Assert.Equal(5, GameManager.Instance.getHeartNum());
		Assert.True(GameManager.Instance.isItemGetted("p002_clean_4"));
		Assert.False(corner.transform.Find("lock").gameObject.activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("P002_p002_clean"));

		Game.Do("tap p002_ball", "wait 1", "tap ScrollItemUtil(Clone)", "wait 1", "tap no", "wait 2");
		Assert.Null(Object.FindObjectOfType<P006Tip>());
		Assert.Equal("main", Scene());
		Game.Do("tap ScrollItemUtil(Clone)", "wait 1", "tap yes", "wait 10");
		Assert.Equal("p006", Scene());
		Assert.Equal(errors, EngineLoop.Errors.Count);
	}

	// The deco menu closed, its button shows again and opens it again.
	[Fact]
	public void DecoButtonComesBackWhenTheMenuCloses()
	{
		ToRestaurant();
		Game.Do("tap deco", "wait 2", "tap close", "wait 3");
		GameObject deco = Program.Lookup("deco");
		Assert.Equal(1f, deco.GetComponent<UISprite>().alpha);
		Game.Do("tap deco", "wait 2");
		Assert.False(deco.activeSelf);
	}

	// Table 3: its lock opens a dialog and the table stays locked while nothing is bought; once the item
	// pack is bought it unlocks for good. (The lock's "tryfree" marker is a placeholder made on lookup here,
	// so the get-free dialog opens where a build without reward videos would open the item-pack store.)
	[Fact]
	public void TableThreeUnlocksOnlyOnceTheItemPackIsBought()
	{
		ToRestaurant();
		UISprite desk = Program.Lookup("UI Root/Container/paneldesk003/desk001").GetComponent<UISprite>();
		Game.Do("tap paneldesk003", "wait 2");
		Assert.NotNull(Object.FindObjectOfType<GetFreeDialog>());
		Game.Do("tap button", "wait 2", "tap close", "wait 2");
		Assert.Null(Object.FindObjectOfType<GetFreeDialog>());
		Assert.True(PBase.isGameLocked("desk3"));
		// A locked table is tinted; white means unlocked.
		Assert.NotEqual(Color.white, desk.color);
		Assert.False(NPCManager.instance.getEatList()[2].isUnlock);

		PlatformServices.MarkPurchased(StoreTemplate.Tem("itempack").IapId);
		// The restaurant answers the store's callback, so it is fired after marking.
		Store.NotifyPurchasedCallback();
		Assert.Equal(Color.white, desk.color);
		Assert.True(GameManager.Instance.isItemGetted("MAIN_DESK_UNLOCK_3"));
		Assert.True(NPCManager.instance.getEatList()[2].isUnlock);
	}

	// A new day opens the daily bonus; a gift gives hearts or an item, and the bonus waits for tomorrow.
	[Fact]
	public void DailyBonusGivesOneGiftADay()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10");
		Assert.NotNull(Object.FindObjectOfType<DailyBounds>());
		Game.Do("tap gift03", "wait 10");
		Assert.Equal(WJUtils.GetSystemYMD(), PlayerPrefs.GetString("Dailybonus"));
		// The gift is either hearts or an item left waiting.
		Assert.True(GameManager.Instance.getHeartNum() > 0 || PlayerPrefs.GetString("waitget_items") != "");

		Game.Do("tap level001panel", "wait 8", "tap home", "wait 8");
		Assert.Equal("main", Scene());
		// On the same day, the bonus stays closed.
		Assert.Null(Object.FindObjectOfType<DailyBounds>());
	}

	// Back in the restaurant from another page, the first visit asks the player's age: two digits at
	// most, no leading 0, delete clears; OK with an age closes it for good.
	[Fact]
	public void AgeSurveyTakesAnAgeOnce()
	{
		ToRestaurant();
		Game.Do("tap level001panel", "wait 8", "tap home", "wait 8");
		UILabel age = Program.Lookup("UI Root/ageDialog/ageLabel").GetComponent<UILabel>();
		// A leading 0 is ignored and a third digit refused: 0, 1, 2, 3 give "12".
		Game.Do("tap num0", "tap num1", "tap num2", "tap num3");
		Assert.Equal("12", age.text);
		// Delete clears the whole age, so 8 is the age sent.
		Game.Do("tap age_delete", "tap num8", "tap ok", "wait 2");
		// 1 marks the survey as done; the age itself goes to the event.
		Assert.Equal(1, PlayerPrefs.GetInt("playerSurveyAge"));
		Assert.Contains("UmengEvent(ageEN, 8)", Game.Output);
		Assert.False(Shown("ageDialog"));

		Game.Do("tap level001panel", "wait 8", "tap home", "wait 8");
		Assert.False(Shown("ageDialog"));
	}

	// GameManager's save state: an item waits to be got until it is got (then never waits again), hearts
	// stop at 999, a day after the bonus's is a new day, and each page has its scene.
	[Fact]
	public void GameManagerKeepsItemsHeartsDaysAndScenes()
	{
		Game.Fresh();
		GameManager gm = GameManager.Instance;
		gm.setItemWaitGet("libby_hair_14");
		gm.setItemWaitGet("libby_mask_11");
		Assert.True(gm.isWaitItemGetted("libby_hair_14"));
		gm.setItemGetted("libby_hair_14");
		gm.setItemWaitGet("libby_hair_14");
		Assert.True(gm.isItemGetted("libby_hair_14"));
		Assert.False(gm.isWaitItemGetted("libby_hair_14"));
		Assert.True(gm.isWaitItemGetted("libby_mask_11"));
		Assert.False(gm.isItemGetted("libby_mask_11"));

		gm.setHeartNum(1200);
		// Hearts stop at 999: 1200 is kept as 999.
		Assert.Equal(999, gm.getHeartNum());

		Assert.True(gm.isNewDay());
		gm.setDailybonusDate(WJUtils.GetSystemYMD());
		Assert.False(gm.isNewDay());
		// Any date but today's counts as a new day.
		gm.setDailybonusDate("20000101");
		Assert.True(gm.isNewDay());

		Assert.Equal("main", gm.GetSceneName(PageNumber.P000));
		Assert.Equal("P013_005", gm.GetSceneName(PageNumber.P013_5));
		Assert.Equal("commoneat", gm.GetSceneName(PageNumber.Commoneat));
		// An unknown page gives an empty name and logs an error.
		Assert.Equal(string.Empty, gm.GetSceneName((PageNumber)99));
		Assert.Contains(EngineLoop.Errors, e => e.Contains("No Scene With PageNumber"));
	}

	static bool Shown(string name)
	{
		GameObject go = Program.Lookup(name);
		return go != null && go.activeInHierarchy;
	}

	static Model Seated(EatNpc table)
	{
		// The result is null when no Model sits at that table.
		return System.Array.Find(Object.FindObjectsOfType<Model>(), m => m.getNpcIndex() == table.m_npcIndex);
	}

	static List<Model> Guests(string icon)
	{
		List<Model> list = new List<Model>();
		foreach (Model m in Object.FindObjectsOfType<Model>())
			if (m.getBubbleIcon().activeInHierarchy && m.getBubbleIcon().GetComponent<UISprite>().spriteName == icon) list.Add(m);
		return list;
	}
}
