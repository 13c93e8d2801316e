/*
 * 客人的语音：按客人的名字播放(Common的音效)
 */
public class NPCVoice
{
	/// <summary>
	/// Builds the key "NPC:&lt;name&gt;_&lt;what&gt;" from the name table, so npc 3 with "order"
	/// plays "NPC:fguest001_order"; skipIfPlaying is passed on as Common's single flag.
	/// </summary>
	static void playVoice(int npcIndex, string what, bool skipIfPlaying = false)
	{
		Common.PlaySoundEffect("NPC:" + NPCManager.instance.getNpcNameByIndex(npcIndex) + "_" + what, single: skipIfPlaying);
	}

	//客人想要的东西(Guestneed)
	public static void playGuesNeedVoice(int npcIndex)
	{
		playVoice(npcIndex, "need");
	}

	//客人点餐；skipIfPlaying：正在播放时不再播放(点击客人时)
	public static void playGuesOrderVoice(int npcIndex, bool skipIfPlaying)
	{
		playVoice(npcIndex, "order", skipIfPlaying);
	}

	//吃得满意(3颗爱心)
	public static void playGuestCompleteVoice(int npcIndex)
	{
		playVoice(npcIndex, "complete");
	}

	/// <summary>
	/// Uses the same key pattern with the suffix "notcomplete".
	/// </summary>
	public static void playGuestNotCompleteVoice(int npcIndex)
	{
		playVoice(npcIndex, "notcomplete");
	}
}
