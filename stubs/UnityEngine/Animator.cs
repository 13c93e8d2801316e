// Stand-in for UnityEngine.Animator, Animation, AnimationClip and RuntimeAnimatorController (Unity's
// animation system is not here): nothing moves; an animator keeps the state it was asked to play and
// the triggers it was given, and its controller holds a clip of placeholder length (one second) for
// each state asked for, since the controller assets are not here.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AnimationClip : Object
	{
		internal const float PlaceholderLength = 1f;

		public float length { get; internal set; } = PlaceholderLength;
		public bool legacy { get; set; }
	}

	public partial class RuntimeAnimatorController : Object
	{
		internal readonly List<AnimationClip> m_Clips = new List<AnimationClip>();

		public AnimationClip[] animationClips { get { return m_Clips.ToArray(); } }

		internal void Know(string state)
		{
			foreach (AnimationClip c in m_Clips) if (c.name == state) return;
			m_Clips.Add(new AnimationClip { name = state });
		}
	}

	public partial class Animator : Behaviour, IStateText
	{
		readonly HashSet<string> m_Triggers = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
		public float speed { get; set; } = 1f;

		/// <summary>The state last asked for (Play, CrossFade).</summary>
		public string currentState { get; private set; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentState = stateName;
			if (runtimeAnimatorController != null) runtimeAnimatorController.Know(stateName);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
		public void SetTrigger(string name) { m_Triggers.Add(name); }
		public void ResetTrigger(string name) { m_Triggers.Remove(name); }
		public bool GetTrigger(string name) { return m_Triggers.Contains(name); }
		public void Update(float deltaTime) { }

		public string StateText
		{
			get { return "state=" + (currentState ?? "-") + (m_Triggers.Count > 0 ? " triggers=" + string.Join(",", m_Triggers) : ""); }
		}
	}

	public partial class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		float m_StartedAt = -1f;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		/// <summary>The clip name last played.</summary>
		public string playing { get; private set; }

		public bool isPlaying
		{
			get { AnimationClip c; return playing != null && m_Clips.TryGetValue(playing, out c) && Time.time - m_StartedAt < c.length; }
		}

		public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }
		public AnimationClip GetClip(string name) { AnimationClip c; return m_Clips.TryGetValue(name, out c) ? c : null; }

		public bool Play(string animation)
		{
			if (!m_Clips.ContainsKey(animation)) return false;
			playing = animation;
			m_StartedAt = Time.time;
			return true;
		}

		public void Stop() { playing = null; }
	}
}
