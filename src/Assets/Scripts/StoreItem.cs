/*
 * Represents one purchasable entry in a Store popup. At Start it finds its parent Store and child
 * widgets and registers itself in the store's StoreItems list. A click looks up the StoreTemplate
 * named after the GameObject, starts a purchase with its IapId and forwards the result to the
 * store, and OnDoRefresh redraws the entry as purchased or priced.
 */
using UnityEngine;
public class StoreItem : DirtyObject
{
	protected UISprite mBackground;

	protected UILabel mPrice;

	protected UISprite mPurchased;

	protected UIButton mButton;

	protected UILabel mGeo;

	public Store TargetStore;
	private void Start()
	{
		this.TargetStore = NGUITools.FindInParents<Store>(base.gameObject);
		this.mBackground = base.GetComponent<UISprite>();
		this.mPrice = WJUtils.FindGameObjectByNameInAllChildren(base.gameObject, "price").GetComponent<UILabel>();

		if (WJUtils.FindGameObjectByNameInAllChildren (base.gameObject, "purchased") != null) {
			this.mPurchased = WJUtils.FindGameObjectByNameInAllChildren (base.gameObject, "purchased").GetComponent<UISprite> ();
		}
		this.mButton = base.GetComponent<UIButton>();
		// The handler is bound by method name, so renaming OnClickBuy breaks the click.
		this.mButton.onClick.Add(new EventDelegate(this, "OnClickBuy"));
		// Registration must happen here, because Store.OnNotifyIapCallback refreshes only items in
		// this list.
		this.TargetStore.StoreItems.Add(this);
	}
	protected void OnClickBuy()
	{
		StoreTemplate st = StoreTemplate.Tem(new object[]{base.gameObject.name});
		// Uses the purchase tag so the store accepts the result whatever its value.
		WJUtils.InAppPurchase(9002, st.IapId, delegate(int callbackTag, string callbackValue)
		{
			string text = gameObject.name;
			this.TargetStore.OnNotifyIapCallback(callbackTag, callbackValue);
		});
	}
	protected override void OnDoRefresh()
	{
		base.OnDoRefresh();
		StoreTemplate st = StoreTemplate.Tem(new object[]{base.gameObject.name});
		bool purchased = false;
		// The template key picks the purchase check. A bought no-ads entry is hidden outright, and
		// an unknown key logs an error and is drawn as not purchased.
		if (st.key == "full")
		{
			purchased = Common.IsInAppPurchased();
		}
		else if (st.key == "gamepack")
		{
			purchased = Common.IsGamePurchased();
		}
		else if (st.key == "itempack")
		{
			purchased = Common.IsItemPurchased();
		}
		else if (st.key == "noads")
		{
			purchased = Common.IsAdsRemoved();
			if (purchased)
			{
				base.gameObject.SetActive(false);
			}
		}
		else if (st.key == "dress")
		{
			purchased = Common.IsDressPurchased();
		}
		else
		{
			Debug.LogError("商店项名字错误，不是一个商店项！！！");
		}
		// Purchased entries stop taking clicks and show their badge instead of a price. Otherwise
		// the price text is fetched for the template's IapId on every refresh.
		if (purchased)
		{
			base.GetComponent<Collider>().enabled = false;
			if(this.mPurchased != null)
			{
				this.mPurchased.gameObject.SetActive( true );
			}
			this.mPrice.gameObject.SetActive(false);
		}
		else
		{
			base.GetComponent<Collider>().enabled = true;
			if(this.mPurchased != null)
			{
				this.mPurchased.gameObject.SetActive( false );
			}
			this.mPrice.gameObject.SetActive(true);
			this.mPrice.text = Common.GetProductPriceByIapId(st.IapId);
		}
	}
}
