/*
 * Hides all four in-game tutorial panels on click and sets the time scale back to 1 so game time
 * runs again.
 */
using UnityEngine;

public class DismissTutorial : MonoBehaviour {
	//for in game tutorials

	void OnClick(){
		GameControl.Tutorial1.SetActive (false);
		GameControl.Tutorial2.SetActive (false);
		GameControl.Tutorial3.SetActive (false);
		GameControl.Tutorial4.SetActive (false);
		
		Time.timeScale = 1;
		
	}
}
