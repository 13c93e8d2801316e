/*
 * Connects the shared LBPopupMenu to game code. On Start it subscribes to store purchases and to
 * the menu's open and close notifications, builds an invisible full-screen mask and removes
 * buttons that should not appear. Opening the menu activates the mask and fades it to 30% black.
 * Touching the mask closes the menu, and closing fades the mask out before deactivating it.
 * OnPopupMenuClick dispatches clicks by button name and raises this class's events, so other code
 * can react without knowing the menu.
 */
using DG.Tweening;
using UnityEngine;

public class PopupMenu : MonoBehaviour
{
    public delegate void EventParamNull();

    /// <summary>
    /// Full-screen touch catcher built in CreateMaskSprite; the open, close and touch handlers use
    /// it without a null check, so it must exist before any of them run.
    /// </summary>
    protected NGUIEventDelegate mMask;

    public event EventParamNull OnClickGoHome;

    public event EventParamNull OnClickTakePhoto;

    public event EventParamNull OnPurchased;

    public event EventParamNull OnMenuOpen;

    public event EventParamNull OnMenuClose;

    private void Start()
    {
        Store.OnStorePurchasedCallback += OnStoreCallback;
        LBPopupMenu.Current.OnCloseMenu += OnClosePopupMenu;
        LBPopupMenu.Current.OnOpenMenu += OnOpenPopupMenu;
        CreateMaskSprite();
        // Removes the store button when a purchase is already recorded at start; OnStoreCallback
        // repeats this check for purchases made later.
        if (Common.IsInAppPurchased()) {
            LBPopupMenu.Current.RemoveButton("store_popup");
        }

        if (WJUtils.IsMoreGameEnabled() == false) {
            LBPopupMenu.Current.RemoveButton("moregame");
        }
    }

    private void OnDestroy()
    {
        // Store.OnStorePurchasedCallback is reached through the type, so unsubscribing keeps a
        // destroyed menu from being called on a later purchase.
        Store.OnStorePurchasedCallback -= OnStoreCallback;
    }

    private void CreateMaskSprite()
    {
        var sprite = NGUITools.AddSprite(gameObject, LBPopupMenu.Current.ButtonAtlas,
            "none", int.MaxValue);
        // Sitting 50 below the menu buttons keeps the mask behind them, so taps on buttons reach
        // the buttons and taps elsewhere hit the mask.
        sprite.depth = LBPopupMenu.Current.ButtonDepth - 50;
        // Starts fully transparent; OnOpenPopupMenu fades alpha up to 0.3.
        sprite.color = new Color(0, 0, 0, 0);
        mMask = sprite.gameObject.AddComponent<NGUIEventDelegate>();
        // A box collider added with its default unit size is scaled with this transform, giving a
        // 2999 by 2999 touch area over the screen.
        mMask.transform.localScale = new Vector3(2999, 2999, 1);
        mMask.gameObject.SetActive(false);
        mMask.gameObject.AddComponent<BoxCollider>();
        mMask.OnTouchBegin += OnTouchMaskSprite;
        mMask.name = "Mask";
    }

    private void OnTouchMaskSprite(NGUIEventDelegate sender)
    {
        LBPopupMenu.Current.CloseMenu(true);
        mMask.RemoveEventFocus();
    }

    private void OnOpenPopupMenu()
    {
        mMask.gameObject.SetActive(true);
        var sprite = mMask.GetComponent<UISprite>();
        // Stops a fade still running from a quick close or reopen, so two tweens never drive alpha
        // at once; SetId(sprite) below is what lets Kill find them.
        DOTween.Kill(sprite);
        DOTween.To(()=>sprite.alpha, a=>sprite.alpha = a, 0.3f, 0.3f).SetEase(Ease.Linear).SetId(sprite);
        if (OnMenuOpen != null) {
            OnMenuOpen();
        }
    }

    private void OnClosePopupMenu()
    {
        var sprite = mMask.GetComponent<UISprite>();
        DOTween.Kill(sprite);
        // Deactivation waits for the fade-out; if the menu reopens first, Kill in OnOpenPopupMenu
        // drops this tween without running OnComplete, so the mask stays active.
        DOTween.To(()=>sprite.alpha, a=>sprite.alpha = a, 0, 0.3f).SetEase(Ease.Linear).SetId(sprite).OnComplete(()=> { 
            mMask.gameObject.SetActive(false);
        });
        if (OnMenuClose != null) {
            OnMenuClose();
        }
    }

    private void OnStoreCallback()
    {
        if (OnPurchased != null) {
            OnPurchased();
        }

        if (Common.IsInAppPurchased()) {
            LBPopupMenu.Current.RemoveButton("store_popup");
        }
    }

    public void OnPopupMenuClick(LBPopupMenu popupMenu)
    {
        // UIButton.current is the NGUI button whose click invoked this handler, so every branch
        // depends on the GameObject names in the menu prefab.
        var name = UIButton.current.name;

        if (name == "camera") {
            if (OnClickTakePhoto != null) {
                OnClickTakePhoto();
            }

            LBPopupMenu.Current.CloseMenu(false);
        } else if (name == "home") {
            Common.PlaySoundEffect("Common:button");
            if (OnClickGoHome != null) {
                OnClickGoHome();
            }
        } else if (name == "store_popup") {
            Store.ShowMainStore(string.Empty);
            LBPopupMenu.Current.CloseMenu(false);
        } else if (name == "menu") {
            Common.PlaySoundEffect("Common:button");
        } else if (name == "music_on") {
            Common.PlaySoundEffect("Common:button");
		} else if (name == "moregame" || name == "moregame_zh") {
            Common.PlaySoundEffect("Common:button");

            WJUtils.ShowMoreGameDialog("20180719pldm", "market://search?q=libiitech&c=apps");
        } else if (name == "rate") {
            InfoDialog.ShowDialog();
            LBPopupMenu.Current.CloseMenu(false);
        } else if (name == "but_gamecenter") {
            Common.PlaySoundEffect("Common:button");
            WJUtils.GameCenterShowLeaderBoard();
        }
    }
}
