/*
 * Plays clips from an inspector-set array through the main camera's AudioSource and switches the
 * Sound and Music flags in PlayerPrefs that other scripts read. A missing flag counts as on, so
 * the first toggle turns it off.
 */
using UnityEngine;

public class SoundMachine : MonoBehaviour
{
    public AudioClip[] Sounds;

    private AudioSource _audioSource;

    // Use this for initialization
    void Start()
    {
        _audioSource = Camera.main.GetComponent<AudioSource>();
    }

    /// <summary>
    /// index must be within Sounds; the clip is skipped when it is null, when there is no audio
    /// source, or when the Sound flag is off.
    /// </summary>
    public void PlayOnce(int index)
    {
        if (Sounds[index] != null && _audioSource != null)
        {
            if (!PlayerPrefs.HasKey("Sound") || PlayerPrefs.GetInt("Sound") == 1)
            {
                _audioSource.PlayOneShot(Sounds[index]);
            }
        }
    }

    public void TurnOnSound()
    {
        PlayerPrefs.SetInt("Sound", 1);
    }

    public void TurnOffSound()
    {
        PlayerPrefs.SetInt("Sound", 0);
    }

    public void ToggleSound()
    {
        if (!PlayerPrefs.HasKey("Sound") || PlayerPrefs.GetInt("Sound") == 1)
        {
            TurnOffSound();
        }
        else
        {
            TurnOnSound();
        }
    }

    public void TurnOnMusic()
    {
        PlayerPrefs.SetInt("Music", 1);
    }

    public void TurnOffMusic()
    {
        PlayerPrefs.SetInt("Music", 0);
    }

    public void ToggleMusic()
    {
        if (!PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1)
        {
            TurnOffMusic();
        }
        else
        {
            TurnOnMusic();
        }
    }
}
