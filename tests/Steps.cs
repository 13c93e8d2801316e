// The way the cooking games' tests share: from the restaurant through the recipe book to a game.
public static class Steps
{
	/// <summary>From the welcome page: the recipe book (main's menu), its page of the game (0 is P008), cook, then
	/// the Cookcheck dialog's yes.</summary>
	public static void Cook(int page)
	{
		Game.Do("wait 15", "tap play", "wait 10", "tap menu001panel", "wait 10");
		// Each tap on jt001 turns one page. Page 0 is P008, so Cook(5) turns five pages and
		// reaches P013.
		for (int i = 0; i < page; i++) Game.Do("tap jt001", "wait 2");
		// Yes answers the Cookcheck dialog that cook opens.
		Game.Do("tap cook", "wait 2", "tap yes");
	}
}
