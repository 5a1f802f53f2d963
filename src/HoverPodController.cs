/*
 * Drives a pooled enemy pod. On enable it scales its health by the level multiplier, fires enemy
 * snowballs from the shared pool at a fixed rate and schedules its own removal after 20 seconds.
 * Player snowballs lower its health through DealWithDamage. Reaching zero health or the 20-second
 * timer both run DestroyObject, which drops presents or candy and deactivates the parent object.
 * Touching the player kill area removes the pod without drops.
 */
using UnityEngine;

public class HoverPodController : MonoBehaviour {

    private HealthBar HealthBarScript;

    int WillShootUpperRange;
    int EnableCount;

    public AudioClip DieSound1;
    public AudioClip HitSound;
    public AudioClip HitSanta;

    private float originalHealth = 120f;
    private float health = 120f;
    private float dynamicHealth = 120f;
    public float snowballRate = 0.5f;
    public int presentsDropped = 4;
    public int dropProbability = 5;
    public int dropProbabilityMax = 10;

    void Awake() {
        HealthBarScript = gameObject.GetComponentInChildren<HealthBar>();
    }
	
	void OnEnable () {
        InvokeRepeating("EnemyShootSnowball", 1.0f, snowballRate);
        Invoke("DestroyObject", 20f);

        // With levelMultiplierDynamic at 1.08 this gives 120 * 1.08 * 0.8 = 103.68. health keeps
        // that figure as the full value, so the bar starts at 100.
        dynamicHealth = originalHealth * GameControl.levelMultiplierDynamic * 0.8f;
        health = dynamicHealth;
        HealthBarScript.newHealth = 100f * dynamicHealth / health;
	}

    /// <summary>
    /// Cancelling here stops both invokes whenever the pod is deactivated, so a reused pod starts
    /// fresh timers in OnEnable.
    /// </summary>
    void OnDisable() {
        CancelInvoke("EnemyShootSnowball");
        CancelInvoke("DestroyObject");
    }

    void DestroyObject() {
        CancelInvoke("EnemyShootSnowball");
        CancelInvoke("DestroyObject");

        // Drop candy or presents
        int DroppedCount = 0;
        int NumToDrop = presentsDropped;

        // Random.Range with ints excludes 6, so a roll of 4 is a one-in-six chance to drop candy
        // instead of presents. At most presentsDropped inactive pool items are placed, and fewer
        // if the pool runs short.
        int dropRoll = Random.Range(0, 6);

        if (dropRoll == 4) {
            for (int i = 0; i < GameControl.ParaCandyList.Count; i++) {
                if (GameControl.ParaCandyList[i].activeInHierarchy == false) {
                    GameControl.ParaCandyList[i].transform.position = transform.position;
                    GameControl.ParaCandyList[i].SetActive(true);

                    DroppedCount++;
                    if (DroppedCount >= NumToDrop) {
                        break;
                    }
                }
            }
        } else {
            for (int i = 0; i < GameControl.BasicPresentList.Count; i++) {
                if (GameControl.BasicPresentList[i].activeInHierarchy == false) {
                    GameControl.BasicPresentList[i].transform.position = transform.position;
                    GameControl.BasicPresentList[i].SetActive(true);

                    DroppedCount++;
                    if (DroppedCount >= NumToDrop) {
                        break;
                    }
                }
            }
        }

        GameControl.PlayAudio(DieSound1);
        // Deactivating the parent also disables this component.
        gameObject.transform.parent.gameObject.SetActive(false);
    }

	void OnTriggerEnter(Collider other) {

        // Snowball gives damage
        if (other.tag == "missile") {
            GameObject ParticleEffect = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_Hit_C_white, true);
            ParticleEffect.gameObject.transform.position = gameObject.transform.position;

            GameControl.PlayAudio(HitSound);
            DealWithDamage(GameControl.PlayerSnowballDamage);
            other.gameObject.SetActive(false);
        }
        if (other.tag == "PlayerKillArea") {
            CancelInvoke("EnemyShootSnowball");
            CancelInvoke("DestroyObject");

            GameObject ParticleEffect = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_Explosion, true);
            ParticleEffect.gameObject.transform.position = gameObject.transform.position;

            GameControl.PlayAudio(HitSanta);
            gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Takes the first inactive enemy snowball. If every pooled snowball is active, no shot is
    /// fired this time.
    /// </summary>
    void EnemyShootSnowball() {
        for (int i = 0; i < GameControl.EnemySnowballsList.Count; i++) {
            if (GameControl.EnemySnowballsList[i].activeInHierarchy == false) {
                GameControl.EnemySnowballsList[i].transform.position = transform.position;
                GameControl.EnemySnowballsList[i].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Example: from 103.68, a 15-damage hit leaves 88.68, which the bar shows as 100 * 88.68 /
    /// 103.68, about 85.5.
    /// </summary>
    void DealWithDamage(float damageAmount) {
        dynamicHealth -= damageAmount;
        HealthBarScript.newHealth = 100f * dynamicHealth / health;

        if (dynamicHealth <= 0f) {
            GameObject ParticleEffect = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_Explosion, true);
            ParticleEffect.gameObject.transform.position = gameObject.transform.position;

            DestroyObject();
        }
    }
}
