// Stand-in for the Soomla store (a plain stand-in for the billing service and the app-store
// market): the asset types, StoreInfo, SoomlaStore, StoreInventory and StoreEvents. The market
// answers every purchase unpaid; only a test's own call (MarketPays) makes it answer paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) => PurchaseType = purchaseType;
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory { }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;
        public PurchaseWithMarket(string productId, double price) => MarketItem = new MarketItem { ProductId = productId, Price = price };
    }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
        public string MarketPriceAndCurrency = "";
    }

    public static class StoreInfo
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> Items = new Dictionary<string, PurchasableVirtualItem>();

        /// <summary>
        /// An unknown product id throws KeyNotFoundException in this stub, while Soomla throws
        /// VirtualItemNotFoundException.
        /// </summary>
        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) => Items[productId];
    }

    public static class SoomlaStore
    {
        /// <summary>Registers the packs; on a later frame reports ready and refreshes the market items.</summary>
        public static bool Initialize(IStoreAssets storeAssets)
        {
            // Only currency packs are registered here, keyed by product id; goods, currencies and
            // categories are ignored, whereas Soomla registers every asset.
            foreach (var pack in storeAssets.GetCurrencyPacks())
                StoreInfo.Items[((PurchaseWithMarket)pack.PurchaseType).MarketItem.ProductId] = pack;
            Engine.After(0f, () =>
            {
                StoreEvents.OnSoomlaStoreInitialized();
                RefreshMarketItemsDetails();
            });
            return true;
        }

        public static void RefreshMarketItemsDetails() => Engine.After(0f, () =>
        {
            var items = StoreInfo.Items.Values.Select(i => ((PurchaseWithMarket)i.PurchaseType).MarketItem).ToList();
            // Here the price string is built from Price, so 0.99 gives "$0.99"; Soomla takes the
            // market's localized price string.
            foreach (var item in items) item.MarketPriceAndCurrency = "$" + item.Price.ToString("0.00", CultureInfo.InvariantCulture);
            StoreEvents.OnMarketItemsRefreshFinished(items);
        });
    }

    public static class StoreInventory
    {
        /// <summary>The market's answer; false (unpaid) unless a test sets it.</summary>
        internal static bool MarketPays;

        public static void BuyItem(string itemId)
        {
            var item = StoreInfo.Items.Values.FirstOrDefault(i => i.ItemId == itemId);
            // Every purchase ends in OnUnexpectedErrorInStore unless MarketPays is set, where
            // Soomla would run the market's purchase flow.
            Engine.After(0f, () =>
            {
                if (MarketPays && item != null)
                    StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
                else
                    StoreEvents.OnUnexpectedErrorInStore("the market did not take payment for " + itemId);
            });
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action OnSoomlaStoreInitialized;
        public static Action<string> OnUnexpectedErrorInStore;
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;

        static StoreEvents() => Reset();

        internal static void Reset()
        {
            OnMarketPurchase = delegate { };
            OnSoomlaStoreInitialized = delegate { };
            OnUnexpectedErrorInStore = delegate { };
            OnMarketItemsRefreshFinished = delegate { };
            StoreInventory.MarketPays = false;
        }
    }
}
