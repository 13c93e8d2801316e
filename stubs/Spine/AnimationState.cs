// Stand-in for Spine's runtime (spine-csharp, namespace Spine): no skeleton data is loaded, so every
// animation lasts one fixed placeholder length. AnimationState plays named animations on tracks on the
// engine's simulated clock (SkeletonAnimation's Update drives it): Start when an entry begins, Complete at
// the end of each loop (once for an entry that does not loop), End when it is replaced or cleared; an
// entry queued with AddAnimation follows its predecessor after its delay.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string name;
		public float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}
	}

	public class TrackEntry
	{
		public Animation animation;
		internal bool loop;
		internal float delay, trackTime;
		internal int completes;
		internal TrackEntry next;
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public event TrackEntryDelegate Start, End, Complete;

		public float TimeScale { get; set; } = 1f;

		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		internal AnimationState(SkeletonData data) { this.data = data; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return Set(trackIndex, data.FindAnimation(animationName), loop);
		}

		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			return Set(trackIndex, new Animation("<empty>", 0f), false);
		}

		/// <summary>Queues the animation after the track's last entry: with a delay of 0 or less it starts when that entry ends, plus the delay.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = Current(trackIndex);
			if (last == null)
			{
				TrackEntry first = Set(trackIndex, data.FindAnimation(animationName), loop);
				first.delay = delay;
				return first;
			}
			while (last.next != null) last = last.next;
			if (delay <= 0f)
			{
				float d = last.animation.duration;
				if (d == 0f) delay = last.trackTime;
				else if (last.loop) delay += d * (1 + (int)(last.trackTime / d));
				else delay += System.Math.Max(d, last.trackTime);
			}
			TrackEntry entry = new TrackEntry { animation = data.FindAnimation(animationName), loop = loop, delay = delay };
			last.next = entry;
			return entry;
		}

		/// <summary>Ends the track's entry and drops the ones queued after it.</summary>
		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = Current(trackIndex);
			if (current == null) return;
			tracks[trackIndex] = null;
			if (End != null) End(current);
		}

		internal void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
		}

		TrackEntry Current(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		TrackEntry Set(int trackIndex, Animation animation, bool loop)
		{
			ClearTrack(trackIndex);
			TrackEntry entry = new TrackEntry { animation = animation, loop = loop };
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = entry;
			if (Start != null) Start(entry);
			return entry;
		}

		internal void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry e = tracks[i];
				float dt = delta;
				while (e != null)
				{
					if (e.delay > 0f)
					{
						e.delay -= dt;
						if (e.delay > 0f) break;
						dt = -e.delay;
						e.delay = 0f;
					}
					e.trackTime += dt;
					float t = e.trackTime + 0.0001f; // frame steps add up with rounding
					float d = e.animation.duration;
					int ends = e.loop ? (d > 0f ? (int)(t / d) : 0) : (t >= d ? 1 : 0);
					while (e.completes < ends && tracks[i] == e)
					{
						e.completes++;
						if (Complete != null) Complete(e);
					}
					TrackEntry next = e.next;
					if (tracks[i] != e || next == null || t < next.delay) break;
					dt = e.trackTime - next.delay;
					next.delay = 0f;
					tracks[i] = next;
					if (End != null) End(e);
					if (Start != null) Start(next);
					e = tracks[i];
				}
			}
		}

		/// <summary>The playing entries, for the start's `tree`: "aniIdle loop", other tracks as "1:aniBlink".</summary>
		internal string Describe()
		{
			List<string> parts = new List<string>();
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry e = tracks[i];
				if (e != null) parts.Add((i > 0 ? i + ":" : "") + e.animation.name + (e.loop ? " loop" : ""));
			}
			return string.Join(", ", parts);
		}
	}
}
