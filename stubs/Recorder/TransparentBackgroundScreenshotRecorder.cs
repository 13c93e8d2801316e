// Stand-in for the screenshot recorder script on the capture cameras (CapCamera, CapCameraTwo): it renders
// what its camera sees on a transparent background into persistentDataPath/<fileName>.png. Nothing is
// rendered here: CaptureScreen writes a real PNG of the screen's size, all transparent.
using System.IO;
using UnityEngine;

public class TransparentBackgroundScreenshotRecorder : MonoBehaviour
{
	public string fileName = "screenshot";

	public void CaptureScreen()
	{
		Texture2D shot = new Texture2D(Screen.width, Screen.height);
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName + ".png"), shot.EncodeToPNG());
	}
}
