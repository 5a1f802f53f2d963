/*
 * Returns from the map to the title menu: it fades out the map and economy panels, tweens the
 * camera up over 3 s, then reactivates and fades in the title menu.
 */
using UnityEngine;

public class GotoTitle : MonoBehaviour {

	//returns to title menu

	public GameObject UITitleMenu;
	public GameObject UIMapMenu;
	public GameObject TheCamera;
	public GameObject UIEconomy;
	
	void OnClick(){
		TitleMenu.SetCamMove(false);
		TweenAlpha.Begin(UIMapMenu, 1, 0);
		TweenAlpha.Begin(UIEconomy, 1, 0);
		iTween.MoveTo (TheCamera, iTween.Hash ("position", new Vector3(TheCamera.transform.position.x, 0.8f, TheCamera.transform.position.z), "time", 3, "easetype", "easeInOutQuad"));
		Invoke ("NewCamPos", 3.1f);
		
		Upgrades.PlayAudio (Upgrades.Instance.ButtonClick);
	}
	
	
	void NewCamPos(){
		TitleMenu.GetCamPos();
		TitleMenu.SetCamMove(true);
		
		// The map transition in GotoMap deactivates the title menu, so it has to be reactivated
		// before it can fade in.
		UITitleMenu.SetActive (true);
		TweenAlpha.Begin(UITitleMenu, 1, 1);
		
		GoogleAnalytics.Client.SendScreenHit("Back to title screen");
		
	}
}
