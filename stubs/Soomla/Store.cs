// Stand-in for the Soomla in-app store (Soomla.Store) and its Grow.Highway service: a billing
// stand-in. Initialize takes the store assets; BuyItem asks the market, which here never takes
// payment, so balances stay 0. Only a test's own GiveItem call gives an item.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId { get; }
        public double Price { get; }
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public abstract class VirtualItem
    {
        public string Name { get; }
        public string Description { get; }
        public string ItemId { get; }
        protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; }
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }
    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }
    public class VirtualCategory
    {
        public string Name { get; }
        public List<string> GoodItemIds { get; }
        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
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

        static VirtualItem Find(string itemId) =>
            SoomlaStore.assets?.GetGoods().Cast<VirtualItem>().Concat(SoomlaStore.assets.GetCurrencies())
                .Concat(SoomlaStore.assets.GetCurrencyPacks()).FirstOrDefault(i => i.ItemId == itemId);

        /// <summary>Asks the market for the item; the market here never takes payment.</summary>
        public static void BuyItem(string itemId)
        {
            if (Find(itemId) == null) { Debug.LogError("Store: no item " + itemId); return; }
            Debug.Log("Store: purchase of " + itemId + " not paid");
        }

        public static int GetItemBalance(string itemId) => balances.TryGetValue(itemId, out int n) ? n : 0;

        /// <summary>Gives an item without a purchase; only a test calls it.</summary>
        public static void GiveItem(string itemId, int amount)
        {
            if (Find(itemId) == null) { Debug.LogError("Store: no item " + itemId); return; }
            balances[itemId] = GetItemBalance(itemId) + amount;
        }
    }
}

namespace Grow.Highway
{
    public static class GrowHighway
    {
        public static bool Initialized { get; private set; }
        public static void Initialize() => Initialized = true;
    }
}
