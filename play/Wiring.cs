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
		{ "welcome", GameMenu },
		{ "main", root => { At(root, "Screen_Center/Scroll").GetComponent<ScrollPositionControl>().m_startedRollType = ScrollPositionControl.StartedRollType.LastPosOffet; GameMenu(root); } },
		// prefabs
		{ "HomeToolbar", Toolbar },
		{ "store", go => Packs(go, "full", "Scroll View/dress", "Scroll View/itempack", "Scroll View/gamepack") },
		{ "ministore", go => Packs(go, "full", "dress", "itempack", "gamepack") },
		{ "cookcheck", go => Buttons(go.GetComponent<Cookcheck>(), "OnButtonClick", "yes", "no") },
		{ "guestpop", go => { Buttons(go.GetComponent<Guestpop>(), "OnOutButtonClick", "out"); Buttons(go.GetComponent<Guestpop>(), "OnCookButtonClick", "cook"); Buttons(go.GetComponent<Guestpop>(), "OnCloseButtonClick", "close"); } },
		{ "leave", go => Buttons(go.GetComponent<Leave>(), "OnButtonClick", "yes", "no") },
		{ "levelup", go => Buttons(go.GetComponent<Levelup>(), "OnGetButtonClick", "popup/botton") },
		{ "albumpic", go => Buttons(go.GetComponent<Albumpic>(), "OnButtonClick", "share", "show", "close") },
		{ "InfoDialog", go => Buttons(go.GetComponent<InfoDialog>(), "OnButtonClick", "ButtonFacebook", "ButtonEmail", "ButtonRate", "ButtonClose") },
		{ "takepic", go => Buttons(go.GetComponent<Takepic>(), "OnButtonClick", "share", "toalbum", "show", "close") },
		{ "showtip", go => Buttons(go.GetComponent<Showtip>(), "OnButtonClick", "showgo", "close") },
		{ "getfree", go => Buttons(go.GetComponent<GetFreeDialog>(), "OnCloseButtonClick", "close") },
		{ "usestar", go => Buttons(go.GetComponent<Usestar>(), "OnButtonClick", "ButtonYes", "ButtonClose") },
		{ "p006_tip", go => Buttons(go.GetComponent<P006Tip>(), "OnButtonClick", "yes", "no") },
		// the one-button dialogs: their code never reads the button's name
		{ "nochair", go => Buttons(go.GetComponent<Nochair>(), "OnButtonClick", "ok") },
		{ "nolevel", go => Buttons(go.GetComponent<Nolevel>(), "OnButtonClick", "ok") },
		{ "nostar", go => Buttons(go.GetComponent<Nostar>(), "OnButtonClick", "ok") },
		{ "dailytip", go => Buttons(go.GetComponent<Dailytip>(), "OnButtonClick", "ok") },
		{ "p003_tip", go => Buttons(go.GetComponent<P003Tip>(), "OnButtonClick", "ok") },
		{ "preview", go => { Link(go.GetComponent<Preview>(), "iapLockSpriteClick", "lock"); Link(go.GetComponent<Preview>(), "getfreeSpriteClick", "getfree"); } },
		// Libby's pages, the balloon DIY and the kitchen cleaning
		{ "p001", root => Place(root, "Spine GameObject (libby)", -250f, 0f) }, // Libby left of the dress menu
		{ "ScrollLayer", ScrollColumns },
		{ "p004", PinsOnPapers },
		{ "p006", RopeBoxAndBalloon },
		{ "p007", StainsAndTools },
		// P008, P009, P010
		{ "p008_001", P008BowlAndMaterials },
		{ "p008_004", P008CreamToolAndDolls },
		{ "P009_001", root => Place(root, "bowl_panel", -250f, 0f, 300f) }, // the bowl's drop box, beside the materials
		{ "P009_002", root => Place(root, "Screen_Center/machine_panel", 250f, 0f, 300f) }, // the machine's, beside huhu
		{ "p010_002", root => Pictures(root, "cup_panel/cup", "creamMask") }, // the decoration layer's mask nodes
		// P011, P012
		{ "p011_001", root => { At(root, "bowl_panel/huhu_spine"); At(root, "bowl_panel/mixing_p011"); } },
		{ "P012_001", P012MaterialsAndBowl },
		{ "P012_003", root => { root.GetComponent<P012Materials_03>().P012_03_GameIndex = -1; Place(root, "panelBox", 0f, 0f, 300f); } },
		{ "P012_005", root => Pictures(root, "plate") }, // the decoration layer's mask node beside the cake
		// P013, P014, P015
		{ "P013_002", P013MixAndPot },
		{ "P013_003", root => Place(root, "Click", -200f, 0f, 200f) },
		{ "P013_005", P013PartPlaces },
		{ "P014_001", P014Bowl },
		{ "P014_002", root => Place(root, "Screen_Center/dish", -200f, 0f, 200f) },
		{ "P014_004", root => Place(root, "cookieT003", 200f, 0f) },
		{ "P014_005", P014CookiePlaces },
		{ "p015_001", root => Place(root, "bowl_panel/bowl", -200f, 0f, 200f) },
		{ "p015_002", P015Moulds },
		{ "p015_003", P015MouldsToFill },
		{ "p015_006", root => Pictures(root, "SmallMaskSprite", "BigMaskSprite", "dish") }, // the decoration layer's mask nodes
	};

	// the message that a clip sends at its end, by "scene/object:state or trigger"
	static readonly Dictionary<string, string> ClipEnds = new Dictionary<string, string>
	{
		// P008, P009, P010
		{ "p008_001/p008_butter:play", "OnButterAnimComplete" },
		// P013, P014, P015
		{ "p015_001/butter:play", "OnButterEnd" },
	};

	/// <summary>Applies what the scene or prefab of that name holds to its new object.</summary>
	public static void Apply(string name, GameObject go)
	{
		string page;
		// every page's scene holds the snapshot panel (a prefab's copy is named "...(Clone)")
		if (Scenes.Pages.TryGetValue(name, out page) && page != null && go.name == "UI Root") SnapshotPanel(go);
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

	// sprites named as their objects (the dolls, the moulds, the masks of a decoration layer on whose pictures the decorations go)
	static void Pictures(GameObject root, params string[] paths)
	{
		foreach (string path in paths) At(root, path).GetComponent<UISprite>().spriteName = path.Substring(path.LastIndexOf('/') + 1);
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

	// the in-game menu of the welcome page and the restaurant
	static void GameMenu(GameObject root)
	{
		GameObject menu = At(root, "GameMenu");
		LBPopupMenu popup = menu.GetComponent<LBPopupMenu>();
		popup.GetComponent<UIAnchor>().side = UIAnchor.Side.TopRight;
		popup.ButtonAtlas = Resources.Load<UIAtlas>("UI/Atlas/Common");
		popup.ButtonMain = "menu";
		popup.ButtonVertical = new List<string> { "home", "camera", "store_popup", "moregame", "rate" };
		popup.ButtonHorizontal = popup.ButtonHorizontalOutSide = popup.ButtonVerticalOutSide = new List<string>();
		popup.ClickTarget = menu;
		popup.ClickTargetMethod = "OnPopupMenuClick";
		menu.GetComponent<PopupMenu>();
	}

	// the snapshot panel of every page
	static void SnapshotPanel(GameObject root)
	{
		GameObject snap = At(root, "Snapshot");
		foreach (string b in new[] { "ButtonShare", "ButtonEmail", "ButtonPhotos", "ButtonClose" }) At(snap, "SnapshotBg/" + b);
		LBSnapshot panel = snap.GetComponent<LBSnapshot>();
		panel.ButtonClickTarget = snap;
		panel.ButtonClickTargetMethod = "OnSnapshotButtonClick";
		snap.GetComponent<Snapshot>();
	}

	// Libby's pages, the balloon DIY and the kitchen cleaning

	// the scroll menu's bars (left or right, one or two columns): the category and item columns scroll up and down within their clip
	static void ScrollColumns(GameObject layer)
	{
		foreach (string bar in new[] { "Screen_Left/left01", "Screen_Left/left02", "Screen_Right/right01", "Screen_Right/right02" })
			foreach (string column in new[] { "a001/categoryScroll", "c001/itemsScroll" })
			{
				GameObject scroll = At(layer, bar + "/" + column);
				scroll.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
				scroll.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 130f, 600f);
			}
	}

	// the level board: each pin on its paper
	static void PinsOnPapers(GameObject root)
	{
		for (int i = 1; i <= 10; i++) At(root, "Screen_Center/paper" + i.ToString("D3") + "/pin" + i.ToString("D3"));
	}

	// the rope box over the pedestal (which stands at the middle while the balloons are tied); the balloon in its tool, beside it
	static void RopeBoxAndBalloon(GameObject root)
	{
		Place(root, "Screen_Center/ropeBox", 0f, 0f, 100f);
		Place(root, "Screen_Center/balloonPanel", 300f, 0f);
		At(root, "Screen_Center/balloonPanel/balloon3344");
	}

	// the floor's stain below the tools and the three ash stains above them; the mop's and the towel's cleaning points on them
	static void StainsAndTools(GameObject root)
	{
		Place(root, "dirty001", 0f, -200f);
		At(root, "mop/clean_pos");
		At(root, "towel/towelClean_pos");
		for (int n = 1; n <= 3; n++)
		{
			Place(root, "ash00" + n, 200f * n - 400f, 200f);
			Place(root, "ashwater00" + n, 200f * n - 400f, 200f);
		}
	}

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

	// the pen at the tip of the cream tool; the dolls' pictures; the decoration layer's mask nodes
	static void P008CreamToolAndDolls(GameObject root)
	{
		At(root, "creamtool/Pen");
		for (int i = 1; i <= 6; i++) Pictures(root, "doll00" + i);
		Pictures(root, "doll", "cream", "dish");
	}

	// P011, P012

	// the waffle's material panels, found by their tags, and the bowl's drop box
	static void P012MaterialsAndBowl(GameObject root)
	{
		string[] panels = { "flour_panel", "milk_panel", "butter_panel" };
		for (int i = 0; i < panels.Length; i++) At(root, panels[i]).tag = "materials_" + (i + 1);
		Place(root, "bowl_panel", 0f, 0f, 300f);
	}

	// P013, P014, P015

	// the bowl on the left that the ingredients are dragged into, the mix left in its place (it meets the pot as it is dragged
	// over it), the pot in the middle
	static void P013MixAndPot(GameObject root)
	{
		Place(root, "Screen_Center/bowl_panel", -200f, 0f, 200f);
		Place(root, "Screen_Center/huhu_spine", -200f, 0f, 100f).GetComponent<OnClickBool>();
		Place(root, "Screen_Center/pot", 0f, 0f, 200f);
	}

	// the places of the popsicle's parts in a row above the mould (five or six, by the style)
	static void P013PartPlaces(GameObject root)
	{
		for (int i = 0; i < 6; i++) Place(root, "tip_panel/part_00" + (i + 1) + "_s", -300f + 120f * i, 200f, 100f);
	}

	// the bowl on the left, which tells when an ingredient dragged over it meets it; the ingredients' touch boxes
	static void P014Bowl(GameObject root)
	{
		Place(root, "Screen_Center/bowl_panel", -200f, 0f, 200f).GetComponent<OnClickBool>();
		foreach (string thing in new[] { "butter_panel/butter", "egg_panel/egg_spine", "flour_panel", "baking_panel" })
			Place(root, "Screen_Center/" + thing, 0f, 0f, 100f);
	}

	// the jar's places of the five cookies in a row above the dish
	static void P014CookiePlaces(GameObject root)
	{
		for (int i = 0; i < 5; i++) Place(root, "Screen_Center/tip_container/tip00" + (i + 1), -240f + 120f * i, 200f, 100f);
	}

	// the screen's edges that the page measures by (the moulds slide in from the right, the dish from the bottom, a mould
	// that shakes as a hint is one inside the corners), and the six big and six small moulds with their sprites
	static void P015Moulds(GameObject root)
	{
		foreach (string side in new[] { "Right", "Bottom", "TopLeft", "TopRight", "BottomLeft", "BottomRight" })
			Place(root, "Screen_" + side, side.EndsWith("Left") ? -512f : side.EndsWith("Right") ? 512f : 0f, side.StartsWith("Top") ? 384f : side.StartsWith("Bottom") ? -384f : 0f);
		for (int i = 1; i <= 6; i++) Pictures(root, "mujuBig_panel/big00" + i, "mujuSmall_panel/small00" + i);
	}

	// the chosen big and small moulds on the left, to pour into
	static void P015MouldsToFill(GameObject root)
	{
		Place(root, "big_panel", -200f, 0f);
		Place(root, "big_panel/big001", 0f, 0f, 200f);
		Place(root, "small_panel", -200f, 0f);
		Place(root, "small_panel/small001", 0f, 0f, 200f);
	}
}
