/*
 * A singleton, set in Awake, that plays the pin or bell clip through one AudioSource; PlayOneShot
 * lets calls overlap instead of cutting each other off.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    public static SoundEffectManager instance;
    public AudioSource source;
    public AudioClip pinSoundClip, bellSoundClip;

    void Awake()
    {
        instance = this;
    }

    public void playPinSoundClip()
    {
        source.PlayOneShot(pinSoundClip);
    }

    public void playBellSoundClip()
    {
        source.PlayOneShot(bellSoundClip);
    }
}
