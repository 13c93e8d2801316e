using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CharactersTests
{
	// In the restaurant, guests come to the waiting spots; a guest's chair bubble seats it at a free
	// table (tables 1 and 2; table 3 is locked), and the third guest gets Nochair, which its button closes.
	[Fact]
	public void GuestIsSeatedAtAFreeTableThenRefusedWhenNoneIsFree()
	{
		Game.Start();
		Game.Do("wait 15", "tap play", "wait 10", "tap gift01", "wait 20");
		List<Model> waiting = new List<Model>();
		// Collects the guests whose bubble shows the chair icon, meaning they are waiting for a
		// seat. The rest of the test needs exactly three of them.
		foreach (Model m in Object.FindObjectsOfType<Model>())
			if (m.getBubbleIcon().activeInHierarchy && m.getBubbleIcon().GetComponent<UISprite>().spriteName == "chairicon") waiting.Add(m);
		Assert.Equal(3, waiting.Count);

		for (int table = 0; table < 2; table++)
		{
			TouchInput.Tap(waiting[table].getBubbleIcon());
			Game.Do("wait 1");
			// Tables are filled in order, so the guest tapped first must get table 1 (index 0) and
			// the second must get table 2.
			EatNpc eat = NPCManager.instance.getEatList()[table];
			Assert.False(eat.isFree);
			Assert.Equal(waiting[table].getNpcIndex(), eat.m_npcIndex);
			// The page the seated guest plays must lie in the range P008 to P015, inclusive.
			Assert.InRange(eat.m_gameno, (int)PageNumber.P008, (int)PageNumber.P015);
		}
		// While a table is still free, the refusal dialog must not appear.
		Assert.Null(Object.FindObjectOfType<Nochair>());
		TouchInput.Tap(waiting[2].getBubbleIcon());
		Game.Do("wait 1");
		Assert.NotNull(Object.FindObjectOfType<Nochair>());
		// The refused guest keeps its chair bubble, so it can be tapped again later.
		Assert.True(waiting[2].getBubbleIcon().activeInHierarchy);
		Game.Do("tap ok", "wait 2");
		Assert.Null(Object.FindObjectOfType<Nochair>());
		// The third table stays locked, which is why the third guest has nowhere to sit.
		Assert.False(NPCManager.instance.getEatList()[2].isUnlock);
	}
}
