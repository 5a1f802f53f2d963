using UnityEngine;

public class LoadMenu : MonoBehaviour {
	//load generic menu from game
	void OnClick(){
				Application.LoadLevel ("menu");
		}
}
