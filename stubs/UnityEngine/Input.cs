// Stand-in for UnityEngine.Input, Random and the rest of UnityEngine.Application (Unity's engine is
// not here): a device lying still (the gyroscope's attitude is the identity, until a test turns the
// device by setting it; a new run lays it still again), Unity's Random bounds, links only logged.
namespace UnityEngine
{
	public static partial class Input
	{
		static readonly Gyroscope s_Gyro = new Gyroscope();

		public static Gyroscope gyro { get { return s_Gyro; } }

		static Input() { EngineLoop.OnReset += () => s_Gyro.attitude = Quaternion.identity; }
	}

	public partial class Gyroscope
	{
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public static partial class Random
	{
		static System.Random s_Random = new System.Random(0);

		/// <summary>Each run starts from the same seed (EngineLoop.Reset), so runs repeat.</summary>
		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		/// <summary>A float in [0, 1], both ends included, as Unity's.</summary>
		public static float value { get { return (float)(s_Random.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

		/// <summary>An int in [min, max) (max excluded), as Unity's; min when they are equal, in (max, min] when max is below.</summary>
		public static int Range(int min, int max)
		{
			if (max == min) return min;
			return max > min ? s_Random.Next(min, max) : max + 1 + s_Random.Next(0, min - max);
		}

		/// <summary>A float in [min, max], both ends included, as Unity's.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public static partial class Application
	{
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}
}
