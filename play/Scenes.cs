// The scene table: what each scene of GameManager's map (and the two loading scenes) carries. The scene
// files are not here; each scene is a blank "UI Root" (or "Loading") placeholder carrying the page or
// loading component that the scene would carry, scaled as NGUI's UIRoot scales it for the game's
// 768-pixel height, with what Wiring.cs says the scene holds. A page class joins when its file joins the build; a
// scene whose class is not in src/ loads empty.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public const string First = "welcome";

	public static readonly Dictionary<string, string> Pages = new Dictionary<string, string>
	{
		{ "welcome", "P100Welcome" }, { "main", "P000Main" }, { "commoneat", "Commoneat" },
		{ "p001", "P001Scene" }, { "P002Fly2", "P002Scene" }, { "p003", "P003Scene" }, { "p004", "P004Scene" },
		{ "p005", "P005Scene" }, { "p006", "P006SelectBase" }, { "p007", "P007Scene" }, { "p007_002", null },
		{ "p008_001", "P008Scene" }, { "p008_002", "P008Scene02" }, { "p008_003", "P008Scene03" }, { "p008_004", "P008Scene04" },
		{ "P009_001", "P009Make" }, { "P009_002", "P009Make02" }, { "P009_003", "P009Make03" }, { "P009_004", "P009Make04" },
		{ "p010_001", "P010Scene" }, { "p010_002", "P010Scene02" }, { "p010_003", null }, { "p010_004", null },
		{ "p011_001", "P011Scene" }, { "p011_002", "P011Scene02" }, { "p011_003", "P011Scene03" }, { "p011_004", "P011Scene04" },
		{ "P012_001", "P012Materials" }, { "P012_002", "P012Materials_02" }, { "P012_003", "P012Materials_03" },
		{ "P012_004", "P012Materials_04" }, { "P012_005", "P012Materials_05" },
		{ "P013_001", "P013ChooseStyle" }, { "P013_002", "P013ChooseStyle02" }, { "P013_003", "P013ChooseStyle03" },
		{ "P013_004", "P013ChooseStyle04" }, { "P013_005", "P013ChooseStyle05" },
		{ "P014_001", "P014Stir" }, { "P014_002", "P014Stir02" }, { "P014_003", "P014Stir03" }, { "P014_004", "P014Stir04" }, { "P014_005", "P014Stir05" },
		{ "p015_001", "P015Scene" }, { "p015_002", "p015Scene02" }, { "p015_003", "P015Scene03" }, { "p015_004", "P015Scene04" },
		{ "p015_005", "P015Scene05" }, { "p015_006", "P015Scene06" },
	};

	static readonly string[] LoadingComponents = { "LoadingFade01", "LoadingScene" };

	public static void Register()
	{
		foreach (KeyValuePair<string, string> page in Pages)
		{
			string scene = page.Key, component = page.Value;
			SceneManager.RegisterScene(scene, () => Wiring.Apply(scene, Build("UI Root", component)));
		}
		foreach (string loading in new[] { "loading1", "loading2" })
			SceneManager.RegisterScene(loading, () => Build("Loading", LoadingComponents));
		EngineLoop.Wiring = Wiring.Apply;
		Animator.ClipEndMessage = Wiring.ClipEnd;
	}

	static GameObject Build(string rootName, params string[] components)
	{
		GameObject root = EngineLoop.NewPlaceholder(rootName);
		root.transform.localScale = Vector3.one * (2f / 768f);
		foreach (string name in components)
		{
			Type type = GameType(name);
			if (type != null) root.AddComponent(type);
		}
		return root;
	}

	/// <summary>A class of the game's build by name, or null while its file is left out.</summary>
	public static Type GameType(string name)
	{
		if (name == null) return null;
		foreach (Type t in System.Reflection.Assembly.Load("Assembly-CSharp").GetTypes())
			if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
		return null;
	}
}
