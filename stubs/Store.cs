// Stand-in for the in-app store (Soomla.Store, not here). Its market answers every purchase
// unpaid: it prints so and grants nothing. Only a test's own call may set AnswersPaid; then a
// purchase raises the store's events for that item.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public class VirtualItem
    {
        public string Name, Description, ItemId;
        public VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }

    public class VirtualGood { }
    public class VirtualCategory { }
    public class NonConsumableItem { }
    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, string, string> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;

        internal static void Purchased(VirtualCurrencyPack pack, VirtualCurrency currency, int balance)
        {
            // The token and the order id are fixed strings, not the values a market returns.
            OnMarketPurchase?.Invoke(pack, "stand-in token", "", "stand-in order");
            OnItemPurchased?.Invoke(pack, "");
            OnCurrencyBalanceChanged?.Invoke(currency, balance, pack.CurrencyAmount);
        }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;
        /// <summary>
        /// Holds one balance for all currencies, whereas the real store keeps a balance for each
        /// currency.
        /// </summary>
        internal static int balance;

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            Engine.Print($"store: ready with {storeAssets.GetCurrencyPacks().Length} packs");
        }

        internal static void Reset()
        {
            assets = null;
            balance = 0;
            StoreInventory.AnswersPaid = false;
        }
    }

    public static class StoreInventory
    {
        /// <summary>Set only by a test's own call; the market stand-in answers unpaid otherwise.</summary>
        public static bool AnswersPaid;

        public static void BuyItem(string itemId)
        {
            var pack = SoomlaStore.assets?.GetCurrencyPacks().FirstOrDefault(p => p.ItemId == itemId);
            if (pack == null)
            {
                Engine.Print("store: no item " + itemId);
                return;
            }
            if (!AnswersPaid)
            {
                Engine.Print($"store: purchase of {itemId} answered unpaid, nothing granted");
                return;
            }
            SoomlaStore.balance += pack.CurrencyAmount;
            Engine.Print($"store: purchase of {itemId} paid");
            StoreEvents.Purchased(pack, SoomlaStore.assets.GetCurrencies().First(c => c.ItemId == pack.CurrencyItemId), SoomlaStore.balance);
        }
    }
}
