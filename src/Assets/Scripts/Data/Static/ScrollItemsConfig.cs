/*
 * Holds one scroll item's display, skin and unlock settings as public fields. Lis calls Dic, then
 * returns every msData entry whose key matches the given keys as a colon-terminated prefix.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class ScrollItemsConfig
{
	public string key;
	public bool isPutGuest;//是否收集
	public int dragoutType;//拖出去东西的种类&&拖出去的东西是否已经出现
	public string modelName;//皮肤种类
	public bool isUnlockRecipe;//是否是可以解锁配方的食物
	public int gamenumber ;//（推荐）
	public int unlockRecipePos;//配方位置
	public string skeletonAnimation;//动画循环
	public string skeletonSkin;//皮肤
	public float IconScale ;//缩小比例
	public string IconPosition ;//位置
	public string iconPath ;//路径
	public string IconName ;//名字
	public string IconDrag ;//拖动部位

	public string contentFile;//推荐资源

	public int getType;
	public string getTypeValue;

	public  ScrollItemsConfig(){}

	/// <summary>
	/// 获取指定的几个键的数据
	/// </summary>
	/// <returns>The lis.</returns>
	/// <param name="keys">Keys.</param>
	public static List<ScrollItemsConfig> Lis(params object[] keys)
	{
		Dic ();

		string keyName = string.Empty;

		foreach (object key in keys) {
			// Each key gets a trailing colon, so keys "a","b" give the prefix "a:b:".
			keyName += (key.ToString() + ":");
		}

		List<ScrollItemsConfig> result = new List<ScrollItemsConfig> ();
		foreach (var item in msData) {
			
			// Adding ":" to the stored key lets "a:b" match the prefix "a:b:" while "a:bc" does
			// not; with no keys the prefix is empty and every entry matches.
			if(((item.Key.ToString() + ":").StartsWith(keyName))){
				result.Add(item.Value);
			}
		}

		return result;
	}
}
