/*
 * Keeps the camera behind the ball after FollowBall, easing the gap toward 8 units and tracking
 * half the ball's sideways offset. Stop freezes the camera where it is.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    private const float targetDistance = 8;
    public static MainCamera instance;
    public enum Status{
        Stop,
        FollowingBall
    }
    public Status status;
    public bool followingBall;

    private float distance;
    private float currentVelocity;

    void Awake () 
    {
        instance = this;
    }

    public void FollowBall(){
        status = Status.FollowingBall;
        // The current gap is captured so easing starts from where the camera already is.
        distance = Ball.instance.transform.position.z - transform.position.z;
    }

    public void Stop(){
        status = Status.Stop;
    }

    void LateUpdate () 
    {
        if(status == Status.FollowingBall && Ball.instance != null){
            // SmoothDamp eases the gap to 8 with a smoothing time of about 0.5 s.
            distance = Mathf.SmoothDamp(distance, targetDistance, ref currentVelocity, 0.5f);

            transform.position = new Vector3(Ball.instance.transform.position.x/2, transform.position.y, 
                                    Ball.instance.transform.position.z - distance);
        }
    }
}
