/*
 * A portal marker whose latest awakened instance is exposed through a static field.
 */
using UnityEngine;

public class Portal : MonoBehaviour {

    public static Portal instance;

    public void Awake () 
    {
        instance = this;
    }
}
