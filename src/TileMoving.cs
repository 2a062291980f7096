/*
 * On its action, a platform glides between its position and position plus delta, back and forth
 * without end, at speed units per second.
 */
using UnityEngine;

public class TileMoving : ActionObject {
	public Vector3 delta;
	public float speed = 4;
	
	protected override void DoAction ()
	{
		base.DoAction();
		
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", transform.position+delta, 
			"speed", speed, 
			"easeType", iTween.EaseType.easeInOutSine, 
			"loopType", iTween.LoopType.pingPong));
	}
}
