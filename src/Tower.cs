/*
 * Fires the "up" trigger on its Animator when actioned.
 */
using UnityEngine;

public class Tower : ActionObject {
	protected override void DoAction ()
	{
		base.DoAction ();
		
		GetComponent<Animator> ().SetTrigger ("up");
	}
}
