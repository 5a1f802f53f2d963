/*
 * Runs the upgrade and destination shop, with all progress kept in PlayerPrefs: strength and
 * damage levels, snow cannon ownership, unlocked destinations and the BankPresents and BankCandy
 * balances. Awake caches scene UI into static fields, which every static method relies on, and
 * seeds both levels at 1; Start then draws both panels. Buttons call UpgradeAbility, which checks
 * the balance, deducts the price, writes the new state and then redraws through UpdateUpgradePanel
 * or UpdateLevelPanel. UpdateUpgradePanel recomputes progress bars and next-level prices from the
 * stored levels and makes every active UpgradeByPresents and UpgradeByCandy refresh its own label.
 */
using UnityEngine;

// script to run upgrades, based off player prefs
public class Upgrades : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the static methods use it to reach the audio clips and the position for the
	/// upgrade effect, so they need Awake to have run.
	/// </summary>
	public static Upgrades Instance { get; private set; }
	
	public static int StrengthPresentUpgrade; // player prefs per amount of upgrades bought
	public static int DamagePresentUpgrade;
	public static int StrengthCandyUpgrade;
	public static int DamageCandyUpgrade;
	
	// these refer to the amount they are increased by per purchase
	public static int StrengthUpgradePresentPrice;
	public static int DamageUpgradePresentPrice;
	public static int StrengthUpgradeCandyPrice;
	public static int DamageUpgradeCandyPrice;
	
	// adjustments for the player strength 
	// -----------------------------------
	public static int AmountOfLevels = 10; // max amount of upgrades/levels
	/// <summary>
	/// Used in the bar formula both as a flat term and, divided by AmountOfLevels, as a per-level
	/// term.
	/// </summary>
	public static float LogScale = 0.5f; // higher number means higher overall difficulty
	
	/// <summary>
	/// Prices between the first and last level follow Mathf.SmoothStep between these endpoints in
	/// UpdateUpgradePanel.
	/// </summary>
	public static float StartPresentUpgradePrice = 40.0f; // the first upgrade will cost this much
	public static float EndPresentUpgradePrice = 600.0f; // the last upgrade will cost this much
	public static float StartCandyUpgradePrice = 2.0f; // the first upgrade will cost this much
	public static float EndCandyUpgradePrice = 30.0f; // the last upgrade will cost this much
	
	/// <summary>
	/// Recomputed by UpdateUpgradePanel from the stored levels; read by the upgrade buttons for
	/// display and by UpgradeAbility for the charge.
	/// </summary>
	public static float CurrentStrengthPresentUpgradePrice; // current price for shopper
	public static float CurrentDamagePresentUpgradePrice;
	public static float CurrentStrengthCandyUpgradePrice; // current price for shopper
	public static float CurrentDamageCandyUpgradePrice;
	
	/// <summary>
	/// Copies of the PlayerPrefs levels, refreshed on each UpdateUpgradePanel.
	/// </summary>
	public static int StrengthLevel;
	public static int DamageLevel;
	
	public static UILabel LabelStrengthLevel;
	public static UILabel LabelDamageLevel;
	public static UILabel LabelStrengthNextLevel;
	public static UILabel LabelDamageNextLevel;
	
	public static UISlider StrengthBar;
	public static UISlider DamageBar;	
	public static UISlider StrengthBarNext;
	public static UISlider DamageBarNext;
	
	// has Snow canon check.
	public static GameObject PlayerSnowCanon;
	
	// for cool effect when upgrading
	public static GameObject CFXM_CircularLightWall;
	public AudioClip UpgradeSound;
	public AudioClip ButtonClick;
	public AudioClip ButtonDisabled;
	/// <summary>
	/// The AudioSource on this object; PlayAudio routes every clip through it.
	/// </summary>
	public static AudioSource MainAudioSource;
	
	// Use this for initialization
	void Awake () {
	
        Instance = this;
	
		LabelStrengthLevel = GameObject.Find("Strength Level").GetComponent<UILabel>();
		LabelDamageLevel = GameObject.Find("Damage Level").GetComponent<UILabel>();
		LabelStrengthNextLevel = GameObject.Find("Strength Next Level").GetComponent<UILabel>();
		LabelDamageNextLevel = GameObject.Find("Damage Next Level").GetComponent<UILabel>();
		
		StrengthBar = GameObject.Find("Strength Bar").GetComponent<UISlider>();
		DamageBar = GameObject.Find("Damage Bar").GetComponent<UISlider>();
		StrengthBarNext = GameObject.Find("Strength Bar Next").GetComponent<UISlider>();
		DamageBarNext = GameObject.Find("Damage Bar Next").GetComponent<UISlider>();
		
		PlayerSnowCanon = GameObject.Find("PlayerSnowCanon");
		// GameObject.Find only returns active objects, so the cannon is found and cached first,
		// then hidden until ownership is confirmed in UpdateUpgradePanel.
		PlayerSnowCanon.SetActive(false);
		
		MainAudioSource = gameObject.GetComponent<AudioSource>();
		
		// Loaded as the template that RunUpgradeEffects asks CFX_SpawnSystem to spawn.
		CFXM_CircularLightWall = (GameObject) Resources.Load("CFXM_CircularLightWall",typeof(GameObject));
		
		// prepare upgrade levels
		if (!PlayerPrefs.HasKey("StrengthLevel")){
			// PlayerPrefs.GetInt returns 0 for a missing key, so a first run is seeded at level 1,
			// the lowest level the price and bar code expect.
			PlayerPrefs.SetInt("StrengthLevel",1);
		}
		
		if (!PlayerPrefs.HasKey("DamageLevel")){
			PlayerPrefs.SetInt("DamageLevel",1);
		}
		
		
		
	}
	
    void Start()
    {
        // Called from Start, after Awake has cached the labels and sliders they write to.
        UpdateUpgradePanel();
        UpdateLevelPanel();
    }

    /// <summary>
    /// Rereads both levels from PlayerPrefs on every call, so UpgradeAbility only has to write the
    /// new level before calling it.
    /// </summary>
    public static void UpdateUpgradePanel(){
			
		// update the labels
		StrengthLevel = PlayerPrefs.GetInt("StrengthLevel");
		DamageLevel = PlayerPrefs.GetInt("DamageLevel");
		LabelStrengthLevel.text = "Level " + StrengthLevel;
		LabelDamageLevel.text = "Level " + DamageLevel;
		
		// When the level equals AmountOfLevels the next-level label reads "Maxed Out!" instead of
		// naming level 11.
		if (StrengthLevel == AmountOfLevels){
			LabelStrengthNextLevel.text = "Maxed Out!";
		}else{
			LabelStrengthNextLevel.text = "To Level " + (StrengthLevel+1) + ":";
		}
		
		if (DamageLevel == AmountOfLevels){
			LabelDamageNextLevel.text = "Maxed Out!";
		}else{
			LabelDamageNextLevel.text = "To Level " + (DamageLevel+1) + ":";
		}
		
		// remove the snow canon text if bought
		if ((PlayerPrefs.HasKey("HasSnowCanon") && PlayerPrefs.GetString("HasSnowCanon") == "y")){
			TitleMenu.LabelSnowCanon.text = "";
		}
		
			// show or hide what they have bought and set up the bars
		float ThePart;
		
		// ThePart is 0.5 / 10 = 0.05 with the defaults; each bar is log base AmountOfLevels of a
		// level times (ThePart * level + LogScale), so the next bar at level 1 is log10(2) * 0.6 ≈
		// 0.18 and the current bar at level 5 is log10(5) * 0.75 ≈ 0.52.
		ThePart = LogScale/AmountOfLevels;
		
		StrengthBarNext.value = Mathf.Log(StrengthLevel+1, AmountOfLevels) * ((ThePart * (StrengthLevel+1)) + LogScale); 
		DamageBarNext.value = Mathf.Log(DamageLevel+1, AmountOfLevels) * ((ThePart * (DamageLevel+1)) + LogScale); 
		
		
		// log10(1) is 0, so level 1 would draw an empty bar; a fixed 0.1 is shown instead.
		if (StrengthLevel == 1){
			StrengthBar.value = 0.1f;
			
		}else if (StrengthLevel == AmountOfLevels-1){
			// At the level just before the last, the next bar is set to exactly 1 so it reads
			// full.
			StrengthBarNext.value = 1f;
			StrengthBar.value = Mathf.Log(StrengthLevel, AmountOfLevels) * ((ThePart * StrengthLevel) + LogScale);
			
		}else{
			
			StrengthBar.value = Mathf.Log(StrengthLevel, AmountOfLevels) * ((ThePart * StrengthLevel) + LogScale); 
			
		}
		
		if (DamageLevel == 1){
			DamageBar.value = 0.1f;
		}else if (DamageLevel == AmountOfLevels-1){
			DamageBarNext.value = 1f;
			DamageBar.value = Mathf.Log(DamageLevel, AmountOfLevels) * ((ThePart * DamageLevel) + LogScale);
			
		}else{
			DamageBar.value = Mathf.Log(DamageLevel, AmountOfLevels) * ((ThePart * DamageLevel) + LogScale);
			
			
		}
		
		// calculate prices
		if (StrengthLevel == 1){
			// Level 1 takes the start prices directly; the curve below would give 60 presents and
			// 3 candy there, since t = 1/9 puts SmoothStep only about 3.4% of the way.
			CurrentStrengthPresentUpgradePrice = StartPresentUpgradePrice;
			CurrentStrengthCandyUpgradePrice = StartCandyUpgradePrice;
		}else{
			// t = level / (AmountOfLevels - 1), clamped to 0..1 by SmoothStep, eased, then rounded
			// to the nearest 10: level 2 gives t = 0.222, eased 0.126, 40 + 560 * 0.126 ≈ 110.7,
			// shown as 110; level 9 and above reach 600.
			CurrentStrengthPresentUpgradePrice = Mathf.Round((Mathf.SmoothStep(StartPresentUpgradePrice, EndPresentUpgradePrice, StrengthLevel/(AmountOfLevels-1f)))/10.0f)*10.0f;
			// Candy uses the same curve rounded to whole units: level 2 gives 2 + 28 * 0.126 ≈
			// 5.5, rounded to 6.
			CurrentStrengthCandyUpgradePrice = Mathf.Round((Mathf.SmoothStep(StartCandyUpgradePrice, EndCandyUpgradePrice, StrengthLevel/(AmountOfLevels-1f))));
		}
		
		if (DamageLevel == 1){
			CurrentDamagePresentUpgradePrice = StartPresentUpgradePrice;
			CurrentDamageCandyUpgradePrice = StartCandyUpgradePrice;
		}else{
			CurrentDamagePresentUpgradePrice = Mathf.Round((Mathf.SmoothStep(StartPresentUpgradePrice, EndPresentUpgradePrice, DamageLevel/(AmountOfLevels-1f)))/10.0f)*10.0f;
			CurrentDamageCandyUpgradePrice = Mathf.Round((Mathf.SmoothStep(StartCandyUpgradePrice, EndCandyUpgradePrice, DamageLevel/(AmountOfLevels-1f))));
		}
		
		// make sure prices show the correct amount (while updating shop)
		
		// update all upgrade buttons - they will check themselves
		foreach (UpgradeByPresents _UpgradeByPresents in FindObjectsOfType(typeof(UpgradeByPresents))){
			_UpgradeByPresents.CheckPrices();
		} 
		
		foreach (UpgradeByCandy _UpgradeByCandy in FindObjectsOfType(typeof(UpgradeByCandy))){
			_UpgradeByCandy.CheckPrices();
		} 
		
		
		
		// show snow ball cannon
		if (PlayerPrefs.HasKey("HasSnowCanon")){
			// Only the presence of the key is checked here, not the value "y".
			PlayerSnowCanon.SetActive (true);
		}
		
	}
	
	/// <summary>
	/// Dispatches on the Ability and Currency strings from the buttons; strings that match no
	/// branch do nothing. Every successful branch deducts first, calls TitleMenu.UpdateEconomy,
	/// writes the new state and only then redraws, because the redraw reads PlayerPrefs.
	/// </summary>
	public static void UpgradeAbility(string Ability, string Currency){
		
		if (Ability == "Strength"){
			
			if (Currency == "Presents"){
			
				// The float price is compared with the integer bank, so an exact balance is
				// enough; for example a bank of 150 and a price of 110 leaves 40.
				if (CurrentStrengthPresentUpgradePrice <= PlayerPrefs.GetInt("BankPresents")){
				
					// take away money
					PlayerPrefs.SetInt ("BankPresents",PlayerPrefs.GetInt("BankPresents")-(int)CurrentStrengthPresentUpgradePrice);
					TitleMenu.UpdateEconomy ();
					
					// performe upgrade
					PlayerPrefs.SetInt("StrengthLevel", PlayerPrefs.GetInt("StrengthLevel") + 1);
					
					// Runs after the level write, so prices and bars move to the new level and the
					// analytics below report it.
					UpdateUpgradePanel();
					RunUpgradeEffects();
					
					// ButtonClick plays on top of the UpgradeSound that RunUpgradeEffects just
					// started.
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Presents", "Upgraded Strength to Level " + PlayerPrefs.GetInt("StrengthLevel"), "Upgraded Strength", PlayerPrefs.GetInt("StrengthLevel"));
					
					
				}else{
					// not enough presents
		
					Debug.Log ("Not enough presents!");
					// The presents branches pass false to OpenInfoWindow; the candy branches pass
					// true with a prompt to get more candy.
					TitleMenu.OpenInfoWindow ("You don't have enough presents for that upgrade!",false);
					PlayAudio (Instance.ButtonDisabled);
				}
				
			}else if (Currency == "Candy"){
				
				// The candy check works the same way against BankCandy with the candy price, which
				// at level 2 is 6.
				if (CurrentStrengthCandyUpgradePrice <= PlayerPrefs.GetInt("BankCandy")){
				
					// take away money
					PlayerPrefs.SetInt ("BankCandy",PlayerPrefs.GetInt("BankCandy")-(int)CurrentStrengthCandyUpgradePrice);
					TitleMenu.UpdateEconomy ();
					
					// performe upgrade
					PlayerPrefs.SetInt("StrengthLevel", PlayerPrefs.GetInt("StrengthLevel") + 1);
					
					UpdateUpgradePanel();
					RunUpgradeEffects();
					
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Candy", "Upgraded Strength to Level " + PlayerPrefs.GetInt("StrengthLevel"), "Upgraded Strength", PlayerPrefs.GetInt("StrengthLevel"));
					
					
				}else{
					// no money, ask to buy candy
		
					Debug.Log ("Not enough candy!");
					TitleMenu.OpenInfoWindow ("Not enough Candy! Get More?",true);
					PlayAudio (Instance.ButtonDisabled);
				}				
			}
		}
		
		// Damage mirrors the strength branches, reading DamageLevel and the damage prices.
		if (Ability == "Damage"){
			
			if (Currency == "Presents"){
			
				if (CurrentDamagePresentUpgradePrice <= PlayerPrefs.GetInt("BankPresents")){
				
					// take away money
					PlayerPrefs.SetInt ("BankPresents",PlayerPrefs.GetInt("BankPresents")-(int)CurrentDamagePresentUpgradePrice);
					TitleMenu.UpdateEconomy ();
					
					// performe upgrade
					PlayerPrefs.SetInt("DamageLevel", PlayerPrefs.GetInt("DamageLevel") + 1);
					
					UpdateUpgradePanel();
					RunUpgradeEffects();
					
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Presents", "Upgraded Damage to Level " + PlayerPrefs.GetInt("DamageLevel"), "Upgraded Damage", PlayerPrefs.GetInt("DamageLevel"));
					
				}else{
					// not enough presents
		
					Debug.Log ("Not enough presents!");
					TitleMenu.OpenInfoWindow ("You don't have enough presents for that upgrade!",false);
					PlayAudio (Instance.ButtonDisabled);
				}
				
			}else if (Currency == "Candy"){
				
				if (CurrentDamageCandyUpgradePrice <= PlayerPrefs.GetInt("BankCandy")){
				
					// take away money
					PlayerPrefs.SetInt ("BankCandy",PlayerPrefs.GetInt("BankCandy")-(int)CurrentDamageCandyUpgradePrice);
					TitleMenu.UpdateEconomy ();
					
					// performe upgrade
					PlayerPrefs.SetInt("DamageLevel", PlayerPrefs.GetInt("DamageLevel") + 1);
					
					UpdateUpgradePanel();
					RunUpgradeEffects();
					
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Candy", "Upgraded Damage to Level " + PlayerPrefs.GetInt("DamageLevel"), "Upgraded Damage", PlayerPrefs.GetInt("DamageLevel"));
					
				}else{
					// no money, ask to buy candy
		
					Debug.Log ("Not enough Candy!");
					TitleMenu.OpenInfoWindow ("Not enough Candy! Get More?",true);
					PlayAudio (Instance.ButtonDisabled);
				}					
			}
		}
		
		if (Ability == "SnowCanon"){
			
			if (Currency == "Presents"){
			
				// Snow cannon and destination prices are integers on TitleMenu, so no cast is
				// needed when deducting.
				if (TitleMenu.SnowCanonPresentPrice <= PlayerPrefs.GetInt("BankPresents")){
				
					// take away money
					PlayerPrefs.SetInt ("BankPresents",PlayerPrefs.GetInt("BankPresents")-TitleMenu.SnowCanonPresentPrice);
					TitleMenu.UpdateEconomy ();
					
					// performe upgrade
					PlayerPrefs.SetString("HasSnowCanon", "y");
					
					// With HasSnowCanon now "y", the redraw makes both snow cannon buttons
					// deactivate themselves.
					UpdateUpgradePanel();
					
					PlayerSnowCanon.SetActive (true);
					
					RunUpgradeEffects();
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Presents", "Bought Snowball Canon", "", -1);
					
				}else{
					// not enough presents
		
					Debug.Log ("Not enough presents!");
					TitleMenu.OpenInfoWindow ("You don't have enough presents for that upgrade!",false);
					PlayAudio (Instance.ButtonDisabled);
				}
				
			}else if (Currency == "Candy"){
				
				if (TitleMenu.SnowCanonCandyPrice <= PlayerPrefs.GetInt("BankCandy")){
				
					// take away money
					PlayerPrefs.SetInt ("BankCandy",PlayerPrefs.GetInt("BankCandy")-TitleMenu.SnowCanonCandyPrice);
					TitleMenu.UpdateEconomy ();
					
					// performe upgrade
					PlayerPrefs.SetString("HasSnowCanon", "y");
					
					UpdateUpgradePanel();
					
					PlayerSnowCanon.SetActive (true);
					
					RunUpgradeEffects();
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Candy", "Bought Snowball Canon", "", -1);
					
				}else{
					// no money, ask to buy candy
		
					Debug.Log ("Not enough Candy!");
					TitleMenu.OpenInfoWindow ("Not enough Candy! Get More?",true);
					PlayAudio (Instance.ButtonDisabled);
				}				
			}
		}
		
		
		if (Ability == "UnlockParis"){
			if (Currency == "Presents"){
			
				if (TitleMenu.ParisPresentPrice <= PlayerPrefs.GetInt("BankPresents")){
				
					// take away money
					PlayerPrefs.SetInt ("BankPresents",PlayerPrefs.GetInt("BankPresents")-TitleMenu.ParisPresentPrice);
					TitleMenu.UpdateEconomy ();
					
					// unlock & select level
					PlayerPrefs.SetString("UnlockedParis", "y");
					// Writing "level" selects the new destination, and UpdateLevelPanel then
					// centres the level grid on it.
					PlayerPrefs.SetString("level", "paris");
						
					UpdateLevelPanel();
						
					TitleMenu.OpenInfoWindow ("You unlocked Paris!",false);
					
					// Unlocks skip RunUpgradeEffects, so only the sound plays, with no light wall.
					PlayAudio (Instance.UpgradeSound);
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Presents", "Unlocked Paris", "", -1);
					
				}else{
					// not enough presents
		
					Debug.Log ("Not enough presents!");
					TitleMenu.OpenInfoWindow ("You don't have enough presents to unlock Paris!",false);
					PlayAudio (Instance.ButtonDisabled);
				}
			}else if (Currency == "Candy"){
				
				if (TitleMenu.ParisCandyPrice <= PlayerPrefs.GetInt("BankCandy")){
				
					// take away money
					PlayerPrefs.SetInt ("BankCandy",PlayerPrefs.GetInt("BankCandy")-TitleMenu.ParisCandyPrice);
					TitleMenu.UpdateEconomy ();
					
					// unlock & select level
					PlayerPrefs.SetString("UnlockedParis", "y");
					PlayerPrefs.SetString("level", "paris");
						
					UpdateLevelPanel();
					
					TitleMenu.OpenInfoWindow ("You unlocked Paris!",false);
					
					PlayAudio (Instance.UpgradeSound);
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Candy", "Unlocked Paris", "", -1);
					
				}else{
					// no money, ask to buy candy
		
					Debug.Log ("Not enough Candy!");
					TitleMenu.OpenInfoWindow ("Not enough Candy! Get More?",true);
					PlayAudio (Instance.ButtonDisabled);
				}				
			}			
			
		}
		
		// Egypt repeats the Paris steps with its own prices, PlayerPrefs key and level name.
		if (Ability == "UnlockEgypt"){
			if (Currency == "Presents"){
			
				if (TitleMenu.EgyptPresentPrice <= PlayerPrefs.GetInt("BankPresents")){
				
					// take away money
					PlayerPrefs.SetInt ("BankPresents",PlayerPrefs.GetInt("BankPresents")-TitleMenu.EgyptPresentPrice);
					TitleMenu.UpdateEconomy ();
					
					// unlock & select level
					PlayerPrefs.SetString("UnlockedEgypt", "y");
					PlayerPrefs.SetString("level", "egypt");
						
					UpdateLevelPanel();
						
					TitleMenu.OpenInfoWindow ("You unlocked Egypt!",false);
					
					PlayAudio (Instance.UpgradeSound);
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Presents", "Unlocked Egypt", "", -1);
					
				}else{
					// not enough presents
		
					Debug.Log ("Not enough presents!");
					TitleMenu.OpenInfoWindow ("You don't have enough presents to unlock Egypt!",false);
					PlayAudio (Instance.ButtonDisabled);
				}
			}else if (Currency == "Candy"){
				
				if (TitleMenu.EgyptCandyPrice <= PlayerPrefs.GetInt("BankCandy")){
				
					// take away money
					PlayerPrefs.SetInt ("BankCandy",PlayerPrefs.GetInt("BankCandy")-TitleMenu.EgyptCandyPrice);
					TitleMenu.UpdateEconomy ();
					
					// unlock & select level
					PlayerPrefs.SetString("UnlockedEgypt", "y");
					PlayerPrefs.SetString("level", "egypt");
						
					UpdateLevelPanel();
					
					TitleMenu.OpenInfoWindow ("You unlocked Egypt!",false);
					
					PlayAudio (Instance.UpgradeSound);
					PlayAudio (Instance.ButtonClick);
					
					// analytics
					GoogleAnalytics.Client.SendEventHit("Upgrades with Candy", "Unlocked Egypt", "", -1);
					
				}else{
					// no money, ask to buy candy
		
					Debug.Log ("Not enough Candy!");
					TitleMenu.OpenInfoWindow ("Not enough Candy! Get More?",true);
					PlayAudio (Instance.ButtonDisabled);
				}				
			}			
			
		}
        
        
		
	}
	
	/// <summary>
	/// Spawns the light wall at the Upgrades object's position through CFX_SpawnSystem and plays
	/// UpgradeSound; Instance and the loaded prefab must be set, so Awake has to have run.
	/// </summary>
	public static void RunUpgradeEffects(){
		
		GameObject LightWall;
		LightWall = CFX_SpawnSystem.GetNextObject(CFXM_CircularLightWall,true);
		LightWall.gameObject.transform.position = Instance.gameObject.transform.position;
		
		PlayAudio (Instance.UpgradeSound);
		
	}
	
	/// <summary>
	/// Shows for each destination either its locked section, with the unlock message, or its
	/// unlocked section, then scrolls the level grid to the stored selection.
	/// </summary>
	public static void UpdateLevelPanel(){
		
		// this runs on start and when purchasing new destinations
		
		// first show the two relevant ways to unlock new destinations sections
		if (PlayerPrefs.HasKey("UnlockedParis") && PlayerPrefs.GetString("UnlockedParis") == "y"){
			
				TitleMenu.ParisLocked.SetActive (false);
			TitleMenu.ParisUnLocked.SetActive (true);
			
		}else{
			
				TitleMenu.ParisLocked.SetActive (true);
			TitleMenu.ParisUnLocked.SetActive (false);
		
				TitleMenu.ParisUnlockMessage.text = "Collect " + TitleMenu.UnlockParisScore + " Presents in 1 round to unlock Paris. Or:";
			
			// A top score of at least TitleMenu.UnlockParisScore shows the unlocked section
			// without writing UnlockedParis to PlayerPrefs.
			if (PlayerPrefs.GetInt("TopScore") >= TitleMenu.UnlockParisScore){
				
				TitleMenu.ParisLocked.SetActive (false);
				TitleMenu.ParisUnLocked.SetActive (true);
			}
			
		}
		
		
		if (PlayerPrefs.HasKey("UnlockedEgypt") && PlayerPrefs.GetString("UnlockedEgypt") == "y"){
			
				TitleMenu.EgyptLocked.SetActive (false);
			TitleMenu.EgyptUnLocked.SetActive (true);
			
		}else{
			
				TitleMenu.EgyptLocked.SetActive (true);
			TitleMenu.EgyptUnLocked.SetActive (false);
		
				TitleMenu.EgyptUnlockMessage.text = "Collect " + TitleMenu.UnlockEgyptScore + " Presents in 1 round to unlock Egypt. Or:";
			
			// The same score rule applies to Egypt, using TitleMenu.UnlockEgyptScore.
			if (PlayerPrefs.GetInt("TopScore") >= TitleMenu.UnlockEgyptScore){
				
				TitleMenu.EgyptLocked.SetActive (false);
				TitleMenu.EgyptUnLocked.SetActive (true);
			}
		}
		
		// then check to see what the player prefs are for selected level, and skip to it
			switch (PlayerPrefs.GetString ("level")){
		// A missing or unknown "level" value matches no case and leaves the grid unmoved.
		case "lapland":
			Debug.Log ("lapland selected");
			TitleMenu.GridLevels.CenterOn (TitleMenu.Lapland.transform);
			break;

		case "paris":
			Debug.Log ("paris selected");
			TitleMenu.GridLevels.CenterOn (TitleMenu.Paris.transform);
			break;

		case "egypt":
			Debug.Log ("egypt selected");
			TitleMenu.GridLevels.CenterOn (TitleMenu.Egypt.transform);
			break;
	
		}
	
	}
	
	/// <summary>
	/// Uses PlayOneShot, so clips started back to back, like UpgradeSound and ButtonClick on an
	/// unlock, overlap instead of cutting each other off.
	/// </summary>
	public static void PlayAudio(AudioClip TheSound){
		MainAudioSource.audio.PlayOneShot (TheSound);
	}

}
