/*
 * Base for level props that act once, at Start or when the ball comes within radius along z, by
 * enabling their Animator and calling DoAction, which subclasses extend.
 */
using UnityEngine;

public class ActionObject : MonoBehaviour
{

    public bool doOnStart;
    public float radius = 15;

    private bool doingAction;
    private float distance;
    private Animator anim;

    protected virtual void Start ()
    {
        // The Animator stays off until DoAction runs, so its clip waits for the trigger.
        anim = GetComponent<Animator>();
        if(anim != null){
            anim.enabled = false;
        }

        if(doOnStart){
            DoAction();
        }
    }

    void Update()
    {
        // A radius of -1 turns the proximity check off.
        if(doOnStart || radius == -1){
            return;
        }

        if(!doingAction && Ball.instance != null){
            distance = transform.position.z - Ball.instance.transform.position.z;
            // Example with radius 15 and the object at z 100: a ball at z 86 gives 14 and triggers
            // the action. A ball at 101 gives -1, and the object is retired without acting.
            if (distance < 0) {
                doingAction = true;
            }else if(distance < radius){
                DoAction();
            }
        }
    }

    protected virtual void DoAction(){
        if(anim != null){
            anim.enabled = true;   
        }
        doingAction = true;
    }
}
