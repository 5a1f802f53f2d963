using UnityEngine;

public class test_healthbar : MonoBehaviour {
	
	
	public GUIText status;
	
	
	// Use this for initialization
	void Start () {
		status.text ="width: " + gameObject.transform.localScale.x;
		InvokeRepeating ("PickRandomHealth", 0f, 3f);
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	/// <summary>
	/// Shows a new random 1 to 99 value every 3 s to check the bar's scaling.
	/// </summary>
	private void PickRandomHealth(){
		ChangeHealth(Random.Range(1,100));
	}
	
	
	private void ChangeHealth(float health){
		
		// Health 50 gives an x scale of 0.5.
		float scale = health/100;
		
		//using a scale rather than a texture so it will work independent of resolution.
		gameObject.transform.localScale = new Vector3(scale,gameObject.transform.localScale.y,gameObject.transform.localScale.z);
		
		status.text = "bar width = "+gameObject.transform.localScale.x +" - health = "+health;
	}
	
	
	
}
