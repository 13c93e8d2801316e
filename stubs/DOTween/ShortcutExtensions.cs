// Stand-in for DOTween's shortcut tweens on Unity objects (DG.Tweening.ShortcutExtensions): move, scale,
// rotate (Fast takes the shortest way to the end angles, LocalAxisAdd turns by the given angles about the
// object's own axes), punch, shake and jump a Transform, each tween having the Transform as its target;
// DOKill kills the tweens of a target.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Move(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, false, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, true, endValue, duration, mode);
		}

		/// <summary>Scales towards start + punch and back, swinging past the start (by elasticity) less each time.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			int swings = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[swings + 2];
			// This stub uses elasticity as given, so a value above 1 swings back further than the
			// punch itself, and a negative value swings every time towards the punch; DOTween's
			// own punch clamps elasticity to the range 0 to 1.
			for (int i = 0; i < swings; i++)
				offsets[i + 1] = punch * (1f - (float)i / swings) * (i % 2 == 0 ? 1f : -elasticity);
			return Offsets(target, () => target.localScale, v => target.localScale = v, offsets, duration, false);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
		}

		/// <summary>Shakes the local position about its start in random directions on the screen plane, each turning
		/// back from the last by 180 degrees give or take randomness, then returns to the start.</summary>
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			int shakes = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[shakes + 2];
			float angle = UnityEngine.Random.Range(0f, 360f);
			for (int i = 0; i < shakes; i++)
			{
				if (i > 0) angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
				float decay = fadeOut ? 1f - (float)i / shakes : 1f;
				Vector3 dir = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
				offsets[i + 1] = Vector3.Scale(dir, strength) * decay;
			}
			return Offsets(target, () => target.localPosition, v => target.localPosition = v, offsets, duration, snapping);
		}

		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration, snapping);
		}

		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
		}

		static Tweener Move(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
		{
			return Tweener.Make(getter, setter, endValue, duration, (a, b, e) => Snap(Vector3.LerpUnclamped(a, b, e), snapping), (a, b) => a + b, target);
		}

		static Tweener Axis(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
		{
			return Tweener.Make(getter, setter, endValue, duration, (a, b, e) => snapping ? (float)Math.Round(a + (b - a) * e) : a + (b - a) * e, (a, b) => a + b, target);
		}

		static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
		{
			Tweener t = new Tweener();
			Quaternion startRotation = Quaternion.identity;
			Vector3 start = Vector3.zero, change = Vector3.zero;
			t.startup = () =>
			{
				startRotation = local ? target.localRotation : target.rotation;
				start = startRotation.eulerAngles;
				change = mode == RotateMode.Fast && !t.isRelative ? endValue - start : endValue;
				if (mode == RotateMode.Fast && !t.isRelative) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
			};
			t.apply = e =>
			{
				Quaternion q = mode == RotateMode.LocalAxisAdd ? startRotation * Quaternion.Euler(change * e) : Quaternion.Euler(start + change * e);
				if (local) target.localRotation = q;
				else target.rotation = q;
			};
			return DOTween.Add(t, duration, target);
		}

		static float Shortest(float angle)
		{
			angle %= 360f;
			return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
		}

		/// <summary>A tween through offsets from the start value, spread evenly over the duration.</summary>
		static Tweener Offsets(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] offsets, float duration, bool snapping)
		{
			Tweener t = new Tweener();
			Vector3 start = Vector3.zero;
			t.startup = () => start = getter();
			t.apply = e =>
			{
				float at = Mathf.Clamp01(e) * (offsets.Length - 1);
				int i = Math.Min((int)at, offsets.Length - 2);
				setter(Snap(start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], at - i), snapping));
			};
			return DOTween.Add(t, duration, target);
		}

		/// <summary>Moves to the end value in numJumps arcs of jumpPower height, as a Sequence.</summary>
		static Sequence Jump(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
		{
			numJumps = Math.Max(1, numJumps);
			Tweener t = new Tweener { easeType = Ease.Linear };
			Vector3 start = Vector3.zero;
			t.startup = () => start = getter();
			t.apply = e =>
			{
				float u = e * numJumps;
				u -= (float)Math.Floor(u);
				Vector3 p = Vector3.LerpUnclamped(start, endValue, e);
				p.y += jumpPower * 4f * u * (1f - u);
				setter(Snap(p, snapping));
			};
			Sequence s = DOTween.Add(new Sequence(), 0f, target).AddTween(0f, DOTween.Add(t, duration, target));
			s.easeType = Ease.OutQuad;
			return s;
		}
	}
}
