// Stand-in for UnityEngine.Camera and UnityEngine.Screen (Unity's renderer is not here). The screen is
// 1024x768 and every camera maps it to the world as NGUI's UI Root sets its camera up: screen
// (512,384) is world (0,0) and 384 pixels make one world unit (world y runs from -1 to 1 across the
// screen's height); a screen point's z is kept as the world z. Camera.main is the game's enabled
// camera tagged MainCamera, or a "Main Camera" made in the active scene on first use.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		const float PixelsPerUnit = 384f;

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.AllLiveObjects(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				GameObject go = new GameObject("Main Camera");
				go.tag = "MainCamera";
				return go.AddComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * PixelsPerUnit + Screen.width / 2f, position.y * PixelsPerUnit + Screen.height / 2f, position.z);
		}

		/// <summary>Nothing is drawn here: rendering into targetTexture leaves it as it is.</summary>
		public void Render() { }
	}

	public static partial class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }
}
