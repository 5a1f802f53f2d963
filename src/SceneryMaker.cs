/*
 * Scrolls a looping strip of terrain blocks drawn from two pools chosen by the saved level. Awake
 * fills each pool with terrainSpawnAhead inactive copies. FixedUpdate then places one block per
 * step until amountTerrainSpawned reaches terrainSpawnAhead. After that it moves every block
 * tagged sceneryBlock plus UniqueID to the left and recycles any block that passes xPosOffset.
 * amountTerrainSpawned starts at 1 and runs one above the number of active blocks, and both
 * methods keep it in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneryMaker : MonoBehaviour
{

		public string UniqueID = string.Empty;
		public float xPosOffset = -100f;
		public int terrainSpawnAhead = 5;

		public GameObject LaplandTerrain1;
		public GameObject LaplandTerrain2;

		public GameObject ParisTerrain1;
		public GameObject ParisTerrain2;

		public GameObject EgyptTerrain1;
		public GameObject EgyptTerrain2;

		public float terrainSpeed = -3f;
		public GameObject[] respawns;

		public float zPos;
		private float spawnOffset;
		private int amountTerrainSpawned = 1;
		public float terrainSize = 260f;
		private float randomTerrain;
		public int countSpawn;

		private GameObject TerrainPool1;
		public List<GameObject> TerrainPool1List;
		private int TerrainPool1Amount;

		private GameObject TerrainPool2;
		public List<GameObject> TerrainPool2List;
		private int TerrainPool2Amount;

		void Awake ()
		{
				// Picks the prefab pair for the lapland, paris or egypt level saved in
				// PlayerPrefs.
				if (PlayerPrefs.HasKey ("level")) {
						if (PlayerPrefs.GetString ("level") == "lapland") {
								TerrainPool1 = LaplandTerrain1;
								TerrainPool2 = LaplandTerrain2;
						} else if (PlayerPrefs.GetString ("level") == "paris") {
								TerrainPool1 = ParisTerrain1;
								TerrainPool2 = ParisTerrain2;
						} else if (PlayerPrefs.GetString ("level") == "egypt") {
								TerrainPool1 = EgyptTerrain1;
								TerrainPool2 = EgyptTerrain2;
						}
				}

				TerrainPool1Amount = terrainSpawnAhead;
				TerrainPool2Amount = terrainSpawnAhead;

				TerrainPool1List = new List<GameObject> ();
				for (int i = 0; i < TerrainPool1Amount; i++) {
						GameObject go = (GameObject)Instantiate (TerrainPool1);
						go.SetActive (false);
						TerrainPool1List.Add (go);
				}

				TerrainPool2List = new List<GameObject> ();
				for (int i = 0; i < TerrainPool2Amount; i++) {
						GameObject go = (GameObject)Instantiate (TerrainPool2);
						go.SetActive (false);
						TerrainPool2List.Add (go);
				}

		}

		// Use this for initialization
		void Start ()
		{
				
		}
	
		void FixedUpdate ()
		{
				// Scrolling waits until the strip is full; with the defaults that is four blocks,
				// at x 160, 420, 680 and 940.
				if (amountTerrainSpawned == terrainSpawnAhead) {
						respawns = GameObject.FindGameObjectsWithTag ("sceneryBlock" + UniqueID);
						countSpawn = 0;
						foreach (GameObject rspwn in respawns) {

								// Inside FixedUpdate, Time.deltaTime is the fixed step, so a speed
								// of -3 with a 0.02 s step moves each block 0.06 units. Translate
								// uses the block's own axes.
								rspwn.transform.Translate (new Vector3 (terrainSpeed * Time.deltaTime, 0f, 0f));

								// A block recycled at x -100 has travelled 260 units, so the
								// others sit at 160, 420 and 680. The replacement goes to 260 * 4
								// - 100 = 940, which keeps the spacing even.
								if (rspwn.transform.position.x <= xPosOffset) {
										spawnOffset = 0f;
										rspwn.SetActive (false);
										amountTerrainSpawned -= 1;
								}
								countSpawn++;
						}
				}

				if (amountTerrainSpawned < terrainSpawnAhead) {
						CreateTerrainBlock ();
				}
		}

		private void CreateTerrainBlock ()
		{
				// Integer Range yields 0 to 3, so each pool is chosen half the time.
				randomTerrain = Random.Range (0, 4);

				if (randomTerrain == 0 || randomTerrain == 1) {
						for (int i = 0; i < TerrainPool1List.Count; i++) {
								if (!TerrainPool1List [i].activeInHierarchy) {
										float xPosFixture = terrainSize * amountTerrainSpawned + xPosOffset;
										TerrainPool1List [i].transform.position = new Vector3 (xPosFixture, 0f, zPos);
										TerrainPool1List [i].SetActive (true);
										// The tag lets FixedUpdate find this block, and the
										// UniqueID suffix keeps the strips of separate makers
										// apart.
										TerrainPool1List [i].gameObject.tag = "sceneryBlock" + UniqueID;
										break;
								}
						
						}
				} else if (randomTerrain >= 2) {
						for (int i = 0; i < TerrainPool2List.Count; i++) {
								if (!TerrainPool2List [i].activeInHierarchy) {
										float xPosFixture = terrainSize * amountTerrainSpawned + xPosOffset;
										TerrainPool2List [i].transform.position = new Vector3 (xPosFixture, 0f, zPos);
										TerrainPool2List [i].SetActive (true);
										TerrainPool2List [i].gameObject.tag = "sceneryBlock" + UniqueID;
										break;
								}
						}
				}

				amountTerrainSpawned += 1;
		}
	
}
