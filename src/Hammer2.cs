/*
 * A hammer that, once triggered, swings down and back about z in an endless cycle, playing a hit
 * sound as each swing ends.
 */
using UnityEngine;
using System.Collections;

public class Hammer2 : ActionObject
{

    public int direction = 1;

    protected override void DoAction()
    {
        base.DoAction();
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        while (true)
        {
            // A swing of 0.4044 revolutions is about 146 degrees over 0.35 s; the 0.85 s wait
            // leaves the hammer resting between swings.
            iTween.RotateBy(this.gameObject, iTween.Hash("z", -0.4044f * direction, "time", 0.35f, 
                "easetype", iTween.EaseType.easeInSine, "oncomplete", "OnRotateComplete"));

            yield return new WaitForSeconds(0.85f);

            iTween.RotateBy(this.gameObject, iTween.Hash("z", 0.4044f  * direction, "time", 0.35f, 
                "easetype", iTween.EaseType.easeInSine, "oncomplete", "OnRotateComplete"));

            yield return new WaitForSeconds(0.85f);
        }
    }

    /// <summary>
    /// iTween calls this through the oncomplete message after each swing.
    /// </summary>
    void OnRotateComplete() {
        Sound.instance.Play(Sound.Others.HitGround, 1);
    }
}
