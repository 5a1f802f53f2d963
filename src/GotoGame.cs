/*
 * Plays the button click sound and loads the scene named "game" on click.
 */
using UnityEngine;

public class GotoGame : MonoBehaviour {

	void OnClick(){
		Upgrades.PlayAudio (Upgrades.Instance.ButtonClick);
		Application.LoadLevel("game");
	}
}
