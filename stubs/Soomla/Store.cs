// Stand-in for the Soomla in-app store (Soomla.Store) and its Grow.Highway service: a billing
// stand-in. Initialize takes the store assets; BuyItem asks the market, which here never takes
// payment, so balances stay 0. Only a test's own GiveItem call gives an item.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public class PurchaseWithMarket
    {
        public PurchaseWithMarket(string productId, double price) { }
    }

    public class VirtualCurrency { }
    public class VirtualCurrencyPack { }
    public class VirtualCategory { }

    public abstract class VirtualGood
    {
        public string ItemId { get; }
        protected VirtualGood(string itemId) { ItemId = itemId; }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(itemId) { }
    }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;
        public static bool Initialized => assets != null;

        public static bool Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            StoreInventory.balances.Clear();
            StoreEvents.OnSoomlaStoreInitialized();
            return true;
        }
    }

    public static class StoreInventory
    {
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        static bool Known(string itemId) => SoomlaStore.assets != null && SoomlaStore.assets.GetGoods().Any(g => g.ItemId == itemId);

        /// <summary>Asks the market for the item; the market here never takes payment.</summary>
        public static void BuyItem(string itemId)
        {
            if (!Known(itemId)) { Debug.LogError("Store: no item " + itemId); return; }
            Debug.Log("Store: purchase of " + itemId + " not paid");
        }

        public static int GetItemBalance(string itemId) => balances.TryGetValue(itemId, out int n) ? n : 0;

        /// <summary>Gives an item without a purchase; only a test calls it.</summary>
        public static void GiveItem(string itemId, int amount)
        {
            if (!Known(itemId)) { Debug.LogError("Store: no item " + itemId); return; }
            balances[itemId] = GetItemBalance(itemId) + amount;
        }
    }
}

namespace Grow.Highway
{
    public static class GrowHighway
    {
        /// <summary>There is no service to connect to here.</summary>
        public static void Initialize() { }
    }
}
