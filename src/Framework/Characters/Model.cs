/*
 * Drives one Spine character from the ModelConfig found by the object's name. Awake sizes the
 * click box from the config, builds hidden bubble and heart children, restores the saved dress-up
 * and starts the default loop. Track 0 keeps a remembered loop: each one-shot is queued back to
 * it, and an unforced one-shot is skipped while another is still running. Update fires auto
 * animations and sound on a timer, and NGUI's OnClick plays the click reaction, each only after
 * its enable call. Dress-up choices are kept in a dictionary that is saved to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/*
 * Spine人物(libby、客人、宠物)：由预制体"prefab/npc/<名字>_spine"的名字找到ModelConfig，
 * 按配置播放待机、自动和点击动作，显示气泡和爱心；换装数据保存在PlayerPrefs
 */
public class Model : ModelBase
{
	/// <summary>
	/// The object name with "(Clone)" and "_spine" removed, so "fguest001_spine(Clone)" becomes
	/// "fguest001"; it is the ModelConfig key and the prefix of the PlayerPrefs dress-up key.
	/// </summary>
	private string m_modelName;
	private int m_npcIndex;
	private ModelConfig m_config;

	//换装：类别 -> 选中的标签(0为没有)
	private Dictionary<string, object> m_data = new Dictionary<string, object>();
	private string m_curCategory = string.Empty;

	//循环播放的动作和特殊动作结束的时间
	private string m_loopAnimation;
	/// <summary>
	/// Time.time when the current one-shot on track 0 ends; it is reset to 0 when a loop is set, so
	/// an unforced special is not blocked.
	/// </summary>
	private float m_specialEndTime;

	private string[] m_autoAnimations = new string[0];
	private bool m_autoEnable;
	private float m_autoInterval;
	private float m_nextAutoTime;
	private string m_autoSound;
	private bool m_autoSoundEnable;

	private string[] m_clickAnimations = new string[0];
	private bool m_clickEnable;
	private float m_clickEnableTime;
	private string m_clickSound;
	private bool m_clickSoundEnable;
	private bool m_clickHeartParticles;
	private bool m_playOrderVoice;
	private ED_Void m_clickCallback;

	private GameObject m_bubble;
	private GameObject m_bubbleIcon;
	private GameObject m_heart;
	private int m_heartCnt;
	/// <summary>
	/// Stays -1 until a seat index is assigned through setNpcPosIndex.
	/// </summary>
	private int m_npcPosIndex = -1;
	private int m_gameNo;

	void Awake()
	{
		m_modelName = name.Replace("(Clone)", string.Empty).Replace("_spine", string.Empty);
		m_config = ModelConfig.Tem(m_modelName);

		//点击区域
		string[] rect = m_config.modelRect.Split(',');
		BoxCollider box = GetComponent<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
		Vector2 size = new Vector2(float.Parse(rect[2]), float.Parse(rect[3]));
		// modelRect is "x,y,w,h" with x,y the minimum corner, so "-50,0,100,200" gives center
		// (0,100) and size (100,200); the box has zero depth.
		box.center = new Vector3(float.Parse(rect[0]) + size.x / 2, float.Parse(rect[1]) + size.y / 2, 0);
		box.size = new Vector3(size.x, size.y, 0);

		m_bubble = createChild("bubble", m_config.ideaBubblePos);
		m_bubbleIcon = new GameObject("bubbleicon");
		m_bubbleIcon.transform.SetParent(m_bubble.transform, false);
		m_bubbleIcon.AddComponent<UISprite>();
		m_bubbleIcon.AddComponent<BoxCollider>();
		m_bubble.SetActive(false);

		m_heart = createChild("heart", m_config.heartPos);
		m_heart.AddComponent<UILabel>();
		m_heart.SetActive(false);

		// Runs after m_modelName is set, because the PlayerPrefs key is built from it.
		loadDataFromFile();
		playAnimation(m_config.defaultAnimation);
	}

	void Update()
	{
		if (m_autoEnable && Time.time >= m_nextAutoTime)
		{
			// The next time is counted from now rather than from the due time, so a late frame
			// never shortens the following interval.
			m_nextAutoTime = Time.time + m_autoInterval;
			if (m_autoAnimations.Length > 0)
				playSpecialAnimation(m_autoAnimations[Random.Range(0, m_autoAnimations.Length)]);
			if (m_autoSoundEnable)
				GameUtils.playVoice(m_autoSound);
		}
	}

