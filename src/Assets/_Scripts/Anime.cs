using UnityEngine;
using Spine.Unity;

/*
 * 片头动画: the welcome page's intro (prefab/anime). Its Spine animation plays once; a tap skips it. Either way
 * the end callback runs and the intro is removed.
 */
public class Anime : MonoBehaviour
{
	public bool s_isSkip = false;

	private ED_Void m_endCallBack;
	private bool m_isEnd = false;

	public void setEndCallBack(ED_Void callback)
	{
		m_endCallBack = callback;
	}

	public void playIntroAnimation()
	{
		SkeletonAnimation anim = GetComponent<SkeletonAnimation>();
		anim.state.Complete += delegate (Spine.TrackEntry trackEntry)
		{
			onIntroEnd();
		};
		anim.state.SetAnimation(0, "animation", false);
		gameObject.AddComponent<NGUIEventDelegate>().OnSingleClick += delegate (NGUIEventDelegate sender)
		{
			s_isSkip = true;
			onIntroEnd();
		};
	}

	private void onIntroEnd()
	{
		if (m_isEnd)
		{
			return;
		}
		m_isEnd = true;
		Debug.Log("Anime: the intro " + (s_isSkip ? "is skipped" : "ends"));
		Destroy(gameObject);
		if (m_endCallBack != null)
		{
			m_endCallBack();
		}
	}
}
