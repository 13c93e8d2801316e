/*
 * Holds app-wide game state as a singleton: a table from PageNumber to scene name, the page now
 * running, and many getters and setters over PlayerPrefs. Lists are kept in PlayerPrefs as single
 * strings. Item keys are joined by '#'. Recipe records are "P", a three-digit page value, ':' and
 * a slot index, each followed by '|'. Image records look like "_n|". Each add or delete method
 * reads the whole string, edits it and writes it back. The recipe key list, the NPC selection and
 * the first-game flags live only in fields and are never written to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : Singleton<GameManager>
{

	/// <summary>
	/// NPC number stored by setGameNpcNo and returned unchanged by getGameNpcNo; starts at 0.
	/// </summary>
	private int m_gameNpcNo = 0;

	[HideInInspector]
	public Dictionary<PageNumber, string> mPageNumberSceneDic;

	/// <summary>
	/// Recipe keys collected by addKeyToRecipeList; held in memory only.
	/// </summary>
	private List<string> m_recipeList = new List<string>();
	/// <summary>
	/// The protected constructor blocks direct construction from outside the class hierarchy, so
	/// callers go through Singleton&lt;GameManager&gt;.Instance.
	/// </summary>
	protected GameManager() {}

	private void Awake() 
	{
		// Scene names follow no single pattern (P002 maps to "P002Fly2", P008 to "p008_001", P009
		// to "P009_001"), so they cannot be derived from the enum name and must come from this
		// table.
		mPageNumberSceneDic = new Dictionary<PageNumber, string> {
			{ PageNumber.Commoneat, "commoneat" },
			{ PageNumber.P000, "main" },
			{ PageNumber.P001, "p001" },
            { PageNumber.P002, "P002Fly2" },
            { PageNumber.P003, "p003" },
            { PageNumber.P004, "p004" },
            { PageNumber.P005, "p005" },
			{ PageNumber.P007, "p007" },
            { PageNumber.P007_2, "p007_002" },
            { PageNumber.P008, "p008_001" },
			{ PageNumber.P008_2, "p008_002" },
            { PageNumber.P008_3, "p008_003" },
            { PageNumber.P008_4, "p008_004" },
            { PageNumber.P010, "p010_001" },
			{ PageNumber.P010_2, "p010_002" },
            { PageNumber.P010_3, "p010_003" },
            { PageNumber.P010_4, "p010_004" },
            { PageNumber.P011, "p011_001" },
            { PageNumber.P011_2, "p011_002" },
            { PageNumber.P011_3, "p011_003" },
            { PageNumber.P011_4, "p011_004" },
            { PageNumber.P015, "p015_001" },
            { PageNumber.P015_2, "p015_002" },
            { PageNumber.P015_3, "p015_003" },
            { PageNumber.P015_4, "p015_004" },
			{ PageNumber.P015_5, "p015_005" },
            { PageNumber.P015_6, "p015_006" },
            { PageNumber.P006, "p006" },
            { PageNumber.P009, "P009_001" },
            { PageNumber.P009_2, "P009_002" },
            { PageNumber.P009_3, "P009_003" },
            { PageNumber.P009_4, "P009_004" },
            { PageNumber.P012, "P012_001" },
            { PageNumber.P012_2, "P012_002" },
            { PageNumber.P012_3, "P012_003" },
            { PageNumber.P012_4, "P012_004" },
            { PageNumber.P012_5, "P012_005" },
            { PageNumber.P013, "P013_001" },
            { PageNumber.P013_2, "P013_002" },
            { PageNumber.P013_3, "P013_003" },
            { PageNumber.P013_4, "P013_004" },
            { PageNumber.P013_5, "P013_005" },
            { PageNumber.P014, "P014_001" },
            { PageNumber.P014_2, "P014_002" },
            { PageNumber.P014_3, "P014_003" },
            { PageNumber.P014_4, "P014_004" },
            { PageNumber.P014_5, "P014_005" },
            { PageNumber.P100, "welcome" },
		};
	}

	/// <summary>
	/// Page currently being played; starts at P100, whose scene is "welcome".
	/// </summary>
	private PageNumber m_curRunPageNumber = PageNumber.P100;

	/// <summary>
	/// Static counter, zeroed whenever the running page is set.
	/// </summary>
	public static int s_bubbleshowcount = 0;
	
	public void setRunPageNumber(PageNumber number)
	{
		// Reset before the page is stored, so the count restarts on every call, even when the same
		// page is set again.
		s_bubbleshowcount = 0;
		m_curRunPageNumber = number;
	}
	
	public PageNumber getRunPageNumber()
	{
		return m_curRunPageNumber;
	}

	public string GetSceneName(PageNumber pageNumber)
	{
		string sceneName = string.Empty;
		// On a miss TryGetValue leaves sceneName null, so the explicit empty-string return below
		// is what callers get for an unmapped page.
		if (mPageNumberSceneDic.TryGetValue(pageNumber, out sceneName))
		{
			return sceneName;
		}

		Debug.LogError("No Scene With PageNumber" + pageNumber);
		return string.Empty;
	}

    #region 玩家等级
    public void setHeartNum(int num, bool postNotify = false)
    {
        // Values above 999 are stored as 999; smaller values, including negatives, are stored as
        // given.
        if(num > 999)
        {
            num = 999;
        }
        PlayerPrefs.SetInt("HeartNum", num);
		// The refresh notification is posted only on request, so silent updates do not refresh
		// listeners.
		if(postNotify)
			NotifacitionCenter.getInstance().postNotification ( new NotifyEvent (NotifyType.REFRESH_HEART , null));
    }
	
	public int getHeartNum()
	{
		return PlayerPrefs.GetInt("HeartNum", 0);
	}

    public int getLastLevel()
    {
        return PlayerPrefs.GetInt("LAST_ROLE_LEVEL", 0);
    }

    public void setLastLevel(int level)
    {
        PlayerPrefs.SetInt("LAST_ROLE_LEVEL", level);
    }

	public int getExpCnt()
	{
		return PlayerPrefs.GetInt("ROLE_EXP", 0);
	}
	
	public void setExpCnt(int _exp)
	{
		PlayerPrefs.SetInt("ROLE_EXP", _exp);
	}
	
	public int getRoleLevel()
	{
		// Defaults to 1, so a new player starts at level 1; isNewLevelIcon loops over this many
		// levels.
		return PlayerPrefs.GetInt("ROLE_LEVEL", 1);
	}
	
	public void setRoleLevel(int _level)
	{
		PlayerPrefs.SetInt("ROLE_LEVEL", _level);
	}
    #endregion

    #region 物品/食谱解锁
    public List<string> getWaitGetItems()
    {
        // Returns every '#'-separated segment. With nothing stored, Split yields one empty string,
        // so the list holds "" rather than being empty.
        string oldValue = PlayerPrefs.GetString("waitget_items", string.Empty);
        string[] strs = oldValue.Split('#');
        List<string> vec = new List<string>();
        foreach(string s in strs)
        {
            vec.Add(s.ToString());
        }
        return vec;
    }

    //检查是否已领取
    public bool isItemGetted(string itemKey)
    {
        string oldValue = PlayerPrefs.GetString("getted_items", string.Empty);
        // Compares whole segments, so a key that is a prefix of another, such as "a" against "ab",
        // does not match.
        string[] strs = oldValue.Split('#');
        for(int i = 0; i < strs.Length; ++i)
        {
            if(strs[i] == itemKey)
            {
                return true;
            }
        }
        return false;
    }

    //是否待领取
    public bool isWaitItemGetted(string itemKey)
    {
        // Same whole-segment test as isItemGetted, but run on the pending list.
        List<string> vec = getWaitGetItems();
        foreach(string s in vec)
        {
            if(itemKey == s)
            {
                return true;
            }
        }
        return false;
    }

    //领取物品/食谱
    public void setItemGetted(string itemKey)
    {
        string oldValue = PlayerPrefs.GetString("getted_items", string.Empty);
        // Returns early when the key is already collected, so this method appends a key at most
        // once.
        string[] strs = oldValue.Split('#');
        for(int i = 0; i < strs.Length; ++i)
        {
            if(strs[i] == itemKey)
            {
                return;
            }
        }
        // Appends the key to the collected list, then removes it from the pending list, so an item
        // is never left both pending and collected.
        saveVectorValue(strs, itemKey, "getted_items");
        setItemWaitGet(itemKey, false);
    }

	public void setItemPlayedParticles(string itemKey)
	{
		// Separate list of items that have already shown their particle effect; it uses the same
		// append-once logic as setItemGetted but leaves the pending list alone.
		string oldValue = PlayerPrefs.GetString("played_particles_items", string.Empty);
		string[] strs = oldValue.Split('#');
		for(int i = 0; i < strs.Length; ++i)
		{
			if(strs[i] == itemKey)
			{
				return;
			}
		}
		saveVectorValue(strs, itemKey, "played_particles_items");
	}

	public bool isItemPlayedParticles(string itemKey)
	{
		string oldValue = PlayerPrefs.GetString("played_particles_items", string.Empty);
		string[] strs = oldValue.Split('#');
		for(int i = 0; i < strs.Length; ++i)
		{
			if(strs[i] == itemKey)
			{
				return true;
			}
		}
		return false;
	}

    //设置是否可领取
    public void setItemWaitGet(string itemKey, bool add = true)
    {
        // With add true, the key joins the pending list unless it is already there or already
        // collected; with add false, it is removed.
        string oldValue = PlayerPrefs.GetString("waitget_items", string.Empty);
        string[] strs = oldValue.Split('#');
        for (int i = 0; i < strs.Length; ++i)
        {
            if (strs[i] == itemKey)
            {
                if (add)
                {
                    return;
                }
                else
                {
                    // Blanking the slot is enough to drop the entry, because saveVectorValue skips
                    // empty entries when it rebuilds the string.
                    strs.SetValue(string.Empty, i);
                    break;
                }
            }
        }
        // When an add is refused because the item was collected, or when removing, the list is
        // rewritten with nothing appended.
        if (add && !isItemGetted(itemKey))
        {
            saveVectorValue(strs, itemKey, "waitget_items");
        }
        else
        {
            saveVectorValue(strs, string.Empty, "waitget_items");
        }
    }

	/// <summary>
	/// Joins entries with '#' and leaves no trailing separator: ["a","b"] is stored as "a#b".
	/// Unlike the array overload, this one keeps empty entries.
	/// </summary>
	public void saveVectorValue(List<string> vec, string key)
	{
        string str = string.Empty;
        for (int i = 0; i < vec.Count; ++i)
        {
            if (i == vec.Count - 1)
            {
                str += vec[i];
            }
            else
            {
                str += vec[i] + "#";
            }
        }
		PlayerPrefs.SetString (key, str);
	}

    /// <summary>
    /// Rebuilds a '#'-joined string, skipping empty entries, then appends "#" plus addstr when
    /// addstr is non-empty. For example, ["a","b"] with "c" stores "a#b#c", and [""] with "c"
    /// stores "#c", whose empty first segment never matches a non-empty key.
    /// </summary>
    public void saveVectorValue(string[] vec, string addstr, string key)
    {
        string str = string.Empty;
        for (int i = 0; i < vec.Length; ++i)
        {
            if (vec[i].Length <= 0)
            {
                continue;
            }
            if (i == vec.Length - 1)
            {
                str += vec[i];
            }
            else
            {
                str += vec[i] + "#";
            }
        }
        if (addstr.Length > 0)
        {
            str += "#" + addstr;
        }
        PlayerPrefs.SetString(key, str);
    }
    #endregion

    #region 特效、图册追踪

	public int getEffectJsonIndex()
	{
		// Cycles through 1 to 6: returns the stored index plus one and stores the next index
		// modulo 6. The first call returns 1; a stored 5 returns 6 and stores 0.
		int index = PlayerPrefs.GetInt ("Effect_Json_Index", 0);
		int maxCount = 6;
		int nextIndex = (index + 1) % maxCount;
		PlayerPrefs.SetInt ("Effect_Json_Index", nextIndex);
		return index + 1;
	}

	/// <summary>
	/// Held only in memory, not in PlayerPrefs.
	/// </summary>
	private int m_miniGameHeartCount = 0;
		
	public void setMiniGameHeartCount(int cnt)
	{
		m_miniGameHeartCount = cnt;
	}
	
	public int getMiniGameHeartCount()
	{
		return m_miniGameHeartCount;
	}
	
	/// <summary>
	/// -1 means no game index has been set.
	/// </summary>
	private int m_lastGameNo = -1;
	
	public int getLastGameIndex()
	{
		return m_lastGameNo;
	}
	
	public void setLastGameIndex(int index)
	{
		m_lastGameNo = index;
	}
	
	public void addNewRecipeToFile(PageNumber saveGameNumber, int posIndex)
	{
		// Slot indexes outside 0..3 are ignored; every recipe method below applies the same range
		// check.
		if(posIndex < 0 || posIndex >= 4)
		{
			return;
		}
		string tmpList = PlayerPrefs.GetString("SaveNewRecipeList", string.Empty);
		// Builds a record key such as "P010:3" for a page whose enum value is 10 and slot 3;
		// ToString("D3") pads the page value to three digits.
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString();
		if(!tmpList.Contains(per))
		{
		    // Each record is written with a trailing '|', which the delete and lookup methods
		    // include in their search string.
		    tmpList = tmpList + per + '|';
		    PlayerPrefs.SetString("SaveNewRecipeList", tmpList);
		}
	}
	
	public void delNewRecipeFromFile(PageNumber saveGameNumber, int posIndex)
	{
		if(posIndex < 0 || posIndex >= 4)
		{
			return;
		}
		string tmpList = PlayerPrefs.GetString("SaveNewRecipeList", string.Empty);
		// Includes the trailing '|' so Replace removes the record together with its separator and
		// the rest of the list stays '|'-delimited.
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString() + '|';
		if(tmpList.Contains(per))
		{
		    tmpList = tmpList.Replace(per, string.Empty);
		    PlayerPrefs.SetString("SaveNewRecipeList", tmpList);
		}
	}
	
	public bool isUnlockRecipe(PageNumber saveGameNumber, int posIndex)
	{
		if(posIndex < 0 || posIndex >= 4)
		{
			// Out-of-range slots count as unlocked.
			return true;
		}
		string tmpList = PlayerPrefs.GetString("SaveNewRecipeList", string.Empty);
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString() + '|';
		// A slot is unlocked if its record is in the new list or, failing that, in the old list
		// written by addRecipeToOldFile.
		if(tmpList.Contains(per))
		{
			return true;
		}
		else
		{
			tmpList = PlayerPrefs.GetString("SaveOldRecipeList", string.Empty);
			if(tmpList.Contains(per))
			{
				return true;
			}
			return false;
		}
	}
	
	public List<int> getNewRecipeFromFile(PageNumber saveGameNumber)
	{
		List<int> retList = new List<int>();
		string tmpList = PlayerPrefs.GetString("SaveNewRecipeList", string.Empty);
		if(tmpList.Length <= 0)
		{
			return retList;
		}
		
		// Split leaves an empty segment after the final '|'; the length check below skips it.
		string[] records = tmpList.Split('|');
		for(int i = 0; i < records.Length; ++i)
		{
			if(records[i].Length == 0)
			{
				continue;
			}
			if(!records[i].Contains(":"))
			{
				continue;
			}
			
			string[] keys = records[i].Split(':');
			string str = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3");
			if(keys.Length == 2 && str == keys[0])
			{
				string value = keys[1];
				// An empty slot part after ':' is read as slot 0. int.Parse throws on non-numeric
				// text.
				if(value == string.Empty)
				{
					value = "0";
				}
				retList.Add(int.Parse(value));
			}
		}
		return retList;
	}
	
	public bool isGetHeartRecipe(PageNumber saveGameNumber, int posIndex)
	{
		if(posIndex < 0 || posIndex >= 4)
		{
			return false;
		}
		// The heart list uses the same record format as the new-recipe list.
		string tmpList = PlayerPrefs.GetString("SaveHeartRecipeList", string.Empty);
		if(tmpList.Length <= 0)
		{
			return false;
		}
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString();
		string[] records = tmpList.Split('|');
		for(int i = 0; i < records.Length; ++i)
		{
			// Compares whole segments, so the search key here carries no trailing '|'.
			if(records[i] == per)
			{
				return true;
			}
		}
		return false;
	}
	
	public void addHeartRecipeToFile(PageNumber saveGameNumber, int posIndex)
	{
		if(posIndex < 0 || posIndex >= 4)
		{
			return;
		}
		string tmpList = PlayerPrefs.GetString("SaveHeartRecipeList", string.Empty);
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString();
		if(!tmpList.Contains(per))
		{
		    tmpList = tmpList + per + '|';
		    PlayerPrefs.SetString("SaveHeartRecipeList", tmpList);
		}
	}
	
	public void delHeartRecipeToFile(PageNumber saveGameNumber, int posIndex)
	{
		if(posIndex < 0 || posIndex >= 4)
		{
			return;
		}
		string tmpList = PlayerPrefs.GetString("SaveHeartRecipeList", string.Empty);
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString() + '|';
		if(tmpList.Contains(per))
		{
		    tmpList = tmpList.Replace(per, string.Empty);
		    PlayerPrefs.SetString("SaveHeartRecipeList", tmpList);
		}
	}
	
	public bool isHaveNewRecipe()
	{
		// Checks page values 8 through 15 inclusive, casting each int to PageNumber.
		for(int i = 8; i <= 15; ++i)
		{
			List<int> tmplist = getNewRecipeFromFile((PageNumber)i);
			if(tmplist.Count > 0)
			{
				return true;
			}
		}
		return false;
	}
	
	public void addRecipeToOldFile(PageNumber saveGameNumber, int posIndex)
	{
		if(posIndex < 0 || posIndex >= 4)
		{
			return;
		}
		// Records kept here are the ones isUnlockRecipe falls back to after the new list.
		string tmpList = PlayerPrefs.GetString("SaveOldRecipeList", string.Empty);
		string per = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3") + ":" + posIndex.ToString();
		if(!tmpList.Contains(per))
		{
		    tmpList = tmpList + per + '|';
		    PlayerPrefs.SetString("SaveOldRecipeList", tmpList);
		}
	}
	
	public List<int> getOldRecipeFromFile(PageNumber saveGameNumber)
	{
		List<int> retList = new List<int>();
		string tmpList = PlayerPrefs.GetString("SaveOldRecipeList", string.Empty);
		if(tmpList.Length <= 0)
		{
			return retList;
		}
		
		string[] records = tmpList.Split('|');
		for(int i = 0; i < records.Length; ++i)
		{
			if(records[i].Length == 0)
			{
				continue;
			}
			if(!records[i].Contains(":"))
			{
				continue;
			}
			
			string[] keys = records[i].Split(':');
			string str = "P" + (8 - 8 + (int)saveGameNumber).ToString("D3");
			if(keys.Length == 2 && str == keys[0])
			{
				string value = keys[1];
				if(value == string.Empty)
				{
					value = "0";
				}
				retList.Add(int.Parse(value));
			}
		}
		return retList;
	}

	public bool isNewDay()
	{
		string dailyDateStr = getDailybonusDate();
		string todayDateStr = WJUtils.GetSystemYMD();
		int days = getLoginDays();
		// Unset reads as "0"; a stored empty string is also treated as "0".
		if(dailyDateStr == string.Empty)
		{
			dailyDateStr = "0";
		}
		// Both strings are parsed as integers, so the stored value must be numeric. The result is
		// true only when today's value is strictly greater, so a stored value equal to or ahead of
		// today never counts as a new day.
		if(todayDateStr != dailyDateStr && int.Parse(todayDateStr) > int.Parse(dailyDateStr))
		{
			return true;
		}
		return false;
	}
	
	public string getDailybonusDate()
	{
		return PlayerPrefs.GetString("Dailybonus", "0");
	}

    public static int DAY_LOGIN_MAX = 99;

	public int getLoginDays()
	{
		// Reads as 1 when never set.
		return PlayerPrefs.GetInt("LOGIN_DAY", 1);
	}

	public void setDailybonusDate(string _str)
	{
		PlayerPrefs.SetString("Dailybonus", _str);
	}

    public void setLoginDays(int _days)
    {
        PlayerPrefs.SetInt("LOGIN_DAY", _days);
    }

	public bool isNewLevelIcon()
	{
		int maxIndex = Singleton<GameManager>.Instance.getRoleLevel ();
		// Reads the flags for levels 1 up to the role level; any flag that is unset or 0 makes the
		// result true. At role level 3, the keys ending "1", "2" and "3" are read.
		for(int i = 0; i < maxIndex; ++i)
		{
			int isNew = PlayerPrefs.GetInt("LEVEL_ClICK_ANI" + (i + 1).ToString(), 0);
			if(isNew == 0)
			{
				return true;
			}
		}
		return false;
	}

	public int getP003AlbumIndex()
	{
		// Defaults to 2. Returns the current value and stores the next one modulo 12: a stored 2
		// returns 2 and stores 3; a stored 11 returns 11 and stores 0.
		int index = PlayerPrefs.GetInt ("P003AlbumIndex", 2);
		int maxCount = 12;
		int nextIndex = (index + 1) % maxCount;
		PlayerPrefs.SetInt ("P003AlbumIndex", nextIndex);
		return index;
	}
	
	public void addNewImageToFile(int imageIndex)
	{
		string tmpList = PlayerPrefs.GetString("SaveNewImageList", string.Empty);
		// Index 5 is stored as "_5|". The trailing '|' keeps "_1|" from matching inside "_11|",
		// and the leading '_' keeps it from matching inside "_21|".
		string per = "_" + imageIndex + '|';
		if(!tmpList.Contains(per))
		{
		    tmpList = tmpList + string.Format("_{0}", imageIndex) + '|';
		    PlayerPrefs.SetString("SaveNewImageList", tmpList);
		}
	}
	
	public void delNewImageFromFile(int imageIndex)
	{
		string tmpList = PlayerPrefs.GetString("SaveNewImageList", string.Empty);
		string per = "_" + imageIndex + '|';
		if(tmpList.Contains(per))
		{
		    tmpList = tmpList.Replace(per, string.Empty);
		    PlayerPrefs.SetString("SaveNewImageList", tmpList);
		}
	}
	
	public List<int> getNewImageListFromFile()
	{
		List<int> retList = new List<int>();
		string tmpList = PlayerPrefs.GetString("SaveNewImageList", string.Empty);
		if(tmpList.Length <= 0)
		{
			return retList;
		}
		
		string[] records = tmpList.Split('|');
		for(int i = 0; i < records.Length; ++i)
		{
			// Stripping underscores leaves the number; the empty segment after the final '|' is
			// skipped.
			string value = records[i].Replace("_", string.Empty);
            if (value != string.Empty)
            {
                retList.Add(int.Parse(value));
            }
		}
		return retList;
	}
	
	public bool isHaveNewImage()
	{
		return getNewImageListFromFile().Count > 0;
	}

	public void addKeyToRecipeList(string key)
	{
		// Empty keys are ignored; duplicates are kept.
		if(key.Length <= 0)
		{
			return;
		}
		m_recipeList.Add(key);
	}

	public List<string> getRecipeKeyList()
	{
		// Returns the live list, so changes made by a caller alter the collected keys.
		return m_recipeList;
	}

	public void clearRecipeList()
	{
		m_recipeList.Clear();
	}
    #endregion

    #region NPC导航
    public void setGameNpcNo(int no)
	{
		m_gameNpcNo = no;
	}
	
	public int getGameNpcNo()
	{
		return m_gameNpcNo;
	}

	/// <summary>
	/// -1 means no desk slot has been recorded.
	/// </summary>
	private int m_gameNpcDeskPosIndex = -1;

	//记录餐桌上的某个位置的NPC，以便在其他场景显示。
	public void setGameNpcDeskPosIndex(int index)
	{
		m_gameNpcDeskPosIndex = index;
	}

	public int getGameNpcDeskPosIndex()
	{
		return m_gameNpcDeskPosIndex;
	}

	string m_saveGuestNeedKey = string.Empty;

	public void setSaveGuestNeedKey(string key)
	{
		m_saveGuestNeedKey = key;
	}
	
	public string getSaveGuestNeedKey()
	{
		return m_saveGuestNeedKey;
	}

    public void addOnceShowDialogTimes()
    {
        // Persisted counter, raised by one on each call.
        int times = PlayerPrefs.GetInt("SHOW_DIALOG_TIMES", 0);
        times++;
        
        PlayerPrefs.SetInt("SHOW_DIALOG_TIMES", times);
    }

    public int getShowDialogTimes()
    {
        return PlayerPrefs.GetInt("SHOW_DIALOG_TIMES", 0);
    }
    #endregion

    #region 游戏激励
    /// <summary>
    /// First-game flags start true and can only be turned off; as plain fields they are not
    /// persisted.
    /// </summary>
    private bool m_isFirstGameInP003 = true;
	public bool isFirstGameInP003()
	{
		return m_isFirstGameInP003;
	}
	
	public void closeFirstGameInP003()
	{
		m_isFirstGameInP003 = false;
	}
	
	private bool m_isFirstGameInP004 = true;
	public bool isFirstGameInP004()
	{
		return m_isFirstGameInP004;
	}
	
	public void closeFirstGameInP004()
	{
		m_isFirstGameInP004 = false;
	}
	
	private bool m_isFirstGameInP005 = true;
	public bool isFirstGameInP005()
	{
		return m_isFirstGameInP005;
	}
	
	public void closeFirstGameInP005()
	{
		m_isFirstGameInP005 = false;
	}

    public void setP002Data(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public int getP002Data(string key)
    {
        // Any key that was never set reads as 1.
        return PlayerPrefs.GetInt(key, 1);
    }

    private bool m_isFirstGameInP002 = true;
    public bool isFirstGameInP002()
    {
        return m_isFirstGameInP002;
    }

    public void closeFirstGameInP002()
    {
        m_isFirstGameInP002 = false;
    }

	private bool m_isFirstGameInFoodPhoto = true;
	public bool isFirstGameInFoodPhoto()
	{
		return m_isFirstGameInFoodPhoto;
	}
	
	public void closeFirstGameInFoodPhoto()
	{
		m_isFirstGameInFoodPhoto = false;
	}
    #endregion
}
