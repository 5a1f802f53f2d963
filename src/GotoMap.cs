/*
 * Switches to the map screen: it fades out the title and customise menus and tweens the camera to
 * the map height over 3 s. It then activates the map and fades in the map and economy panels.
 */
using UnityEngine;

public class GotoMap : MonoBehaviour {

	//Goes to the map screen
	public GameObject UITitleMenu;
	public GameObject UIMapMenu;
	public GameObject TheCamera;
	public GameObject UICustomiseMenu;
	public GameObject UIEconomy;

	void OnClick(){
		TitleMenu.SetCamMove(false);
		TweenAlpha.Begin(UITitleMenu, 1, 0);
		TweenAlpha.Begin(UICustomiseMenu, 1, 0);
		iTween.MoveTo (TheCamera, iTween.Hash ("position", new Vector3(TheCamera.transform.position.x, -1.35f, TheCamera.transform.position.z), "time", 3, "easetype", "easeInOutQuad"));
		// SetCamMove(false) stays in force until NewCamPos calls SetCamMove(true), 0.1 s after the
		// 3 s tween ends.
		Invoke ("NewCamPos", 3.1f);
		Upgrades.PlayAudio (Upgrades.Instance.ButtonClick);
	}
	
	
	void NewCamPos(){
		TitleMenu.GetCamPos();
		TitleMenu.SetCamMove(true);
		
		UITitleMenu.SetActive (false);
		UIMapMenu.SetActive(true);
		TweenAlpha.Begin(UIMapMenu, 1, 1); 
		TweenAlpha.Begin(UIEconomy, 1, 1); 

		GoogleAnalytics.Client.SendScreenHit("Location Select");

	}
}
