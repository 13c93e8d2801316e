/*
 * Builds and runs an in-app purchase popup in two layouts: a mini store focused on one pack,
 * chosen by a non-empty key, and the full store with a scrolling list. ShowMainStore puts the key
 * in the static m_miniKey. Create then instantiates the prefab under "UI Root", fills its labels
 * from message templates and adds the Store component. The awake, start and show callbacks later
 * read that same static key to choose click wiring, depth and auto-scroll. Purchase and restore
 * results come back through OnNotifyIapCallback, which refreshes every registered StoreItem,
 * raises the static purchase event and closes the popup a second later.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using WelneVan;
public class Store : PopupBoxBase
{
	/// <summary>
	/// Callback tag passed with restores; OnNotifyIapCallback accepts it only when the value is
	/// "R". The methods below use the literal 9001 rather than this constant.
	/// </summary>
	public const int RESTORE_TAG = 9001;
	/// <summary>
	/// Callback tag used by StoreItem.OnClickBuy for purchases; OnNotifyIapCallback accepts it with
	/// any value.
	/// </summary>
	public const int PURCHASED_TAG = 9002;
	/// <summary>
	/// Key of the pack shown by the mini store, or empty for the full store. It is static and
	/// shared by all instances, so it must be set before Create, and later lifecycle methods see
	/// the key from the most recent ShowMainStore call.
	/// </summary>
	protected static string m_miniKey = "";
	public delegate void EventStore();
	/// <summary>
	/// Raised after a purchase or an accepted restore, from OnNotifyIapCallback or from
	/// NotifyPurchasedCallback.
	/// </summary>
	public static event EventStore OnStorePurchasedCallback;
	/// <summary>
	/// Lets code outside a store instance raise the purchase event; nothing happens when no handler
	/// is attached.
	/// </summary>
	public static void NotifyPurchasedCallback()
	{
		if (Store.OnStorePurchasedCallback != null)
		{
			Store.OnStorePurchasedCallback();
		}
	}
	/// <summary>
	/// Opens the mini store for a non-empty key and the full store otherwise. For example, "dress"
	/// loads prefab/ministore and keeps only the dress panel visible.
	/// </summary>
	public static Store ShowMainStore(string key="")
	{
		Common.PlaySoundEffect("Common:popup");
		// The key is written to the static field before Create runs, because Create reads it to
		// decide which labels to fill and which panels to hide.
		m_miniKey = key;
		Store store;
		if(key!=null&&key.Length>0)
		{
			m_miniKey = key;
			store = Store.Create("prefab/ministore");
		}

		else
		{
			store = Store.Create("prefab/store");
		}
		return store;
	}

	/// <summary>
	/// Instantiates the prefab under the "UI Root" object and localizes its labels before attaching
	/// the Store component, then returns that component so the caller can attach a close callback.
	/// </summary>
	protected static Store Create(string prefabName)
	{
		GameObject gameObject = GameObject.Find("UI Root");
		GameObject gameObject2 = WJUtils.InstantiatePrefab(prefabName, gameObject);
		GameObject gameObject3 = WJUtils.FindGameObjectByName(gameObject2, "content");
		// Mini layout: sets the discount and full-version texts plus the texts of the three pack
		// panels, and keeps only the panel matching m_miniKey active.
		if(m_miniKey !=null && m_miniKey.Length>0)
		{
			UILabel uILabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "Labeldisccount").GetComponent<UILabel>();
			if (uILabel != null)
			{
				uILabel.text = MessageTemplate.Tem(new object[]{
					"store:Labeldisccount"
				}).Text;
			}

			GameObject fullobj = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "full");
			{
				UILabel uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(fullobj, "fulllabel").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:fulllabel"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(fullobj, "fulllabel02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:fulllabel02"
					}).Text;
				}
			}

			GameObject dressobj = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "dress");
			{
				UILabel uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(dressobj, "Labeldress").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:Labeldress"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(dressobj, "Labeldress02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:Labeldress02"
					}).Text;
				}
			}

			GameObject itemsobj = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "itempack");
			{
				UILabel uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(itemsobj, "Labelitem").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:Labelitem"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(itemsobj, "Labelitem02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:Labelitem02"
					}).Text;
				}
			}

			GameObject gameobj = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "gamepack");
			{
				UILabel uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(gameobj, "Labelgame").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:Labelgame"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(gameobj, "Labelgame02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"ministore:Labelgame02"
					}).Text;
				}

			}

			// Any key other than "dress", "itempack" or "gamepack", such as "full", hides all
			// three pack panels and leaves only the full-version panel.
			if (m_miniKey != "dress") {
				dressobj.SetActive( false );
			}

			if (m_miniKey != "itempack") {
				itemsobj.SetActive( false );
			}

			if (m_miniKey != "gamepack") {
				gameobj.SetActive (false);
			}
		}
		else
		{
			// Full layout: the pack panels sit under "Scroll View" and are looked up as its direct
			// children. This layout also has no-ads and restore labels.
			UILabel uILabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "Labeldisccount").GetComponent<UILabel>();
			if (uILabel != null)
			{
				uILabel.text = MessageTemplate.Tem(new object[]{
					"ministore:Labeldisccount"
				}).Text;
			}

			GameObject fullobj = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "full");
			{
				UILabel uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(fullobj, "fulllabel").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:fulllabel"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(fullobj, "fulllabel02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:fulllabel02"
					}).Text;
				}
			}

			GameObject scobj = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "Scroll View");
			{
				GameObject dressobj = WJUtils.FindGameObjectByName(scobj, "dress");
				UILabel uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(dressobj, "Labeldress").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:Labeldress"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(dressobj, "Labeldress02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:Labeldress02"
					}).Text;
				}

				GameObject itemsobj = WJUtils.FindGameObjectByName(scobj, "itempack");
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(itemsobj, "Labelitem").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:Labelitem"
					}).Text;
				}
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(itemsobj, "Labelitem02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:Labelitem02"
					}).Text;
				}

				GameObject gameobj = WJUtils.FindGameObjectByName(scobj, "gamepack");
				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(gameobj, "Labelgame").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:Labelgame"
					}).Text;
				}

				uILabel2 = WJUtils.FindGameObjectByNameInAllChildren(gameobj, "Labelgame02").GetComponent<UILabel>();
				if (uILabel2 != null)
				{
					uILabel2.text = MessageTemplate.Tem(new object[]{
						"store:Labelgame02"
					}).Text;
				}
			}


			uILabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "noadlabel").GetComponent<UILabel>();
			if (uILabel != null)
			{
				uILabel.text = MessageTemplate.Tem(new object[]{
					"store:noadlabel"
				}).Text;
			}

			uILabel = WJUtils.FindGameObjectByNameInAllChildren(gameObject3, "restorelabel").GetComponent<UILabel>();
			if (uILabel != null)
			{
				uILabel.text = MessageTemplate.Tem(new object[]{
					"store:restorelabel"
				}).Text;
			}
		}
		return gameObject2.AddComponent<Store>();
	}

	/// <summary>
	/// Wires the buttons and records whether ads are showing so OnHidedOver can restore them. In
	/// the mini store it also hooks the "gostore" object to open the full store, and then it starts
	/// the popup animation.
	/// </summary>
	protected override void SuperAwake()
	{
		base.SuperAwake ();
		this.Init ();
		// Taken here, before the show sequence hides the ads, so it reflects the state the store
		// must restore on close.
		this.mIsAdsVisible = WJUtils.IsAdsVisible ();
		if (m_miniKey.Length > 0) {
			GameObject obj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "gostore");
			if (obj != null) {
				obj.AddComponent<NGUIEventDelegate> ().OnSingleClick += this.OnClickGoStore;
			}
		}
		this.Show (null, PopupBoxBase.PopupMode.ScaleOutbackWithAlpha);
	}
	/// <summary>
	/// Hides visible ads as soon as the store starts, then runs SuperStart for position and depth.
	/// </summary>
	private void Start()
	{
		bool isBannerVisible = WJUtils.IsAdsVisible();
		if (isBannerVisible == true) { 
			WJUtils.HideAds ();
		}
		this.SuperStart ();
	}
	protected override void SuperStart()
	{
		base.SuperStart();
		// Places the popup at z -500 and sets widget and collider depth to 5200 for the mini store
		// or 5500 for the full store, so a full store opened from a mini store is drawn above it.
		base.transform.localPosition = new Vector3 (0f, 0f, -500f);

		if (m_miniKey.Length > 0)
		{
			GameUtils.setGameObjectDepth(base.gameObject, 5200);
			GameUtils.setBoxcolliderDepth (base.gameObject, 5200);
		}
		else
		{
			GameUtils.setGameObjectDepth(base.gameObject, 5500);
			GameUtils.setBoxcolliderDepth (base.gameObject, 5500);
		}
	}
	/// <summary>
	/// Refreshes the scroll view's position and sets its horizontal scroll bar to 1, the far end.
	/// It then starts WJNGUITools automatic scrolling with arguments 5 and 0.
	/// </summary>
	protected void startMoveScroll()
	{
		GameObject content = WJUtils.FindGameObjectByName(base.gameObject, "content");
		UIScrollView scrollView = WJUtils.FindGameObjectByNameInAllChildren(content, "Scroll View").GetComponent<UIScrollView>();
		scrollView.UpdatePosition();
		scrollView.horizontalScrollBar.value = 1;

		WJNGUITools.ScrollViewAutoScroll(scrollView, 5, 0);
	}

	protected override void OnShowedOver()
	{
		base.OnShowedOver();
		// Only the full store scrolls. The half-second delay lets the layout settle after the
		// popup appears, and CancelInvoke keeps repeated show events from queuing the scroll
		// twice.
		if ( m_miniKey.Length <= 0 )
		{
			base.CancelInvoke("startMoveScroll");
			base.Invoke("startMoveScroll", 0.5f);
		}
	}
	protected override void OnBeginShow()
	{
		base.OnBeginShow();
		if(this.mIsAdsVisible)
		{
			WJUtils.HideAds();
		}
	}
	/// <summary>
	/// Brings ads back after the hide animation if they were visible when this store woke.
	/// OnClickGoStore clears the flag so that handing off to the full store does not show them.
	/// </summary>
	protected override void OnHidedOver()
	{
		base.OnHidedOver();
		if (this.mIsAdsVisible)
		{
			Common.ShowAdsLastPos();
		}
	}
	/// <summary>
	/// Stores a callback that OnClickClose runs, including on the automatic close after a purchase,
	/// unless bInvokeCloseEvent is false.
	/// </summary>
	public void SetStoreCloseEnd(ED_Void finishEvent)
	{
		this.mFinishEvent = finishEvent;
	}
	protected void OnClickRestore()
	{
		WJUtils.InAppRestore(9001, new WJUtils.OnActionCallbackDelegate(this.OnNotifyIapCallback));
	}
	/// <summary>
	/// This is also the target of the delayed close after a purchase. CancelInvoke drops that
	/// pending call when the user closes first, so Hide runs once.
	/// </summary>
	protected void OnClickClose()
	{
		if (this.bInvokeCloseEvent && this.mFinishEvent != null)
		{
			this.mFinishEvent();
		}
		base.CancelInvoke("OnClickClose");
		base.Hide(null, true);
	}

	/// <summary>
	/// Swaps the mini store for the full one. The ads flag is cleared so this store's hide does not
	/// re-show ads, and the close event is suppressed for this close and then re-armed, so the
	/// finish callback moves to the new store and fires when that one closes. ShowMainStore("")
	/// also resets the shared m_miniKey to empty.
	/// </summary>
	public void OnClickGoStore(NGUIEventDelegate sender )
	{
		this.mIsAdsVisible = false;
		this.bInvokeCloseEvent = false;
		this.OnClickClose ();
		this.bInvokeCloseEvent = true;
		Store store = ShowMainStore( "" );
		store.SetStoreCloseEnd( this.mFinishEvent );
	}
	/// <summary>
	/// Handles purchases (tag 9002, any value) and restores (tag 9001 with value "R"). Any other
	/// combination, such as tag 9001 with another value, does nothing.
	/// </summary>
	public void OnNotifyIapCallback(int callbackTag, string callbackValue)
	{
		if (callbackTag == 9002 || (callbackTag == 9001 && callbackValue == "R"))
		{
			bool isCloseStore = true;
			string value = callbackValue;
			// Records an analytics event only for recognized product ids. Other values skip the
			// logging but still refresh the items and close the store.
			if (object.Equals("lb20180604pldessertgetall", value))
			{
				WJUtils.UmengEvent("purchased", "full_version");
			}

			else if (object.Equals("lb20180604pldessertnoads", value))
			{
				WJUtils.UmengEvent("purchased", "no_ads");
			}

			else if (object.Equals("lb20180604pldessertproppack", value))
			{
				WJUtils.UmengEvent("purchased", "prop_pack");
			}

			else if (object.Equals("lb20180604pldessertdresspack", value))
			{
				WJUtils.UmengEvent("purchased", "dessert_pack");
			}

			else if (object.Equals("lb20180604pldessertsweetpack", value))
			{
				WJUtils.UmengEvent("purchased", "outfit_pack");
			}

			// Each StoreItem registered itself in its Start, so marking each one dirty redraws its
			// purchased or price state.
			for (int i = 0; i < this.StoreItems.Count; i++)
			{
				this.StoreItems[i].Dirty();
			}
			if (Store.OnStorePurchasedCallback != null)
			{
				Store.OnStorePurchasedCallback();
			}
			// Closes one second after the result. Cancelling first keeps several callbacks from
			// stacking up closes.
			if (isCloseStore)
			{
				base.CancelInvoke("OnClickClose");
				base.Invoke("OnClickClose", 1f);
			}
		}
	}
	/// <summary>
	/// Binds close and restore clicks. The restore button, if present, is then deactivated, so
	/// restore is not reachable from this popup.
	/// </summary>
	protected void Init()
	{
		this.mBtnClose = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "close").GetComponent<UIButton>();
		this.mBtnClose.onClick.Add(new EventDelegate( new EventDelegate.Callback(this.OnClickClose)));
		GameObject gameObject = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "restore");
		if (gameObject != null)
		{
			this.mBtnRestore = gameObject.GetComponent<UIButton>();
			this.mBtnRestore.onClick.Add(new EventDelegate( new EventDelegate.Callback(this.OnClickRestore)));
		}
		if (this.mBtnRestore != null)
		{
			this.mBtnRestore.gameObject.SetActive(false);
		}

	}
	/// <summary>
	/// Builds the lock key from a three-digit index: 7 gives "p007" and 12 gives "p012".
	/// </summary>
	public static bool isUnlockedMiniGame(int foodIndex)
	{
		return !PBase.isGameLocked ("p" + foodIndex.ToString ("D3"));
	}
	/// <summary>
	/// Thin wrappers over the Common purchase checks.
	/// </summary>
	public static bool isUnlockedItem()
	{
		return Common.IsItemPurchased ();
	}
	public static bool isUnlockedGame()
	{
		return Common.IsGamePurchased ();
	}

	public static bool isUnlockedLibbyDress()
	{
		return Common.IsDressPurchased ();
	}
	public static bool isUnlockedAll()
	{
		return Common.IsInAppPurchased();
	}

	/// <summary>
	/// Whether ads were visible when the store woke; decides whether OnHidedOver shows them again.
	/// </summary>
	protected bool mIsAdsVisible;
	protected UIButton mBtnRestore;
	protected UIButton mBtnClose;
	private ED_Void mFinishEvent;
	/// <summary>
	/// When false, OnClickClose skips mFinishEvent. Only OnClickGoStore lowers it, around its own
	/// close.
	/// </summary>
	private bool bInvokeCloseEvent = true;
	/// <summary>
	/// Filled by each child StoreItem at Start and walked after purchases; hidden from the
	/// inspector.
	/// </summary>
	[HideInInspector]
	public List<StoreItem> StoreItems = new List<StoreItem>();
	/// <summary>
	/// Pack kinds matching the panel names used by both store layouts.
	/// </summary>
	public enum StoreType
	{
		gamepack,
		itempack,
		dress,
		full
	}
}
