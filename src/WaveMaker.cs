/*
 * Spawns enemy waves from pools held in GameControl for as long as GameControl.GamePlaying holds.
 * Start sets the wave total and begins SpawnJetpackElfs. That coroutine raises the level on wave 1
 * and every third wave, compounds the level multiplier, resizes sub-waves and picks enemy types by
 * level. Each Make method activates the first free enemy of its kind at the right screen edge,
 * sets its animation path from the wave's roll and adds one to GameControl.MaxScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveMaker : MonoBehaviour
{
		public static WaveMaker Instance { get; private set; }

		private Animator anim;
		private int JetPackRandAnimation;
		private int HoverboardRandAnimation;
		private int HoverpodRandAnimation;
		private int RandomEnemy;

		public float WaveAmount;
		public int CurrentWave;
		private Ray BotRight;
		private Vector3 BotRightPoint;

		private int WaveStartAmount = 6;
		private int NextLevelWaveAmount = 3;
		private int SubWaveRangeStart;
		private int SubWaveRangeEnd;

		private UILabel WaveInfoLabel;

		private void Awake ()
		{
				Instance = this;
		}

		// Use this for initialization
		void Start ()
		{
				// Scales the base of 6 by the level and multiplier as they stand at Start.
				WaveAmount = WaveStartAmount * (GameControl.level * GameControl.levelMultiplier);

				WaveInfoLabel = GameObject.Find ("WaveInfoLabel").GetComponent<UILabel> ();
				WaveInfoLabel.text = "Get ready for snowballing!";

				StartCoroutine (SpawnJetpackElfs ());
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		private void UpdateLevelling ()
		{
				// The multiplier compounds, so with a multiplier of 1.1 two calls take a dynamic
				// value of 1 to 1.21.
				GameControl.levelMultiplierDynamic *= GameControl.levelMultiplier;
		}
		
		public IEnumerator SpawnJetpackElfs ()
		{		
				// ViewportPointToRay ignores the z of 66. The ray runs through the bottom-right
				// viewport corner, and the point 66 units along it gives the x where enemies
				// enter.
				BotRight = Camera.main.ViewportPointToRay (new Vector3 (1, 0, 66));
				BotRightPoint = BotRight.GetPoint (66);
				while (GameControl.GamePlaying) {
						// This runs once per wave and again on level-up waves, so the multiplier
						// grows faster on those waves.
						UpdateLevelling ();
						if (CurrentWave == 0)
								yield return new WaitForSeconds (3f);

						CurrentWave++;
			
						// Wave 1 and waves 3, 6, 9 and so on raise the level and resize the
						// sub-waves; between them the previous range carries over.
						if (CurrentWave % NextLevelWaveAmount == 0 || CurrentWave == 1) {
								GameControl.level++;
								UpdateLevelling ();
								// Example: a dynamic value of 1.2 gives 1 and 4, and integer Range
								// excludes the top, so counts run from 1 to 3.
								SubWaveRangeStart = Mathf.RoundToInt (1f * GameControl.levelMultiplierDynamic);
								SubWaveRangeEnd = Mathf.RoundToInt (3f * GameControl.levelMultiplierDynamic);
						}

						WaveInfoLabel.text = "Wave " + CurrentWave + "";
				
						//random an Animation to use
						JetPackRandAnimation = UnityEngine.Random.Range (0, 2);
						// These are rolled once per wave, so every enemy of a given type in the
						// wave follows the same path.
						HoverboardRandAnimation = UnityEngine.Random.Range (0, 2);
						HoverpodRandAnimation = UnityEngine.Random.Range (0, 2);
				
						// The loop bound calls Random.Range on each check, so the sub-wave count
						// is redrawn every iteration rather than fixed up front.
						for (int a = 0; a < UnityEngine.Random.Range (SubWaveRangeStart, SubWaveRangeEnd); a++) {
								// The roll is 0 to 7; from level 2 on, a value below 4 means
								// jetpacks, half the time.
								RandomEnemy = UnityEngine.Random.Range (0, 8);
								if (GameControl.GamePlaying) {
										// Below level 2, only jetpack elves spawn.
										if (GameControl.level < 2) {
												Debug.Log ("level less than 3");
												for (int i = 0; i < UnityEngine.Random.Range (SubWaveRangeStart, SubWaveRangeEnd); i++) {
														if (GameControl.GamePlaying)
																MakeJetpackElf ();
														yield return new WaitForSeconds (1.1f);
												}
										} else if (GameControl.level >= 2 && GameControl.level <= 3) {
												Debug.Log ("level between 2 and 3");
												if (RandomEnemy < 4) {
														for (int i = 0; i < UnityEngine.Random.Range (SubWaveRangeStart, SubWaveRangeEnd); i++) {
																if (GameControl.GamePlaying)
																		MakeJetpackElf ();
																yield return new WaitForSeconds (1.1f);
														}
												} else if (RandomEnemy >= 4) {
														// Hoverboard groups use a fixed count of 2 to 4, not
														// the level-scaled range.
														for (int i = 0; i < UnityEngine.Random.Range (2, 5); i++) {
																if (GameControl.GamePlaying)
																		MakeHoverboardElf ();
																yield return new WaitForSeconds (1.1f);
														}
												}
										} else {
												// Above level 3, a roll of 7, one chance in eight,
												// brings a single hoverpod with no spacing delay.
												Debug.Log ("level greater than 6");
												if (RandomEnemy < 4) {
														for (int i = 0; i < UnityEngine.Random.Range (SubWaveRangeStart, SubWaveRangeEnd); i++) {
																if (GameControl.GamePlaying)
																		MakeJetpackElf ();
																yield return new WaitForSeconds (1.1f);
														}
												} else if (RandomEnemy >= 4 && RandomEnemy <= 6) {
														for (int i = 0; i < UnityEngine.Random.Range (2, 5); i++) {
																if (GameControl.GamePlaying)
																		MakeHoverboardElf ();
																yield return new WaitForSeconds (1.1f);
														}
												} else {
														MakeHoverpodElf ();
												}
										}
								}
								// There is a 3 s pause after every sub-wave and 1.1 s between
								// enemies inside one.
								yield return new WaitForSeconds (3f);
						}
				
						// The float Range makes the gap between waves anywhere from 3 to 5 s.
						yield return new WaitForSeconds (UnityEngine.Random.Range (3f, 5f));
				}
		}

		
		public void MakeJetpackElf ()
		{
				float randomY = UnityEngine.Random.Range (-3.5f, 6f);
				// The first inactive pooled elf is used; if all are active, nothing spawns and
				// MaxScore is unchanged.
				for (int i = 0; i < GameControl.EnemyJetpackList.Count; i++) {
						if (!GameControl.EnemyJetpackList [i].activeInHierarchy) {
								GameControl.EnemyJetpackList [i].transform.position = new Vector3 (BotRightPoint.x, randomY, 0f);
								GameControl.EnemyJetpackList [i].SetActive (true);
								// The Animator is looked up after activation, and PathSelect gets
								// 0 or 1 from the wave's roll.
								anim = GameControl.EnemyJetpackList [i].GetComponentInChildren<Animator> ();

								switch (JetPackRandAnimation) {
								case 0:
										anim.SetFloat ("PathSelect", 0);
										break;
								case 1:
										anim.SetFloat ("PathSelect", 1);
										break;
								}

								GameControl.MaxScore += 1;
								break;
						}					
				}						
		}

		/// <summary>
		/// Works like MakeJetpackElf but uses the hoverboard pool and the hoverboard animation
		/// roll.
		/// </summary>
		private void MakeHoverboardElf ()
		{
				float randomY = UnityEngine.Random.Range (-3.5f, 6f);
				for (int i = 0; i < GameControl.EnemyHoverboardList.Count; i++) {
						if (!GameControl.EnemyHoverboardList [i].activeInHierarchy) {
								GameControl.EnemyHoverboardList [i].transform.position = new Vector3 (BotRightPoint.x, randomY, 0f);
								GameControl.EnemyHoverboardList [i].SetActive (true);
								anim = GameControl.EnemyHoverboardList [i].GetComponentInChildren<Animator> ();

								switch (HoverboardRandAnimation) {
								case 0:
										anim.SetFloat ("PathSelect", 0);
										break;
								case 1:
										anim.SetFloat ("PathSelect", 1);
										break;
								}

								GameControl.MaxScore += 1;
								break;
						}					
				}
		}

		/// <summary>
		/// Works like MakeJetpackElf but uses the hoverpod pool and the hoverpod animation roll.
		/// </summary>
		private void MakeHoverpodElf ()
		{
				float randomY = UnityEngine.Random.Range (-3.5f, 6f);
				for (int i = 0; i < GameControl.EnemyHoverpodList.Count; i++) {
						if (!GameControl.EnemyHoverpodList [i].activeInHierarchy) {
								GameControl.EnemyHoverpodList [i].transform.position = new Vector3 (BotRightPoint.x, randomY, 0f);
								GameControl.EnemyHoverpodList [i].SetActive (true);
								anim = GameControl.EnemyHoverpodList [i].GetComponentInChildren<Animator> ();

								switch (HoverpodRandAnimation) {
								case 0:
										anim.SetFloat ("PathSelect", 0);
										break;
								case 1:
										anim.SetFloat ("PathSelect", 1);
										break;
								}

								GameControl.MaxScore += 1;
								break;
						}					
				}
		}
}
