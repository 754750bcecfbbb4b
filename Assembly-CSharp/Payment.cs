using UnityEngine;
using Soomla.Store;

/// <summary>
/// The coin shop dialog. Its pack buttons ask the store for one of the IAP packs; IAPEventHandler
/// beside it grants the coins when the store reports the purchase.
/// </summary>
public class Payment : MonoBehaviour {

	public void Buy(string itemId){
		StoreInventory.BuyItem(itemId);
	}

	public void Close(){
		Destroy(gameObject);
	}
}
