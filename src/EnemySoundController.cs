/*
 * Plays a soldier's shot and reload clips through a single source created in Awake, so each new
 * clip cuts off the one still playing. Nothing plays while Data.ShenyinKai is false.
 */
using UnityEngine;

/// <summary>
/// A soldier's gun sounds, one AudioSource for all of them.
/// </summary>
public class EnemySoundController : MonoBehaviour
{
    public AudioClip AK47ShootClip;
    public AudioClip M4a1ShootClip;
    public AudioClip AK47ReloadClip;
    public AudioClip M4a1ReloadClip;

    private AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent("AudioSource") as AudioSource;
        source.loop = false;
        source.playOnAwake = false;
        source.volume = 0.5f;
        // Linear rolloff fades the sound to silence at the source's maximum distance.
        source.rolloffMode = AudioRolloffMode.Linear;
    }

    void PlayClip(AudioClip clip)
    {
        if (Data.ShenyinKai == false)
        {
            return;
        }
        source.clip = clip;
        source.Play();
    }

    public void AK47ShootSound()
    {
        PlayClip(AK47ShootClip);
    }

    public void M4a1ShootSound()
    {
        PlayClip(M4a1ShootClip);
    }

    public void AK47ReloadSound()
    {
        PlayClip(AK47ReloadClip);
    }

    public void M4a1ReloadSound()
    {
        PlayClip(M4a1ReloadClip);
    }
}
