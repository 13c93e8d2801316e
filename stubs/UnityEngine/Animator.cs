// Stand-in for UnityEngine.Animator, Animation, AnimationClip and RuntimeAnimatorController (Unity's
// animation system is not here): nothing moves; an animator keeps the state it was asked to play and
// the triggers it was given, and its controller holds a clip of placeholder length (one second) for
// each state asked for, since the controller assets are not here. A legacy Animation keeps the
// clip it plays. The events that a clip sends at its end (the start's table names them) go, when
// the clip ends, to the animator's object and those above it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AnimationClip : Object
	{
		internal const float PlaceholderLength = 1f;

		public float length { get; internal set; } = PlaceholderLength;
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
		string m_State;
		readonly List<string> m_Triggers = new List<string>();

		/// <summary>The message that the clip of an object's state or trigger sends at its end, or null (the start sets it).</summary>
		public static Func<GameObject, string, string> ClipEndMessage;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

		public void Play(string stateName) { Play(stateName, -1, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName;
			if (runtimeAnimatorController != null) runtimeAnimatorController.Know(stateName);
			ClipStarted(stateName);
		}

		public void SetTrigger(string name)
		{
			if (!m_Triggers.Contains(name)) m_Triggers.Add(name);
			ClipStarted(name);
		}

		void ClipStarted(string name)
		{
			string message = ClipEndMessage == null ? null : ClipEndMessage(gameObject, name);
			if (message == null) return;
			EngineLoop.After(this, AnimationClip.PlaceholderLength, () =>
			{
				for (Transform t = transform; t != null; t = t.parent) EngineLoop.SendMessageTo(t.gameObject, message, null);
			});
		}

		public void Update(float deltaTime) { }

		public string StateText
		{
			get { return "state=" + (m_State ?? "-") + (m_Triggers.Count > 0 ? " triggers=" + string.Join(",", m_Triggers) : ""); }
		}
	}

	public partial class Animation : Behaviour, IStateText
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		string m_Playing;

		public bool playAutomatically { get; set; } = true;

		public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }

		public bool Play(string animation)
		{
			if (!m_Clips.ContainsKey(animation)) return false;
			m_Playing = animation;
			return true;
		}

		public string StateText { get { return "playing=" + (m_Playing ?? "-"); } }
	}
}
