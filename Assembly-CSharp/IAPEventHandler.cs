/*
 * Listens to Soomla store events and credits coins when a pack purchase completes, by matching the
 * item id against the IAP constants. dm is looked up 0.1 s after Start, so onItemPurchased relies
 * on that lookup having run. The other two handlers do nothing, and OnDestroy removes all three
 * subscriptions.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System;

public class IAPEventHandler : MonoBehaviour {

	private DataManager dm;
	
	void Start () {
		StoreEvents.OnMarketPurchase += onMarketPurchase;	
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		Invoke ("WaitForInit", 0.1f);

	}
	void WaitForInit() {
		GameObject tmp = GameObject.Find("Cthulhu");
		dm = tmp.GetComponent<DataManager>();
	}
	
	void Update () {
	
	}
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, string payload, string orderId){
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload){
		
		switch(pvi.ItemId) {
		case IAP.SMALL_PACK_PRODUCT_ID: 
			// Each pack first calls DisableOldGold, then adds its amount scaled by shuffle: 500
			// for small, 2500 for big and donate.
			dm.Cthulhu.DisableOldGold();
			dm.Cthulhu.ChangeCoins (500*dm.Cthulhu.shuffle);
			break;
		case IAP.BIG_PACK_PRODUCT_ID: 
			dm.Cthulhu.DisableOldGold();
			dm.Cthulhu.ChangeCoins (2500*dm.Cthulhu.shuffle);
			break;
		case IAP.DONATE_PACK_PRODUCT_ID: 
			dm.Cthulhu.DisableOldGold();
			dm.Cthulhu.ChangeCoins (2500*dm.Cthulhu.shuffle);
			// The donate pack also reports full (100) progress on an achievement.
			Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0, (bool success) => {
				// This optional callback will tell you if it was successful
			});
			break;
		}
		
	}
	
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded){
	}

	static Dictionary<string, int> dictTransInt32 = null;
	static Action<bool> callbackPurchase = null;

	void OnDestroy () {
		StoreEvents.OnMarketPurchase -= onMarketPurchase;	
		StoreEvents.OnItemPurchased -= onItemPurchased;
		StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;		
	}
}
