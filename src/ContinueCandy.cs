/*
 * Shows the retry price on its label every frame; on click, if the BankCandy balance in
 * PlayerPrefs covers that price, it deducts the price and resumes play, otherwise it opens a
 * not-enough-candy message.
 */
using UnityEngine;

public class ContinueCandy : MonoBehaviour {
	UILabel CandyCost;

	void Awake(){
	CandyCost = GameObject.Find("CandyCostLabel").GetComponent<UILabel> ();
	}

	


	void Update(){
	CandyCost.text = "" + GameControl.RetryCost;
	
	
		}
	
	void OnClick(){
	Debug.Log("retry cost: " + GameControl.RetryCost);
		if (PlayerPrefs.GetInt ("BankCandy") >= GameControl.RetryCost) {
						GameControl.CanEndGame = false;
						PlayerPrefs.SetInt ("BankCandy", (PlayerPrefs.GetInt ("BankCandy") - GameControl.RetryCost));
						GameControl.ContinuePlay ();
				} else {
						GameControl.OpenInfoWindow ("You don't have enough Candy!", false);
				}

	}
}
