/*
 * Shakes the attached camera: Shake records the current pose and sets a small intensity, then each
 * Update jitters position and rotation around that pose and lowers the intensity by a fixed decay
 * until it reaches zero. The pose and shake values are static, so every instance shares them.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    public static Vector3 originPosition;
    public static Quaternion originRotation;
    public static float shake_decay;
    public static float shake_intensity;


    void Awake() {
    }

    void Update()
    {
        if (shake_intensity > 0)
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
                0,
                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * 0.2f);
            // With 0.01 and 0.0001 the shake lasts about 100 frames.
            shake_intensity -= shake_decay;
            // The last frame of the shake puts the camera back where it was.
            if (shake_intensity <= 0)
            {
                transform.position = originPosition;
                transform.rotation = originRotation;
            }
        }
    }

    public void Shake() {
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = 0.01f;
        shake_decay = 0.0001f;
    }
}
