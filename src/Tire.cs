/*
 * Once actioned, an obstacle slides by delta and back forever while turning; Move and MoveBack
 * start each other through iTween oncomplete callbacks, and Stop halts the cycle.
 */
using UnityEngine;

public class Tire : ActionObject {
	public Vector3 delta = new Vector3 (8, 0, 0);
	public float speed = 4;
	
	protected override void DoAction ()
	{
		base.DoAction ();
		
		Move ();
	}
	
	void Move()
	{
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", transform.position+delta, 
			"time", 1.2f, 
			"easeType", iTween.EaseType.easeInOutSine,
			"oncomplete", "MoveBack"));
		// One turn about y, clockwise or not by the sign of delta.x.
		iTween.RotateBy(gameObject, iTween.Hash("y", (delta.x>0)?1:-1, "speed", 200f, "easeType", iTween.EaseType.easeInOutSine, 
		                              "oncomplete","MoveBack"));
	}
	
	void MoveBack()
	{
		// Both tweens name this method as oncomplete; the first to end stops the other here, so
		// each leg switches direction once.
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", transform.position-delta, 
			"time", 1.2f, 
			"easeType", iTween.EaseType.easeInOutSine,
			"oncomplete", "Move"));
		iTween.RotateBy(gameObject, iTween.Hash("y", (delta.x>0)?-1:1,"speed", 200f, "easeType", iTween.EaseType.easeInOutSine,
		                              "oncomplete","Move"));
	}
	
	public void Stop()
	{
		iTween.Stop(gameObject);
	}
}
