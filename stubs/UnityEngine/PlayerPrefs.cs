// Stand-in for UnityEngine.PlayerPrefs (Unity's engine is not here): a dictionary for the run.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are only held in this static dictionary and never written to disk, unlike
		/// Unity's, which persist between sessions of the game.
		/// </summary>
		static readonly SortedDictionary<string, object> s_Values = new SortedDictionary<string, object>(System.StringComparer.Ordinal);

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }

		/// <summary>Every key and value, sorted by key (the start's `prefs` command prints them).</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() { return s_Values; }
	}
}
