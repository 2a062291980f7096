/*
 * Holds scene-wide effect prefabs, materials and level data behind a static instance set in Awake,
 * and starts camera shakes.
 */
using UnityEngine;

public class MonoUtils : MonoBehaviour {
	public GameObject diamondEffect;
	public GameObject itemEffect;
	public GameObject cannonShootEffect;
	public Material[] skyboxes;
	public Material ballNormal, ballShield;
	public MyLevel[] myLevels;
	public static MonoUtils instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void ShakeCamera(float intensity = 0.5f, float decay = 0.05f) {
		CameraShake cs = Camera.main.GetComponent<CameraShake>();
		// A shake already running is left alone; the new intensity and decay are dropped.
		if (!cs.shaking) {
			cs.shake_intensity_max = intensity;
			cs.shake_decay = decay;
			cs.Shake ();
		}
	}
}