	//NGUI点击
	void OnClick()
	{
		// Clicks are ignored until setClickAnimationEnable(true) has been called and its delay has
		// passed.
		if (!m_clickEnable || Time.time < m_clickEnableTime)
			return;
		playClickAnimation();
		if (m_clickSoundEnable)
			GameUtils.playVoice(m_clickSound);
		if (m_playOrderVoice)
			NPCVoice.playGuesOrderVoice(m_npcIndex, true);
		if (m_clickHeartParticles)
			playHeartParitcles();
		if (m_clickCallback != null)
			m_clickCallback();
	}

	GameObject createChild(string childName, string pos)
	{
		GameObject child = new GameObject(childName);
		child.transform.SetParent(transform, false);
		child.transform.localPosition = GameUtils.String2Vector2(pos);
		return child;
	}

	#region 信息
	public string getModelName()
	{
		return m_modelName;
	}

	public void setNpcIndex(int index)
	{
		m_npcIndex = index;
	}

	public int getNpcIndex()
	{
		return m_npcIndex;
	}

	public bool isPet()
	{
		return m_config.isAnimal;
	}

	public SkeletonAnimation getSkeletonAnimation()
	{
		return GetComponent<SkeletonAnimation>();
	}

	public GameObject getSkeletonGameObject()
	{
		return gameObject;
	}

	public void setNpcPosIndex(int index)
	{
		m_npcPosIndex = index;
	}

	public int getNpcPosIndex()
	{
		return m_npcPosIndex;
	}

	public void setGameNo(int gameNo)
	{
		m_gameNo = gameNo;
	}

	public int getGameNo()
	{
		return m_gameNo;
	}

	public void setBoxColliderEnable(bool enable)
	{
		GetComponent<BoxCollider>().enabled = enable;
	}
	#endregion

	#region 动作
	//循环的动作成为之后特殊动作结束后回到的动作
	public void playAnimation(string animationName, bool loop = true, int trackIndex = 0)
	{
		getSkeletonAnimation().state.SetAnimation(trackIndex, animationName, loop);
		// Only track 0 updates the loop and end-time bookkeeping; other tracks play without it.
		if (trackIndex != 0)
			return;
		if (loop)
		{
			m_loopAnimation = animationName;
			m_specialEndTime = 0;
		}
		else
		{
			// A one-shot keeps the old loop name and blocks unforced specials for the animation's
			// duration.
			m_specialEndTime = Time.time + GameUtils.getAnimationDuration(getSkeletonAnimation(), animationName);
		}
	}

	//播放一次后回到循环的动作；isForce：打断正在播放的特殊动作
	public void playSpecialAnimation(string animationName, bool isForce = false)
	{
		if (!isForce && Time.time < m_specialEndTime)
			return;
		playAnimation(animationName, false);
		// Queues the remembered loop on track 0 to follow the one-shot, so the model returns to it
		// with no further call.
		getSkeletonAnimation().state.AddAnimation(0, m_loopAnimation, true, 0);
	}

	public void playClickAnimation()
	{
		if (m_clickAnimations.Length > 0)
			playSpecialAnimation(m_clickAnimations[Random.Range(0, m_clickAnimations.Length)], true);
	}

	public void setAutoAnimationFromConfig()
	{
		m_autoAnimations = m_config.normalAnimationNames.Split('#');
	}

	//delay之后每interval秒播放一个自动动作
	public void setAutoAnimationEnable(bool enable, float delay = 0, long interval = 13)
	{
		m_autoEnable = enable;
		m_autoInterval = interval;
		// With delay 2 and interval 13 at Time.time 10, the first auto animation comes at 25 and
		// the next ones every 13 seconds after that.
		m_nextAutoTime = Time.time + delay + interval;
	}

	public void setAutoSound(string soundKey)
	{
		m_autoSound = soundKey;
	}

	public void setAutoSoundEnable(bool enable)
	{
		m_autoSoundEnable = enable;
	}

	public void setClickAnimationFromConfig()
	{
		m_clickAnimations = m_config.clickAnimationNames.Split('#');
	}

	public void setClickAnimationEnable(bool enable, float delay = 0)
	{
		m_clickEnable = enable;
		// With delay 1 at Time.time 5, taps before 6 are ignored.
		m_clickEnableTime = Time.time + delay;
	}

