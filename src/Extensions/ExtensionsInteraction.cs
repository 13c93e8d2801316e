/*
 * Adds extension methods so page code can call motion, touch, particle and delay helpers directly
 * on a GameObject or a float. All but one pass their arguments unchanged to myUtils or Interaction
 * and return what those return. DOSimpleMove builds its own tween instead, and DelayExec extends
 * the delay value rather than an object.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelneVan;

namespace Extensions
{
	// The shortcuts that hand on to the pages' motion, touch and particle helpers.
	public static partial class Extensions
	{
		/// <summary>
		/// The extended object is the parent argument of myUtils.InstantiateDump.
		/// </summary>
		public static GameObject InstantiateDump(this GameObject parent, string name)
		{
			return myUtils.InstantiateDump(parent, name);
		}

		public static void PlayStopParticles(this GameObject particle, Vector3 position, bool play = true)
		{
			myUtils.PlayStopParticles(particle, position, play);
		}

		public static void SetEnable(this GameObject go, bool enable)
		{
			Interaction.SetEnable(go, enable);
		}

		/// <summary>
		/// Returns the tweener from Interaction.MoveIn, so the caller can chain on it or stop it.
		/// </summary>
		public static Tweener MoveIn(this GameObject go, Action action, float delay = 0, Ease ease = Ease.OutBack, bool playSound = true, bool singelPlay = true)
		{
			return Interaction.MoveIn(go, action, delay, ease, playSound, singelPlay);
		}

		public static void MoveOut(this GameObject go, Direction direction, Action action, float delay = 0, bool disable = true, bool active = true, bool playSound = false)
		{
			Interaction.MoveOut(go, direction, action, delay, disable, active, playSound);
		}

		public static void MovePanelOut(this GameObject pnl, Direction direction, Action callback, float delay = 0, bool disable = true, bool playSound = false)
		{
			Interaction.MovePanelOut(pnl, direction, callback, delay, disable, playSound);
		}

		public static void SetObjectOutScreen(this GameObject go, Direction direction, bool enable = false)
		{
			Interaction.SetObjectOutScreen(go, direction, enable);
		}

		public static void SetPnlOutScreen(this GameObject pnl, Direction direction)
		{
			Interaction.SetPnlOutScreen(pnl, direction);
		}

		public static Sequence PlayBounceAction(this GameObject go, int repeatTimes = -1, float firstDelay = 0, bool playSound = false)
		{
			return Interaction.PlayBounceAction(go, repeatTimes, firstDelay, playSound);
		}

		public static void ShowThing(this GameObject go, float duration, float delay)
		{
			Interaction.ShowThing(go, duration, delay);
		}

		/// <summary>
		/// Tweens the world position with DOTween's DOMove and returns the tweener; the duration
		/// comes from Interaction.GetTimeToOnePos for this object and target.
		/// </summary>
		public static Tweener DOSimpleMove(this GameObject go, Vector3 position)
		{
			return go.transform.DOMove(position, Interaction.GetTimeToOnePos(go, position));
		}

		/// <summary>
		/// Lets a delay be written as 0.5f.DelayExec(action).
		/// </summary>
		public static void DelayExec(this float delay, Action action)
		{
			Interaction.DelayExec(delay, action);
		}
	}
}
