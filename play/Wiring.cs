// What the missing scene and prefab files hold that the game's jobs need, in its plainest form (no Unity scene
// or prefab file is written): one table, by scene name (applied when the start builds the scene, before it wakes)
// and by prefab name (applied by the engine stand-in when the prefab's placeholder is instantiated, before the copy
// wakes). It holds the buttons that a prefab links to its dialog's handler, the fields and components that a scene
// or prefab sets, the places and touch boxes that drags and strokes need, the inspector values of a scene, and the
// events that an animation clip sends at its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Wiring
{
	static readonly Dictionary<string, Action<GameObject>> Table = new Dictionary<string, Action<GameObject>>
	{
		// scenes
		{ "welcome", WelcomeMenuAndSnapshot },
		{ "main", root => At(root, "Screen_Center/Scroll").GetComponent<ScrollPositionControl>().m_startedRollType = ScrollPositionControl.StartedRollType.LastPosOffet },
		// prefabs
		{ "HomeToolbar", Toolbar },
		{ "store", go => Packs(go, "full", "Scroll View/dress", "Scroll View/itempack", "Scroll View/gamepack") },
		{ "ministore", go => Packs(go, "full", "dress", "itempack", "gamepack") },
		{ "cookcheck", go => Buttons(go.GetComponent<Cookcheck>(), "OnButtonClick", "yes", "no") },
		{ "guestpop", go => { Buttons(go.GetComponent<Guestpop>(), "OnOutButtonClick", "out"); Buttons(go.GetComponent<Guestpop>(), "OnCookButtonClick", "cook"); } },
		{ "leave", go => Buttons(go.GetComponent<Leave>(), "OnButtonClick", "yes", "no") },
		{ "levelup", go => Buttons(go.GetComponent<Levelup>(), "OnGetButtonClick", "popup/botton") },
		{ "albumpic", go => Buttons(go.GetComponent<Albumpic>(), "OnButtonClick", "share", "show", "close") },
		{ "InfoDialog", go => Buttons(go.GetComponent<InfoDialog>(), "OnButtonClick", "ButtonFacebook", "ButtonEmail", "ButtonRate", "ButtonClose") },
		{ "takepic", go => Buttons(go.GetComponent<Takepic>(), "OnButtonClick", "share", "toalbum", "show", "close") },
		{ "showtip", go => Buttons(go.GetComponent<Showtip>(), "OnButtonClick", "showgo", "close") },
		{ "getfree", go => Buttons(go.GetComponent<GetFreeDialog>(), "OnCloseButtonClick", "close") },
		{ "preview", go => { Link(go.GetComponent<Preview>(), "iapLockSpriteClick", "lock"); Link(go.GetComponent<Preview>(), "getfreeSpriteClick", "getfree"); } },
		// Libby's pages, the balloon DIY and the kitchen cleaning
		// P008, P009, P010
		{ "p008_001", P008BowlAndMaterials },
		{ "p008_004", P008CreamToolAndDolls },
		{ "P009_001", root => Place(root, "bowl_panel", -250f, 0f, 300f) }, // the bowl's drop box, beside the materials
		{ "P009_002", root => Place(root, "Screen_Center/machine_panel", 250f, 0f, 300f) }, // the machine's, beside huhu
		// P011, P012
		// P013, P014, P015
	};

	// the message that a clip sends at its end, by "scene/object:state or trigger"
	static readonly Dictionary<string, string> ClipEnds = new Dictionary<string, string>
	{
		// P008, P009, P010
		{ "p008_001/p008_butter:play", "OnButterAnimComplete" },
		// P013, P014, P015
	};

	/// <summary>Applies what the scene or prefab of that name holds to its new object.</summary>
	public static void Apply(string name, GameObject go)
	{
		Action<GameObject> wire;
		if (Table.TryGetValue(name, out wire)) wire(go);
	}

	/// <summary>The message that the clip of an object's state or trigger sends at its end, or null.</summary>
	public static string ClipEnd(GameObject go, string clip)
	{
		string message;
		return ClipEnds.TryGetValue(go.scene.name + "/" + go.name + ":" + clip, out message) ? message : null;
	}

	static GameObject At(GameObject go, string path) { return go.transform.Find(path).gameObject; }

	// an object where the scene or prefab has it, x and y pixels from its parent, with a touch box that many pixels wide (0: none)
	static GameObject Place(GameObject go, string path, float x, float y, float box = 0f)
	{
		GameObject at = At(go, path);
		at.transform.localPosition = new Vector3(x, y, 0f);
		if (box > 0f) at.GetComponent<BoxCollider>().size = new Vector3(box, box, 1f);
		return at;
	}

	// buttons of a dialog's content calling its handler
	static void Buttons(MonoBehaviour dialog, string method, params string[] buttons)
	{
		foreach (string b in buttons) Link(dialog, method, "content/" + b);
	}

	static void Link(MonoBehaviour target, string method, string button)
	{
		At(target.gameObject, button).GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
	}

	static void Packs(GameObject store, params string[] packs)
	{
		foreach (string p in packs) At(store, "content/" + p).GetComponent<StoreItem>();
	}

	static void Toolbar(GameObject go)
	{
		HomeToolbar bar = go.GetComponent<HomeToolbar>();
		bar.mForParentBtn = At(go, "forParent");
		bar.mStoreBtn = At(go, "store");
		bar.mInfoBtn = At(go, "info");
		bar.mMusicBtn = At(go, "sound");
	}

	// the welcome page's in-game menu and snapshot panel
	static void WelcomeMenuAndSnapshot(GameObject root)
	{
		GameObject menu = At(root, "GameMenu"), snap = At(root, "Snapshot");
		LBPopupMenu popup = menu.GetComponent<LBPopupMenu>();
		popup.GetComponent<UIAnchor>().side = UIAnchor.Side.TopRight;
		popup.ButtonAtlas = Resources.Load<UIAtlas>("UI/Atlas/Common");
		popup.ButtonMain = "menu";
		popup.ButtonVertical = new List<string> { "home", "camera", "store_popup", "moregame", "rate" };
		popup.ButtonHorizontal = popup.ButtonHorizontalOutSide = popup.ButtonVerticalOutSide = new List<string>();
		popup.ClickTarget = menu;
		popup.ClickTargetMethod = "OnPopupMenuClick";
		menu.GetComponent<PopupMenu>();
		foreach (string b in new[] { "ButtonShare", "ButtonEmail", "ButtonPhotos", "ButtonClose" }) At(snap, "SnapshotBg/" + b);
		LBSnapshot panel = snap.GetComponent<LBSnapshot>();
		panel.ButtonClickTarget = snap;
		panel.ButtonClickTargetMethod = "OnSnapshotButtonClick";
		snap.GetComponent<Snapshot>();
	}

	// Libby's pages, the balloon DIY and the kitchen cleaning

	// P008, P009, P010

	// the cake's bowl and its drop box, the butter's clip in it; on each of the three shelves the six materials with their
	// boxes in an arc round the bowl, so that each is dragged straight into it over no other box
	static void P008BowlAndMaterials(GameObject root)
	{
		Place(root, "bowl", 0f, 0f, 300f);
		At(root, "bowl/p008_butter");
		string[] materials = { "milk", "butter", "egg", "sugar", "flour", "baking" };
		for (int board = 1; board <= 3; board++)
			for (int i = 0; i < materials.Length; i++)
			{
				float a = i * Mathf.PI / 5f;
				Place(root, "za" + board + "/" + materials[i], Mathf.Round(300f * Mathf.Cos(a)), Mathf.Round(300f * Mathf.Sin(a)), 100f);
			}
	}

	// the pen at the tip of the cream tool; the dolls' pictures
	static void P008CreamToolAndDolls(GameObject root)
	{
		At(root, "creamtool/Pen");
		for (int i = 1; i <= 6; i++) At(root, "doll00" + i).GetComponent<UISprite>().spriteName = "doll00" + i;
	}

	// P011, P012

	// P013, P014, P015
}
