using UnityEngine;

/// <summary>
/// Plays the game's sounds through one source.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance; // static instance

    public AudioSource source;
    public AudioClip[] sounds; // the game's sound list
    public AudioClip[] starSounds; // one for each star

    void Awake()
    {
        instance = this;
    }

    public void playSound(AudioClip clip)
    {
        // a little random pitch, so repeated sounds don't drone
        source.pitch = Random.Range(0.9f, 1.1f);
        source.PlayOneShot(clip);
    }

    public void playSound(int index)
    {
        playSound(sounds[index]);
    }

    public void playSoundNoPitch(int index)
    {
        source.pitch = 1;
        source.PlayOneShot(sounds[index]);
    }

    public void playStars(int star)
    {
        source.pitch = 1;
        source.PlayOneShot(starSounds[star]);
    }
}
