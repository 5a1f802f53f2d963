/*
 * Runs one life of a pooled jetpack enemy through the same cycle as HoverboardElfController, with
 * lighter numbers: 15 base health, a shot every 2.75 s and a one in 22 chance of a parachute
 * candy. Each enable scales health to the level and may start shooting. Hits tagged missile lower
 * health, and death or the 13 s timer drops a pickup and deactivates the parent, while the player
 * kill area removes it with no drop.
 */
using UnityEngine;

public class JetpackElfController : MonoBehaviour
{
	private int WillShootUpperRange;
	private int EnableCount;
	public AudioClip DieSound1;
	public AudioClip DieSound2;
	public AudioClip DieSound3;
	public AudioClip HitSound;
	public AudioClip CrySound1;
	public AudioClip CrySound2;
	public AudioClip CrySound3;
	public AudioClip CrySound4;
	public AudioClip CrySound5;
	public AudioClip CrySound6;
	public AudioClip CrySound7;
	public AudioClip CrySound8;
	public AudioClip CrySound9;
	public AudioClip HitSanta;
	private HealthBar HealthBarScript;
	private float originalHealth = 15;
	private float health = 15;
    private float dynamicHealth = 15;
    public float snowballRate = 1;
    public int presentsDropped = 1;
    public int dropProbability = 5;
    public int dropProbabilityMax = 10;



	void Awake ()
	{
		HealthBarScript = gameObject.GetComponentInChildren<HealthBar> ();
	}
	
	void OnEnable() {
		
		//sets probability of shooting the santa. The higher the level, the more likely they are to shoot.
		
		if (GameControl.level < 7) {
			// At level 0 this gives 1 to 7; at level 6 Random.Range(1, 2) gives 1, so the next
			// roll always succeeds.
			WillShootUpperRange = Random.Range (1, 8 - GameControl.level);
		} else {
			// From level 7 the upper range is 2, so every jetpack elf shoots.
			WillShootUpperRange = 2;
		}
		if (Random.Range(1, WillShootUpperRange) == 1)
		{
			
			// First shot after 1 s, then one every 2.75 s.
			InvokeRepeating("EnemyShootSnowball", 1, 2.75f);
		}
		Invoke("DestroyObject", 13);
		// Example: a multiplier of 2 gives 15 × 2 × 0.8 = 24 health.
		dynamicHealth = (originalHealth * GameControl.levelMultiplierDynamic)*0.8f;
		health = dynamicHealth;
		// This divides the value by itself, so the bar starts at 100, the same result as dividing
		// by health.
		HealthBarScript.newHealth = (100 * dynamicHealth) / dynamicHealth;

		//very first time the enemy is created, it will make no sound (this function happens on startup as well as every enable)
		if (EnableCount != 0) {
			// Yields 1 to 9, since the upper bound is exclusive.
			int randomCry = Random.Range (1, 10);
			switch (randomCry) {
			case 1:
				GameControl.PlayAudio (CrySound1);
				break;
			case 2:
				GameControl.PlayAudio (CrySound2);
				break;
			case 3:
				GameControl.PlayAudio (CrySound3);
				break;
			case 4:
				GameControl.PlayAudio (CrySound4);
				break;
			case 5:
				GameControl.PlayAudio (CrySound5);
				break;
			case 6:
				GameControl.PlayAudio (CrySound6);
				break;
			case 7:
				GameControl.PlayAudio (CrySound7);
				break;
			case 8:
				GameControl.PlayAudio (CrySound8);
				break;
			case 9:
				GameControl.PlayAudio (CrySound9);
				break;
			}
		}
		EnableCount++;
	}
	void OnDisable()
	{
		// Stops both timers so a pooled copy starts fresh on its next enable.
		CancelInvoke("EnemyShootSnowball");
		CancelInvoke("DestroyObject");
		
	}
    void DestroyObject()
    {
        CancelInvoke("EnemyShootSnowball");
        CancelInvoke("DestroyObject");

        // Gives values 0 to 21, and only 4 drops a parachute candy, so that happens on one death
        // in 22. Otherwise a basic present drops, if its pool has a free entry.
        int dropRoll = Random.Range(0, 22);
        if (dropRoll == 4)
        {
            for (int i = 0; i < GameControl.ParaCandyList.Count; i++)
            {
                if (!GameControl.ParaCandyList[i].activeInHierarchy)
                {
                    GameControl.ParaCandyList[i].transform.position = transform.position;
                    GameControl.ParaCandyList[i].SetActive(true);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < GameControl.BasicPresentList.Count; i++)
            {
                if (!GameControl.BasicPresentList[i].activeInHierarchy)
                {
                    GameControl.BasicPresentList[i].transform.position = transform.position;
                    GameControl.BasicPresentList[i].SetActive(true);
                    break;
                }
            }
        }
        GameControl.PlayAudio(DieSound1);
        // This fires OnDisable, which cancels the timers again.
        transform.parent.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other) //for particles, is trigger must be enabled
    {
        if (other.tag == "missile")
        {
            var ParticleEffect1 = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_Hit_C_white);
            ParticleEffect1.gameObject.transform.position = this.gameObject.transform.position;
			GameControl.PlayAudio (HitSound);
            DealWithDamage(GameControl.PlayerSnowballDamage);
            // Returns the snowball to its pool.
            other.gameObject.SetActive(false);
        }
        if (other.tag == "PlayerKillArea")
        {
            CancelInvoke("EnemyShootSnowball");
            CancelInvoke("DestroyObject");
            var ParticleEffect1 = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_MagicPoof);
            ParticleEffect1.gameObject.transform.position = this.gameObject.transform.position;
			GameControl.PlayAudio (HitSanta);
            // Leaves without a drop or a die sound.
            transform.parent.gameObject.SetActive(false);
        }

    }

    void EnemyShootSnowball()
    {
		// The first inactive pooled snowball is placed and activated; a full pool means no shot
		// this tick.
		for (int i = 0; i < GameControl.EnemySnowballsList.Count; i++)
        {
            if (!GameControl.EnemySnowballsList[i].activeInHierarchy)
            {
                GameControl.EnemySnowballsList[i].transform.position = transform.position;
                GameControl.EnemySnowballsList[i].SetActive(true);
                break;
            }
        }
    }

    void DealWithDamage(float damageAmount)
    {
        dynamicHealth -= damageAmount;
        // Example: 24 health minus 6 damage leaves 18, giving a bar of 75.
        HealthBarScript.newHealth = (100 * dynamicHealth) / health;

        if (dynamicHealth <= 0)
        {
            var ParticleEffect = CFX_SpawnSystem.GetNextObject(GameControl.CFXM_MagicPoof);
            ParticleEffect.gameObject.transform.position = this.gameObject.transform.position;
            // Handles the drop and deactivation.
            DestroyObject();
        }
    }

}
