/*
 * Keeps the last instance to wake in a static and plays the click clip once through its own
 * AudioSource.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
    public static BackgroundMusicController instance;
    public AudioSource source;
    public AudioClip buttonClickSound;

    void Awake()
    {
        instance = this;
    }

    public void playButtonClickSound()
    {
        source.PlayOneShot(buttonClickSound);
    }
}
