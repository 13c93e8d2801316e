// Stand-in for UnityEngine.Screen.dpi (Unity's engine is not here): the dots per inch of a tablet's
// screen (160 per density unit, as Android counts them).
namespace UnityEngine
{
	public static partial class Screen
	{
		public static float dpi { get { return 160f; } }
	}
}