	public void setClickSound(string soundKey)
	{
		m_clickSound = soundKey;
	}

	public void setClickSoundEnable(bool enable)
	{
		m_clickSoundEnable = enable;
	}

	public void setClickHeartParticles(bool enable)
	{
		m_clickHeartParticles = enable;
	}

	public void setPlayOrderVoice(bool enable)
	{
		m_playOrderVoice = enable;
	}

	public void setClickModelCallback(ED_Void callback)
	{
		m_clickCallback = callback;
	}

	public void playHeartParitcles()
	{
		GameUtils.playParticles("heart", gameObject, transform.TransformPoint(GameUtils.String2Vector2(m_config.particlesPos)));
	}
	#endregion

	#region 气泡和爱心
	public GameObject getBubbleIcon()
	{
		return m_bubbleIcon;
	}

	public void updateBubbleIcon(string atlasPath, string spriteName, float scale)
	{
		UISprite icon = m_bubbleIcon.GetComponent<UISprite>();
		icon.atlas = Resources.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
		icon.spriteName = spriteName;
		icon.MakePixelPerfect();
		m_bubbleIcon.transform.localScale = new Vector3(scale, scale, 1);
	}

	public void showBubble(float delay = 0)
	{
		// Cancels any pending delayed show first, so only the latest call's delay counts.
		CancelInvoke("showBubbleNow");
		if (delay > 0)
			Invoke("showBubbleNow", delay);
		else
			showBubbleNow();
	}

	void showBubbleNow()
	{
		m_bubble.SetActive(true);
	}

	public void hideBubble()
	{
		// Cancelling here stops an earlier delayed show from reopening the bubble after it has
		// been hidden.
		CancelInvoke("showBubbleNow");
		m_bubble.SetActive(false);
	}

	public void setHeartCnt(int cnt)
	{
		m_heartCnt = cnt;
	}

	public int getHeartCnt()
	{
		return m_heartCnt;
	}

	public void showHeart()
	{
		// The label is filled from m_heartCnt only here, so a setHeartCnt made after showHeart
		// changes nothing on screen until showHeart runs again.
		m_heart.GetComponent<UILabel>().text = m_heartCnt.ToString();
		m_heart.SetActive(true);
	}

	public void hideHeart()
	{
		m_heart.SetActive(false);
	}

	public Vector3 getHeartWorldPos()
	{
		return m_heart.transform.position;
	}
	#endregion

	#region 换装
	//isSave：立即保存
	public void changeDressUp(string category, int tag, bool isSave)
	{
		m_data[category] = tag;
		m_curCategory = category;
		applyDressUp(category, tag);
		if (isSave)
			saveDataToFile();
	}

	//类别对应骨骼的插槽，标签对应附件(如 libby_hair_3)
	void applyDressUp(string category, int tag)
	{
		// Category "libby_hair" with tag 3 sets attachment "libby_hair_3" on slot "libby_hair";
		// tag 0 passes null, which empties the slot.
		getSkeletonAnimation().skeleton.SetAttachment(category, tag > 0 ? category + "_" + tag : null);
	}

	public int getCategorySelectedIndex(string category)
	{
		object tag;
		// A category that was never set reads as 0.
		return m_data.TryGetValue(category, out tag) ? (int)tag : 0;
	}

	public string getCurCategory()
	{
		return m_curCategory;
	}

	public Dictionary<string, object> getData()
	{
		// Returns the live dictionary, so edits made by callers change what saveDataToFile writes.
		return m_data;
	}

	string dataKey()
	{
		return m_modelName + "_dressup";
	}

	//格式：类别:标签,类别:标签
	public void saveDataToFile()
	{
		List<string> items = new List<string>();
		foreach (KeyValuePair<string, object> p in m_data)
			items.Add(p.Key + ":" + p.Value);
		// Two entries are written as "libby_hair:3,libby_hat:0", which loadDataFromFile splits on
		// ',' and ':'.
		PlayerPrefs.SetString(dataKey(), string.Join(",", items.ToArray()));
	}

	void loadDataFromFile()
	{
		string saved = PlayerPrefs.GetString(dataKey(), string.Empty);
		// An empty or missing string gives no entries and leaves every category unset.
		foreach (string item in saved.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = item.Split(':');
			m_data[pair[0]] = int.Parse(pair[1]);
			applyDressUp(pair[0], int.Parse(pair[1]));
		}
	}
	#endregion
}
