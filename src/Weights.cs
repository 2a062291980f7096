/*
 * Plays a move animation when actioned; Shake adds an impact sound and a camera shake.
 */
using UnityEngine;

public class Weights : ActionObject {
	protected override void DoAction ()
	{
		base.DoAction ();

		GetComponent<Animator> ().SetTrigger ("move");
	}
	
	public void Shake()
	{
		// Only when the weight is in front of the camera along z.
		if (transform.position.z > Camera.main.transform.position.z) {			
			MonoUtils.instance.ShakeCamera (0.5f);
		}
		Sound.instance.Play (Sound.Others.HitGround);
	}
}
