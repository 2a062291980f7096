/*
 * A box that starts deltaY*2 units low and, when triggered, slides forward that same distance at
 * speed 10.
 */
using UnityEngine;

public class Box : ActionObject {

    public int deltaY;

    protected override void Start ()
    {
        base.Start();
        transform.SetY(transform.position.y - deltaY * 2);
    }
   
    protected override void DoAction()
    {
        base.DoAction();
        iTween.MoveBy(this.gameObject, iTween.Hash("amount", Vector3.forward * deltaY * 2f, "speed", 10));
    }
}
