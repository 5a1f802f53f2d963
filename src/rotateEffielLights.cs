using UnityEngine;

public class rotateEffielLights : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The world-space spin rate is independent of frame rate, about 27 s per turn.
		transform.Rotate(0f, -13.5f * Time.deltaTime, 0f, Space.World);
	}
}
