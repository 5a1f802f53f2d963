using UnityEngine;

public class DismissTutorialMenu : MonoBehaviour {
	//this dismisses the tutorial shown in the Title menu

	void OnClick(){
		TitleMenu.MenuTutorial.SetActive (false);
		// Saving "y" records that the menu tutorial was dismissed.
		PlayerPrefs.SetString("MenuTutorial", "y");
		Upgrades.PlayAudio (Upgrades.Instance.ButtonClick);
		
	}
}
