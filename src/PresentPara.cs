/*
 * Moves a pooled present leftward and downward with a random spin and drift rolled each time it is
 * enabled, and scores it when it reaches the player's pickup trigger.
 */
using UnityEngine;

public class PresentPara : MonoBehaviour
{
		private bool CanMove;
		private float rotateAmount;
		private float moveYamount;
		private float moveXamount;
		public AudioClip CollectPresent;

		private void OnEnable ()
		{
				CanMove = true;

				// These values are rolled again in OnEnable, so each reuse from the pool gets a
				// fresh spin and drift.
				rotateAmount = Random.Range (-0.4f, 0.8f);
				// The upper bound -1.8 is below the lower one, so Random.Range picks between -1.8
				// and -1.2.
				moveYamount = Random.Range (-1.2f, -1.8f);
				// The bounds are reversed here too, giving a leftward speed between 2.6 and 4.1
				// units per second.
				moveXamount = Random.Range (-2.6f, -4.1f);
		}

		private void OnDisable ()
		{
				CanMove = false;
		}

		// Use this for initialization
		void Start ()
		{

		}
	
		// Update is called once per frame
		void Update ()
		{
				if (CanMove) {
						// Scaling by Time.deltaTime makes these rates per second; the spin is 60
						// degrees per second for each unit of rotateAmount.
						transform.Rotate (0f, rotateAmount * 60f * Time.deltaTime, 0f);
						transform.position = new Vector3 (transform.position.x + moveXamount * Time.deltaTime, transform.position.y + moveYamount * Time.deltaTime, transform.position.z);
				}
		}

		private void OnTriggerEnter (Collider other)
		{
				if (other.tag == "killArea") {
						gameObject.SetActive (false);
				}

				// Collection adds one to PresentsScore and returns the present to the pool; none
				// of this happens while the player is invincible.
				if (other.tag == "PlayerKillArea" && !GameControl.PlayerInvincible) {
						GameObject go = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_SoftStar, true);
						go.gameObject.transform.position = gameObject.transform.position;
						GameControl.PlayAudio (CollectPresent);
						GameControl.PresentsScore++;
						gameObject.SetActive (false);
				}
		}
}
