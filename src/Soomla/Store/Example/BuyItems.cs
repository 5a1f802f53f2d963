/*
 * Sets up the Soomla store and handles the results of candy purchases. Start initializes the store
 * with ShopAssets and subscribes the handlers. BuyCandy starts a market purchase, and on success
 * onMarketPurchase adds the pack's candies to the BankCandy balance, shows a message, sends
 * analytics and refreshes the economy and shop UI. The object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * This class is responsible for the initialization of Soomla usage and his event handling(observing)
 */

namespace Soomla.Store.Example
{
	public class BuyItems: MonoBehaviour
	{

		/// <summary>
		/// Points at the most recently awakened instance.
		/// </summary>
		public static BuyItems Instance {
						get;
						private set;
				}

		// Initialization of the class
		void Awake()
		{
			Instance = this;
		}


		// Soomla initialization.
		void Start()
		{
			SoomlaStore.Initialize(new ShopAssets());

			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
			DontDestroyOnLoad(gameObject);
		}
		

		public static void RefreshShop()
		{
			// Completion arrives through StoreEvents.OnMarketItemsRefreshFinished, which each
			// BuyItemButton handles to update its price label.
			SoomlaStore.RefreshMarketItemsDetails();
		}


		/// <summary>
		/// Each pack id adds its own count, e.g. a balance of 25 plus a 100candies purchase saves
		/// 125. An unknown id adds nothing but still runs the two closing calls.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		

		
			if (pvi.ItemId == "40candy") {
			
				PlayerPrefs.SetInt("BankCandy" ,PlayerPrefs.GetInt("BankCandy")+40);//add items purchased
				TitleMenu.OpenInfoWindow("You bought 40 Candies!", false);
				GoogleAnalytics.Client.SendEventHit("Purchase Complete", "40 Candies");
				// Reports a fixed GBP price per pack, not the price string read from the market.
				GoogleAnalytics.Client.SendTransactionHit("40candy", "", "GBP", 0.69f, 0.0f, 0.0f);
			}
			if (pvi.ItemId == "100candies"){
			
				PlayerPrefs.SetInt("BankCandy" ,PlayerPrefs.GetInt("BankCandy")+100);//add items purchased
				TitleMenu.OpenInfoWindow("You bought 100 Candies!", false);
				GoogleAnalytics.Client.SendEventHit("Purchase Complete", "100 Candies");
				GoogleAnalytics.Client.SendTransactionHit("100candies", "", "GBP", 1.49f, 0.0f, 0.0f);
			}
			if (pvi.ItemId == "200candies"){
			
				PlayerPrefs.SetInt("BankCandy" ,PlayerPrefs.GetInt("BankCandy")+200);//add items purchased
				TitleMenu.OpenInfoWindow("You bought 200 Candies!", false);
				GoogleAnalytics.Client.SendEventHit("Purchase Complete", "200 Candies");
				GoogleAnalytics.Client.SendTransactionHit("200candies", "", "GBP", 2.49f, 0.0f, 0.0f);
			}
			if (pvi.ItemId == "400candies"){
			
				PlayerPrefs.SetInt("BankCandy" ,PlayerPrefs.GetInt("BankCandy")+400);//add items purchased
				TitleMenu.OpenInfoWindow("You bought 400 Candies!", false);
				GoogleAnalytics.Client.SendEventHit("Purchase Complete", "400 Candies");
				GoogleAnalytics.Client.SendTransactionHit("400candies", "", "GBP", 3.99f, 0.0f, 0.0f);
			}
			if (pvi.ItemId == "800candies"){
			
				PlayerPrefs.SetInt("BankCandy" ,PlayerPrefs.GetInt("BankCandy")+800);//add items purchased
				TitleMenu.OpenInfoWindow("You bought 800 Candies!", false);
				GoogleAnalytics.Client.SendEventHit("Purchase Complete", "800 Candies");
				GoogleAnalytics.Client.SendTransactionHit("800candies", "", "GBP", 6.99f, 0.0f, 0.0f);
			}
			TitleMenu.UpdateEconomy();//refresh values on UI
			ToggleShop.OpenCloseShop();//close the shop UI

		}
		
		/**
		 * When Soomla is initialized
		 */
		public void onSoomlaStoreInitialized()
		{
		}

		
		/// <summary>
		/// Maps a pack size string to its ShopAssets item and starts the market purchase. An
		/// unmatched size still logs and sends the analytics event but buys nothing.
		/// </summary>
		public static void BuyCandy(string CandyAmount){
			Debug.Log("buying " + CandyAmount + " candies");

			GoogleAnalytics.Client.SendEventHit("Making Purchase", "Buying " + CandyAmount + " candies");
			if (CandyAmount == "40") {
			StoreInventory.BuyItem(ShopAssets.CANDY_40.ItemId);
			}
			if (CandyAmount == "100") {
				StoreInventory.BuyItem (ShopAssets.CANDY_100.ItemId);
			}
			if (CandyAmount == "200") {
				StoreInventory.BuyItem (ShopAssets.CANDY_200.ItemId);
			}
			if (CandyAmount == "400") {
				StoreInventory.BuyItem (ShopAssets.CANDY_400.ItemId);
			}
			if (CandyAmount == "800") {
				StoreInventory.BuyItem (ShopAssets.CANDY_800.ItemId);
			}
		}

		/// <summary>
		/// Any unexpected store error shows the same purchase message and sends a non-fatal
		/// exception hit.
		/// </summary>
		public void onUnexpectedErrorInStore(string message){
			TitleMenu.OpenInfoWindow("There was a problem with your purchase.", false);
			GoogleAnalytics.Client.SendExceptionHit("Problem connecting to in app purchase server",false);

		}
	}
}
