/*
 * Shows only the landmark that matches the level name saved in PlayerPrefs; any other name, or
 * none saved, leaves all three hidden.
 */
using UnityEngine;

public class LandmarkControl : MonoBehaviour {

	public GameObject LaplandAurora;
	public GameObject EiffelTower;
	public GameObject EgyptPyramids;


	// Use this for initialization
	void Awake () {
		// Hiding all three first means at most one ends up active.
		LaplandAurora.SetActive (false);
		EiffelTower.SetActive (false);
		EgyptPyramids.SetActive (false);

		if (PlayerPrefs.GetString ("level") == "lapland") {
			LaplandAurora.SetActive(true);
		}

		if (PlayerPrefs.GetString ("level") == "paris") {
			EiffelTower.SetActive(true);
		}

		if (PlayerPrefs.GetString ("level") == "egypt") {
			EgyptPyramids.SetActive(true);
		}

	}
}
