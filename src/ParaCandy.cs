/*
 * Drifts a collectible candy across the scene with a spin and velocity rolled each time it is
 * enabled, and deactivates it on trigger contact; reaching the player's area while
 * GameControl.PlayerInvincible is false also spawns a star effect, plays CollectPresent and adds
 * one to GameControl.CandyScore.
 */
using UnityEngine;

public class ParaCandy : MonoBehaviour {
	
	private bool CanMove;
	
	// what they'll move
	private float rotateAmount;
	private float moveYamount;
	private float moveXamount;
	
	public AudioClip CollectPresent;	
	
	void OnEnable(){
		
		// unique directions
		CanMove = true;
		
		
		// Rolled in OnEnable rather than Start, so an object reactivated after SetActive(false)
		// gets a new path each time.
		rotateAmount = Random.Range(-0.4f, 0.8f);
		moveYamount = Random.Range(-1.2f, -1.8f);
		moveXamount = Random.Range(-2.6f, -4.1f);
	}
	
		
	void OnDisable(){
		
		CanMove = false;

	}
		
	
	// Use this for initialization
	void Start () {
		
		
		
		
	}
	
	void Update(){
		
		
		if (CanMove){
			// Rates are per second: a rotateAmount of 0.5 turns 30 degrees per second.
			transform.Rotate(0, rotateAmount * 60.0f * Time.deltaTime, 0);
			transform.position = new Vector3(transform.position.x+moveXamount * Time.deltaTime, transform.position.y+moveYamount * Time.deltaTime, transform.position.z);
		}
	}
	
	void OnTriggerEnter (Collider other) {
		
		if (other.tag == "killArea"){
			
			gameObject.SetActive (false);
			
		}
		
		if (other.tag == "PlayerKillArea" && !GameControl.PlayerInvincible){
			
			// star effect
			GameObject TheEffect;
			TheEffect = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_SoftStar,true);
			TheEffect.gameObject.transform.position = gameObject.transform.position;
				
			GameControl.PlayAudio (CollectPresent);
			GameControl.CandyScore++;
			gameObject.SetActive (false);
			
		}
	}	
	
	
}
