/*
 * A box that starts deltaY*2 units below its placed height and, when triggered, rises back by that
 * amount at speed 10.
 */
using UnityEngine;

public class BoxShooter : ActionObject {

    public int deltaY;

    protected override void Start ()
    {
        base.Start();
        transform.SetY(transform.position.y - deltaY * 2);
    }
   
    protected override void DoAction()
    {
        base.DoAction();
        iTween.MoveBy(this.gameObject, iTween.Hash("amount", Vector3.up * deltaY * 2f, "speed", 10));
    }
}
