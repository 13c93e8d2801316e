using Spine.Unity;
using UnityEngine;

/*
 * 角色: a character of the restaurant (Libby, the guests, the pets) is its Spine prefab prefab/npc/<name>_spine,
 * which carries its Model; it takes the place and draw order of the scene's placeholder spine.
 */
public abstract partial class PBase
{
	protected GameObject createNpc(int npcIndex, eModelDirection dir, GameObject holder)
	{
		string name = NPCManager.instance.getNpcNameByIndex(npcIndex);
		GameObject npc = WJUtils.InstantiatePrefab("prefab/npc/" + name + "_spine", holder.transform.parent.gameObject);
		npc.transform.localPosition = holder.transform.localPosition;
		npc.transform.localScale = holder.transform.localScale;
		GameTool.setAnimationSortOrder(npc.GetComponent<SkeletonAnimation>(), holder.GetComponent<SkeletonAnimation>());
		npc.GetComponent<Model>().setNpcIndex(npcIndex);
		return npc;
	}
}
