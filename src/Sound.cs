using UnityEngine;

/// <summary>
/// One-shot sound effects; the clips are indexed by Others.
/// </summary>
public class Sound : MonoBehaviour {

    public static Sound instance;

    public enum Others {
        Win,
        HitDiamond,
        HitItems,
        CannonShoot,
        Rotate,
        HitGround,
        Push,
        Fail
    }

    public AudioSource audioSource;
    public AudioClip[] others;

    void Awake ()
    {
        instance = this;
    }

    public void Play(Others type, float volume = 1)
    {
        audioSource.PlayOneShot(others[(int) type], volume);
    }
}
