using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	[Fact]
	public void DragThroughNGUIEventDelegateBeginsMovesThenEnds()
	{
		Game.Fresh();
		GameObject cup = new GameObject("cup");
		GameObject bowl = new GameObject("bowl");
		bowl.transform.position = new Vector3(1f, 0.5f, 0f);
		List<string> events = new List<string>();
		NGUIEventDelegate touch = cup.AddComponent<NGUIEventDelegate>();
		touch.OnTouchBegin += sender => events.Add("begin");
		touch.OnMoving += sender => events.Add("moving");
		touch.OnTouchEnd += sender => events.Add("end");

		TouchInput.Drag(cup, bowl);

		Assert.True(events.Count > 2);
		Assert.Equal("begin", events[0]);
		Assert.Equal("end", events[events.Count - 1]);
		Assert.All(events.GetRange(1, events.Count - 2), e => Assert.Equal("moving", e));
	}

	[Fact]
	public void ScrollMenuItemClickReachesTheGameOnlyWhenUnlocked()
	{
		Game.Fresh();
		ScrollLayer menu = ScrollLayer.create(eDirection.eDirectionRight, "libby_hair", new GameObject("UI Root").transform);
		List<int> clicked = new List<int>();
		menu.OnClick += (item, sender) => { clicked.Add(item.getUserTag()); return true; };
		ZJScrollItem free = Item(menu, 1), locked = Item(menu, 5);
		Assert.Equal(eItemState.eItemEnable, free.getIconState());
		Assert.Equal(eItemState.eItemNeedLevel, locked.getIconState());

		TouchInput.Tap(free.gameObject);
		TouchInput.Tap(locked.gameObject);

		Assert.Equal(new[] { 1 }, clicked);
		Assert.True(free.isSelected());
		Assert.False(locked.isSelected());
	}

	static ZJScrollItem Item(ScrollLayer menu, int tag)
	{
		return System.Array.Find(menu.GetComponentsInChildren<ZJScrollItem>(true), i => i.getUserTag() == tag);
	}

	[Fact]
	public void CanvasFillRisesAsStrokesCoverIt()
	{
		Game.Fresh();
		GameObject sauce = new GameObject("sauce");
		UITexture texture = sauce.AddComponent<UITexture>();
		texture.width = 200;
		texture.height = 100;
		CandyCanvas3D canvas = sauce.AddComponent<CandyCanvas3D>();
		canvas.SetDefaultCanvasMaterial();
		Assert.Equal(0f, canvas.GetFillPercent());

		canvas.BeginDraw(new Vector3(-100f, -25f, 0f), Color.red, Vector3.one);
		canvas.DrawPoint(new Vector3(100f, -25f, 0f), Color.red, Vector3.one);
		canvas.EndDraw();
		float half = canvas.GetFillPercent();
		Assert.InRange(half, 0.4f, 0.7f);
		Assert.False(canvas.IsFinishDraw(0.9f));

		canvas.BeginDraw(new Vector3(-100f, 25f, 0f), Color.red, Vector3.one);
		canvas.DrawPoint(new Vector3(100f, 25f, 0f), Color.red, Vector3.one);
		canvas.EndDraw();
		Assert.True(canvas.IsFinishDraw(0.9f));
	}
}
