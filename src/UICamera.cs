using UnityEngine;

/// <summary>
/// The camera that renders the UI; the ball maps the pointer through it for drag steering.
/// </summary>
public class UICamera : MonoBehaviour {

    public static UICamera instance;

    void Awake ()
    {
        instance = this;
    }
}
