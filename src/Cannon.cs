/*
 * A cannon that, once triggered, fires missile effects along shootPosition's forward direction
 * every rateTime seconds, with a sound per shot.
 */
using UnityEngine;
using System.Collections;

public class Cannon : ActionObject {

    public Transform shootPosition;
    public float rateTime = 1;

    protected override void DoAction(){
        base.DoAction();
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot(){
        int i = 0;
        
        // Fires at least four shots, then keeps firing while the camera status is Stop, which Ball
        // sets on failure and on reaching the end tile.
        while(i < 4 || MainCamera.instance.status == MainCamera.Status.Stop){
            GameObject missile = Instantiate(MonoUtils.instance.cannonShootEffect
                                   , shootPosition.position, Quaternion.identity);
            // Each missile travels 60 units in 4.5 s.
            iTween.MoveTo(missile, shootPosition.position + shootPosition.transform.forward * 60, 4.5f);
    
            Sound.instance.Play(Sound.Others.CannonShoot, 1);

            yield return new WaitForSeconds(rateTime);
            i++;
        }
    }
}
