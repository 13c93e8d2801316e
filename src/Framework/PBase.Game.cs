/*
 * Runs the unlock flow for a page's scroll items and the scoring at the end of a game.
 * getItemLockState finds an item's ScrollItemsConfig through its ITEM_KEY user data.
 * showStoreOrVideo then opens a reward video or the store, and when either closes, onItemUnlockEnd
 * refreshes every item's icons and tells clickItemCallback whether the item is now free. showStar
 * records the finished game and its recipes, stores the hearts, lights the stars and calls back
 * after a delay.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 小游戏: the items a game sells (ITEM_KEY on the item; ScrollItemsConfig getType 1 = reward video or purchase,
 * 2 = purchase), the guest's wish, and the stars at the end of a game with the hearts and recipes it earns.
 */
public abstract partial class PBase
{
	public const string ITEM_KEY = "ITEM_KEY";

	protected List<GameObject> m_scrollItemList = new List<GameObject>();

	private Pettips mPettips;
	/// <summary>
	/// The item whose unlock is pending; set by showStoreOrVideo and read when the video or store
	/// closes, so a second call before then replaces it.
	/// </summary>
	private GameObject m_lockedItem;

	//客人想要的东西
	protected Pettips m_Pettips
	{
		get
		{
			if (mPettips == null)
			{
				mPettips = Pettips.create(Singleton<GameManager>.Instance.getSaveGuestNeedKey(), mUIRoot.transform);
			}
			return mPettips;
		}
	}

	//0: 可以用, 1: 看视频得到, 2: 需要购买
	private int getItemLockState(GameObject item, out string[] typeValues)
	{
		typeValues = null;
		ScrollItemsConfig ik = ScrollItemsConfig.Tem(DataManagerShortcuts.GetUserData(item, ITEM_KEY));
		// An item without a config, or whose getType is neither 1 nor 2, is free and leaves
		// typeValues null.
		if (ik == null || (ik.getType != 1 && ik.getType != 2))
		{
			return 0;
		}
		// The first value is the get-free key and the last is the purchase key, so "k1#k2" unlocks
		// by video under k1 or by buying k2; a single value serves as both.
		typeValues = ik.getTypeValue.Split('#');
		if (Common.isInAppPurchasedByKey(typeValues[typeValues.Length - 1]))
		{
			return 0;
		}
		if (ik.getType == 1 && Common.isGetFreeUnlocked(typeValues[0]))
		{
			return 0;
		}
		// A getType 1 item whose video is not ready, or whose get-free is disabled, falls through
		// to 2 and opens the store.
		if (ik.getType == 1 && Common.isGameGetFreeEnable() && WJUtils.IsGetFreeRewardVideoReady(true, typeValues[0]))
		{
			return 1;
		}
		return 2;
	}

	//锁住的物品: 播放视频或者打开商店, 结束后回调clickItemCallback
	protected bool showStoreOrVideo(GameObject item)
	{
		string[] typeValues;
		int state = getItemLockState(item, out typeValues);
		if (state == 0)
		{
			return false;
		}
		m_lockedItem = item;
		if (state == 1)
		{
			// Removing before adding keeps a single subscription if the item is tapped again
			// before the video closes.
			WJUtils.OnGetFreeRewardVideoClose -= onItemVideoClose;
			WJUtils.OnGetFreeRewardVideoClose += onItemVideoClose;
			WJUtils.PlayGetFreeRewardVideo(typeValues[0], true);
		}
		else
		{
			Store.ShowMainStore("itempack").SetStoreCloseEnd(onItemUnlockEnd);
		}
		return true;
	}

	private void onItemVideoClose(string getFreeLockKey, int rewarded)
	{
		// The handler detaches itself and does not read the rewarded flag; onItemUnlockEnd
		// recomputes the lock state instead.
		WJUtils.OnGetFreeRewardVideoClose -= onItemVideoClose;
		onItemUnlockEnd();
	}

	private void onItemUnlockEnd()
	{
		string[] typeValues;
		checkVideoIsReady();
		// The icons are refreshed first; then clickItemCallback gets _Free if the item is now
		// unlocked and _storeclose otherwise, on both the video path and the store path.
		clickItemCallback(getItemLockState(m_lockedItem, out typeValues) == 0 ? UnlockType._Free : UnlockType._storeclose, m_lockedItem);
	}

	//刷新物品的锁和视频标记
	protected void checkVideoIsReady()
	{
		foreach (GameObject item in m_scrollItemList)
		{
			string[] typeValues;
			int state = getItemLockState(item, out typeValues);
			GameObject lockIcon = WJUtils.FindGameObjectByName(item, "lock");
			if (lockIcon != null)
			{
				// The lock shows for state 2 and the video mark for state 1, so a free item hides
				// both; an item without these children is skipped.
				lockIcon.SetActive(state == 2);
			}
			GameObject videoIcon = WJUtils.FindGameObjectByName(item, "getfree");
			if (videoIcon != null)
			{
				videoIcon.SetActive(state == 1);
			}
		}
	}

	//从菜谱进来的游戏做完回首页, 否则给客人吃
	protected bool isFromRecipe()
	{
		// A desk index of -1 means no table was chosen for this game.
		return Singleton<GameManager>.Instance.getGameNpcDeskPosIndex() == -1;
	}

	//结束: 点亮星星, 首页按星星数给爱心; 做完的小游戏记下来, 解锁菜谱
	protected void showStar(int star, ED_Void callback)
	{
		SetSceneTouchEnable(false);
		// On the eating page, the game that made the dish is the game of the previous page, taken
		// from getLastGame.
		PageNumber game = getStartGameNumber() == PageNumber.Commoneat ? getLastGame() : getStartGameNumber();
		// Only games within the P008 to P015 range of the enum are recorded and unlock recipes.
		if (game >= PageNumber.P008 && game <= PageNumber.P015)
		{
			finishGame(game);
		}
		//客人吃完了: 回到首页时在他的餐桌上显示爱心
		if (getStartGameNumber() == PageNumber.Commoneat)
		{
			// The star count becomes the guest's heart count; the call does nothing when the index
			// is -1 or the seat is free.
			NPCManager.instance.updateEatNpcComplete(Singleton<GameManager>.Instance.getGameNpcDeskPosIndex(), star);
		}
		Singleton<GameManager>.Instance.setMiniGameHeartCount(star);
		m_commonUI.lightToStar(star);
		// The callback runs 2 seconds later, after the stars are lit.
		StartCoroutine(callLater(2f, callback));
	}

	private void finishGame(PageNumber game)
	{
		GameManager manager = Singleton<GameManager>.Instance;
		manager.setLastGameIndex((int)game);
		foreach (string key in manager.getRecipeKeyList())
		{
			ScrollItemsConfig ik = ScrollItemsConfig.Tem(key);
			if (ik != null && ik.isUnlockRecipe)
			{
				// The new-recipe entry is added only the first time, while the heart entry is
				// added on every finish.
				if (!manager.isUnlockRecipe(game, ik.unlockRecipePos))
				{
					manager.addNewRecipeToFile(game, ik.unlockRecipePos);
				}
				manager.addHeartRecipeToFile(game, ik.unlockRecipePos);
			}
		}
		// Cleared so the next game starts with no recipe keys.
		manager.clearRecipeList();
	}
}
