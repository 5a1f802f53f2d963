using UnityEngine;

// TITLE - Open/close the shop
public class ToggleShop : MonoBehaviour {
	
	/// <summary>
	/// Static so OpenCloseShop can be called without an instance; it is refound each time a
	/// ToggleShop wakes.
	/// </summary>
	public static GameObject PanelShop;
	
	// just makes script accessible from all objects
    public static ToggleShop Instance { get; private set; }
	
	void Awake()
	{
        Instance = this;
		PanelShop = GameObject.Find("Panel - Shop");
	}
	
	// function to call when button is clicked
	void OnClick () {
		OpenCloseShop();
	}
	
	public static void OpenCloseShop() {
		
		if (!TitleMenu.ShopIsOpen){
			// Fades alpha to 1 in one second rather than tweening position; TitleMenu.ShopIsOpen
			// holds the open state, so it must change with every fade.
			TweenAlpha.Begin (PanelShop, 1,1); // quick open panel to avoid tweenposition bugs
			TitleMenu.ShopIsOpen = true;
			// The screen hit is sent only on opening, not on closing.
			GoogleAnalytics.Client.SendScreenHit("Shop");
		}else{
			TweenAlpha.Begin (PanelShop, 1,0);
			TitleMenu.ShopIsOpen = false;
		}
	}
}
