/*
 * Present-currency counterpart of the candy button: a click sends Ability and "Presents" to
 * Upgrades.UpgradeAbility, and CheckPrices writes the present price into a label looked up by
 * name, or deactivates the button once that upgrade is at the top level or the snow cannon is
 * owned.
 */
using UnityEngine;

public class UpgradeByPresents : MonoBehaviour {
	
	public string Ability;
	
	private UILabel PresentPrice;
	
	// Use this for initialization
	void Start () {
	
		CheckPrices();
		
	}
	
	// function to call when button is clicked
	void OnClick () {
		
		Upgrades.UpgradeAbility (Ability,"Presents");
		
	}
	
	public void CheckPrices(){
		
		if (Ability == "Strength"){
		
			if (Upgrades.StrengthLevel == Upgrades.AmountOfLevels){
				gameObject.SetActive (false);
			}else{
				PresentPrice = GameObject.Find("Strength Upgrade Present Price").GetComponent<UILabel>();
				// Prices are floats rounded to tens by Upgrades, so a level-2 strength price shows
				// as 110.
				PresentPrice.text = "" + Upgrades.CurrentStrengthPresentUpgradePrice;
			}
		}
		
		if (Ability == "Damage"){
		
			if (Upgrades.DamageLevel == Upgrades.AmountOfLevels){
				gameObject.SetActive (false);
			}else{
				
				PresentPrice = GameObject.Find("Damage Upgrade Present Price").GetComponent<UILabel>();
				PresentPrice.text = "" + Upgrades.CurrentDamagePresentUpgradePrice;
			}
		}
		
		// Ownership is read straight from PlayerPrefs and needs the value "y"; any other state
		// leaves the price shown.
		if (Ability == "SnowCanon"){
		
			// check if already bought
			if ((PlayerPrefs.HasKey("HasSnowCanon") && PlayerPrefs.GetString("HasSnowCanon") == "y")){
				gameObject.SetActive (false);
			}else{
				// show price
				PresentPrice = GameObject.Find("Snow Canon Present Price").GetComponent<UILabel>();
				PresentPrice.text = "" + TitleMenu.SnowCanonPresentPrice;
			}
		}
		
		// lock or unlock destinations
		if (Ability == "UnlockParis"){
			PresentPrice = GameObject.Find("Unlock Paris Present Price").GetComponent<UILabel>();
			PresentPrice.text = "" + TitleMenu.ParisPresentPrice;
		}
		
		if (Ability == "UnlockEgypt"){
			PresentPrice = GameObject.Find("Unlock Egypt Present Price").GetComponent<UILabel>();
			PresentPrice.text = "" + TitleMenu.EgyptPresentPrice;
		}	
		
	}
	
}
