/*
 * Looks up one ScrollItemsConfig by joining the given keys with colons and reading the shared
 * static msData dictionary, after calling Dic.
 */
using System.Collections.Generic;
using System.Text;

public partial class ScrollItemsConfig
{
	#region Tool
	public static ScrollItemsConfig Tem(params object[] keys)
	{
		Dic();
		// At least one key is needed; an empty keys array throws here.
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

	protected static Dictionary<string, ScrollItemsConfig> msData = new Dictionary<string, ScrollItemsConfig>();
	protected static bool msIsInit = false;
	#endregion
}
