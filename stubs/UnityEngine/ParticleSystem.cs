// Stand-in for UnityEngine.ParticleSystem (Unity's particles are not here): nothing is drawn; a
// system keeps whether it plays, with Unity's default main module (5 s, looping), and Play/Stop
// reach its child systems as Unity's do.
namespace UnityEngine
{
	public partial class ParticleSystem : Component, IStateText
	{
		MainModule m_Main = new MainModule { duration = 5f, loop = true };
		float m_StartedAt = -1f;

		public struct MainModule
		{
			public float duration { get; set; }
			public bool loop { get; set; }
		}

		public MainModule main { get { return m_Main; } }

		public bool isPlaying
		{
			get { return m_StartedAt >= 0f && gameObject.activeInHierarchy && (m_Main.loop || Time.time - m_StartedAt < m_Main.duration); }
		}

		public void Play() { foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) p.m_StartedAt = Time.time; }
		public void Stop() { foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) p.m_StartedAt = -1f; }

		public string StateText { get { return isPlaying ? "playing" : "stopped"; } }
	}
}
