using UnityEngine;

/// <summary>
/// Background music; the clips are indexed by Type and loop.
/// </summary>
public class Music : MonoBehaviour {

    public static Music instance;

    public enum Type {
        Main
    }

    public AudioSource audioSource;
    public AudioClip[] musicClips;

    void Awake ()
    {
        instance = this;
    }

    public void Play(Type type)
    {
        audioSource.clip = musicClips[(int) type];
        audioSource.loop = true;
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }
}
