/*
 * A tree that fires its Animator's up trigger when DoAction runs.
 */
using UnityEngine;

public class MyTree : ActionObject
{
    protected override void DoAction()
    {
        base.DoAction();
        GetComponent<Animator>().SetTrigger("up");
    }
}
