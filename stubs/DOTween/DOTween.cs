// Stand-in for DOTween's entry point (DG.Tweening.DOTween) and its hidden updater: the playing tweens are
// kept here and advanced each frame, by Time.deltaTime, from a MonoBehaviour on a "[DOTween]" object kept
// across scene loads, made on first use (and again after EngineLoop.Reset). To tweens a float, int or
// Color through a getter and a setter, ToAlpha a colour's alpha alone; Kill, TweensById and IsTweening
// match a tween by its id or its target.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> s_Tweens = new List<Tween>();
		static DOTweenComponent s_Component;

		static DOTween()
		{
			EngineLoop.OnReset += () =>
			{
				s_Tweens.Clear();
				s_Component = null;
			};
		}

		public static Sequence Sequence() { return Add(new Sequence(), 0f, null); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Make(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b, null);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Tweener.Make(getter, setter, endValue, duration, (a, b, e) => (int)System.Math.Round(a + (b - a) * e), (a, b) => a + b, null);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Tweener.Make(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b, null);
		}

		/// <summary>Tweens the alpha of a colour alone; the other channels are read anew at each step.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Tweener.Make(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b, null);
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null) return 0;
			int n = 0;
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (!t.active || !Matches(t, targetOrId)) continue;
				t.Kill(complete);
				n++;
			}
			return n;
		}

		public static List<Tween> TweensById(object id, bool playingOnly = false)
		{
			if (id == null || s_Tweens.Count == 0) return null;
			return s_Tweens.FindAll(t => t.active && Equals(t.id, id));
		}

		/// <summary>Every active tween is playing here (nothing pauses one).</summary>
		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			return s_Tweens.Exists(t => t.active && Matches(t, targetOrId));
		}

		static bool Matches(Tween t, object targetOrId) { return Equals(t.id, targetOrId) || Equals(t.target, targetOrId); }

		internal static T Add<T>(T t, float duration, object target) where T : Tween
		{
			t.duration = duration;
			t.target = target;
			if (s_Component == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				s_Component = go.AddComponent<DOTweenComponent>();
			}
			s_Tweens.Add(t);
			return t;
		}

		internal static void RemoveActive(Tween t) { s_Tweens.Remove(t); }

		/// <summary>Ends a tween for good: its kill callback, then those of its nested tweens.</summary>
		internal static void Despawn(Tween t)
		{
			if (!t.active) return;
			t.active = false;
			s_Tweens.Remove(t);
			Tween.Fire(t.onKill);
			Sequence s = t as Sequence;
			if (s != null)
				foreach (Tween nested in s.Nested()) Despawn(nested);
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (t.active && (!t.Update(dt) || t.isComplete)) Despawn(t);
			}
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>The hidden component that plays the tweens each frame.</summary>
	sealed class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime); }
	}
}
