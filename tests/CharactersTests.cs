using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CharactersTests
{
	// The restaurant's tables as P000Main.initNpcPos lays them (table 3 locked), then guests seated
	// through NPCManager as onClickWaitNpcIcon does, until no table is free (Nochair).
	[Fact]
	public void GuestIsSeatedAtAFreeTableThenRefusedWhenNoneIsFree()
	{
		Game.Fresh();
		NPCManager npcs = NPCManager.instance;
		for (int i = 0; i < 3; i++)
		{
			npcs.addWaitNpcToList(new WaitNpc { m_posIndex = i, isFree = true });
			npcs.addEatNpcToList(new EatNpc { m_posIndex = i, isFree = i < 2, isUnlock = i < 2 });
		}
		for (int seated = 0; seated < 2; seated++)
		{
			WaitNpc wait = npcs.getWaitNpcPos();
			int guest = npcs.getNpcIndexFormList();
			npcs.updateWaitNpcPosInfo(wait.m_posIndex, false, guest, npcs.getNpcDir(guest));
			Assert.True(npcs.isEatEmptyPos());
			npcs.deleteWaitNpcFromList(wait.m_posIndex);
			EatNpc eat = npcs.geEatNpcPos();
			npcs.updateEatNpcPosInfo(eat.m_posIndex, false, guest, 8);
			Assert.Equal(seated, eat.m_posIndex);
			Assert.Equal(guest, npcs.getEatList()[seated].m_npcIndex);
		}
		Assert.NotEqual(npcs.getEatList()[0].m_npcIndex, npcs.getEatList()[1].m_npcIndex);
		Assert.False(npcs.isEatEmptyPos());
		npcs.updateEatNpcPoUnlock(2);
		Assert.Equal(2, npcs.geEatNpcPos().m_posIndex);
	}

	// Libby as DressLayer.initModel makes her: a change is kept only once saveDataToFile runs (Next),
	// and the next Libby made wears it.
	[Fact]
	public void DressUpChangeIsSavedAndReadBack()
	{
		Game.Fresh();
		// Game.Fresh nulls ModelConfig's table but cannot re-run its initializer: give it back
		typeof(ModelConfig).GetField("msData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dictionary<string, ModelConfig>());
		GameObject root = new GameObject("UI Root");
		Model libby = makeLibby(root);
		libby.changeDressUp(ModelBase.kLibbyHair, 3, false);
		libby.changeDressUp(ModelBase.kLibbyShoes, 2, false);
		Assert.Equal(0, makeLibby(root).getCategorySelectedIndex(ModelBase.kLibbyHair));
		libby.saveDataToFile();

		Model again = makeLibby(root);
		Assert.Equal(3, again.getCategorySelectedIndex(ModelBase.kLibbyHair));
		Assert.Equal(2, again.getCategorySelectedIndex(ModelBase.kLibbyShoes));
		Assert.Equal(0, again.getCategorySelectedIndex(ModelBase.kLibbyHat));
		Assert.Contains("libby_hair_3", ((IStateText)again.getSkeletonAnimation()).StateText);
	}

	static Model makeLibby(GameObject parent)
	{
		return WJUtils.InstantiatePrefab("prefab/npc/" + ModelBase.kModelLibby + "_spine", parent).GetComponent<Model>();
	}
}
