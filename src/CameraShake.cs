using UnityEngine;

/// <summary>
/// Shakes its camera with an intensity that falls by shake_decay each frame, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour {

    public bool shaking;
    public float shake_intensity_max = 0.5f;
    public float shake_decay = 0.05f;

    private float shake_intensity;
    private Vector3 originPosition;

    public void Shake()
    {
        originPosition = transform.position;
        shake_intensity = shake_intensity_max;
        shaking = true;
    }

    void Update ()
    {
        if (!shaking) {
            return;
        }

        if (shake_intensity > 0) {
            transform.position = originPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shake_intensity;
            shake_intensity -= shake_decay;
        } else {
            transform.position = originPosition;
            shaking = false;
        }
    }
}
