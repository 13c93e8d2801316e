/*
 * Runs the home screen's four buttons: parent area, info, store and sound. Start subscribes to the
 * store-purchase and mute events, sets the store button's visibility and the sound sprite, records
 * each button's local position and wires the clicks. OnDestroy unsubscribes from both events.
 * MoveOut snaps the buttons off their recorded positions and MoveIn tweens them back, so both
 * depend on the positions saved in Start.
 */
using UnityEngine;
using DG.Tweening;

public class HomeToolbar : MonoBehaviour
{
    public GameObject mForParentBtn;
    public GameObject mInfoBtn;
    public GameObject mStoreBtn;
    public GameObject mMusicBtn;

    void Awake()
    {
    }
    
    void Start()
    {
        // These are static events, so the matching removal in OnDestroy keeps a destroyed toolbar
        // from being called.
        Store.OnStorePurchasedCallback += OnStoreCallback;
        WJSound2D.OnMuteCallback += OnMuteCallback;

        // The store button is hidden once the in-app purchase is recorded.
        if (Common.IsInAppPurchased())
        {
            mStoreBtn.SetActive(false);
        }
        // The sound button shows "uiButton016" when muted and "uiButton015" otherwise. Both the
        // sprite and the button's normal sprite are set, so the button returns to the right image
        // after press or hover.
        if (WJSound2D.Mute)
        {
            mMusicBtn.GetComponent<UISprite>().spriteName = "uiButton016";
            mMusicBtn.GetComponent<UIButton>().normalSprite = "uiButton016";
        }
        else
        {
            mMusicBtn.GetComponent<UISprite>().spriteName = "uiButton015";
            mMusicBtn.GetComponent<UIButton>().normalSprite = "uiButton015";
        }

        // Saved before any MoveOut, so MoveIn has resting positions to return to.
        DataManagerShortcuts.SaveCurrentLocalPosition(mForParentBtn);
        DataManagerShortcuts.SaveCurrentLocalPosition(mInfoBtn);
        DataManagerShortcuts.SaveCurrentLocalPosition(mStoreBtn);
        DataManagerShortcuts.SaveCurrentLocalPosition(mMusicBtn);

        mForParentBtn.AddComponent<NGUIEventDelegate>().OnSingleClick += OnButtonClick;
        mInfoBtn.AddComponent<NGUIEventDelegate>().OnSingleClick += OnButtonClick;
        mStoreBtn.AddComponent<NGUIEventDelegate>().OnSingleClick += OnButtonClick;
        mMusicBtn.AddComponent<NGUIEventDelegate>().OnSingleClick += OnButtonClick;

        // Places the toolbar's widgets and colliders at depth 4500, so they draw and take touches
        // above content at lower depths.
        GameUtils.setGameObjectDepth(gameObject, 4500);
        GameUtils.setBoxcolliderDepth(gameObject, 4500);
    }

    void OnDestroy()
    {
        Store.OnStorePurchasedCallback -= OnStoreCallback;
        WJSound2D.OnMuteCallback -= OnMuteCallback;
    }

    void OnStoreCallback()
    {
        // Checking mStoreBtn covers the event firing after the button object has been destroyed.
        if (Common.IsInAppPurchased() && mStoreBtn)
        {
            mStoreBtn.SetActive(false);
        }
    }

    void OnMuteCallback(bool isMute)
    {
        if (isMute)
        {
            mMusicBtn.GetComponent<UISprite>().spriteName = "uiButton016";
            mMusicBtn.GetComponent<UIButton>().normalSprite = "uiButton016";
        }
        else
        {
            mMusicBtn.GetComponent<UISprite>().spriteName = "uiButton015";
            mMusicBtn.GetComponent<UIButton>().normalSprite = "uiButton015";
        }
    }

    void OnButtonClick(NGUIEventDelegate sender)
    {
        // Buttons are told apart by GameObject name, so renaming one in the scene stops its branch
        // from running.
        string goName = sender.name;
        // Returns early when WJUtils.CanClick rejects this name for the 0.5 second interval.
        if (!WJUtils.CanClick(goName, 0.5f))
        {
            return;
        }

        WJSound2D.PlayEffect(goName, false, 1f, 0f);

        if (goName == "forParent")
        {
			Common.PlaySoundEffect("Common:button");
            WJUtils.ShowForParentDialog("YOUR_APP_ID", "http://studio.example/for_parents.html");
        }
        else if (goName == "store")
        {
            Store store = Store.ShowMainStore(string.Empty);
            if (store != null)
            {
                // Other overlay buttons are hidden while the store is open and shown again from
                // the store's close callback.
                WJUtils.HideMoreGameButton();
                WJUtils.HideHuaweiSignInButton();
                store.SetStoreCloseEnd(() =>
                {
                    WJUtils.ShowMoreGameButton(-1, -1, 74, 74, "YOUR_APP_ID", "market://search?q=studiodev&c=apps", '1', false);
                    WJUtils.ShowHuaweiSignInButton();
                });
            }
        }
        else if (goName == "info")
        {
            InfoDialog.ShowDialog();
        }
        else if (goName == "sound")
        {
            // Flips the shared mute setting; this branch does not change the sprite itself.
            WJSound2D.Mute = !WJSound2D.Mute;
        }
    }

    public void MoveOut()
    {
        // The parent button moves 80 units up and the other three 80 units down from their saved
        // positions, with no tween.
        Vector3 forParenttarget = DataManagerShortcuts.GetSavedLocalPositon(mForParentBtn);
        forParenttarget.y += 80f;
        mForParentBtn.transform.localPosition = forParenttarget;

        Vector3 infoTtarget = DataManagerShortcuts.GetSavedLocalPositon(mInfoBtn);
        infoTtarget.y -= 80f;
        mInfoBtn.transform.localPosition = infoTtarget;
        
        Vector3 storeTarget = DataManagerShortcuts.GetSavedLocalPositon(mStoreBtn);
        storeTarget.y = storeTarget.y - 80;
        mStoreBtn.transform.localPosition = storeTarget;
        
        Vector3 muteTarget = DataManagerShortcuts.GetSavedLocalPositon(mMusicBtn);
        muteTarget.y = muteTarget.y - 80;
        mMusicBtn.transform.localPosition = muteTarget;
    }

    public void MoveIn()
    {
        // Each button tweens back to its saved Y over 0.5 seconds with Ease.OutBack, which
        // overshoots slightly before settling; X and Z are not changed.
        mForParentBtn.transform.DOLocalMoveY(DataManagerShortcuts.GetSavedLocalPositon(mForParentBtn).y, 0.5f).SetEase(Ease.OutBack);
        mInfoBtn.transform.DOLocalMoveY(DataManagerShortcuts.GetSavedLocalPositon(mInfoBtn).y, 0.5f).SetEase(Ease.OutBack);
        mStoreBtn.transform.DOLocalMoveY(DataManagerShortcuts.GetSavedLocalPositon(mStoreBtn).y, 0.5f).SetEase(Ease.OutBack);
        mMusicBtn.transform.DOLocalMoveY(DataManagerShortcuts.GetSavedLocalPositon(mMusicBtn).y, 0.5f).SetEase(Ease.OutBack);
    }
}
