/*
 * A bomb that, when triggered, rises 4 units over half a second.
 */
using UnityEngine;

public class Bomb : ActionObject {

    protected override void DoAction()
    {
        base.DoAction();
        iTween.MoveBy(this.gameObject, Vector3.up * 4f, 0.5f);
    }
}
