/*
 * Launches a pooled snowball on each activation and returns it to the pool when it leaves the play
 * area or hits an enemy missile.
 */
using UnityEngine;

public class SnowballBehaviour : MonoBehaviour
{
		public AudioClip SnowballHit;

		private void OnEnable ()
		{
				// Clearing leftover velocity makes each reuse start from rest before the one-time
				// push; the cannon shot is harder and flatter.
				rigidbody.velocity = Vector3.zero;

				if (PlayerPrefs.HasKey ("HasSnowCanon")) {
						rigidbody.AddForce (new Vector3 (1100f, 220f, 0));
				} else {
						rigidbody.AddForce (new Vector3 (900f, 300f, 0));
				}
		}

		private void OnDisable ()
		{
				
		}

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		private void OnTriggerEnter (Collider other)
		{
				if (other.tag == "killArea") {
						gameObject.SetActive (false);
				}

				if (other.tag == "EnemyMissile") {
						GameObject go = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_Hit_C_white, true);
						go.gameObject.transform.position = gameObject.transform.position;
						GameControl.PlayAudio (SnowballHit);
						gameObject.SetActive (false);
						other.gameObject.SetActive (false);
				}
		}
}
