// Stand-in for DOTween's tweens (DG.Tweening: Tween, Tweener, Sequence, Ease, RotateMode, TweenCallback;
// DG.Tweening.Core: DOGetter, DOSetter). A tween plays on the engine's simulated clock: after its delay it
// runs its loops; a Tweener eases a value from its start (read when it starts) to its end, a Sequence runs
// the tweens, intervals and callbacks placed on its timeline. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InOutSine, InQuad, OutQuad, InCubic, OutCubic, InBack, OutBack, InOutBack, OutBounce }

	public enum RotateMode { Fast = 0, LocalAxisAdd = 3 }

	public abstract class Tween
	{
		public float easeOvershootOrAmplitude = 1.70158f;
		/// <summary>Nothing here plays a tween backwards.</summary>
		public bool isBackwards { get { return false; } }

		internal object id, target;
		internal Ease easeType = Ease.OutQuad;
		internal float delay, elapsedDelay, duration, elapsed;
		internal int loops = 1, completedLoops;
		internal bool active = true, isRelative, isSequenced;
		internal bool startupDone, creationLocked, isComplete, cycleStarted;
		internal TweenCallback onComplete, onKill;

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		bool TargetGone
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return !ReferenceEquals(o, null) && o == null;
			}
		}

		/// <summary>Reads the start values when the tween is first reached; false if that failed.</summary>
		internal abstract bool Startup();

		/// <summary>Sets the state at a time of one cycle, coming from another (from &lt; 0: the cycle's start, included).</summary>
		internal abstract bool ApplyCycle(float from, float to, bool callbacks);

		/// <summary>Sets the state back to a cycle's start.</summary>
		internal abstract void ApplyStart();

		/// <summary>Advances a playing tween: its delay, then its loops. False when it failed (its target is gone).</summary>
		internal bool Update(float dt)
		{
			creationLocked = true;
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return true;
				dt = elapsedDelay - delay;
			}
			return Goto(elapsed + dt, true);
		}

		/// <summary>Moves the tween to a time of its loops, firing its complete callback when it gets to the end.</summary>
		internal bool Goto(float to, bool callbacks)
		{
			if (TargetGone) return false;
			if (!startupDone)
			{
				startupDone = creationLocked = true;
				if (!Startup()) return false;
			}
			if (isComplete) return true;
			if (to > FullDuration) to = FullDuration;
			if (duration <= 0f)
			{
				int n = loops < 0 ? 1 : loops - completedLoops;
				for (int i = 0; i < n; i++)
				{
					if (i > 0) ApplyStart();
					if (!ApplyCycle(-1f, 0f, callbacks)) return false;
					if (!active) return true;
					completedLoops++;
				}
			}
			else
			{
				int newLoops = to >= FullDuration ? loops : (int)(to / duration);
				float pos = to >= FullDuration ? duration : to - newLoops * duration;
				float from = cycleStarted ? Math.Max(0f, elapsed - completedLoops * duration) : -1f;
				elapsed = to;
				if (newLoops > completedLoops)
				{
					if (!ApplyCycle(from, duration, callbacks)) return false;
					if (!active) return true;
					completedLoops = newLoops;
					if (newLoops != loops)
					{
						ApplyStart();
						if (!ApplyCycle(-1f, pos, callbacks)) return false;
					}
				}
				else if (!ApplyCycle(from, pos, callbacks)) return false;
			}
			cycleStarted = true;
			if (loops >= 0 && completedLoops >= loops && active)
			{
				isComplete = true;
				Fire(onComplete);
			}
			return true;
		}

		/// <summary>Back to the start of the first loop (a Sequence restarting its nested tweens).</summary>
		internal void Rewind()
		{
			if (!startupDone) return;
			ApplyStart();
			elapsed = 0f;
			completedLoops = 0;
			isComplete = cycleStarted = false;
		}

		/// <summary>Goes to the end of the last loop (firing no callbacks of a Sequence's timeline).</summary>
		internal void Complete()
		{
			if (!active || loops < 0 || isComplete) return;
			elapsedDelay = delay;
			Goto(FullDuration, false);
		}

		/// <summary>Runs a callback; an error in it is reported as a warning and, as in DOTween's safe mode, ends the tween (false).</summary>
		internal static bool Fire(TweenCallback callback)
		{
			if (callback == null) return true;
			try { callback(); return true; }
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: an error inside a tween callback was taken care of > " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return false;
			}
		}

		internal float Ease01(float t)
		{
			const float PI = (float)Math.PI;
			float s = easeOvershootOrAmplitude;
			switch (easeType)
			{
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1f);
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.InBack: return t * t * ((s + 1f) * t - s);
				case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
				case Ease.InOutBack:
					s *= 1.525f;
					t *= 2f;
					if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
					t -= 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				case Ease.OutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default: return t;
			}
		}
	}

	/// <summary>A tween of one value: startup reads the start, apply sets the value for an eased fraction.</summary>
	public class Tweener : Tween
	{
		internal Action startup, from;
		internal Action<float> apply;

		internal Tweener() { }

		internal static Tweener Make<T>(DG.Tweening.Core.DOGetter<T> getter, DG.Tweening.Core.DOSetter<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> add, object target)
		{
			Tweener t = new Tweener();
			T start = default(T), end = endValue;
			bool fromSet = false;
			t.startup = () =>
			{
				if (fromSet) return;
				start = getter();
				if (t.isRelative) end = add(start, end);
			};
			t.from = () =>
			{
				T current = getter();
				start = end;
				end = current;
				fromSet = true;
				setter(start);
			};
			t.apply = e => setter(lerp(start, end, e));
			return DOTween.Add(t, duration, target);
		}

		internal override bool Startup() { return Safely(startup); }

		internal override bool ApplyCycle(float from, float to, bool callbacks)
		{
			float e = duration > 0f ? Ease01(to / duration) : 1f;
			return Safely(() => apply(e));
		}

		internal override void ApplyStart() { Safely(() => apply(Ease01(0f))); }

		static bool Safely(Action action)
		{
			try { action(); return true; }
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: target or field is missing/null, the tween is killed > " + e.GetType().Name + ": " + e.Message);
				return false;
			}
		}
	}

	/// <summary>A timeline of tweens and callbacks, played as one tween.</summary>
	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float position;
			public Tween tween;
			public TweenCallback callback;
		}

		List<Item> m_Items = new List<Item>();
		internal float lastInsert;

		internal Sequence() { easeType = Ease.Linear; }

		internal Sequence AddTween(float at, Tween t)
		{
			if (!active || creationLocked || t == null || !t.active || t.isSequenced) return this;
			DOTween.RemoveActive(t);
			t.isSequenced = t.creationLocked = true;
			if (t.loops < 0) t.loops = 1;
			at += t.delay;
			t.delay = t.elapsedDelay = 0f;
			lastInsert = at;
			duration = Math.Max(duration, at + t.FullDuration);
			m_Items.Add(new Item { position = at, tween = t });
			return this;
		}

		internal Sequence AddCallback(float at, TweenCallback callback)
		{
			if (!active || creationLocked || callback == null) return this;
			lastInsert = at;
			duration = Math.Max(duration, at);
			m_Items.Add(new Item { position = at, callback = callback });
			return this;
		}

		internal Sequence AddInterval(float interval, bool prepend)
		{
			if (!active || creationLocked) return this;
			if (prepend)
			{
				foreach (Item i in m_Items) i.position += interval;
				lastInsert += interval;
			}
			else lastInsert = duration;
			duration += interval;
			return this;
		}

		internal IEnumerable<Tween> Nested() { return m_Items.Where(i => i.tween != null).Select(i => i.tween).ToList(); }

		internal override bool Startup()
		{
			m_Items = m_Items.OrderBy(i => i.position).ToList();
			return true;
		}

		float Eased(float p)
		{
			if (easeType == Ease.Linear || duration <= 0f || p < 0f) return p;
			return Mathf.Clamp(duration * Ease01(p / duration), 0f, duration);
		}

		internal override bool ApplyCycle(float from, float to, bool callbacks)
		{
			from = Eased(from);
			to = Eased(to);
			for (int n = 0; n < m_Items.Count; n++)
			{
				Item i = m_Items[n];
				if (i.position > to) continue;
				if (i.callback != null)
				{
					if (callbacks && (from < 0f ? i.position >= 0f : i.position > from))
					{
						if (!Fire(i.callback)) return false;
						if (!active) return true;
					}
					continue;
				}
				if (i.tween.Goto(to - i.position, callbacks))
				{
					if (!active) return true;
					continue;
				}
				m_Items.RemoveAt(n--);
				DOTween.Despawn(i.tween);
				if (m_Items.Count == 0) return false;
			}
			return true;
		}

		internal override void ApplyStart()
		{
			for (int n = m_Items.Count - 1; n >= 0; n--)
				if (m_Items[n].tween != null) m_Items[n].tween.Rewind();
		}
	}
}
