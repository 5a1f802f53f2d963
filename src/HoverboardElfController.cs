/*
 * Runs one life of a pooled hoverboard enemy. Each enable scales its health to the level, may
 * start periodic snowball fire, schedules a despawn after 13 s and, after the first enable, plays
 * a random cry. Hits tagged missile lower its health; at zero, or when the timer runs out,
 * DestroyObject drops a pickup from the shared GameControl pools and deactivates the parent, while
 * the player kill area removes it with no drop.
 */
using UnityEngine;

public class HoverboardElfController : MonoBehaviour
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
	/// <summary>
	/// originalHealth is the unscaled base, health holds this life's full scaled value used for the
	/// bar ratio, and dynamicHealth holds what remains.
	/// </summary>
	private float originalHealth = 25;
	private float health = 25;
    private float dynamicHealth = 25;
    public float snowballRate = 1.5f;
    public int presentsDropped = 1;
    public int dropProbability = 5;
    public int dropProbabilityMax = 10;


    void Awake()
    {
		HealthBarScript = gameObject.GetComponentInChildren<HealthBar> ();
    }

    void OnEnable()
    {
		//sets probability of shooting the santa. The higher the level, the more likely they are to shoot.

		if (GameControl.level < 9) {
						// The max is exclusive: at level 3 this gives 1 to 4, and an upper range
						// of 4 makes the next roll hit 1 one time in three.
						WillShootUpperRange = Random.Range (1, 8 - GameControl.level);
				} else {
						// An upper range of 2 makes the next roll always 1, so from level 9 every
						// hoverboard elf shoots.
						WillShootUpperRange = 2;
				}
        if (Random.Range(1, WillShootUpperRange) == 1)
        {
            
            // First shot after 1 s, then one every 2 s until cancelled.
            InvokeRepeating("EnemyShootSnowball", 1, 2);
        }
        // Despawns the elf after 13 s unless it is killed first.
        Invoke("DestroyObject", 13);
				// Example: a multiplier of 1.5 gives 25 × 1.5 × 0.8 = 30 health.
				dynamicHealth = (originalHealth * GameControl.levelMultiplierDynamic)*0.8f;
		health = dynamicHealth;
		// health equals dynamicHealth here, so the bar starts at 100.
		HealthBarScript.newHealth = (100 * dynamicHealth) / health;

		//very first time the enemy is created, it will make no sound (this function happens on startup as well as every enable)
		if (EnableCount != 0) {
			// The upper bound is exclusive, so this yields 1 to 9.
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
        // Cancelling both timers lets the pooled object be re-enabled without leftover shots or an
        // early despawn.
        CancelInvoke("EnemyShootSnowball");
        CancelInvoke("DestroyObject");

    }
    void DestroyObject()
    {
        CancelInvoke("EnemyShootSnowball");
        CancelInvoke("DestroyObject");
        
            // Gives values 0 to 9, so a parachute candy drops one time in ten and a basic present
            // drops otherwise. If the chosen pool has no inactive entry, nothing drops.
            int dropRoll = Random.Range(0, 10);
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
			GameControl.PlayAudio (DieSound1);
            // Deactivating the parent fires OnDisable, which cancels the timers again.
            transform.parent.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other) //for particles, is trigger must be enabled
    {
        if (other.tag == "missile")
        {
            var ParticleEffect1 = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_Hit_C_white);
            ParticleEffect1.gameObject.transform.position = this.gameObject.transform.position;
			GameControl.PlayAudio (HitSound);
            DealWithDamage(GameControl.PlayerSnowballDamage);
            // Returns the snowball to its pool after it has dealt damage.
            other.gameObject.SetActive(false);
        }
        if (other.tag == "PlayerKillArea")
        {
            CancelInvoke("EnemyShootSnowball");
            CancelInvoke("DestroyObject");
            var ParticleEffect1 = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_MagicPoof);
            ParticleEffect1.gameObject.transform.position = this.gameObject.transform.position;
			GameControl.PlayAudio (HitSanta);
            // Unlike DestroyObject, this path has no drop and no die sound.
            transform.parent.gameObject.SetActive(false);
        }

    }

    void EnemyShootSnowball()
    {

        // Takes the first inactive pooled snowball; when every one is active, this tick fires
        // nothing.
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
        // Example: 30 health after a hit of 6 leaves 24, so the bar gets 80.
        HealthBarScript.newHealth = (100 * dynamicHealth) / health;

        if (dynamicHealth <= 0)
        {
            var ParticleEffect = CFX_SpawnSystem.GetNextObject (GameControl.CFXM_MagicPoof);
            ParticleEffect.gameObject.transform.position = this.gameObject.transform.position;
            // DestroyObject then handles the drop and deactivation.
            DestroyObject();
        }
    }

}
