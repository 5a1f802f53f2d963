/*
 * Button that spends candy on the upgrade or unlock named by Ability, and shows that candy price
 * on a label found by a fixed object name, hiding itself once the upgrade is maxed or owned.
 */
using UnityEngine;

public class UpgradeByCandy : MonoBehaviour {
	
	public string Ability;
	
	private UILabel CandyPrice;
	
	// Use this for initialization
	void Start () {
	
		// Upgrades.UpdateUpgradePanel also calls CheckPrices on every active instance after each
		// purchase, so this first call only covers the initial state.
		CheckPrices();
		
	}
	
	// function to call when button is clicked
	void OnClick () {
		
		Upgrades.UpgradeAbility (Ability,"Candy");
		
	}
	
	public void CheckPrices(){
		
		if (Ability == "Strength"){
		
			// Compared with ==, so the button hides exactly at Upgrades.AmountOfLevels, 10 with
			// the default.
			if (Upgrades.StrengthLevel == Upgrades.AmountOfLevels){
				gameObject.SetActive (false);
			}else{
				CandyPrice = GameObject.Find("Strength Upgrade Candy Price").GetComponent<UILabel>();
				CandyPrice.text = "" + Upgrades.CurrentStrengthCandyUpgradePrice;
			}
		}
		
		if (Ability == "Damage"){
		
			if (Upgrades.DamageLevel == Upgrades.AmountOfLevels){
				gameObject.SetActive (false);
			}else{
				CandyPrice = GameObject.Find("Damage Upgrade Candy Price").GetComponent<UILabel>();
				CandyPrice.text = "" + Upgrades.CurrentDamageCandyUpgradePrice;
			}
		}
		
		if (Ability == "SnowCanon"){
		
			// check if already bought
			if ((PlayerPrefs.HasKey("HasSnowCanon") && PlayerPrefs.GetString("HasSnowCanon") == "y")){
				gameObject.SetActive (false);
			}else{
				// show price
				CandyPrice = GameObject.Find("Snow Canon Candy Price").GetComponent<UILabel>();
				CandyPrice.text = "" + TitleMenu.SnowCanonCandyPrice;
			}
		}	
		
		// lock or unlock destinations
		if (Ability == "UnlockParis"){
			// Destination buttons always show a price and never hide themselves here.
			CandyPrice = GameObject.Find("Unlock Paris Candy Price").GetComponent<UILabel>();
			CandyPrice.text = "" + TitleMenu.ParisCandyPrice;
		}
		
		if (Ability == "UnlockEgypt"){
			CandyPrice = GameObject.Find("Unlock Egypt Candy Price").GetComponent<UILabel>();
			CandyPrice.text = "" + TitleMenu.EgyptCandyPrice;
		}			
		
	}
	
}
