// Stand-in for DOTween's chained settings and controls (DG.Tweening.TweenSettingsExtensions and
// TweenExtensions): ease, delay, loops, id, relative, From, callbacks, building a Sequence's timeline,
// Kill (optionally completing first), Play and Duration. Settings that shape a tween are taken only
// before it starts, and a tween nested in a Sequence is played by its Sequence alone.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active) t.easeType = ease;
			return t;
		}

		/// <summary>
		/// The period argument is ignored here; DOTween uses it only for elastic and flash eases,
		/// which this Ease enum does not have.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.easeType = ease;
			t.easeOvershootOrAmplitude = amplitude;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.creationLocked) t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t == null || !t.active || t.creationLocked) return t;
			t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null && t.active) t.id = id;
			return t;
		}

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null && t.active && !t.creationLocked) t.isRelative = isRelative;
			return t;
		}

		/// <summary>Plays from the given value to the current one, which is set at once.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if (t != null && t.active && !t.creationLocked && t.from != null) t.from();
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onKill = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) { return s == null ? null : s.AddTween(s.duration, t); }

		public static Sequence Join(this Sequence s, Tween t) { return s == null ? null : s.AddTween(s.lastInsert, t); }

		public static Sequence AppendInterval(this Sequence s, float interval) { return s == null ? null : s.AddInterval(interval, false); }

		public static Sequence PrependInterval(this Sequence s, float interval) { return s == null ? null : s.AddInterval(interval, true); }

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s == null ? null : s.AddCallback(s.duration, callback); }

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { return s == null ? null : s.AddCallback(atPosition, callback); }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active || t.isSequenced) return;
			if (complete) t.Complete();
			DOTween.Despawn(t);
		}

		/// <summary>Tweens play from their creation and nothing pauses them, so there is nothing more to start.</summary>
		public static T Play<T>(this T t) where T : Tween { return t; }

		public static float Duration(this Tween t, bool includeLoops = true)
		{
			if (t == null) return 0f;
			return includeLoops ? t.FullDuration : t.duration;
		}
	}
}
