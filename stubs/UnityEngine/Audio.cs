// Stand-in for UnityEngine.AudioClip and UnityEngine.AudioSource (Unity's audio is not here): nothing
// is heard; a clip has a placeholder length of one second (the sound files are not here) and a
// source plays for the clip's length on the simulated clock, or until stopped when it loops.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		internal const float PlaceholderLength = 1f;

		public float length { get; internal set; } = PlaceholderLength;
	}

	public partial class AudioSource : Behaviour
	{
		float m_StartedAt = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		public bool isPlaying
		{
			get
			{
				if (m_StartedAt < 0f || clip == null || !isActiveAndEnabled) return false;
				return loop || Time.time - m_StartedAt < clip.length;
			}
		}

		public void Play() { m_StartedAt = Time.time; }
		public void Stop() { m_StartedAt = -1f; }
	}
}
