/*
 * Maps map-level numbers to ScrollItemsConfig keys through a static table that is filled once, on
 * first use. Dic builds msData lazily, guarded by msIsInit, with keys "1" to "18" plus a last
 * entry whose key and value are both empty. Lis and Tem each call Dic before reading msData, so
 * callers need no setup step. Tem joins its keys with colons for one exact lookup and returns null
 * when nothing matches. Lis returns every entry whose key matches a colon-terminated prefix.
 */
using System.Collections.Generic;
using System;
using System.Text;


public class ScrollItemsConfigMapLevel
{
	/// <summary>
	/// Lookup key in msData; here a level number written as a string.
	/// </summary>
	public string key;
	/// <summary>
	/// Key of the ScrollItemsConfig entry for this level, for example "libby_dress_9" for key "1".
	/// </summary>
	public string ScrollItemsConfigKey;

	#region Tool
	
	public static List<ScrollItemsConfigMapLevel> Lis(params object[] keys)
	{
		Dic();
		string prefix = string.Empty;
		foreach (var key in keys)
		{
			// Lis(3) builds the prefix "3:", which matches key "3" (tested as "3:") but not "13"
			// (tested as "13:").
			prefix += key.ToString() + ":";
		}
		var result = new List<ScrollItemsConfigMapLevel>();
		foreach (var item in msData)
		{
			// The colon appended to the stored key gives a whole-segment match; with no keys the
			// prefix is empty, so all nineteen entries are returned.
			if ((item.Key + ":").StartsWith(prefix))
			{
				result.Add(item.Value);
			}
		}
		return result;
	}
	public static Dictionary<string, ScrollItemsConfigMapLevel> Dic()
	{
		// The flag keeps the table from being filled twice; Dictionary.Add throws on a repeated
		// key, so each key below must be unique.
		if (!msIsInit)
		{
			msIsInit = true;
			var temData = new ScrollItemsConfigMapLevel();
			temData.key = "1";
			temData.ScrollItemsConfigKey = "libby_dress_9";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "2";
			temData.ScrollItemsConfigKey = "libby_dress_12";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "3";
			temData.ScrollItemsConfigKey = "libby_hair_5";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "4";
			temData.ScrollItemsConfigKey = "libby_hair_9";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "5";
			temData.ScrollItemsConfigKey = "libby_hair_13";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "6";
			temData.ScrollItemsConfigKey = "libby_hat_5";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "7";
			temData.ScrollItemsConfigKey = "libby_hat_11";
			msData.Add(temData.key, temData);
			
			temData = new ScrollItemsConfigMapLevel();
			temData.key = "8";
			temData.ScrollItemsConfigKey = "libby_hat_13";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "9";
			temData.ScrollItemsConfigKey = "libby_hat_15";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "10";
			temData.ScrollItemsConfigKey = "libby_mask_6";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "11";
			temData.ScrollItemsConfigKey = "libby_shoes_7";
			msData.Add(temData.key, temData);
			
			temData = new ScrollItemsConfigMapLevel();
			temData.key = "12";
			temData.ScrollItemsConfigKey = "p002_bg_4";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "13";
			temData.ScrollItemsConfigKey = "p002_stand_4";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "14";
			temData.ScrollItemsConfigKey = "p002_desk_4";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "15";
			temData.ScrollItemsConfigKey = "p002_menu_4";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "16";
			temData.ScrollItemsConfigKey = "p002_level_4";
			msData.Add(temData.key, temData);

			temData = new ScrollItemsConfigMapLevel();
			temData.key = "17";
			temData.ScrollItemsConfigKey = "p002_ball_4";
			msData.Add(temData.key, temData);
			
			temData = new ScrollItemsConfigMapLevel();
			temData.key = "18";
			temData.ScrollItemsConfigKey = "p002_album_4";
			msData.Add(temData.key, temData);

			// This empty-key entry is returned by Tem(""), and Lis() with no keys includes it
			// along with the eighteen others.
			temData = new ScrollItemsConfigMapLevel();
			temData.key = string.Empty;
			temData.ScrollItemsConfigKey = string.Empty;
			msData.Add(temData.key, temData);
		}
		return msData;
	}

	public static ScrollItemsConfigMapLevel Tem(params object[] keys)
	{
		Dic();
		// At least one key is required: an empty array throws here. Tem(1, 2) builds "1:2", which
		// is not in the table, so it returns null.
		var key = new StringBuilder(keys[0].ToString());
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				key.Append(":").Append(keys[i].ToString());
			}
		}
		if (msData.TryGetValue(key.ToString(), out var item))
		{
			return item;
		}
		return null;
	}
	/// <summary>
	/// Shared by Dic, Lis and Tem; it holds entries only after Dic's first call.
	/// </summary>
	protected static Dictionary<string, ScrollItemsConfigMapLevel> msData = new Dictionary<string, ScrollItemsConfigMapLevel>();
	/// <summary>
	/// Becomes true on Dic's first call and stays true.
	/// </summary>
	protected static bool msIsInit = false;
	#endregion
}
