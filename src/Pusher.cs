/*
 * A pusher tile that, when Ball hits it, rises pushHeight units and returns to its start along a
 * path taking pushTime, playing a push sound.
 */
using UnityEngine;

public class Pusher : Tile
{
    public float pushHeight;
    public float pushTime;

    public void Push()
    {
        Vector3[] pusherPath = {transform.position + Vector3.up * pushHeight, 
                            transform.position};
        iTween.MoveTo(this.gameObject, iTween.Hash("path", pusherPath, "time", pushTime));

        Sound.instance.Play(Sound.Others.Push, 1);
    }
}
