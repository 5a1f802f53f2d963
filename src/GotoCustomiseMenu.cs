/*
 * Moves from the map menu to the customise menu: it fades the map out, tweens the camera down,
 * saves the chosen level under the "level" key, then swaps the menus once the move ends.
 */
using UnityEngine;

public class GotoCustomiseMenu : MonoBehaviour {

	//goes to customisation menu

	public GameObject UIMapMenu;
	public GameObject UICustomiseMenu;
	public GameObject TheCamera;
	public string SelectedLevel;


	void OnClick(){
		TitleMenu.SetCamMove(false);
		TweenAlpha.Begin(UIMapMenu, 1, 0);
		
		iTween.MoveTo (TheCamera, iTween.Hash ("position", new Vector3(TheCamera.transform.position.x, -4.28f, TheCamera.transform.position.z), "time", 3, "easetype", "easeInOutQuad"));
		// Waits 3.1 s, just past the 3 s tween, so NewCamPos reads the settled camera position.
		Invoke ("NewCamPos", 3.1f);

		PlayerPrefs.SetString ("level", SelectedLevel);
		Upgrades.PlayAudio (Upgrades.Instance.ButtonClick);
	}
	
	
	void NewCamPos(){
		TitleMenu.GetCamPos();
		TitleMenu.SetCamMove(true);
		
		UIMapMenu.SetActive (false);
		TweenAlpha.Begin (UICustomiseMenu, 1, 1);
		
		GoogleAnalytics.Client.SendScreenHit("Customise Menu");

	}

}
