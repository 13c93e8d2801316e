// Steps the cooking games' tests share: the way from the restaurant through the recipe book to a game,
// and a point to drag to.
using UnityEngine;

public static class Steps
{
	/// <summary>From the welcome page: the recipe book (main's menu), its page of the game (0 is P008), cook, then
	/// the Cookcheck dialog's yes.</summary>
	public static void Cook(int page)
	{
		Game.Do("wait 15", "tap play", "wait 10", "tap menu001panel", "wait 10");
		for (int i = 0; i < page; i++) Game.Do("tap jt001", "wait 2");
		Game.Do("tap cook", "wait 2", "tap yes");
	}

	/// <summary>A point to drag to, at a position local to an object.</summary>
	public static GameObject Mark(GameObject parent, float x, float y)
	{
		GameObject mark = new GameObject("mark");
		mark.transform.SetParent(parent.transform, false);
		mark.transform.localPosition = new Vector3(x, y, 0f);
		return mark;
	}
}
