using UnityEngine;

/// <summary>
/// Base of the scene controllers; subclasses call the base of each message they override.
/// </summary>
public class BaseController : MonoBehaviour {

    protected virtual void Awake ()
    {
    }

    protected virtual void Start ()
    {
    }

    public virtual void OnApplicationPause(bool pause)
    {
    }
}
