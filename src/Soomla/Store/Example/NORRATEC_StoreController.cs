using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example {
	/// <summary>
	/// This class initializes our game economy.
	/// </summary>
	public class NORRATEC_StoreController : MonoBehaviour {
		/** Static Members **/
		
		public static List<VirtualGood> VirtualGoods = null;
		
		/** MonoBehaviour Functions **/
		
		void Start() {
            // Highway is initialised before the store.
            Grow.Highway.GrowHighway.Initialize();
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			
			// first initialize SoomlaStore
			if(!SoomlaStore.Initialized) {
				// SoomlaStore.Initialize() initializes the store with specified saved 
				// data from a previous initialization (if any) and with the
				// specified game economy
				SoomlaStore.Initialize(new NORRATEC_StoreAssets());
			}
		}
		
		public void onSoomlaStoreInitialized() {
		}
		
		void Update() {
		}
		
		/** Public functions **/
        public void BuyNoAdsItem()
        {
            // Purchase goes through the market; the balance updates only after the store confirms.
            StoreInventory.BuyItem(NORRATEC_StoreAssets.NO_ADS_LIFETIME_PRODUCT_ID);
        }

        /// <summary>
        /// A lifetime good's balance is nonzero once owned, so any nonzero value counts as bought.
        /// </summary>
        public static bool IsNoAdsBuyed()
        {
            int tempInit = StoreInventory.GetItemBalance(NORRATEC_StoreAssets.NO_ADS_LIFETIME_PRODUCT_ID);
            if (tempInit == 0) return false;
            else return true;
        }
	}
}
