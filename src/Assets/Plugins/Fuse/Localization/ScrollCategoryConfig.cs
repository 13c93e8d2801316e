/*
 * Builds a process-wide lookup table of per-category settings for scrolling item lists and serves
 * it on demand. Each entry holds flags for selection, click cancel, dragging and guest placement,
 * plus an item count string, icon paths and a padding value. Dic fills one shared static
 * dictionary on its first call and returns it. Lis and Tem both call Dic first, so callers never
 * have to initialize the table themselves. Tem joins its arguments with colons and looks up that
 * exact key, returning null on a miss, while Lis returns every entry whose key falls under a
 * colon-delimited prefix. The table and its entries are shared mutable objects, so a change made
 * through any returned reference is seen by every later caller.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Holds one category's settings as public fields. Instances are built only inside Dic and are
/// handed by reference to every caller of Dic, Lis and Tem.
/// </summary>
public class ScrollCategoryConfig
{
    /// <summary>
    /// Keyed by each entry's key field. Dic fills it once and nothing in this class clears it, so
    /// it lives for the rest of the process.
    /// </summary>
    protected static Dictionary<string, ScrollCategoryConfig> msData = new Dictionary<string, ScrollCategoryConfig>();
    /// <summary>
    /// The first Dic call sets this to true before any entry is added. Later Dic calls therefore
    /// skip the fill instead of calling Add again with the same keys, which would throw.
    /// </summary>
    protected static bool msIsInit = false;


	/// <summary>
	/// Also used as the dictionary key. None of the keys in the table contain a colon, so each key
	/// is a single segment for Lis and Tem.
	/// </summary>
	public string key;
	/// <summary>
	/// In the table this is false for the libby, p002 and p006 entries and true for every entry
	/// from p008 on.
	/// </summary>
	public bool isPutGuest;
	/// <summary>
	/// Kept as text and not parsed in this class. Values include plain counts such as "14" and sums
	/// written as "15+1", so any code that turns this into a number has to accept the plus form as
	/// well.
	/// </summary>
	public string itemsCount;
	/// <summary>
	/// True only for p009_ball in the table.
	/// </summary>
	public bool multiSelect;
	public bool clickCancelAble;
	/// <summary>
	/// False in every entry of the table.
	/// </summary>
	public bool iconDragRemove;
	/// <summary>
	/// False only for the p002 entries; every other entry sets it to true.
	/// </summary>
	public bool isCanDrag;
	/// <summary>
	/// Left as an empty string in many entries, such as p006_balloon and all p009 entries, always
	/// together with an empty IconName in those entries.
	/// </summary>
	public string iconPath;
	public string IconName;
	/// <summary>
	/// Empty in some entries. In this table every entry with an empty directory has padding 0f, and
	/// every other entry has 30f.
	/// </summary>
	public string itemsIconDirectory;
	/// <summary>
	/// Only the values 0f and 30f appear in the table.
	/// </summary>
	public float padding;

    /// <summary>
    /// Returns every entry whose key lies under the colon-joined path built from keys. Each
    /// argument is followed by a colon, and each entry key also gets a trailing colon before the
    /// StartsWith test, so a match can only end at a segment boundary. Lis("p002_bg") builds
    /// "p002_bg:", which matches "p002_bg" turned into "p002_bg:". Lis("p002") builds "p002:" and
    /// matches nothing, because "p002_bg:" does not start with it.
    /// </summary>
    public static List<ScrollCategoryConfig> Lis(params object[] keys)
    {
        // Makes sure the table is filled before it is scanned, so Lis can be the first call made
        // on this class.
        Dic();
        // With no arguments this stays empty. Every string starts with the empty string, so Lis()
        // with no arguments returns every entry in the table.
        string temKey = string.Empty;
        foreach (object t in keys)
        {
            // A null argument throws a NullReferenceException here because ToString is called on
            // it. For any other argument its own ToString text becomes the segment, so non-string
            // values can be passed as well.
            temKey += t.ToString() +":";
        }

        // A new list is made on each call, but its elements are the shared entries themselves, not
        // copies.
        List<ScrollCategoryConfig> result = new List<ScrollCategoryConfig>();
        // Scans the whole table, so the cost grows with the number of entries. Results come out in
        // the dictionary's enumeration order.
        foreach (KeyValuePair<string, ScrollCategoryConfig> kvp in msData)
        {
            // kvp.Key is already a string, so ToString returns the same text. StartsWith with a
            // single string argument compares using the current culture, not ordinally.
            if ((kvp.Key.ToString() + ":").StartsWith(temKey))
            {
                result.Add(kvp.Value);
            }
        }
        // Empty, never null, when nothing matches.
        return result;
    }

    /// <summary>
    /// Fills msData on the first call and returns the same dictionary on every call. Callers get
    /// the live dictionary, so adding, removing or editing entries through it changes what Lis and
    /// Tem see later.
    /// </summary>
    public static Dictionary<string, ScrollCategoryConfig> Dic()
	{
        // Only the first call enters this block; later calls go straight to the return.
        if (!msIsInit)
        {
            // The flag is set before any entry is added. If an Add throws part-way, later calls
            // return the partly filled table instead of filling it again.
            msIsInit = true;
            // Reused for each entry. Every block assigns a new instance before setting its fields,
            // so no two keys share an object.
            ScrollCategoryConfig item;
            
            // Every block follows the same pattern: create a fresh object, set all eleven fields,
            // then Add it under its key.
            item = new ScrollCategoryConfig();
            item.key = "libby_hat";
            item.isPutGuest = false;
            // An item count in the plus form. It is stored exactly as written, and no code in this
            // class interprets it.
            item.itemsCount = "15+1";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p001_icon";
            item.IconName = "hat";
            item.itemsIconDirectory = "UI/Atlas/p001_icon";
            item.padding = 30f;
            // Add throws ArgumentException on a key that is already present, so every key written
            // in this method must be unique. The 48 keys here are all distinct.
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "libby_hair";
            item.isPutGuest = false;
            item.itemsCount = "14";
            item.multiSelect = false;
            // Hat, dress and mask have clickCancelAble true, but hair and shoes have it false.
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p001_icon";
            item.IconName = "hair";
            item.itemsIconDirectory = "UI/Atlas/p001_icon";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "libby_dress";
            item.isPutGuest = false;
            item.itemsCount = "14";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p001_icon";
            item.IconName = "dress";
            item.itemsIconDirectory = "UI/Atlas/p001_icon";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "libby_mask";
            item.isPutGuest = false;
            item.itemsCount = "11+1";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p001_icon";
            item.IconName = "mask";
            item.itemsIconDirectory = "UI/Atlas/p001_icon";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "libby_shoes";
            item.isPutGuest = false;
            item.itemsCount = "10";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p001_icon";
            item.IconName = "shoes";
            item.itemsIconDirectory = "UI/Atlas/p001_icon";
            item.padding = 30f;
            msData.Add(item.key, item);

            // The p002 entries read IconName from the main_icon atlas, while their item icons come
            // from a different directory, main_deco. They are also the only entries with isCanDrag
            // false.
            item = new ScrollCategoryConfig();
            item.key = "p002_bg";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "bgicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_stand";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "standicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_desk";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "deskicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_menu";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "menuicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_level";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "levelicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_clean";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "cleanicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_ball";
            item.isPutGuest = false;
            // Uses the same plus form as the libby counts; p009_ball further down has the same
            // value.
            item.itemsCount = "4+3";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "ballicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p002_album";
            item.isPutGuest = false;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = false;
            item.iconPath = "UI/Atlas/main_icon";
            item.IconName = "albumicon";
            item.itemsIconDirectory = "UI/Atlas/main_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p006_balloon";
            item.isPutGuest = false;
            item.itemsCount = "7";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            // The p006 entries have no category icon, only an item icon directory.
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p006";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p006_bottom";
            item.isPutGuest = false;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p006";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p008_modal";
            // The first entry with isPutGuest true; every entry after this one keeps it true.
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p008_pattern";
            item.IconName = "modalicon";
            item.itemsIconDirectory = "UI/Atlas/p008_pattern";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p008_cream";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p008_cream";
            item.IconName = "creamicon";
            item.itemsIconDirectory = "UI/Atlas/p008_cream";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p008_deco";
            item.isPutGuest = true;
            item.itemsCount = "10+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p008_pattern";
            item.IconName = "decoicon";
            item.itemsIconDirectory = "UI/Atlas/p008_pattern";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            // This entry and the others with no icon paths at all, such as p010_sui, p012_waffle
            // and p015_big, use padding 0f.
            item.key = "p009_color";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p009_face";
            item.isPutGuest = true;
            item.itemsCount = "7";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p009_ear";
            item.isPutGuest = true;
            item.itemsCount = "7";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p009_deco";
            item.isPutGuest = true;
            item.itemsCount = "10+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p009";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p009_ball";
            item.isPutGuest = true;
            item.itemsCount = "4+3";
            // The only entry in the table with multiSelect true; it also has clickCancelAble true.
            item.multiSelect = true;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p009";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p010_sui";
            item.isPutGuest = true;
            item.itemsCount = "3";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p010_cream";
            item.isPutGuest = true;
            item.itemsCount = "7";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p010_deco";
            // IconName values repeat across entries: creamicon also appears in p008_cream, and
            // decoicon appears in several entries. IconName alone therefore does not identify an
            // entry; the iconPath beside it differs.
            item.IconName = "creamicon";
            item.itemsIconDirectory = "UI/Atlas/p010_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p010_mermaid";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p010_deco";
            item.IconName = "mermaidicon";
            item.itemsIconDirectory = "UI/Atlas/p010_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p010_deco";
            item.isPutGuest = true;
            item.itemsCount = "10+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p010_deco";
            item.IconName = "decoicon";
            item.itemsIconDirectory = "UI/Atlas/p010_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p011_cream";
            item.isPutGuest = true;
            item.itemsCount = "3";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p011_dish";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p011_dish";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p011_cup";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p011_dish";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p011_deco";
            item.isPutGuest = true;
            item.itemsCount = "10+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p011_dish";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p012_waffle";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p012_ball";
            item.isPutGuest = true;
            item.itemsCount = "4";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p012_circle";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p012_deco";
            item.IconName = "circleicon";
            item.itemsIconDirectory = "UI/Atlas/p012_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p012_pattern";
            item.isPutGuest = true;
            item.itemsCount = "8";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p012_deco";
            item.IconName = "patternicon";
            item.itemsIconDirectory = "UI/Atlas/p012_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p012_deco";
            item.isPutGuest = true;
            item.itemsCount = "10+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath =  "UI/Atlas/p012_deco";
            item.IconName = "decoicon";
            item.itemsIconDirectory = "UI/Atlas/p012_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p013_final";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p013_deco";
            item.isPutGuest = true;
            item.itemsCount = "9+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p013";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p014_muju";
            item.isPutGuest = true;
            item.itemsCount = "7";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p014_pattern";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p014_pattern";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p014_pattern";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p014_pot";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p014_pattern";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p015_bigcream";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p015_cake";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p015_smallcream";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "UI/Atlas/p015_cake";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            // decoA, decoB and decoC are separate keys. Lis("p015_deco") matches none of them,
            // because each entry key gets a colon and "p015_decoA:" does not start with
            // "p015_deco:".
            item.key = "p015_decoA";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p015_deco";
            item.IconName = "decoiconA";
            item.itemsIconDirectory = "UI/Atlas/p015_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p015_decoB";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = true;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p015_deco";
            item.IconName = "decoiconB";
            item.itemsIconDirectory = "UI/Atlas/p015_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p015_decoC";
            item.isPutGuest = true;
            item.itemsCount = "10+1";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "UI/Atlas/p015_deco";
            item.IconName = "decoiconC";
            item.itemsIconDirectory = "UI/Atlas/p015_deco";
            item.padding = 30f;
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p015_big";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            // p015_big and p015_small are different keys from p015_bigcream and p015_smallcream.
            // Tem("p015_big") needs the exact key, and Lis("p015_big") returns only p015_big
            // because "p015_bigcream:" does not start with "p015_big:".
            msData.Add(item.key, item);

            item = new ScrollCategoryConfig();
            item.key = "p015_small";
            item.isPutGuest = true;
            item.itemsCount = "6";
            item.multiSelect = false;
            item.clickCancelAble = false;
            item.iconDragRemove = false;
            item.isCanDrag = true;
            item.iconPath = "";
            item.IconName = "";
            item.itemsIconDirectory = "";
            item.padding = 0f;
            msData.Add(item.key, item);
        }

		// Returned whether or not this call did the fill.
		return msData;
	}

    /// <summary>
    /// Looks up one entry by exact key. The arguments are joined with colons, with no trailing
    /// colon, and the result is used in a single TryGetValue. Tem("p012_circle") finds that entry.
    /// Tem("p012", "circle") builds "p012:circle", which matches no key, so it returns null.
    /// </summary>
    public static ScrollCategoryConfig Tem(params object[] keys)
    {
        // Fills the table on first use, so Tem can be the first call made on this class.
        Dic();

        // keys[0] is read without a length check, so calling Tem with no arguments throws
        // IndexOutOfRangeException. A null first argument throws when ToString is called on it.
        var temKey = new StringBuilder(keys[0].ToString());
        // With one argument, the key is that argument's text alone.
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                // Colons go only between segments, unlike Lis, which puts one after every segment.
                temKey.Append(":").Append(keys[i].ToString());
            }
        }
        ScrollCategoryConfig temValue;
        // An exact, case-sensitive match under the dictionary's default string comparer; a prefix
        // or a key in a different case finds nothing.
        if (msData.TryGetValue(temKey.ToString(), out temValue))
        {
            // Returns the shared entry itself, so changing its fields affects every later caller.
            return temValue;
        }
        // An unknown key throws no exception, so callers must check for null.
        return null;
    }




}
