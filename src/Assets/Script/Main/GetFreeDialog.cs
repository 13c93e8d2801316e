/*
 * Popup that unlocks content once enough reward videos have been watched. Progress is one shared
 * PlayerPrefs counter, "getFreeCount", and an unlock is stored as PlayerPrefs[getFreeKey] = 1.
 * ShowDialog puts its arguments in static fields before it creates the prefab, so SuperAwake, the
 * refresh methods and the click handlers all read them. The video-close event adds one to the
 * count. A one-second loop keeps the button in one of three states: claim, watch, or a disabled
 * "connect" state.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class GetFreeDialog : PopupBoxBase
{
    public GetFreeDialog ()
    {
    }

    /// <summary>
    /// Set for each ShowDialog call; the static fields hold whatever the most recent call passed
    /// in.
    /// </summary>
    private static int m_needFreeCount;
    private static string m_lockIapKey;
	private static string m_getFreeKey;
	private static string m_getmessage = string.Empty;



	private UISprite m_progressTimer;

    private GameObject m_playSprite;
	private UILabel m_titleLabel;
	private UILabel m_descLabel;
	private UILabel m_noLabel;
    private UILabel m_getLabel;
    private UILabel m_watchLabel;
    private UILabel m_connectLabel;
    private UILabel m_bottom_lbl;

    /// <summary>
    /// Records whether ads were showing when the dialog started, so OnHidedOver can show them
    /// again.
    /// </summary>
    private bool m_adsIsVisible;
    private static ED_Void m_closeCallback;
    private ParticleSystem m_getup;
    public static void ShowDialog(string getFreeKey, int needWatchCount,string gameLockKey,string getmessage,ED_Void callback = null)
    {
		m_getmessage = getmessage;
        m_lockIapKey = gameLockKey;
        m_needFreeCount = needWatchCount;
		m_getFreeKey = getFreeKey;
        m_closeCallback = callback;
        GameObject prefab = Common.InstantiateDump("prefab/getfree", GameObject.Find("UI Root"),true);

        prefab.GetComponent<GetFreeDialog>().Show(null, PopupBoxBase.PopupMode.ScaleOutback);
        Common.PlaySoundEffect("Common:popup");
    }
    protected override void OnHidedOver()
    {
        base.OnHidedOver();
        if (m_adsIsVisible && !WJUtils.IsAdsVisible())
        {
            Common.ShowAdsLastPos();
        }
    }
    protected override void OnShowedOver()
    {
        base.OnShowedOver();
		refreshGetFreeStatus ();
        Sequence seq = DOTween.Sequence();
        // The loop repeats forever under this numeric id until OnDestroy kills it, which updates
        // the button once video availability changes.
        seq.SetId(20180913001);
        seq.AppendInterval(1f);
        seq.AppendCallback(()=>{
			refreshGetFreeStatus ();
        });
        seq.SetLoops(-1);
    }

    void Start()
    {
        // The subscription made here is removed in OnDestroy, so a destroyed dialog no longer
        // reacts to the video-close event.
        WJUtils.OnGetFreeRewardVideoClose += OnNotityGetFree;
        m_adsIsVisible = WJUtils.IsAdsVisible();
        if (m_adsIsVisible)
        {
            WJUtils.HideAds();
        }

        GameUtils.playBreathAction(m_playSprite);
        GameUtils.setGameObjectDepth(gameObject, 4900);
        GameUtils.setBoxcolliderDepth(gameObject, 4900);
    }
    void OnDestroy()
    {
        DOTween.Kill(20180913001);
        WJUtils.OnGetFreeRewardVideoClose -= OnNotityGetFree;
    }
    protected override void SuperAwake()
    {
        base.SuperAwake();
        m_progressTimer = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ns_bar").GetComponent<UISprite>();
        m_progressTimer.fillAmount = 0;
        m_playSprite = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "button");
        DataManagerShortcuts.SaveCurrentLocalScale(m_playSprite);
		m_getup = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"getup").GetComponent<ParticleSystem> ();
		m_getup.gameObject.SetActive (false);
        // When a touch ends, tweens with the id m_playSprite are killed and the button is returned
        // to scale 1 over 0.1s.
        m_playSprite.AddComponent<NGUIEventDelegate>().OnTouchEnd += (sender)=>
        {
            DOTween.Kill(m_playSprite);
            m_playSprite.transform.DOScale(new Vector3(1, 1, 1), 0.1f).SetId(m_playSprite);

        };
        m_playSprite.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "onButtonClick"));
		
		m_titleLabel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "headlabel").GetComponent<UILabel>();
		m_titleLabel.text = MessageTemplate.Tem ("getfree:headlabel").Text;
		m_descLabel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "namelabel").GetComponent<UILabel>();
		m_noLabel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "number").GetComponent<UILabel>();
		m_getLabel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "get").GetComponent<UILabel> ();
		m_getLabel.text = MessageTemplate.Tem ("getfree:get").Text;
		m_watchLabel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "watchnow").GetComponent<UILabel> ();
		m_watchLabel.text = MessageTemplate.Tem ("getfree:watchnow").Text;
		m_connectLabel = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "connect").GetComponent<UILabel> ();
		m_connectLabel.text = MessageTemplate.Tem ("getfree:connect").Text;
		m_bottom_lbl = WJUtils.FindGameObjectByNameInAllChildren (gameObject, "bottomlabel").GetComponent<UILabel> ();
		m_bottom_lbl.text = MessageTemplate.Tem ("getfree:bottomlabel").Text;
		refreshProgress (false);
		refreshGetFreeStatus ();
		setPermanentlyGetMessage (m_getmessage);
		
    }

    /// <summary>
    /// WJUtils.CanClick throttles repeated presses on the "button" key over 2 seconds. With enough
    /// views, the content is unlocked, the required count is subtracted from the shared counter,
    /// the dialog hides and the callback runs. Otherwise the unlock flag is cleared and a video
    /// plays, but only if one is ready.
    /// </summary>
    public void onButtonClick(NGUIEventDelegate sender)
    {
        if (!WJUtils.CanClick("button", 2f))
        {
            return;
        }
		Common.PlaySoundEffect("Common:button");
        if (getGetFreeCount() >= m_needFreeCount)
        {
			setGameUnlockByGetFree();
            setGetFreeCount(getGetFreeCount() - m_needFreeCount);
            Hide(null, true);
            if(m_closeCallback != null){
                m_closeCallback();
            }
        }
        else {
			if (WJUtils.IsGetFreeRewardVideoReady(false, m_getFreeKey))
            {
                WJUtils.SetGetFreeUnlocked(m_getFreeKey, false);
                WJUtils.PlayGetFreeRewardVideo(m_getFreeKey, true);
            }
        }
    }

	private void setGameUnlockByGetFree(){
		PlayerPrefs.SetInt (m_getFreeKey, 1);
	}
    private void refreshProgress(bool withAni)
    {
        int getFreeCount = getGetFreeCount();
        // The fill fraction is count divided by the required count. For example, 2 of 3 views
        // gives about 0.667.
        float percent = (float)((float)getFreeCount  / (float)m_needFreeCount);

        if (withAni)
        {
            m_getup.Play();
            m_getup.gameObject.SetActive(true);

            UISprite progress = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "ns_bar01").GetComponent<UISprite>();
            // Starts the particle at the bar's left edge plus the current fill times its width,
            // and moves it to the new fraction. For example, a 300-wide bar going from 0.333 to
            // 0.667 moves it from center-50 to center+50.
            Vector3 originalPos = progress.transform.localPosition - new Vector3(progress.localSize.x / 2, 0, 0) +
                                  new Vector3(m_progressTimer.fillAmount * progress.localSize.x, 0, 0);
            m_getup.transform.localPosition = originalPos;
            Vector3 targetPos = progress.transform.localPosition - new Vector3(progress.localSize.x / 2, 0, 0) + 
                                new Vector3(percent * progress.localSize.x, 0, 0);

            DOTween.Kill(m_getup);
            Sequence seq = DOTween.Sequence();
            seq.Append(m_getup.transform.DOLocalMove(targetPos, 0.3f));
            seq.SetId(m_getup);
            seq.SetEase(Ease.Linear);
            seq.OnComplete(()=>{
            });

            DOTween.Kill(m_progressTimer);
            Tweener ts = DOTween.To(() => m_progressTimer.fillAmount, f => m_progressTimer.fillAmount = f, percent, 0.3f).SetId(m_progressTimer).SetEase(Ease.Linear);

        }
        else
        {
            m_progressTimer.fillAmount = percent;
        }

        m_noLabel.text = string.Format("{0}/{1}", getFreeCount, m_needFreeCount);
    }

    /// <summary>
    /// Ignores both arguments. Counts a view only when the key of the last reward video is reported
    /// as unlocked.
    /// </summary>
    private void OnNotityGetFree(String getFreeLockKey, int rewarded)
    {
        
        if (WJUtils.IsGetFreeUnlocked(WJUtils.GetLastRewardVideoLockKey()))
        {
            addGetFreeCount();
            refreshGetFreeStatus();
            refreshProgress(true);
        }
    }

	private void refreshGetFreeStatus(){
        if (getGetFreeCount() >= m_needFreeCount)
        {
            //show get button
            m_getLabel.gameObject.SetActive(true);
            m_watchLabel.gameObject.SetActive(false);
            m_connectLabel.gameObject.SetActive(false);
            m_playSprite.GetComponent<BoxCollider>().enabled = true;
        }
        else if (WJUtils.IsGetFreeRewardVideoReady(false, m_getFreeKey))
        {
            m_getLabel.gameObject.SetActive(false);
            m_watchLabel.gameObject.SetActive(true);
            m_connectLabel.gameObject.SetActive(false);
            m_playSprite.GetComponent<BoxCollider>().enabled = true;

        }
        else
        {
            m_getLabel.gameObject.SetActive(false);
            m_watchLabel.gameObject.SetActive(false);
            m_connectLabel.gameObject.SetActive(true);
            m_playSprite.GetComponent<BoxCollider>().enabled = false;
        }
	}
    /// <summary>
    /// This one count is shared by every getFree key, so views watched for one unlock also count
    /// toward another.
    /// </summary>
    private int getGetFreeCount(){
        return PlayerPrefs.GetInt("getFreeCount",0);
    }

    private void setGetFreeCount(int count){
        PlayerPrefs.SetInt("getFreeCount",count);
    }

    private void addGetFreeCount(){
        int count = getGetFreeCount();
        count += 1;
        PlayerPrefs.SetInt("getFreeCount", count);
    }

    public void OnCloseButtonClick()
    {
        if(m_closeCallback != null){
            m_closeCallback();
        }
        Hide(null, true);
    }

    /// <summary>
    /// Only the value 1 counts as unlocked, and a missing key reads as 0.
    /// </summary>
    public static bool isUnlockByGetFree(string getfreeKey){
        return PlayerPrefs.GetInt(getfreeKey, 0) == 1;
    }

	/// <summary>
	/// Pads the game number to three digits; for example, 7 becomes "getFree007".
	/// </summary>
	public static string getGameGetFreeKey(int gameNumber){
		return "getFree"+gameNumber.ToString ("D3");
	}

	public void setPermanentlyGetMessage(string getMessage){
		m_descLabel.text = getMessage;
	}
    
}
