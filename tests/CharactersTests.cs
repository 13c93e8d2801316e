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
}
