/*
 * Undoes the pause: unmutes audio, hides the pause menu and sets the time scale back to 1.
 */
using UnityEngine;

public class Resume : MonoBehaviour {

	void OnClick(){
		AudioListener.volume = 1f;
		TweenAlpha.Begin(GameControl.PauseMenu, 0f, 0f); 
		GameControl.PauseMenu.SetActive (false);
		Time.timeScale = 1;
		
	}
}
