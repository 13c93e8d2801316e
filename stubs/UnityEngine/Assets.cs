// Stand-in wiring for UnityEngine's asset types (Unity's asset files are not here): what
// Resources.Load gives for a missing texture (a 4x4 transparent Texture2D), material (with such a
// texture as its main texture), audio clip (one second long) and sprite (over a 4x4 transparent
// texture); the per-frame trigger checks of the colliders; the same random seed for each run.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class AssetStandIns
	{
#pragma warning disable CA2255 // the stand-in's own wiring runs when the engine's assembly loads
		[ModuleInitializer]
		internal static void Register()
		{
			Resources.RegisterBlankAsset(typeof(Texture2D), name => new Texture2D(4, 4));
			Resources.RegisterBlankAsset(typeof(Material), name => new Material((Shader)null) { mainTexture = new Texture2D(4, 4) });
			Resources.RegisterBlankAsset(typeof(AudioClip), name => new AudioClip());
			Resources.RegisterBlankAsset(typeof(Sprite), name => { Texture2D t = new Texture2D(4, 4); return Sprite.Create(t, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f)); });
			ColliderTriggers.Hook();
			EngineLoop.OnReset += () => Random.InitState(0);
		}
	}
}
