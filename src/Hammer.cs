/*
 * A hammer that, once triggered, turns half a revolution about z every waitTime seconds, without
 * end, with a sound each turn.
 */
using UnityEngine;
using System.Collections;

public class Hammer : ActionObject
{
   
    public int direction = -1;
    public float waitTime = 0.5f;

    protected override void DoAction()
    {
        base.DoAction();
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        while (true)
        {
            // iTween takes revolutions here, so 0.5 is 180 degrees.
            iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.5f * direction, "time", 0.35f));

            Sound.instance.Play(Sound.Others.Rotate, 1);

            yield return new WaitForSeconds(waitTime);
        }
    }
}
