// The start: does the Unity player's part and no more. It registers the scenes (Scenes.cs), loads
// the first scene, then reads typed commands from standard input, one a line:
//   wait S | tap PATH | drag PATH TARGET [X Y] | tree [PATH] | scene | prefs | quit
// A name or path with spaces is written in double quotes (tap and tree take the rest of the line); NAME#N names
// the N-th object of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		Start();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Execute(line)) break;
		}
		return 0;
	}

	static bool s_Listening;

	/// <summary>Registers the scenes and loads the first one, as the player does at launch; scene loads are told.</summary>
	public static void Start()
	{
		if (!s_Listening)
		{
			s_Listening = true;
			SceneManager.sceneLoaded += (s, mode) => Say("scene \"" + s.name + "\" loaded" + (mode == LoadSceneMode.Additive ? " additively" : ""));
			SceneManager.sceneUnloaded += s => Say("scene \"" + s.name + "\" unloaded");
		}
		Scenes.Register();
		SceneManager.LoadNow(Scenes.First, LoadSceneMode.Single);
		Console.Out.WriteLine("> started: scene \"" + Scenes.First + "\" loaded");
	}

	/// <summary>Runs one typed command; false once the program should end.</summary>
	public static bool Execute(string line)
	{
		string[] words = Words(line);
		if (words.Length == 0) return true;
		if (words.Length > 2 && (words[0] == "tap" || words[0] == "tree") && line.IndexOf('"') < 0)
			words = new[] { words[0], line.Trim().Substring(words[0].Length).Trim() };
		try
		{
			switch (words[0])
			{
				case "quit":
					Console.Out.WriteLine("> bye");
					return false;
				case "wait":
					float seconds;
					if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
						return Error("usage: wait SECONDS");
					EngineLoop.Run(seconds);
					Say("waited " + words[1] + " s; time is " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
					return true;
				case "scene":
					foreach (Scene s in EngineLoop.LoadedScenes())
						Say("scene \"" + s.name + "\"" + (s == SceneManager.GetActiveScene() ? " (active)" : "") + ": " + s.rootCount + " root object(s)");
					return true;
				case "prefs":
					int n = 0;
					foreach (KeyValuePair<string, object> kv in PlayerPrefs.All()) { Say(kv.Key + " = " + kv.Value); n++; }
					if (n == 0) Say("no PlayerPrefs");
					return true;
				case "tree":
					if (words.Length > 2) return Error("usage: tree [PATH]");
					if (words.Length == 1)
					{
						foreach (Scene s in EngineLoop.LoadedScenes())
						{
							Say("scene \"" + s.name + "\"");
							foreach (GameObject root in s.GetRootGameObjects()) PrintTree(root.transform, 1);
						}
						return true;
					}
					GameObject at = Lookup(words[1]);
					if (at == null) return Error("no object \"" + words[1] + "\" in the loaded scenes");
					PrintTree(at.transform, 0);
					return true;
				case "tap":
					if (words.Length != 2) return Error("usage: tap PATH");
					GameObject tapped = Lookup(words[1]);
					if (tapped == null) return Error("no object \"" + words[1] + "\" in the loaded scenes");
					Say(TouchInput.Tap(tapped));
					return true;
				case "drag":
					Vector2 offset = Vector2.zero;
					if (words.Length != 3 && words.Length != 5 || words.Length == 5 && !(float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out offset.x)
						&& float.TryParse(words[4], NumberStyles.Float, CultureInfo.InvariantCulture, out offset.y)))
						return Error("usage: drag PATH TARGET [X Y]");
					GameObject from = Lookup(words[1]), to = Lookup(words[2]);
					if (from == null) return Error("no object \"" + words[1] + "\" in the loaded scenes");
					if (to == null) return Error("no object \"" + words[2] + "\" in the loaded scenes");
					Say(TouchInput.Drag(from, to, offset));
					return true;
				default:
					return Error("unknown command \"" + words[0] + "\" (wait S, tap PATH, drag PATH TARGET [X Y], tree [PATH], scene, prefs, quit)");
			}
		}
		catch (Exception e)
		{
			return Error(e.GetType().Name + ": " + e.Message);
		}
	}

	/// <summary>The words of a command; a name with spaces is written in double quotes.</summary>
	static string[] Words(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"') { quoted = !quoted; if (word == null) word = new StringBuilder(); continue; }
			if (!quoted && char.IsWhiteSpace(c))
			{
				if (word != null) words.Add(word.ToString());
				word = null;
				continue;
			}
			if (word == null) word = new StringBuilder();
			word.Append(c);
		}
		if (word != null) words.Add(word.ToString());
		return words.ToArray();
	}

	static void Say(string text) { Console.Out.WriteLine("> " + text); }

	static bool Error(string text)
	{
		Console.Out.WriteLine("> error: " + text);
		return true;
	}

	/// <summary>An object of the loaded scenes by a path from a root ("UI Root/Center/play") or by a name anywhere, active ones
	/// first; "NAME#N" is the N-th object of that name (of a path's last step, the N-th child of that name). Nothing is made.</summary>
	public static GameObject Lookup(string path)
	{
		int n = 1, hash = path.LastIndexOf('#');
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n) && n > 0) path = path.Substring(0, hash);
		else n = 1;
		List<GameObject> found = new List<GameObject>();
		if (path.Contains("/"))
		{
			string[] parts = path.Split('/');
			foreach (Scene s in EngineLoop.LoadedScenes())
				foreach (GameObject root in s.GetRootGameObjects())
				{
					if (root.name != parts[0]) continue;
					Transform t = root.transform;
					for (int i = 1; i < parts.Length - 1 && t != null; i++) t = Child(t, parts[i]);
					if (t == null) continue;
					for (int i = 0; i < t.childCount; i++)
						if (t.GetChild(i).name == parts[parts.Length - 1]) found.Add(t.GetChild(i).gameObject);
				}
			return n <= found.Count ? found[n - 1] : null;
		}
		List<GameObject> inactive = new List<GameObject>();
		Queue<Transform> queue = new Queue<Transform>();
		foreach (Scene s in EngineLoop.LoadedScenes())
			foreach (GameObject root in s.GetRootGameObjects()) queue.Enqueue(root.transform);
		while (queue.Count > 0)
		{
			Transform t = queue.Dequeue();
			if (t.name == path) (t.gameObject.activeInHierarchy ? found : inactive).Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) queue.Enqueue(t.GetChild(i));
		}
		found.AddRange(inactive);
		return n <= found.Count ? found[n - 1] : null;
	}

	static Transform Child(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name == name) return t.GetChild(i);
		return null;
	}

	static void PrintTree(Transform t, int depth)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(' ', depth * 2).Append(t.name);
		if (!t.gameObject.activeSelf) sb.Append(" [inactive]");
		Vector3 p = t.position;
		sb.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
		foreach (Component c in t.GetComponents<Component>())
		{
			if (c is Transform) continue;
			sb.Append(" ").Append(c.GetType().Name);
			IStateText state = c as IStateText;
			if (state != null) sb.Append("{").Append(state.StateText).Append("}");
		}
		Say(sb.ToString());
		for (int i = 0; i < t.childCount; i++) PrintTree(t.GetChild(i), depth + 1);
	}
}
