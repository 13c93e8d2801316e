/*
 * Shows a popup where the current guest NPC asks for one item, drawn from the categories of the
 * given page and steered by a rotating preference. ShowDialog stores the page and yes callback in
 * static fields before instantiating the prefab, so they are set when SuperAwake reads them.
 * SuperAwake spawns the NPC spine in place of a placeholder and fills the icon from getNeedIcon;
 * Start then configures the NPC's animations. getNeedIcon records its pick in GameManager and
 * advances a static counter that lives across dialogs, so successive popups prefer different item
 * states in turn. OnButtonClick runs the callback and hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Guestneed : PopupBoxBase
{
	/// <summary>
	/// Static so the value is available to SuperAwake; a second ShowDialog overwrites it together
	/// with m_yesCallback.
	/// </summary>
	private static PageNumber m_gameNumber;
	private string m_iconKey = string.Empty;
	private static ED_Void m_yesCallback = null;
	private GameObject m_npc = null;
	
	/// <summary>
	/// Preference counter for getNeedIcon. It starts at -1, meaning no preference, and then cycles
	/// 0, 1, 2, 3.
	/// </summary>
	private static int s_needIconIndex = -1;
	/// <summary>
	/// Pairs an item's 1-based number within its category with the unlock state worked out for it.
	/// </summary>
	private struct NEED_ICON_STU
	{
		public int index;
		public eItemState _ItemState;
	}

	// Use this for initialization
	void Start ()
	{
        GameUtils.setBoxcolliderDepth(this.gameObject, 1000);
        GameUtils.setGameObjectDepth(this.gameObject, 1000);

		// Relies on m_npc having been created by SuperAwake.
		Model model = m_npc.GetComponent<Model>();
		model.setAutoAnimationFromConfig();
		model.setAutoAnimationEnable(true,0F,13L);
		model.setClickAnimationFromConfig();
		model.setClickAnimationEnable(true,0F);
		GameUtils.SetBoxcolliderEnable(m_npc, true);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public static void ShowDialog(PageNumber gamenumebr,ED_Void callback=null)
	{
		m_gameNumber = gamenumebr;
		m_yesCallback = callback;
		GameObject dialog = Common.InstantiateDump("prefab/guestneed", GameObject.Find("UI Root"),true);
		dialog.GetComponent<Guestneed>().Show(null, PopupMode.ScaleOutback);
		int index = Singleton<GameManager>.Instance.getGameNpcNo();//当前index
		// The guest voice plays only for an NPC number above zero.
		if(index>0)
			NPCVoice.playGuesNeedVoice(index);
		Common.PlaySoundEffect("Common:popup",0.5f);
	}
	
	protected override void SuperAwake()
	{
		base.SuperAwake();
		GameObject content = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "content");
		
		UILabel titleLabel = WJUtils.FindGameObjectByNameInAllChildren(content, "needlabel").GetComponent<UILabel>();
		if(titleLabel!=null)
		{
			titleLabel.text = MessageTemplate.Tem("guestneed:needlabel").Text;
		}

		GameObject placeholderbella_spine = WJUtils.FindGameObjectByNameInAllChildren(content, "bella_spine");
		GameObject placeholderpet_spine = WJUtils.FindGameObjectByNameInAllChildren(content, "pet010_spine");

		int index= Singleton<GameManager>.Instance.getGameNpcNo();//当前index
		GameObject placeholder = null;
		// NPC numbers up to 7 take the bella placeholder's position, scale and sort order; higher
		// numbers take the pet placeholder's.
		if(index<=7)
		{
			placeholder = placeholderbella_spine;
		}
		else
		{
			placeholder = placeholderpet_spine;
		}

		string name = NPCManager.instance.getNpcNameByIndex(index);
		string newname = string.Format("prefab/npc/{0}_spine",name);
		m_npc = WJUtils.InstantiatePrefab(newname,placeholder.transform.parent.gameObject);

		GameTool.setAnimationSortOrder(m_npc.GetComponent<Spine.Unity.SkeletonAnimation>(),placeholder.GetComponent<Spine.Unity.SkeletonAnimation>());
		m_npc.transform.localPosition = placeholder.transform.localPosition;
		m_npc.transform.localScale = placeholder.transform.localScale;
		// Both placeholders are destroyed once the chosen one's transform and sort order have been
		// copied.
		GameObject.Destroy(placeholderbella_spine);
		GameObject.Destroy(placeholderpet_spine);

		string iconkey = getNeedIcon(m_gameNumber);
		// An empty key leaves the prefab's icon unchanged. This happens when the page has no case
		// or when no item is eligible.
		if(iconkey.Length>0)
		{
			UISprite iconsprite = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "icon").GetComponent<UISprite>();
			DataManagerShortcuts.SaveCurrentLocalScale(iconsprite.gameObject);
			ScrollItemsConfig config = ScrollItemsConfig.Tem(iconkey);
			iconsprite.atlas = Resources.Load(config.iconPath,typeof(UIAtlas)) as UIAtlas;
			iconsprite.spriteName = config.IconName;
			iconsprite.MakePixelPerfect();
			// Restores the saved prefab scale after MakePixelPerfect.
			iconsprite.transform.localScale = DataManagerShortcuts.GetSavedLocalScale(iconsprite.gameObject);
		}

		GameObject touchobj = WJUtils.FindGameObjectByNameInAllChildren(content, "touchevent");
		NGUIEventDelegate del = touchobj.AddComponent<NGUIEventDelegate>();
		del.OnSingleClick += (NGUIEventDelegate sender) =>
		{
			m_npc.GetComponent<Model>().playClickAnimation();
		};
	}

	public void OnButtonClick()
	{
		if(m_yesCallback!=null)
		{
			m_yesCallback();
		}
		Hide(null, true);		
	}

	/// <summary>
	/// Picks a random category for the page and lists its items flagged isPutGuest, each with an
	/// unlock state. It shuffles the list and takes the first item matching the current preference.
	/// If none matches, it takes the first enabled item, and failing that the first item in the
	/// list.
	/// </summary>
	string getNeedIcon(PageNumber gameNumber)
	{
		List<string> keylist = new List<string>();
		switch(gameNumber)
		{
		case PageNumber.P008:
			keylist.Add("p008_modal");
			keylist.Add("p008_cream");
			keylist.Add("p008_deco");
			break;
		case PageNumber.P009:
			keylist.Add("p009_color");
			keylist.Add("p009_face");
			keylist.Add("p009_ear");
			keylist.Add("p009_deco");
			keylist.Add("p009_ball");
			break;
		case PageNumber.P010:
			keylist.Add("p010_sui");
			keylist.Add("p010_cream");
			keylist.Add("p010_mermaid");
			keylist.Add("p010_deco");
			break;
		case PageNumber.P011:
			keylist.Add("p011_cream");
			keylist.Add("p011_cup");
			keylist.Add("p011_dish");
			keylist.Add("p011_deco");
			break;
		case PageNumber.P012:
			keylist.Add("p012_waffle");
			keylist.Add("p012_ball");
			keylist.Add("p012_circle");
			keylist.Add("p012_pattern");
			keylist.Add("p012_deco");
			break;
		case PageNumber.P013:
			keylist.Add("p013_final");
			keylist.Add("p013_deco");
			break;
		case PageNumber.P014:
			keylist.Add("p014_muju");
			keylist.Add("p014_pattern");
			keylist.Add("p014_pot");
			break;
		case PageNumber.P015:
			keylist.Add("p015_bigcream");
			keylist.Add("p015_smallcream");
			keylist.Add("p015_decoA");
			keylist.Add("p015_decoB");
			keylist.Add("p015_decoC");
			keylist.Add("p015_big");
			keylist.Add("p015_small");
			break;
		}
		// Pages without a case here produce no request.
		if(keylist.Count<=0)
			return string.Empty;
		//类别
		string iconkey = keylist[WJUtils.RandomInt(keylist.Count)];
		//获取当前类别下最大不重复icon数量
		string maxGetvalue = ScrollCategoryConfig.Tem(iconkey).itemsCount;
		// Strips a +1, +2 or +3 suffix from the configured count, e.g. 12+2 becomes 12; an empty
		// value counts as 0 items.
		maxGetvalue = maxGetvalue.Replace("+1",string.Empty);
		maxGetvalue = maxGetvalue.Replace("+2",string.Empty);
		maxGetvalue = maxGetvalue.Replace("+3",string.Empty);
		if(maxGetvalue==string.Empty)
			maxGetvalue = "0";

		//当前icon可使用的item列表
		List<NEED_ICON_STU> showIconWithState = new List<NEED_ICON_STU>();
		for(int i=0;i<int.Parse(maxGetvalue);i++)
		{
			// Item keys are the category key plus a 1-based number, e.g. p009_face_3 when i is 2.
			string itemKey = iconkey+"_"+(i+1);
			Debug.Log(itemKey);
			bool isShowInNeed = ScrollItemsConfig.Tem(itemKey).isPutGuest;
			int getType = ScrollItemsConfig.Tem(itemKey).getType;
			if(isShowInNeed)
			{
				NEED_ICON_STU iconwithstage = new NEED_ICON_STU();
				iconwithstage.index = i+1;
				// getType 0 is always enabled, 1 needs the free unlock or the store unlock, and 2
				// needs the store unlock. Types 3 to 6 need the item recorded as obtained, and
				// each marks a different unmet condition. Any other getType leaves the struct's
				// default state.
				if(getType == 0)
					iconwithstage._ItemState = eItemState.eItemEnable;
				if(getType == 1)
				{
					if(WJUtils.IsGetFreeUnlocked(itemKey) || Store.isUnlockedItem())
						iconwithstage._ItemState = eItemState.eItemEnable;
					else
						iconwithstage._ItemState = eItemState.eItemNeedGetfree;
				}
				if(getType == 2)
				{
					if(Store.isUnlockedItem())
						iconwithstage._ItemState = eItemState.eItemEnable;
					else
						iconwithstage._ItemState = eItemState.eItemNeedIap;
				}
				if(getType == 3)
				{
					if(Singleton<GameManager>.Instance.isItemGetted(itemKey))
						iconwithstage._ItemState = eItemState.eItemEnable;
					else
						iconwithstage._ItemState = eItemState.eItemNeedStar;
				}
				if(getType == 4)
				{
					if(Singleton<GameManager>.Instance.isItemGetted(itemKey))
						iconwithstage._ItemState = eItemState.eItemEnable;
					else
						iconwithstage._ItemState = eItemState.eItemNeedLogin;
				}
				if(getType == 5)
				{
					if(Singleton<GameManager>.Instance.isItemGetted(itemKey))
						iconwithstage._ItemState = eItemState.eItemEnable;
					else
						iconwithstage._ItemState = eItemState.eItemNeedMinigame;
				}
				if(getType == 6)
				{
					if(Singleton<GameManager>.Instance.isItemGetted(itemKey))
						iconwithstage._ItemState = eItemState.eItemEnable;
					else
						iconwithstage._ItemState = eItemState.eItemNeedLevel;
				}

				showIconWithState.Add(iconwithstage);
			}
		}
		if(showIconWithState.Count<=0)
			return string.Empty;
		//随机图标列表
		showIconWithState = GameUtils.GetRandomList(showIconWithState);

		//需要满足一种优先级匹配
		int realneedIndex = s_needIconIndex;
		int realIndex = -1;
		for(int i=0;i<showIconWithState.Count;i++)
		{
			if(realneedIndex == 0 || realneedIndex == 1)
			{
				if(showIconWithState[i]._ItemState == eItemState.eItemEnable)
				{
					realIndex = i;
					break;
				}
			}
			else if(realneedIndex == 2)
			{
				if(showIconWithState[i]._ItemState == eItemState.eItemNeedStar)
				{
					realIndex = i;
					break;
				}
			}
			else if(realneedIndex == 3)
			{
				if(showIconWithState[i]._ItemState == eItemState.eItemNeedGetfree)
				{
					realIndex = i;
					break;
				}
			}
		}

		// With no match, the list is reshuffled and the first enabled item is taken; if there is
		// none, index 0 is used whatever its state.
		if(realIndex == -1)
		{
			showIconWithState = GameUtils.GetRandomList(showIconWithState);
			for(int i=0;i<showIconWithState.Count;i++)
			{
				if(showIconWithState[i]._ItemState == eItemState.eItemEnable)
				{
					realIndex = i;
					break;
				}
			}
		}

		int selectIndex = realIndex == -1 ? 0 : realIndex;
		string category = ScrollCategoryConfig.Tem(iconkey).itemsIconDirectory;//icon目录
		m_iconKey = iconkey+"_"+showIconWithState[selectIndex].index;

		Singleton<GameManager>.Instance.setSaveGuestNeedKey(m_iconKey);
		// The counter advances whether or not the preference matched, e.g. -1 becomes 0 and 3
		// wraps to 0. It does not advance when an empty key was returned earlier.
		s_needIconIndex = (realneedIndex+1)%4;
		return m_iconKey;
	}
}
