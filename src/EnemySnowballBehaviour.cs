using UnityEngine;

public class EnemySnowballBehaviour : MonoBehaviour {

    public static float ThrowStrength = -900.0f;		//default -900
    public CameraControl camControl;

	void Awake() {
        camControl = GameObject.Find("Main Camera").GetComponent<CameraControl>();
	}

	/// <summary>
	/// Pooled object: velocity is cleared before the launch force so a reused snowball does not
	/// keep its previous motion.
	/// </summary>
	void OnEnable() {
        rigidbody.velocity = Vector3.zero;
        rigidbody.AddForce(new Vector3(ThrowStrength, 300.0f, 0.0f));
	}
	
	void OnDisable() {
	}

    void OnTriggerEnter(Collider other) {
        // Leaving play through the kill area returns the snowball to the pool instead of
        // destroying it.
        if (other.tag == "killArea") {
            gameObject.SetActive(false);
        }

        if (other.tag == "PlayerKillArea")
        {
        }
    }
}
