/*
 * Shows and hides a popup panel with one of three DOTween animations and fades a backdrop mask in
 * and out with it. On Awake it counts the instance, finds the "content" and "mask" children, turns
 * itself off and adds a full-screen collider widget that blocks input while an animation runs.
 * Show stores the mode, turns on that blocker and the box colliders, and runs the matching enter
 * animation. When it finishes, the blocker is turned off before the caller's callback runs. Hide
 * reads the stored mode to pick the matching exit animation and turns off the colliders first.
 * When that finishes, it turns the object off, releases UI textures and can destroy the object.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;


public class PopupBoxBase : MonoBehaviour
{
    /// <summary>
    /// Goes up in Awake and down in OnDestroy, so it counts instances that have woken and not yet
    /// been destroyed, whether shown or not.
    /// </summary>
    public static int PopupCount = 0;

    public enum PopupMode
    {
        ScaleOutback,
        ScaleOutbackWithAlpha,
        RotateMoveWithAlpha
    }

    protected UISprite mMask;

    protected float mMaskAlpha = 0.45f;//带Alpha动画的Mask
    protected UnityEngine.GameObject mContent;
    /// <summary>
    /// Widget with a huge collider, active from the start of a show or hide until its animation
    /// completes, so taps cannot reach the buttons underneath.
    /// </summary>
    protected UIWidget mEventMask;
	protected UIWidget mContentWidget;
    /// <summary>
    /// Set true only when the enter animation completes and false only when the exit animation
    /// completes; during a transition it keeps its previous value.
    /// </summary>
    protected bool mIsShowed = false;

    /// <summary>
    /// Written by Show and read by Hide, so the exit animation mirrors the one used to enter.
    /// </summary>
    protected PopupMode mPopupMode;
    protected int m_boxColliderDepth = 100;

    static DOGetter<int> sc;
    static DOSetter<int> se;

    /// <summary>
    /// Awake is private, so subclasses extend start-up by overriding SuperAwake instead.
    /// </summary>
    void Awake()
    {
        PopupCount++;
        SuperAwake();
    }

    void Start() {
        SuperStart();
    }

    void OnDestroy() {
        PopupCount--;
    }

    /// <summary>
    /// Overrides should call this base version, because every show and hide path uses mContent,
    /// mMask and mEventMask.
    /// </summary>
    protected virtual void SuperAwake()
    {
        mContent = WJUtils.FindGameObjectByName(this.gameObject, "content");

        if(mContent == null)
        {
            Debug.LogError("Need a content in the gameobject!");
        }

		mContentWidget = mContent.GetComponent<UIWidget>();

        GameObject maskObj = WJUtils.FindGameObjectByName(this.gameObject, "mask");
        mMask = maskObj.GetComponent<UISprite>();
        if(mMask == null)
        {
            Debug.LogError("Need a mask in the gameobject!");
        }

        // Deactivating inside Awake keeps the popup hidden, and Unity defers Start until the first
        // activation by OnBeginShow.
        this.gameObject.SetActive(false);

        mEventMask = NGUITools.AddChild<UIWidget>(this.gameObject);
        // A 9999 by 9999 collider covers the screen, and depth 999 places it above widgets of
        // lower depth for NGUI hit tests.
        mEventMask.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999, 9999);
        mEventMask.depth = 999;
        mEventMask.name = "PopupMenu Event Mask";
        mEventMask.gameObject.SetActive(true);

        GameUtils.setAllBoxcollidderButtonEffect(this.gameObject);
    }

    protected virtual void SuperStart()
    {
    }

    protected virtual void OnShowedOver()
    {
        mEventMask.gameObject.SetActive(false);
        mIsShowed = true;
    }

    protected virtual void OnHidedOver()
    {
        this.gameObject.SetActive(false);
        mEventMask.gameObject.SetActive(false);
        mIsShowed = false;
        GameUtils.destroyAllUITexture(this.gameObject);
    }

    protected virtual void OnBeginShow()
    {
        mEventMask.gameObject.SetActive(true);
        this.gameObject.SetActive(true);
    }

    protected virtual void OnBeginHide()
    {
        // The close sound plays only when the popup sound is not already playing, so a hide right
        // after a show does not stack two sounds.
        if (!Common.IsPlaySoundEffect("Common:popup"))
        {
            Common.PlaySoundEffect("Common:close");
        }
        mEventMask.gameObject.SetActive(true);
    }

    protected void FadeinMask(float duration)
    {
        // Killing by the id mMask stops any running fade before restarting from 0; the SetId below
        // tags the new tween so the next fade can find it.
        DG.Tweening.DOTween.Kill(mMask);
        mMask.alpha = 0;

        DOTween.To(() => mMask.alpha, a => mMask.alpha = a, mMaskAlpha, duration).SetEase(Ease.InOutSine).SetId(mMask);
    }

    protected void FadeoutMask(float duration)
    {
        DOTween.Kill(mMask);
        // Starts from the current alpha, so hiding halfway through a fade-in fades down from that
        // partial value.
        DOTween.To(() => mMask.alpha, a => mMask.alpha = a, 0, duration).SetEase(Ease.Linear).SetId(mMask);
    }

    protected void Show_ScaleOutback(ED_Void callback)
    {
        // Scales from 0.3 to 1 over 0.6 s with an OutBack overshoot; the mask fade lasts 1 s, so
        // it is still running when the callback fires.
        mContent.transform.localScale = Vector3.one * .3f;
        DG.Tweening.DOTween.Kill(mContent.transform);
        mContent.transform.DOScale(1, 0.6f).SetEase(DG.Tweening.Ease.OutBack).OnComplete(delegate() { if (callback != null) callback(); });
        FadeinMask(1);
    }

    protected void Hide_ScaleOutback(ED_Void callback)
    {
        DG.Tweening.DOTween.Kill(mContent.transform);
        // Leaves the content at scale 0.3; the next Show sets its own starting scale, so nothing
        // has to reset it.
        mContent.transform.DOScale(.3f, 0.6f).SetEase(DG.Tweening.Ease.InBack).OnComplete(delegate() { if (callback != null) callback(); });
        FadeoutMask(0.3f);
    }

    protected void Show_ScaleOutbackWithAlpha(ED_Void callback)
    {
        if (mContentWidget == null)
        {
            Debug.LogError("Need ContentWidget!!!!");
        }
		mContentWidget.alpha = 0;

        // Small pop from 0.85 to 1 in 0.35 s while the content alpha goes from 0 to 1 in 0.3 s.
        mContent.transform.localScale = Vector3.one * 0.85f;
        DG.Tweening.DOTween.Kill(mContent.transform);
        mContent.transform.DOScale(1, 0.35f).SetEase(DG.Tweening.Ease.OutBack).OnComplete(delegate() { if (callback != null) callback(); });

        DG.Tweening.DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, a => mContentWidget.alpha = a, 1, 0.3f).SetEase(Ease.Linear).SetId(mContentWidget);

        FadeinMask(.3f);
    }

    protected void Hide_ScaleOutbackWithAlpha(ED_Void callback)
    {
        if (mContentWidget == null)
        {
            Debug.LogError("Need ContentWidget!!!!");
        }

        DG.Tweening.DOTween.Kill(mContent.transform);
        mContent.transform.DOScale(.85f, 0.35f).SetEase(DG.Tweening.Ease.InBack).OnComplete(delegate() { if (callback != null) callback(); });

        DG.Tweening.DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, a => mContentWidget.alpha = a, 0, 0.3f).SetEase(Ease.Linear).SetId(mContentWidget);

        FadeoutMask(0.3f);
    }

    protected void Show_RotateMoveWithAlpha(ED_Void callback)
    {
        if (mContentWidget == null)
        {
            Debug.LogError("Need ContentWidget!!!!");
        }

        mContentWidget.alpha = 0;

        mContent.transform.localRotation = Quaternion.Euler(0, 0, -5);
        // Drops the content 220 units, and the relative move lifts it back to its rest position
        // over 0.6 s. The -5 degree tilt straightens between 0.3 s and 0.6 s, and the completion
        // callback sits on that rotate tween.
        mContent.transform.localPosition -= Vector3.up * 220;

        DG.Tweening.DOTween.Kill(mContent.transform);
        mContent.transform.DOLocalMove(Vector3.up * 220, 0.6f).SetRelative(true).SetEase(DG.Tweening.Ease.InOutSine);
        mContent.transform.DOLocalRotate(Vector3.zero, 0.3f).SetDelay(0.3f).SetEase(DG.Tweening.Ease.InOutSine).OnComplete(delegate() { if (callback != null) callback(); });

        DG.Tweening.DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, a => mContentWidget.alpha = a, 1, 0.5f).SetEase(Ease.Linear).SetId(mContentWidget);

        FadeinMask(1);
    }

    protected void Hide_RotateMoveWithAlpha(ED_Void callback)
    {
        if (mContentWidget == null)
        {
            Debug.LogError("Need ContentWidget!!!!");
        }

        DG.Tweening.DOTween.Kill(mContent.transform);
        // Moves down 220 units. On completion it adds 220 back, so the content returns to its rest
        // position and the next Show's subtraction starts from the same point.
        mContent.transform.DOLocalMove(-Vector3.up * 220, 0.6f).SetRelative(true).SetEase(DG.Tweening.Ease.InOutSine).OnComplete(delegate() { mContent.transform.localPosition += Vector3.up * 220; });
        mContent.transform.DOLocalRotate(new Vector3(0, 0, -5), 0.3f).SetDelay(0.3f).SetEase(DG.Tweening.Ease.InOutSine).OnComplete(delegate() { if (callback != null) callback(); });

        DG.Tweening.DOTween.Kill(mContentWidget);
        DOTween.To(() => mContentWidget.alpha, a => mContentWidget.alpha = a, 0, 0.5f).SetEase(Ease.Linear).SetId(mContentWidget);

        FadeoutMask(0.3f);
    }

    // 展示
    public void Show(float delay, ED_Void onshowed, PopupMode mode = PopupMode.ScaleOutback)
    {
        // A tween from 0 to 0 with an empty setter serves only as a timer of delay seconds. It has
        // no id, so the Kill calls in this class do not cancel it.
        DOTween.To(() => 0, v => { }, 0, delay).OnComplete(() =>
        {
            Show(onshowed, mode);
        });
    }

    public void Show(ED_Void onshowed, PopupMode mode = PopupMode.ScaleOutback)
    {
        EventPopupModeCallback showcallback = null;
        mPopupMode = mode;
        switch (mPopupMode)
        {
            case PopupMode.ScaleOutback:
                showcallback = (callback) => Show_ScaleOutback(callback);
                break;
            case PopupMode.ScaleOutbackWithAlpha:
                showcallback = (callback) => Show_ScaleOutbackWithAlpha(callback);
                break;
            case PopupMode.RotateMoveWithAlpha:
                showcallback = (callback) => Show_RotateMoveWithAlpha(callback);
                break;
            default:
                break;
        }

        // The blocker is turned on before any tween starts, so input is blocked from the first
        // frame of the animation.
        OnBeginShow();
        GameUtils.setAllBoxcollidderEnable(this.gameObject, true);
        if (mMask != null)
            mMask.gameObject.SetActive(true);
        // The wrapper runs OnShowedOver before the caller's callback, so the caller already sees
        // mIsShowed set and input unblocked.
        showcallback(delegate() { OnShowedOver(); if (onshowed != null) onshowed(); });
    }

    // 隐藏
    public void Hide(ED_Void onhide, bool autoDestroy = false)
    {
        // Turning the colliders off first stops any button from firing again while the exit
        // animation plays.
        GameUtils.setAllBoxcollidderEnable(this.gameObject, false);

        EventPopupModeCallback hidecallback = null;
        switch (mPopupMode)
        {
            case PopupMode.ScaleOutback:
                hidecallback = (callback) => Hide_ScaleOutback(callback);
                break;
            case PopupMode.ScaleOutbackWithAlpha:
                hidecallback = (callback) => Hide_ScaleOutbackWithAlpha(callback);
                break;
            case PopupMode.RotateMoveWithAlpha:
                hidecallback = (callback) => Hide_RotateMoveWithAlpha(callback);
                break;
            default:
                break;
        }
        if (mMask != null)
            mMask.gameObject.SetActive(false);

        OnBeginHide();
        // Order on completion: OnHidedOver, then the caller's callback, then Destroy if
        // autoDestroy is set; PopupCount drops only when OnDestroy later runs.
        hidecallback(delegate() { OnHidedOver(); if (onhide != null) onhide(); if (autoDestroy) Destroy(this.gameObject); });
    }

    /// <summary>
    /// Signature shared by the Show_ and Hide_ methods, so Show and Hide can hold the chosen
    /// animation and pass it the completion callback.
    /// </summary>
    protected delegate void EventPopupModeCallback(ED_Void callback);
}
