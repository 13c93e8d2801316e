/*
 * Keeps the restaurant's waiting seats and table seats in a lazily created singleton, so occupancy
 * survives scene loads. Scene code adds one record per seat in seat order, and later calls pass
 * that seat's posIndex, which is its index in the list. The update methods set isFree and who sits
 * there, and the delete methods reset a seat to free with index 0. A free guest is drawn at random
 * from the name table below.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 餐厅客人管理：等待位和餐桌位的客人（切换场景后仍保留）
 */

//等待位
public class WaitNpc
{
	public GameObject m_npcPos;
	public int m_posIndex;
	public bool isFree = true;
	public int m_npcIndex;
	public eModelDirection m_dir = eModelDirection.tFront;
}

//餐桌位
public class EatNpc
{
	public GameObject m_npcPos;
	//宠物的位置
	public GameObject m_npcPos2;
	public int m_posIndex;
	public bool isFree = true;
	/// <summary>
	/// A locked table is skipped by geEatNpcPos until updateEatNpcPoUnlock opens it.
	/// </summary>
	public bool isUnlock = true;
	public int m_npcIndex;
	public int m_gameno;
	//吃完饭了
	public bool m_isComplete;
	public int m_nHeartCnt;
	public bool isPlaySound;
}

public class NPCManager
{
	private static NPCManager s_instance;

	public static NPCManager instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new NPCManager();
			return s_instance;
		}
	}

	//下标即npc编号：0 libby，1-7 客人，8-13 宠物
	private static readonly string[] s_npcNames = {
		ModelBase.kModelLibby,
		ModelBase.kModelBella, ModelBase.kModelNina, ModelBase.kModelFguest1, ModelBase.kModelFguest2, ModelBase.kModelFguest3,
		ModelBase.kModelMguest1, ModelBase.kModelMguest2,
		"pet001", "pet002", "pet003", "pet004", "pet005", "pet006",
	};

	private List<WaitNpc> m_waitList = new List<WaitNpc>();
	private List<EatNpc> m_eatList = new List<EatNpc>();

	public string getNpcNameByIndex(int index)
	{
		return s_npcNames[index];
	}

	public bool isPet(int npcIndex)
	{
		// Indexes from 8 up are pets, matching the order of the name table.
		return npcIndex >= 8;
	}

	public eModelDirection getNpcDir(int npcIndex)
	{
		// Every character faces front; the index is not read.
		return eModelDirection.tFront;
	}

	//随机一个不在店里的客人
	public int getNpcIndexFormList()
	{
		List<int> list = new List<int>();
		// Starting at 1 means index 0 is never drawn. With guests 2 and 9 seated, the draw is
		// among the other eleven indexes from 1 to 13.
		for (int i = 1; i < s_npcNames.Length; i++)
			list.Add(i);
		foreach (WaitNpc wait in m_waitList)
			if (!wait.isFree) list.Remove(wait.m_npcIndex);
		foreach (EatNpc eat in m_eatList)
			if (!eat.isFree) list.Remove(eat.m_npcIndex);
		return list[Random.Range(0, list.Count)];
	}

	#region 等待位
	public List<WaitNpc> getWaitList()
	{
		return m_waitList;
	}

	public void addWaitNpcToList(WaitNpc wait)
	{
		m_waitList.Add(wait);
	}

	public void updateWaitNpcPos(int posIndex, GameObject pos)
	{
		m_waitList[posIndex].m_npcPos = pos;
	}

	public bool isWaitEmptyPos()
	{
		return getWaitNpcPos() != null;
	}

	public WaitNpc getWaitNpcPos()
	{
		// Returns the first free seat in list order, or null when all seats are taken.
		foreach (WaitNpc wait in m_waitList)
			if (wait.isFree) return wait;
		return null;
	}

	public void updateWaitNpcPosInfo(int posIndex, bool isFree, int npcIndex, eModelDirection dir)
	{
		WaitNpc wait = m_waitList[posIndex];
		wait.isFree = isFree;
		wait.m_npcIndex = npcIndex;
		wait.m_dir = dir;
	}

	public void deleteWaitNpcFromList(int posIndex)
	{
		updateWaitNpcPosInfo(posIndex, true, 0, eModelDirection.tFront);
	}
	#endregion

	#region 餐桌位
	public List<EatNpc> getEatList()
	{
		return m_eatList;
	}

	public void addEatNpcToList(EatNpc eat)
	{
		m_eatList.Add(eat);
	}

	public void updateEatNpcPos(int posIndex, GameObject pos, GameObject pos2)
	{
		m_eatList[posIndex].m_npcPos = pos;
		m_eatList[posIndex].m_npcPos2 = pos2;
	}

	public bool isEatEmptyPos()
	{
		return geEatNpcPos() != null;
	}

	public EatNpc geEatNpcPos()
	{
		foreach (EatNpc eat in m_eatList)
			if (eat.isFree && eat.isUnlock) return eat;
		return null;
	}

	//就座(isFree=false)或离开(isFree=true)
	public void updateEatNpcPosInfo(int posIndex, bool isFree, int npcIndex, int gameno)
	{
		EatNpc eat = m_eatList[posIndex];
		eat.isFree = isFree;
		eat.m_npcIndex = npcIndex;
		eat.m_gameno = gameno;
		// Seating or freeing a table always clears the finished flag and the heart count, so a new
		// guest never takes over the previous guest's hearts.
		eat.m_isComplete = false;
		eat.m_nHeartCnt = 0;
	}

	public void updateEatNpcPlaySound(int posIndex, bool isPlaySound)
	{
		m_eatList[posIndex].isPlaySound = isPlaySound;
	}

	//客人吃完了(Commoneat之后)，回到餐厅时显示爱心
	public void updateEatNpcComplete(int posIndex, int heartCnt)
	{
		// An index out of range, including the -1 of a game with no chosen table, and a seat that
		// is free are ignored.
		if (posIndex < 0 || posIndex >= m_eatList.Count || m_eatList[posIndex].isFree)
			return;
		m_eatList[posIndex].m_isComplete = true;
		m_eatList[posIndex].m_nHeartCnt = heartCnt;
		m_eatList[posIndex].isPlaySound = false;
	}

	public void deleteEatNpcFromList(int posIndex)
	{
		updateEatNpcPosInfo(posIndex, true, 0, 0);
	}

	//解锁餐桌
	public void updateEatNpcPoUnlock(int posIndex)
	{
		EatNpc eat = m_eatList[posIndex];
		// Unlocking a table that is already open does nothing, so a repeated unlock does not free
		// an occupied table.
		if (!eat.isUnlock)
		{
			eat.isUnlock = true;
			eat.isFree = true;
		}
	}
	#endregion
}
