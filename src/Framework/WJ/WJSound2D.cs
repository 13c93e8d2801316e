// The game's 2D sound player: plays clips by name (from Resources) or given clips through AudioSources
// on one object kept across scenes, knows which effects are still playing (for the clip's length, or
// until stopped when looping), and mutes. Each sound that starts is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each PlayEffect call adds a PlayingEffectInfo with its own AudioSource to the shared list
/// s_Effects and starts Run, which waits out the delay, plays, and on a natural end removes the
/// entry, destroys the source and calls onFinished. The list is the only record of live effects:
/// FindEffect reads it, the Stop methods remove from it, and Run checks it to tell a stop from an
/// end.
/// </summary>
public class WJSound2D : MonoBehaviour
{
	public class PlayingEffectInfo
	{
		public int Id;
		public string Name;
		public AudioSource Source;
		internal bool m_Waiting;

		/// <summary>
		/// Leaving s_Effects ends an effect at once; m_Waiting keeps it counted as playing during
		/// its delay, before the source has started.
		/// </summary>
		internal bool IsPlaying { get { return s_Effects.Contains(this) && Source != null && (m_Waiting || Source.isPlaying); } }
	}

	public static event Action<bool> OnMuteCallback;

	static readonly List<PlayingEffectInfo> s_Effects = new List<PlayingEffectInfo>();
	static WJSound2D s_Instance;
	/// <summary>
	/// Pre-incremented from zero, so ids start at 1 and 0 never names an effect.
	/// </summary>
	static int s_LastId;
	static bool s_Mute;

	public static bool Mute
	{
		get { return s_Mute; }
		set
		{
			s_Mute = value;
			foreach (PlayingEffectInfo e in s_Effects)
				if (e.Source != null) e.Source.mute = value;
			if (OnMuteCallback != null) OnMuteCallback(value);
		}
	}

	public static int PlayEffect(string clipName, bool loop, float volume, float delay, Action onFinished = null)
	{
		return PlayEffect(Resources.Load<AudioClip>(clipName), clipName, loop, volume, delay, onFinished);
	}

	public static int PlayEffect(AudioClip clip, bool loop, float volume, float delay)
	{
		return PlayEffect(clip, clip.name, loop, volume, delay, null);
	}

	static int PlayEffect(AudioClip clip, string name, bool loop, float volume, float delay, Action onFinished)
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("WJSound2D");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<WJSound2D>();
		}
		PlayingEffectInfo info = new PlayingEffectInfo();
		info.Id = ++s_LastId;
		info.Name = name;
		info.Source = s_Instance.gameObject.AddComponent<AudioSource>();
		info.Source.clip = clip;
		info.Source.loop = loop;
		info.Source.volume = volume;
		// New sources take the current mute here, since the Mute setter reaches only sources
		// already listed.
		info.Source.mute = s_Mute;
		s_Effects.Add(info);
		s_Instance.StartCoroutine(Run(info, delay, onFinished));
		return info.Id;
	}

	static IEnumerator Run(PlayingEffectInfo info, float delay, Action onFinished)
	{
		info.m_Waiting = true;
		if (delay > 0f) yield return new WaitForSeconds(delay);
		info.m_Waiting = false;
		// A Stop during the delay already removed the entry and destroyed the source, so nothing
		// plays.
		if (!s_Effects.Contains(info)) yield break;
		info.Source.Play();
		Debug.Log("Sound: " + info.Name + (s_Mute ? " (muted)" : ""));
		while (info.IsPlaying) yield return null;
		// Remove fails when a Stop came first; that Stop destroyed the source, so onFinished runs
		// only on a natural end.
		if (!s_Effects.Remove(info)) yield break;
		Destroy(info.Source);
		if (onFinished != null) onFinished();
	}

	/// <summary>The effect while it plays (or waits for its delay), else null.</summary>
	public static PlayingEffectInfo FindEffect(int id)
	{
		return s_Effects.Find(e => e.Id == id && e.IsPlaying);
	}

	public static PlayingEffectInfo FindEffect(string name)
	{
		return s_Effects.Find(e => e.Name == name && e.IsPlaying);
	}

	static void Stop(PlayingEffectInfo info)
	{
		s_Effects.Remove(info);
		if (info.Source == null) return;
		info.Source.Stop();
		Destroy(info.Source);
	}

	public static void StopEffect(int id) { s_Effects.FindAll(e => e.Id == id).ForEach(Stop); }

	public static void StopEffect(string name) { s_Effects.FindAll(e => e.Name == name).ForEach(Stop); }

	/// <summary>
	/// Stop removes from s_Effects, so this walks a copy; the other overloads get a new list from
	/// FindAll.
	/// </summary>
	public static void StopAllEffect() { new List<PlayingEffectInfo>(s_Effects).ForEach(Stop); }
}
