/*
 * A platform that slides 2 * moveUnit units in one of four directions and brightens its narrow
 * markers when it moves. Move runs from DoAction and from Ball's Narrow trigger, which skips auto
 * platforms. Auto platforms start bright.
 */
using UnityEngine;

public class Platform : ActionObject {

    public GameObject narrow;
    public GameObject narrowBright;
    public GameObject narrow2;
    public GameObject narrowBright2;
    public GameObject narrow3;
    public GameObject narrowBright3;
    public bool isAuto;
    public MoveDirection direction;
    public enum MoveDirection{
        Left,
        Right,
        Forward,
        Backward
    }
    public int moveUnit = 1;

    protected override void Start ()
    {
        base.Start();
        TurnBright(isAuto);
    }
    
    protected override void DoAction ()
    {
        base.DoAction();
        Move();
    }

    public void Move () 
    {
        TurnBright(true);
        // The array must follow MoveDirection's order, because the enum value indexes it.
        Vector3[] directions = {Vector3.left, Vector3.right, Vector3.forward, Vector3.back};
        // For example, a moveUnit of 1 moves the platform 2 units in 0.13 s.
        iTween.MoveBy(this.gameObject, iTween.Hash("amount", directions[(int) direction] * 2f * moveUnit, "time", 0.13f, 
            "easetype", iTween.EaseType.easeInSine));
    }

    private void TurnBright(bool on){
        // Each narrow piece has a bright twin. On shows the bright one and hides the plain one.
        if (narrow != null){
            narrow.SetActive(!on);
            narrowBright.SetActive(on);
        }

        if (narrow2 != null){
            narrow2.SetActive(!on);
            narrowBright2.SetActive(on);
        }

        if (narrow3 != null){
            narrow3.SetActive(!on);
            narrowBright3.SetActive(on);
        }
    }
}
