namespace Soomla.Store {
/// <summary>
/// Store catalogue handed to SoomlaStore.Initialize: one currency and three currency packs, with no
/// goods or categories.
/// </summary>
public class IAP : IStoreAssets {
	
	public int GetVersion()
	{
		// Store asset version number passed to Soomla.
		return 1;
	}
	
	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[]{GOLD_COINS};
	}
	
	public VirtualGood[] GetGoods()
	{
		return new VirtualGood[0];
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[]{SMALL_PACK, BIG_PACK, DONATE_PACK};
	}
	
	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[]{};
	}

	public NonConsumableItem[] GetNonConsumableItems() {
		return new NonConsumableItem[]{};
	}

	/// <summary>
	/// These IDs are matched in IAPEventHandler.onItemPurchased; changing one here without there
	/// stops that pack granting coins.
	/// </summary>
	public const string GOLD_COIN_ITEM_ID    = "coins";
	public const string SMALL_PACK_PRODUCT_ID = "small";
	public const string BIG_PACK_PRODUCT_ID = "big";
	public const string DONATE_PACK_PRODUCT_ID = "donate";

	public static VirtualCurrency GOLD_COINS = new VirtualCurrency(
		"Gold Coins",
		"",
		GOLD_COIN_ITEM_ID
		);

	public static VirtualCurrencyPack SMALL_PACK = new VirtualCurrencyPack(
		"X Coins",                                   // name
		"Test refund of an item",                           // description
		SMALL_PACK_PRODUCT_ID,                            // item id
		10,                                                // number of currency units
		GOLD_COIN_ITEM_ID,                   // the currency associated with this pack
		new PurchaseWithMarket(SMALL_PACK_PRODUCT_ID, .99))  ;   // the way this pack can be acquired
	
	
	public static VirtualCurrencyPack BIG_PACK = new VirtualCurrencyPack(
		"Y Coins",                                   // name
		"Test cancellation of an item",                           // description
		BIG_PACK_PRODUCT_ID,                            // item id
		50,                                                // number of currency units
		GOLD_COIN_ITEM_ID,                   // the currency associated with this pack
		new PurchaseWithMarket(BIG_PACK_PRODUCT_ID, 1.99))  ;   // the way this pack can be acquired  
	
  

	public static VirtualCurrencyPack DONATE_PACK = new VirtualCurrencyPack(
		"Y Muffins",                                   // name
		"Test purchase of an item",                           // description
		DONATE_PACK_PRODUCT_ID,                            // item id
		50,                                                // number of currency units
		GOLD_COIN_ITEM_ID,                   // the currency associated with this pack
		new PurchaseWithMarket(DONATE_PACK_PRODUCT_ID, 4.99))  ;   // the way this pack can be acquired  
}
}
