// Stand-in for UnityEngine.Time (Unity's engine is not here): a simulated clock that EngineLoop
// advances by a fixed step each frame.
namespace UnityEngine
{
	public static partial class Time
	{
		internal static double s_Time, s_UnscaledTime;
		static float s_DeltaTime;
		static int s_FrameCount;

		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance(float step)
		{
			s_FrameCount++;
			s_UnscaledTime += step;
			s_DeltaTime = step * timeScale;
			s_Time += s_DeltaTime;
		}

		internal static void ResetClock()
		{
			s_Time = s_UnscaledTime = 0;
			s_DeltaTime = 0f;
			s_FrameCount = 0;
			timeScale = 1f;
		}
	}
}
