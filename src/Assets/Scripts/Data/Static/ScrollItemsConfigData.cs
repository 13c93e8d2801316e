/*
 * Builds the table of scroll-menu items once and hands the same dictionary back on every later
 * call. Dic is the only entry point: on its first call it sets msIsInit and fills the static
 * msData through a long run of add calls, one per item, grouped by category. The five-argument add
 * makes the item and files it under its key, and the six-argument add calls it first and then
 * marks the item as revealing a recipe at a given place. Item order inside msData follows the
 * order of the calls, and each key may appear only once.
 */
using System.Collections.Generic;

// The items of the scroll menus, one row per item "<category>_<n>" of ScrollCategoryConfig: the atlas
// of its icon, whether a guest may ask for it, and how it is got. getType is the item's eItemState
// (0 free, 1 reward video or pack, 2 pack, 3 hearts, 4 daily bonus, 6 level); getTypeValue holds
// "<getFreeKey>#<StoreTemplate key>" (1, 2), the hearts it costs (3) or the level that unlocks it (6).
// Items 1 to 4 of each kind a game hands to GameManager.addKeyToRecipeList at its end reveal the recipe
// at that place (0 to 3) of the game's page in the recipe book (P005).
public partial class ScrollItemsConfig
{
	/// <summary>
	/// Returns msData, filling it on the first call only; the rows below run once per program, so a
	/// row edited here takes effect only for a table built afresh.
	/// </summary>
	public static Dictionary<string, ScrollItemsConfig> Dic()
	{
		// Once the flag is set the early return skips every row, so a second call costs one branch
		// and gives back the very same dictionary instance.
		if (msIsInit) { return msData; }
		// The flag is raised before any row is added, so a call that arrives while the rows are
		// still being added, or after an add has thrown, gets the table only as far as it was
		// filled.
		msIsInit = true;

		// Libby's hats, all with the p001_icon atlas and none asked for by a guest. Most are free
		// (getType 0); hat_5 opens at level 4, hats 11 and 13 at level 5 and hat_15 at level 6;
		// hat_12 comes with a pack whose value splits at '#' into the getFreeKey "libby_hat_12"
		// and the store key "_unlockLibbyDress_"; hat_14 costs 20 hearts.
		add("libby_hat_1", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_2", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_3", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_4", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_5", "UI/Atlas/p001_icon", false, 6, "4");
		add("libby_hat_6", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_7", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_8", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_9", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_10", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hat_11", "UI/Atlas/p001_icon", false, 6, "5");
		add("libby_hat_12", "UI/Atlas/p001_icon", false, 2, "libby_hat_12#_unlockLibbyDress_");
		add("libby_hat_13", "UI/Atlas/p001_icon", false, 6, "5");
		add("libby_hat_14", "UI/Atlas/p001_icon", false, 3, "20");
		add("libby_hat_15", "UI/Atlas/p001_icon", false, 6, "6");
		add("libby_hat_16", "UI/Atlas/p001_icon", false, 0, "");

		// Hair follows the hat pattern: hair_5 and hair_9 open at level 3, hair_13 at level 4, and
		// hair_14 is the daily-bonus item (getType 4), which carries no value.
		add("libby_hair_1", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_2", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_3", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_4", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_5", "UI/Atlas/p001_icon", false, 6, "3");
		add("libby_hair_6", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_7", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_8", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_9", "UI/Atlas/p001_icon", false, 6, "3");
		add("libby_hair_10", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_11", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_12", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_hair_13", "UI/Atlas/p001_icon", false, 6, "4");
		add("libby_hair_14", "UI/Atlas/p001_icon", false, 4, "");

		// Dresses: dress_9 and dress_12 open at level 2; dress_10 takes getType 1 (reward video or
		// pack) and dress_11 getType 2 (pack only), both using the same "_unlockLibbyDress_" store
		// key after their own getFreeKey; dress_13 costs 20 hearts; dress_14 is the daily bonus.
		add("libby_dress_1", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_2", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_3", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_4", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_5", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_6", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_7", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_8", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_dress_9", "UI/Atlas/p001_icon", false, 6, "2");
		add("libby_dress_10", "UI/Atlas/p001_icon", false, 1, "libby_dress_10#_unlockLibbyDress_");
		add("libby_dress_11", "UI/Atlas/p001_icon", false, 2, "libby_dress_11#_unlockLibbyDress_");
		add("libby_dress_12", "UI/Atlas/p001_icon", false, 6, "2");
		add("libby_dress_13", "UI/Atlas/p001_icon", false, 3, "20");
		add("libby_dress_14", "UI/Atlas/p001_icon", false, 4, "");

		// Masks: only mask_6 (level 6) and mask_11 (daily bonus) are locked; the other ten are
		// free.
		add("libby_mask_1", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_2", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_3", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_4", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_5", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_6", "UI/Atlas/p001_icon", false, 6, "6");
		add("libby_mask_7", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_8", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_9", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_10", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_mask_11", "UI/Atlas/p001_icon", false, 4, "");
		add("libby_mask_12", "UI/Atlas/p001_icon", false, 0, "");

		// Shoes: shoes_7 opens at level 7 and shoes_9 by reward video or pack with the same store
		// key as the dresses; shoes_10 is the daily bonus.
		add("libby_shoes_1", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_2", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_3", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_4", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_5", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_6", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_7", "UI/Atlas/p001_icon", false, 6, "7");
		add("libby_shoes_8", "UI/Atlas/p001_icon", false, 0, "");
		add("libby_shoes_9", "UI/Atlas/p001_icon", false, 1, "libby_shoes_9#_unlockLibbyDress_");
		add("libby_shoes_10", "UI/Atlas/p001_icon", false, 4, "");

		// The restaurant decorations (p002) share the main_deco atlas. In each category the fourth
		// item is the locked one, and the later ones stay free: bg_4 opens at level 7.
		add("p002_bg_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_bg_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_bg_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_bg_4", "UI/Atlas/main_deco", false, 6, "7");

		// stand_4 opens at level 8, like desk_4 below.
		add("p002_stand_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_stand_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_stand_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_stand_4", "UI/Atlas/main_deco", false, 6, "8");

		add("p002_desk_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_desk_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_desk_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_desk_4", "UI/Atlas/main_deco", false, 6, "8");

		// menu_4 and level_4 both open at level 9.
		add("p002_menu_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_menu_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_menu_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_menu_4", "UI/Atlas/main_deco", false, 6, "9");

		add("p002_level_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_level_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_level_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_level_4", "UI/Atlas/main_deco", false, 6, "9");

		// clean_4 is the only p002 item bought with hearts, at 15, not unlocked by level.
		add("p002_clean_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_clean_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_clean_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_clean_4", "UI/Atlas/main_deco", false, 3, "15");

		// ball_4 opens at level 10; balls 5 to 7 after it are free again, so a category's locked
		// items need not come last.
		add("p002_ball_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_ball_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_ball_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_ball_4", "UI/Atlas/main_deco", false, 6, "10");
		add("p002_ball_5", "UI/Atlas/main_deco", false, 0, "");
		add("p002_ball_6", "UI/Atlas/main_deco", false, 0, "");
		add("p002_ball_7", "UI/Atlas/main_deco", false, 0, "");

		// album_4, like ball_4, opens at level 10.
		add("p002_album_1", "UI/Atlas/main_deco", false, 0, "");
		add("p002_album_2", "UI/Atlas/main_deco", false, 0, "");
		add("p002_album_3", "UI/Atlas/main_deco", false, 0, "");
		add("p002_album_4", "UI/Atlas/main_deco", false, 6, "10");

		// Balloon DIY parts (p006): every balloon and bottom is free and none may be asked for by
		// a guest.
		add("p006_balloon_1", "UI/Atlas/p006", false, 0, "");
		add("p006_balloon_2", "UI/Atlas/p006", false, 0, "");
		add("p006_balloon_3", "UI/Atlas/p006", false, 0, "");
		add("p006_balloon_4", "UI/Atlas/p006", false, 0, "");
		add("p006_balloon_5", "UI/Atlas/p006", false, 0, "");
		add("p006_balloon_6", "UI/Atlas/p006", false, 0, "");
		add("p006_balloon_7", "UI/Atlas/p006", false, 0, "");

		add("p006_bottom_1", "UI/Atlas/p006", false, 0, "");
		add("p006_bottom_2", "UI/Atlas/p006", false, 0, "");
		add("p006_bottom_3", "UI/Atlas/p006", false, 0, "");
		add("p006_bottom_4", "UI/Atlas/p006", false, 0, "");
		add("p006_bottom_5", "UI/Atlas/p006", false, 0, "");
		add("p006_bottom_6", "UI/Atlas/p006", false, 0, "");

		// From here on every row passes isPutGuest true, so a guest may ask for any cooking item.
		// modal_1 to modal_4 take the six-argument add with places 0 to 3; modal_5 and modal_6 use
		// the plain add and reveal no recipe.
		add("p008_modal_1", "UI/Atlas/p008_pattern", true, 0, "", 0);
		add("p008_modal_2", "UI/Atlas/p008_pattern", true, 0, "", 1);
		add("p008_modal_3", "UI/Atlas/p008_pattern", true, 0, "", 2);
		add("p008_modal_4", "UI/Atlas/p008_pattern", true, 0, "", 3);
		add("p008_modal_5", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_modal_6", "UI/Atlas/p008_pattern", true, 0, "");

		// All six creams are free guest items with no recipe place.
		add("p008_cream_1", "UI/Atlas/p008_cream", true, 0, "");
		add("p008_cream_2", "UI/Atlas/p008_cream", true, 0, "");
		add("p008_cream_3", "UI/Atlas/p008_cream", true, 0, "");
		add("p008_cream_4", "UI/Atlas/p008_cream", true, 0, "");
		add("p008_cream_5", "UI/Atlas/p008_cream", true, 0, "");
		add("p008_cream_6", "UI/Atlas/p008_cream", true, 0, "");

		// Of the eleven decorations only two are locked: deco_9 by reward video or pack with
		// "p008_deco_9" as getFreeKey and the store key "_unlockItem_", and deco_10 for 10 hearts.
		add("p008_deco_1", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_2", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_3", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_4", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_5", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_6", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_7", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_8", "UI/Atlas/p008_pattern", true, 0, "");
		add("p008_deco_9", "UI/Atlas/p008_pattern", true, 1, "p008_deco_9#_unlockItem_");
		add("p008_deco_10", "UI/Atlas/p008_pattern", true, 3, "10");
		add("p008_deco_11", "UI/Atlas/p008_pattern", true, 0, "");

		add("p009_color_1", "", true, 0, "");
		add("p009_color_2", "", true, 0, "");
		add("p009_color_3", "", true, 0, "");
		add("p009_color_4", "", true, 0, "");
		add("p009_color_5", "", true, 0, "");
		add("p009_color_6", "", true, 0, "");

		add("p009_face_1", "", true, 0, "");
		add("p009_face_2", "", true, 0, "");
		add("p009_face_3", "", true, 0, "");
		add("p009_face_4", "", true, 0, "");
		add("p009_face_5", "", true, 0, "");
		add("p009_face_6", "", true, 0, "");
		add("p009_face_7", "", true, 0, "");

		add("p009_ear_1", "", true, 0, "");
		add("p009_ear_2", "", true, 0, "");
		add("p009_ear_3", "", true, 0, "");
		add("p009_ear_4", "", true, 0, "");
		add("p009_ear_5", "", true, 0, "");
		add("p009_ear_6", "", true, 0, "");
		add("p009_ear_7", "", true, 0, "");

		// The p009 decorations are all free; none reveals a recipe.
		add("p009_deco_1", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_2", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_3", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_4", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_5", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_6", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_7", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_8", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_9", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_10", "UI/Atlas/p009", true, 0, "");
		add("p009_deco_11", "UI/Atlas/p009", true, 0, "");

		// Balls 1 to 4 reveal the recipe at places 0 to 3 of the p009 page; balls 5 to 7 do not.
		add("p009_ball_1", "UI/Atlas/p009", true, 0, "", 0);
		add("p009_ball_2", "UI/Atlas/p009", true, 0, "", 1);
		add("p009_ball_3", "UI/Atlas/p009", true, 0, "", 2);
		add("p009_ball_4", "UI/Atlas/p009", true, 0, "", 3);
		add("p009_ball_5", "UI/Atlas/p009", true, 0, "");
		add("p009_ball_6", "UI/Atlas/p009", true, 0, "");
		add("p009_ball_7", "UI/Atlas/p009", true, 0, "");

		add("p010_sui_1", "", true, 0, "");
		add("p010_sui_2", "", true, 0, "");
		add("p010_sui_3", "", true, 0, "");

		add("p010_cream_1", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_cream_2", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_cream_3", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_cream_4", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_cream_5", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_cream_6", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_cream_7", "UI/Atlas/p010_deco", true, 0, "");

		// Mermaids 1 to 4 carry the p010 recipe places 0 to 3.
		add("p010_mermaid_1", "UI/Atlas/p010_deco", true, 0, "", 0);
		add("p010_mermaid_2", "UI/Atlas/p010_deco", true, 0, "", 1);
		add("p010_mermaid_3", "UI/Atlas/p010_deco", true, 0, "", 2);
		add("p010_mermaid_4", "UI/Atlas/p010_deco", true, 0, "", 3);
		add("p010_mermaid_5", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_mermaid_6", "UI/Atlas/p010_deco", true, 0, "");

		add("p010_deco_1", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_2", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_3", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_4", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_5", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_6", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_7", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_8", "UI/Atlas/p010_deco", true, 0, "");
		add("p010_deco_9", "UI/Atlas/p010_deco", true, 0, "");
		// p010_deco_10 is sold only in a pack (getType 2) under the "_unlockItem_" store key;
		// every other p010 decoration is free.
		add("p010_deco_10", "UI/Atlas/p010_deco", true, 2, "p010_deco_10#_unlockItem_");
		add("p010_deco_11", "UI/Atlas/p010_deco", true, 0, "");

		add("p011_cream_1", "", true, 0, "");
		add("p011_cream_2", "", true, 0, "");
		add("p011_cream_3", "", true, 0, "");

		add("p011_dish_1", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_dish_2", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_dish_3", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_dish_4", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_dish_5", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_dish_6", "UI/Atlas/p011_dish", true, 0, "");

		// Cups 1 to 4 carry places 0 to 3.
		add("p011_cup_1", "UI/Atlas/p011_dish", true, 0, "", 0);
		add("p011_cup_2", "UI/Atlas/p011_dish", true, 0, "", 1);
		add("p011_cup_3", "UI/Atlas/p011_dish", true, 0, "", 2);
		add("p011_cup_4", "UI/Atlas/p011_dish", true, 0, "", 3);
		add("p011_cup_5", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_cup_6", "UI/Atlas/p011_dish", true, 0, "");

		// The p011 decorations also carry places 0 to 3, so two kinds of this game each name the
		// same four recipe places; which kind a game hands over decides what is revealed.
		add("p011_deco_1", "UI/Atlas/p011_dish", true, 0, "", 0);
		add("p011_deco_2", "UI/Atlas/p011_dish", true, 0, "", 1);
		add("p011_deco_3", "UI/Atlas/p011_dish", true, 0, "", 2);
		add("p011_deco_4", "UI/Atlas/p011_dish", true, 0, "", 3);
		add("p011_deco_5", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_deco_6", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_deco_7", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_deco_8", "UI/Atlas/p011_dish", true, 0, "");
		add("p011_deco_9", "UI/Atlas/p011_dish", true, 0, "");
		// p011_deco_10 takes getType 1, reward video or pack, unlike the pack-only tenth
		// decorations of p010 and p012.
		add("p011_deco_10", "UI/Atlas/p011_dish", true, 1, "p011_deco_10#_unlockItem_");
		add("p011_deco_11", "UI/Atlas/p011_dish", true, 0, "");

		// The first four waffles carry recipe places 0 to 3; waffles 5 and 6 do not.
		add("p012_waffle_1", "", true, 0, "", 0);
		add("p012_waffle_2", "", true, 0, "", 1);
		add("p012_waffle_3", "", true, 0, "", 2);
		add("p012_waffle_4", "", true, 0, "", 3);
		add("p012_waffle_5", "", true, 0, "");
		add("p012_waffle_6", "", true, 0, "");

		add("p012_ball_1", "", true, 0, "");
		add("p012_ball_2", "", true, 0, "");
		add("p012_ball_3", "", true, 0, "");
		add("p012_ball_4", "", true, 0, "");

		add("p012_circle_1", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_circle_2", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_circle_3", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_circle_4", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_circle_5", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_circle_6", "UI/Atlas/p012_deco", true, 0, "");

		add("p012_pattern_1", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_2", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_3", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_4", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_5", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_6", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_7", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_pattern_8", "UI/Atlas/p012_deco", true, 0, "");

		add("p012_deco_1", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_2", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_3", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_4", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_5", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_6", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_7", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_8", "UI/Atlas/p012_deco", true, 0, "");
		add("p012_deco_9", "UI/Atlas/p012_deco", true, 0, "");
		// p012_deco_10 is pack-only under "_unlockItem_", matching p010_deco_10.
		add("p012_deco_10", "UI/Atlas/p012_deco", true, 2, "p012_deco_10#_unlockItem_");
		add("p012_deco_11", "UI/Atlas/p012_deco", true, 0, "");

		// The first four finals carry recipe places 0 to 3.
		add("p013_final_1", "", true, 0, "", 0);
		add("p013_final_2", "", true, 0, "", 1);
		add("p013_final_3", "", true, 0, "", 2);
		add("p013_final_4", "", true, 0, "", 3);
		add("p013_final_5", "", true, 0, "");
		add("p013_final_6", "", true, 0, "");

		// All ten p013 decorations are free.
		add("p013_deco_1", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_2", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_3", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_4", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_5", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_6", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_7", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_8", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_9", "UI/Atlas/p013", true, 0, "");
		add("p013_deco_10", "UI/Atlas/p013", true, 0, "");

		add("p014_muju_1", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_muju_2", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_muju_3", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_muju_4", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_muju_5", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_muju_6", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_muju_7", "UI/Atlas/p014_pattern", true, 0, "");

		add("p014_pattern_1", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_pattern_2", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_pattern_3", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_pattern_4", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_pattern_5", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_pattern_6", "UI/Atlas/p014_pattern", true, 0, "");

		// Pots 1 to 4 carry the recipe places 0 to 3 of the p014 page.
		add("p014_pot_1", "UI/Atlas/p014_pattern", true, 0, "", 0);
		add("p014_pot_2", "UI/Atlas/p014_pattern", true, 0, "", 1);
		add("p014_pot_3", "UI/Atlas/p014_pattern", true, 0, "", 2);
		add("p014_pot_4", "UI/Atlas/p014_pattern", true, 0, "", 3);
		add("p014_pot_5", "UI/Atlas/p014_pattern", true, 0, "");
		add("p014_pot_6", "UI/Atlas/p014_pattern", true, 0, "");

		add("p015_bigcream_1", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_bigcream_2", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_bigcream_3", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_bigcream_4", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_bigcream_5", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_bigcream_6", "UI/Atlas/p015_cake", true, 0, "");

		add("p015_smallcream_1", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_smallcream_2", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_smallcream_3", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_smallcream_4", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_smallcream_5", "UI/Atlas/p015_cake", true, 0, "");
		add("p015_smallcream_6", "UI/Atlas/p015_cake", true, 0, "");

		// decoA and decoB each mark their first four items with places 0 to 3, the same pairing of
		// two kinds per game as p011's cups and decorations.
		add("p015_decoA_1", "UI/Atlas/p015_deco", true, 0, "", 0);
		add("p015_decoA_2", "UI/Atlas/p015_deco", true, 0, "", 1);
		add("p015_decoA_3", "UI/Atlas/p015_deco", true, 0, "", 2);
		add("p015_decoA_4", "UI/Atlas/p015_deco", true, 0, "", 3);
		add("p015_decoA_5", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoA_6", "UI/Atlas/p015_deco", true, 0, "");

		add("p015_decoB_1", "UI/Atlas/p015_deco", true, 0, "", 0);
		add("p015_decoB_2", "UI/Atlas/p015_deco", true, 0, "", 1);
		add("p015_decoB_3", "UI/Atlas/p015_deco", true, 0, "", 2);
		add("p015_decoB_4", "UI/Atlas/p015_deco", true, 0, "", 3);
		add("p015_decoB_5", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoB_6", "UI/Atlas/p015_deco", true, 0, "");

		// decoC has eleven free items and no recipe places.
		add("p015_decoC_1", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_2", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_3", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_4", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_5", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_6", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_7", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_8", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_9", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_10", "UI/Atlas/p015_deco", true, 0, "");
		add("p015_decoC_11", "UI/Atlas/p015_deco", true, 0, "");

		add("p015_big_1", "", true, 0, "");
		add("p015_big_2", "", true, 0, "");
		add("p015_big_3", "", true, 0, "");
		add("p015_big_4", "", true, 0, "");
		add("p015_big_5", "", true, 0, "");
		add("p015_big_6", "", true, 0, "");

		add("p015_small_1", "", true, 0, "");
		add("p015_small_2", "", true, 0, "");
		add("p015_small_3", "", true, 0, "");
		add("p015_small_4", "", true, 0, "");
		add("p015_small_5", "", true, 0, "");
		add("p015_small_6", "", true, 0, "");

		// The dictionary itself is returned, not a copy, so a change any caller makes to it or to
		// one of its items is seen by every later caller.
		return msData;
	}

	/// <summary>
	/// Makes one item and files it under its key. The icon's sprite name and the content file are
	/// both the key itself, so libby_hat_5 is drawn as the sprite "libby_hat_5" of
	/// "UI/Atlas/p001_icon". The model name is always empty, and the recipe fields are left to the
	/// six-argument overload.
	/// </summary>
	private static void add(string key, string iconPath, bool isPutGuest, int getType, string getTypeValue)
	{
		ScrollItemsConfig item = new ScrollItemsConfig();
		item.key = key;
		item.iconPath = iconPath;
		item.IconName = key;
		item.contentFile = key;
		item.modelName = string.Empty;
		item.isPutGuest = isPutGuest;
		item.getType = getType;
		item.getTypeValue = getTypeValue;
		// Dictionary.Add throws ArgumentException on a key already present, so a repeated key in
		// the rows above stops the build at that row.
		msData.Add(item.key, item);
	}

	/// <summary>
	/// Same as the five-argument add, and it also marks the item as revealing the recipe at
	/// unlockRecipePos; p008_modal_3, for example, ends with isUnlockRecipe true and
	/// unlockRecipePos 2.
	/// </summary>
	private static void add(string key, string iconPath, bool isPutGuest, int getType, string getTypeValue, int unlockRecipePos)
	{
		// This must come first: the two lines after it index msData by key, and before this call
		// adds the item that lookup would throw KeyNotFoundException.
		add(key, iconPath, isPutGuest, getType, getTypeValue);
		msData[key].isUnlockRecipe = true;
		msData[key].unlockRecipePos = unlockRecipePos;
	}
}
