/*
 * Defines the catalogue passed to SoomlaStore.Initialize: no currencies, packs or categories, and
 * one good, a lifetime no-ads item bought through the market.
 */
namespace Soomla.Store
{
    using Soomla;

    public class NORRATEC_StoreAssets : IStoreAssets
    {
        public int GetVersion() {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[]{};
        }

        public VirtualGood[] GetGoods() {
            return new VirtualGood[] {NO_ADS_LTVG};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks() {
            return new VirtualCurrencyPack[]{};
        }

        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[]{};
        }

        /** Static Final Members **/
        public const string NO_ADS_LIFETIME_PRODUCT_ID  = "no_ads";

        /// <summary>
        /// A lifetime good is bought once and kept; the same id serves as item id and market
        /// product id, with 0.99 as the market price.
        /// </summary>
        public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
                "No Ads", 														// name
                "No More Ads!", 												// description
                NO_ADS_LIFETIME_PRODUCT_ID, 									// item id
                new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 0.99));		// the way this virtual good is purchased
    }
}
