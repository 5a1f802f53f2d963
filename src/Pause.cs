/*
 * Pauses on click by muting audio, showing the pause menu and freezing time.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	void OnClick(){
		AudioListener.volume = 0f;
		GameControl.PauseMenu.SetActive (true);
		TweenAlpha.Begin (GameControl.PauseMenu, 0f, 1f); 
		
		Time.timeScale = 0;

	}
}
