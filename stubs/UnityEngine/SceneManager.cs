// Stand-in for UnityEngine.SceneManagement (Unity's engine is not here). Scene files are not here: a
// scene's own objects come from the builder that the start registers for its name. LoadScene and
// LoadSceneAsync take effect at the next frame; Single destroys the old scenes' objects (but those
// kept by DontDestroyOnLoad), Additive keeps them. Objects of a scene being built get Awake/OnEnable
// once the whole scene is built, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	internal class SceneData
	{
		public string name;
		public int handle;
		public bool isLoaded = true;
		public readonly List<GameObject> roots = new List<GameObject>();
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal readonly SceneData m_Data;
		internal Scene(SceneData data) { m_Data = data; }

		public string name { get { return m_Data == null ? null : m_Data.name; } }
		public int handle { get { return m_Data == null ? 0 : m_Data.handle; } }
		public int rootCount { get { return m_Data == null ? 0 : m_Data.roots.Count; } }
		public bool IsValid() { return m_Data != null; }
		public GameObject[] GetRootGameObjects() { return m_Data == null ? new GameObject[0] : m_Data.roots.ToArray(); }

		public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
		public override bool Equals(object o) { return o is Scene && ((Scene)o).m_Data == m_Data; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly List<SceneData> s_Loaded = new List<SceneData>();
		static readonly List<Pending> s_Pending = new List<Pending>();
		static SceneData s_Active, s_Building, s_DontDestroy;
		static int s_Handles;

		class Pending
		{
			public string Name;
			public LoadSceneMode Mode;
			public AsyncOperation Op;
		}

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		/// <summary>The start registers what each scene holds: the builder makes the scene's root objects and their components.</summary>
		public static void RegisterScene(string name, Action build) { s_Builders[name] = build; }

		/// <summary>Where new objects go: the scene being built, else the active one.</summary>
		internal static SceneData ActiveSceneData
		{
			get
			{
				if (s_Building != null) return s_Building;
				if (s_Active == null) s_Active = NewScene("Untitled");
				return s_Active;
			}
		}

		internal static SceneData DontDestroyScene
		{
			get
			{
				if (s_DontDestroy == null) s_DontDestroy = new SceneData { name = "DontDestroyOnLoad", handle = -1 };
				return s_DontDestroy;
			}
		}

		/// <summary>Scenes in the order lookups search them: the active one, the others as loaded, then DontDestroyOnLoad.</summary>
		internal static IEnumerable<SceneData> SearchOrder()
		{
			if (s_Building != null) yield return s_Building;
			if (s_Active != null && s_Active != s_Building) yield return s_Active;
			foreach (SceneData s in s_Loaded.ToArray())
				if (s != s_Active && s != s_Building) yield return s;
			if (s_DontDestroy != null) yield return s_DontDestroy;
		}

		static SceneData NewScene(string name)
		{
			SceneData s = new SceneData { name = name, handle = ++s_Handles };
			s_Loaded.Add(s);
			return s;
		}

		public static Scene GetActiveScene() { return new Scene(ActiveSceneData); }

		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData s in s_Loaded) if (s.name == name) return new Scene(s);
			return new Scene(null);
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!CanLoad(sceneName)) return;
			s_Pending.Add(new Pending { Name = sceneName, Mode = mode });
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!CanLoad(sceneName)) return null;
			AsyncOperation op = new AsyncOperation();
			s_Pending.Add(new Pending { Name = sceneName, Mode = mode, Op = op });
			return op;
		}

		static bool CanLoad(string sceneName)
		{
			if (sceneName != null && s_Builders.ContainsKey(sceneName)) return true;
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		/// <summary>Loads now what was asked for since the last frame (called by EngineLoop at the start of a frame).</summary>
		internal static void ProcessPendingLoads()
		{
			while (s_Pending.Count > 0)
			{
				Pending p = s_Pending[0];
				s_Pending.RemoveAt(0);
				if (p.Op != null && !p.Op.allowSceneActivation) { s_Pending.Add(p); break; }
				LoadNow(p.Name, p.Mode);
				if (p.Op != null) p.Op.Finish();
			}
		}

		/// <summary>Loads a scene at once (the start loads the first scene this way, as the player does).</summary>
		public static void LoadNow(string name, LoadSceneMode mode)
		{
			SceneData previous = s_Active;
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in s_Loaded.ToArray()) Unload(s);
				s_Active = null;
			}
			SceneData scene = NewScene(name);
			if (mode == LoadSceneMode.Single) s_Active = scene;
			s_Building = scene;
			EngineLoop.DeferLifecycle++;
			try { s_Builders[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally
			{
				EngineLoop.DeferLifecycle--;
				s_Building = null;
			}
			foreach (GameObject root in scene.roots.ToArray()) EngineLoop.RunPendingLifecycle(root);
			if (mode == LoadSceneMode.Single && activeSceneChanged != null) activeSceneChanged(new Scene(previous), new Scene(scene));
			if (sceneLoaded != null) sceneLoaded(new Scene(scene), mode);
		}

		static void Unload(SceneData s)
		{
			foreach (GameObject root in s.roots.ToArray()) EngineLoop.DestroyNow(root);
			s.isLoaded = false;
			s_Loaded.Remove(s);
			if (s_Active == s) s_Active = null;
			if (sceneUnloaded != null) sceneUnloaded(new Scene(s));
		}

		/// <summary>Unloads every scene, DontDestroyOnLoad's too, as the game quitting does; what listens to scene events stays.</summary>
		internal static void ResetAll()
		{
			s_Pending.Clear();
			foreach (SceneData s in s_Loaded.ToArray()) Unload(s);
			if (s_DontDestroy != null)
				foreach (GameObject root in s_DontDestroy.roots.ToArray()) EngineLoop.DestroyNow(root);
			s_Loaded.Clear();
			s_Active = s_Building = s_DontDestroy = null;
		}
	}
}
