// Stand-in for UnityEngine.ParticleSystem (Unity's particles are not here): nothing is drawn; a
// system keeps whether it plays, with Unity's default main module (5 s, looping), and Play/Stop
// reach its child systems as Unity's do.
namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		MainModule m_Main = new MainModule { duration = 5f, loop = true };
		float m_StartedAt = -1f;
		bool m_Paused;

		public struct MainModule
		{
			public float duration { get; set; }
			public bool loop { get; set; }
		}

		public MainModule main { get { return m_Main; } }

		public bool isPlaying
		{
			get { return m_StartedAt >= 0f && !m_Paused && gameObject.activeInHierarchy && (m_Main.loop || Time.time - m_StartedAt < m_Main.duration); }
		}

		public bool isStopped { get { return !isPlaying && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForEach(withChildren, p => { p.m_StartedAt = Time.time; p.m_Paused = false; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { ForEach(withChildren, p => { p.m_StartedAt = -1f; p.m_Paused = false; }); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { ForEach(withChildren, p => p.m_Paused = true); }
		public void Clear() { }
		public void Clear(bool withChildren) { }

		void ForEach(bool withChildren, System.Action<ParticleSystem> act)
		{
			if (!withChildren) { act(this); return; }
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) act(p);
		}
	}
}
