/*
 * Scales the HBContain child along x to show a 0 to 100 health percentage held in newHealth, which
 * other scripts set. Update reapplies it whenever it changes.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

    Transform theHealthBar;

    float theHealth;
    float oldHealth;
    public float newHealth;

    void Awake() {
        theHealthBar = transform.Find("HBContain");
    }

    void Start() {
        oldHealth = 100f;
        newHealth = 100f;  
        UpdateHealth(newHealth);
    }

    void OnEnable() {
        UpdateHealth(newHealth);  
    }
	
	// Update is called once per frame
	void Update () {

        if (newHealth != oldHealth) {
            UpdateHealth(newHealth); 
        }

        if (newHealth <= 0f) {
            UpdateHealth(newHealth);
        }
	}

    void UpdateHealth(float health) {
        // Negative values clamp to 0, so 60 gives an x scale of 0.6 and -20 gives 0. Values above
        // 100 are not capped.
        if (health >= 0f) {
            theHealth = health / 100f;
        }
        else {
            theHealth = 0f;
        }
        
        theHealthBar.gameObject.transform.localScale = new Vector3(theHealth, theHealthBar.gameObject.transform.localScale.y, theHealthBar.gameObject.transform.localScale.z);
        oldHealth = newHealth;
    }
}
