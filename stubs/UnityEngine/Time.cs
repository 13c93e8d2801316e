// Stand-in for UnityEngine.Time (Unity's engine is not here): a simulated clock that EngineLoop
// advances by a fixed step each frame.
namespace UnityEngine
{
	public static partial class Time
	{
		internal static double s_Time, s_UnscaledTime, s_LevelLoadTime;
		static float s_DeltaTime, s_UnscaledDeltaTime;
		static int s_FrameCount;

		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)s_Time; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)s_Time; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance(float step)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = step;
			s_UnscaledTime += step;
			s_DeltaTime = step * timeScale;
			s_Time += s_DeltaTime;
		}

		internal static void ResetClock()
		{
			s_Time = s_UnscaledTime = s_LevelLoadTime = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_FrameCount = 0;
			timeScale = 1f;
		}
	}
}
