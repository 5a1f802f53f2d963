/*
 * Drives the player: it follows a held mouse or touch, fires pooled snowballs on a repeating
 * timer, and turns hits from enemies and missiles into health loss shown on the health bar. Awake
 * must run first, because it sets the static Instance and HealthBarScript that the static
 * ContinuePlaying and ReturnToPlay rely on. OnMouseDown and OnMouseUp toggle CanMove, which Update
 * checks together with GameControl.PlayerMovable before calling MoveUpdate. Health, invincibility
 * and the snowball pool live in GameControl, so this class reads and writes shared state rather
 * than its own.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
		public static PlayerController Instance { get; private set; }

		private Vector3 pos;
		private bool CanMove;
		/// <summary>
		/// Depth in world units from the camera at which screen points are projected in MoveUpdate.
		/// </summary>
		private float DistanceFromCamera = 59f;

		public static HealthBar HealthBarScript;
		public CameraControl camControl;

		public AudioClip ThrowSnowball;
		public AudioClip HoHoNo;
		public AudioClip SantaHit;
		public AudioClip SnowCanonFire;

		/// <summary>
		/// Seconds between shots without the snow cannon; 0.3 s is used instead once the
		/// HasSnowCanon key exists.
		/// </summary>
		private float fireInterval = 0.8f;
		private float SnowCanonfireInterval = 0.3f;

		private void Awake ()
		{
				Instance = this;
				HealthBarScript = gameObject.GetComponentInChildren<HealthBar> ();
				camControl = GameObject.Find ("Main Camera").GetComponent<CameraControl> ();

				// The fire rate is fixed here in Awake, so a cannon bought later only takes effect
				// when this object is created again.
				if (PlayerPrefs.HasKey ("HasSnowCanon")) {
						InvokeRepeating ("ShootSnowball", SnowCanonfireInterval, SnowCanonfireInterval);
				} else {
						InvokeRepeating ("ShootSnowball", fireInterval, fireInterval);
				}
		}


		// Use this for initialization
		void Start ()
		{
				// The health bar takes a percentage, so health 60 out of a full 100 gives 60.
				HealthBarScript.newHealth = 100f * GameControl.PlayerHealth / GameControl.PlayerFullHealth;
				// Glides from its placed position to the play position over 2 s.
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-10.37f, 0.31f, 0f), "time", 2f, "easetype", "easeInOutQuad"));
		}
	
		private void OnMouseDown ()
		{
				CanMove = true;
		}

		private void OnMouseUp ()
		{
				CanMove = false;
		}

		public static void ContinuePlaying ()
		{
				HealthBarScript.newHealth = 100f * GameControl.PlayerHealth / GameControl.PlayerFullHealth;
				iTween.MoveTo (Instance.gameObject, iTween.Hash ("position", new Vector3 (-10.37f, 0.31f, 0f), "time", 2f, "easetype", "easeInOutQuad"));
				// ReturnToPlay is a static iterator and needs a live MonoBehaviour to run on,
				// which Instance supplies.
				Instance.StartCoroutine (ReturnToPlay ());
		}

		public static IEnumerator ReturnToPlay ()
		{
				// 2.5 s outlasts the 2 s move, so control returns only after the player is back in
				// place.
				yield return new WaitForSeconds (2.5f);
				GameControl.PlayerInvincible = false;
				GameControl.CanEndGame = true;
				// The next retry costs twice the retry count, so 3 retries gives a cost of 6.
				GameControl.RetryCost = GameControl.Retries * 2;
				GameControl.PlayerMovable = true;
		}

		
		// Update is called once per frame
		void Update ()
		{
				if (CanMove && GameControl.PlayerMovable)
						MoveUpdate ();

				// While this flag stays set, this block runs every frame: it reissues the fly-off
				// move to x 19 and stops the repeating fire.
				if (GameControl.EndGameFlyAway) {
						iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (19f, 1.13f, 0f), "time", 2f, "easetype", "easeInOutQuad"));
						CancelInvoke ("ShootSnowball");
				}
		}

		private void MoveUpdate ()
		{
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
						// Mobile reads the first touch and other platforms use the mouse.
						pos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, DistanceFromCamera));
				} else {
						pos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, DistanceFromCamera));
				}

				// Flattens the point to the z = 0 play plane. A Lerp factor of 0.8 closes 80% of
				// the gap each frame, so moving from x 0 toward 10 lands on 8.
				pos.z = 0f;
				transform.position = Vector3.Lerp (transform.position, pos, 0.8f);
		}

		private void ShootSnowball ()
		{
				// Takes the first inactive pooled snowball; when every ball is active, this shot
				// is skipped.
				for (int i = 0; i < GameControl.SnowballsList.Count; i++) {
						if (!GameControl.SnowballsList [i].activeInHierarchy) {
								if (PlayerPrefs.HasKey ("HasSnowCanon")) {
										GameControl.SnowballsList [i].transform.position = new Vector3 (transform.position.x + 2f, transform.position.y + 0.2f, transform.position.z);
										GameObject canonFlash = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_Hit_C_white, true);
										canonFlash.gameObject.transform.position = new Vector3 (transform.position.x + 2.3f, transform.position.y + 0.2f, transform.position.z - 1f);
										audio.PlayOneShot (SnowCanonFire);
								} else {
										GameControl.SnowballsList [i].transform.position = new Vector3 (transform.position.x + 3f, transform.position.y + 1f, transform.position.z);
										audio.PlayOneShot (ThrowSnowball);			
								}
								// The position is set before activation so that
								// SnowballBehaviour.OnEnable launches the ball from the new spot.
								GameControl.SnowballsList [i].SetActive (true);					
								break;
						}
				
				}
		}

		private void OnTriggerEnter (Collider other)
		{
				// A missile hit deals 8 damage and removes the missile; the whole block is skipped
				// while the player is invincible.
				if (other.tag == "EnemyMissile" && !GameControl.PlayerInvincible) {
						GameObject go = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_Hit_C_white, true);
						go.gameObject.transform.position = other.gameObject.transform.position;
						other.gameObject.SetActive (false);

						camControl.Shake ();

						DealWithDamage (8f);
						// Integer Range(0, 4) yields 0 to 3, so the extra cry plays on about one
						// hit in four.
						int RandomHohoNo = UnityEngine.Random.Range (0, 4);
						if (RandomHohoNo == 2)
								GameControl.PlayAudio (HoHoNo);

						GameControl.PlayAudio (SantaHit);
				}

				// Body contact with an enemy deals 15 damage, and unlike a missile the enemy stays
				// active here.
				if (other.tag == "Enemy" && !GameControl.PlayerInvincible) {
						camControl.Shake ();
						DealWithDamage (15f);
						GameControl.PlayAudio (HoHoNo);
						GameControl.PlayAudio (SantaHit);
						GameObject go = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_Firework, true);
						go.gameObject.transform.position = other.gameObject.transform.position;
				}

				// A massive enemy deals 40 damage, five times a missile hit.
				if (other.tag == "EnemyMassive" && !GameControl.PlayerInvincible) {
						camControl.Shake ();
						DealWithDamage (40f);
						GameControl.PlayAudio (HoHoNo);
						GameControl.PlayAudio (SantaHit);
						GameObject go = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_Firework, true);
						go.gameObject.transform.position = other.gameObject.transform.position;
				}
		}

		private void DealWithDamage (float damageAmount)
		{
				// Health isn't clamped: 5 minus 8 leaves -3, and any value at or below zero calls
				// PlayerDied.
				GameControl.PlayerHealth -= damageAmount;
				HealthBarScript.newHealth = 100f * GameControl.PlayerHealth / GameControl.PlayerFullHealth;
				Debug.Log ("player health: " + GameControl.PlayerHealth);

				if (GameControl.PlayerHealth <= 0f) {
						GameControl.PlayerDied ();
				}
		}

}
