/*
 * Builds a libby_hair ScrollLayer under a bare UI Root without loading any scene. It checks that
 * only an enabled item's tap reaches OnClick, and that raising the role level marks a waiting item
 * as gotten without changing its icon.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	[Fact]
	public void ScrollMenuItemClickReachesTheGameOnlyWhenUnlockedAndALevelItemWaitsForItsLevel()
	{
		Game.Fresh();
		ScrollLayer menu = ScrollLayer.create(eDirection.eDirectionRight, "libby_hair", new GameObject("UI Root").transform);
		List<int> clicked = new List<int>();
		// The handler records each clicked item's user tag, so the list shows exactly which taps
		// got through.
		menu.OnClick += (item, sender) => { clicked.Add(item.getUserTag()); return true; };
		ZJScrollItem free = Item(menu, 1), locked = Item(menu, 5);
		Assert.Equal(eItemState.eItemEnable, free.getIconState());
		Assert.Equal(eItemState.eItemNeedLevel, locked.getIconState());

		TouchInput.Tap(free.gameObject);
		TouchInput.Tap(locked.gameObject);

		// Only tag 1 is recorded: the tap on the item that needs a level never reaches OnClick and
		// does not select it.
		Assert.Equal(new[] { 1 }, clicked);
		Assert.True(free.isSelected());
		Assert.False(locked.isSelected());

		// Level 2 is not enough for item 5, while level 3 marks libby_hair_5 as gotten. The icon
		// still reports NeedLevel after that.
		GameManager.Instance.setRoleLevel(2);
		EngineLoop.Run(1f);
		Assert.False(GameManager.Instance.isWaitItemGetted("libby_hair_5"));
		GameManager.Instance.setRoleLevel(3);
		EngineLoop.Run(1f);
		Assert.True(GameManager.Instance.isWaitItemGetted("libby_hair_5"));
		Assert.Equal(eItemState.eItemNeedLevel, locked.getIconState());
	}

	/// <summary>
	/// The search includes inactive children, and Array.Find returns null when no item carries the
	/// tag.
	/// </summary>
	static ZJScrollItem Item(ScrollLayer menu, int tag)
	{
		return System.Array.Find(menu.GetComponentsInChildren<ZJScrollItem>(true), i => i.getUserTag() == tag);
	}
}
