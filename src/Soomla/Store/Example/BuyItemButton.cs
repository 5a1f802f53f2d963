/*
 * Labels a candy pack button with its store price and starts a purchase on click. At start it
 * shows a price cached in PlayerPrefs from an earlier refresh. When the store finishes refreshing
 * market details, the handler reads the pack's price string, shows it and caches it again under
 * the pack's key. CandiesToBuy must be 40, 100, 200, 400 or 800; any other value leaves the label
 * untouched and starts no purchase.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Soomla.Store.Example
{
	public class BuyItemButton : MonoBehaviour 
	{
		public string CandiesToBuy;
		public UILabel PriceLabel;
		

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			// Expects a child object named "Label" that carries a UILabel.
			PriceLabel = transform.Find("Label").GetComponent<UILabel>();

		}

		void Start()
		{
			// Subscribing in Start, after Awake has found PriceLabel, means a refresh always has a
			// label to write to.
			StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;

			// Cache keys differ in form: the 40 pack uses "40candyPrice", while the others use
			// "<n>candiesPrice", matching their product ids.
			if(CandiesToBuy == "40" && PlayerPrefs.HasKey("40candyPrice")){
			PriceLabel.text = PlayerPrefs.GetString("40candyPrice");
			}
			else if(CandiesToBuy == "100" && PlayerPrefs.HasKey("100candiesPrice")){
			PriceLabel.text = PlayerPrefs.GetString("100candiesPrice");
			}
			else if(CandiesToBuy == "200" && PlayerPrefs.HasKey("200candiesPrice")){
			PriceLabel.text = PlayerPrefs.GetString("200candiesPrice");
			}
			else if(CandiesToBuy == "400" && PlayerPrefs.HasKey("400candiesPrice")){
			PriceLabel.text = PlayerPrefs.GetString("400candiesPrice");
			}
			else if(CandiesToBuy == "800" && PlayerPrefs.HasKey("800candiesPrice")){
			PriceLabel.text = PlayerPrefs.GetString("800candiesPrice");
			}

		}



		public void onMarketItemsRefreshFinished(List<MarketItem> MarketItems)
		{
			
			if(CandiesToBuy == "40")
			{
				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("40candy");
				// The cast requires the pack to be bought through the market; any other purchase
				// type throws here.
				PurchaseWithMarket pwm = (PurchaseWithMarket) pvi.PurchaseType;
				MarketItem mi = pwm.MarketItem;
				PriceLabel.text = "" + mi.MarketPriceAndCurrency;
				PlayerPrefs.SetString("40candyPrice", "" + mi.MarketPriceAndCurrency);
			}

			else if(CandiesToBuy == "100")
			{
				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("100candies");
				PurchaseWithMarket pwm = (PurchaseWithMarket) pvi.PurchaseType;
				MarketItem mi = pwm.MarketItem;
				PriceLabel.text = "" + mi.MarketPriceAndCurrency;
				PlayerPrefs.SetString("100candiesPrice", "" + mi.MarketPriceAndCurrency);
			}

			else if(CandiesToBuy == "200")
			{
				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("200candies");
				PurchaseWithMarket pwm = (PurchaseWithMarket) pvi.PurchaseType;
				MarketItem mi = pwm.MarketItem;
				PriceLabel.text = "" + mi.MarketPriceAndCurrency;
				PlayerPrefs.SetString("200candiesPrice", "" + mi.MarketPriceAndCurrency);
			}

			else if(CandiesToBuy == "400")
			{
				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("400candies");
				PurchaseWithMarket pwm = (PurchaseWithMarket) pvi.PurchaseType;
				MarketItem mi = pwm.MarketItem;
				PriceLabel.text = "" + mi.MarketPriceAndCurrency;
				PlayerPrefs.SetString("400candiesPrice", "" + mi.MarketPriceAndCurrency);
			}

			else if(CandiesToBuy == "800")
			{
				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("800candies");
				PurchaseWithMarket pwm = (PurchaseWithMarket) pvi.PurchaseType;
				MarketItem mi = pwm.MarketItem;
				PriceLabel.text = "" + mi.MarketPriceAndCurrency;
				PlayerPrefs.SetString("800candiesPrice", "" + mi.MarketPriceAndCurrency);
			}
		}

		
		void OnClick()
		{
			// Delegates to BuyItems.BuyCandy with this button's pack size; the candies are
			// credited only in BuyItems.onMarketPurchase.
			BuyItems.BuyCandy(CandiesToBuy);
		}

	}
	
}
