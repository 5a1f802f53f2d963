/*
 * Restarts the current level by reloading the scene that is loaded now.
 */
using UnityEngine;

public class ReplayGame : MonoBehaviour {

	void OnClick(){
		Application.LoadLevel(Application.loadedLevelName);
		
	}
}
