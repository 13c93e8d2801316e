// Stand-in for UnityEngine.Resources (Unity's engine is not here). The asset files are not here: a
// load gives a blank placeholder of the asked type (a prefab placeholder for a GameObject or a
// component, a blank texture, clip, material... from the factories the other stand-ins register),
// the same object for the same path and type, as Unity returns the same asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly Dictionary<Type, Func<string, Object>> s_Factories = new Dictionary<Type, Func<string, Object>>();

		/// <summary>How a blank asset of a non-component type is made (textures, clips, materials...).</summary>
		internal static void RegisterBlankAsset(Type type, Func<string, Object> make) { s_Factories[type] = make; }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Object)) systemTypeInstance = typeof(GameObject);
			string key = systemTypeInstance.FullName + ":" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
			Object made = MakeBlank(path, systemTypeInstance);
			if (made != null) s_Cache[key] = made;
			return made;
		}

		static Object MakeBlank(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, (SceneManagement.SceneData)null);
				prefab.m_IsPlaceholder = true;
				if (type == typeof(GameObject)) return prefab;
				return type.IsAbstract ? null : prefab.GetComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.Blank(type, name);
			Func<string, Object> make;
			for (Type t = type; t != null; t = t.BaseType)
				if (s_Factories.TryGetValue(t, out make)) { Object o = make(name); o.name = name; return o; }
			foreach (KeyValuePair<Type, Func<string, Object>> f in s_Factories)
				if (type.IsAssignableFrom(f.Key)) { Object o = f.Value(name); o.name = name; return o; }
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		internal static void ClearCache() { s_Cache.Clear(); }
	}
}
