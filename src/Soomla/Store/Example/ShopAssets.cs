/*
 * Declares the store catalogue handed to Soomla through IStoreAssets: one candy currency and five
 * market-purchased packs that credit it, with no goods or categories.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

namespace Soomla.Store.Example
{
		public class ShopAssets : IStoreAssets {

				/** Static Final Members **/
				public const string CANDY_CURRENCY_ITEM_ID		= "candy_currency";
				
				/// <summary>
				/// Each pack ID is passed both as the pack's item ID and as the market product ID
				/// given to its PurchaseWithMarket.
				/// </summary>
				public const string CANDY_40_ID 						= "40candy";
				public const string CANDY_100_ID 						= "100candies";
				public const string CANDY_200_ID 						= "200candies";
				public const string CANDY_400_ID 						= "400candies";
				public const string CANDY_800_ID 						= "800candies";	
				
				/** Virtual Currencies **/
				public static VirtualCurrency CANDY_CURRENCY = new VirtualCurrency(
						"Candies",									// name
						"",											// description
						CANDY_CURRENCY_ITEM_ID						// item id
				);
				
				/** Virtual Currency Packs **/
				public static VirtualCurrencyPack CANDY_40 = new VirtualCurrencyPack(
						"40 Candies",									// name
						"Buys 40 Candies",								// description
						CANDY_40_ID,									// item id
						40,												// amount
						CANDY_CURRENCY_ITEM_ID,							// currency id
						new PurchaseWithMarket (CANDY_40_ID, 0.99
						));	
						
				/// <summary>
				/// Larger packs give more candy per unit of price: 40 for 0.99 is about 40 per
				/// unit, 100 for 1.99 about 50, and 800 for 9.99 about 80.
				/// </summary>
				public static VirtualCurrencyPack CANDY_100 = new VirtualCurrencyPack(
						"100 Candies",									// name
						"Buys 100 Candies",								// description
						CANDY_100_ID,									// item id
						100,											// amount
						CANDY_CURRENCY_ITEM_ID,							// currency id
						new PurchaseWithMarket (CANDY_100_ID, 1.99
						));
						
				public static VirtualCurrencyPack CANDY_200 = new VirtualCurrencyPack(
						"200 Candies",									// name
						"Buys 200 Candies",								// description
						CANDY_200_ID,									// item id
						200,											// amount
						CANDY_CURRENCY_ITEM_ID,							// currency id
						new PurchaseWithMarket (CANDY_200_ID, 3.99
						));
						
				public static VirtualCurrencyPack CANDY_400 = new VirtualCurrencyPack(
						"400 Candies",									// name
						"Buys 400 Candies",								// description
						CANDY_400_ID,									// item id
						400,											// amount
						CANDY_CURRENCY_ITEM_ID,							// currency id
						new PurchaseWithMarket (CANDY_400_ID, 5.99
						));
						
				public static VirtualCurrencyPack CANDY_800 = new VirtualCurrencyPack(
						"800 Candies",									// name
						"Buys 800 Candies",								// description
						CANDY_800_ID,									// item id
						800,											// amount
						CANDY_CURRENCY_ITEM_ID,							// currency id
						new PurchaseWithMarket (CANDY_800_ID, 9.99
						));				
		
				/** IStoreAssets Methods **/
				public int GetVersion() {
					// Returns a fixed version of 0 for this catalogue.
					return 0;
				}
				
				public VirtualCurrency[] GetCurrencies() {
					// A new array is built on every call, but it holds the same static instance,
					// so all callers share one currency object.
					return new VirtualCurrency[]{CANDY_CURRENCY};
				}
			
				public VirtualGood[] GetGoods() {
					// An empty array rather than null: the catalogue sells no VirtualGood items,
					// only currency packs.
					return new VirtualGood[0];
				}
			
				public VirtualCurrencyPack[] GetCurrencyPacks() {
					// The packs come back in ascending size, the order in which they are declared.
					return new VirtualCurrencyPack[]{CANDY_40,CANDY_100,CANDY_200,CANDY_400,CANDY_800};
				}
				
				public VirtualCategory[] GetCategories() {
					// No categories either, again as an empty array.
					return new VirtualCategory[]{};
				}			
			
				
			
		}

}
