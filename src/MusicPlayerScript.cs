/*
 * Base for music players whose subclasses assign Audio in Awake. Start takes the source's set
 * volume as the maximum, then plays from silence and fades in over 1.5 seconds. Update keeps an
 * unparented player at the main camera's position and mutes or unmutes it from the saved Music
 * setting.
 */
using System.Collections;
using UnityEngine;

public abstract class MusicPlayerScript : MonoBehaviour {

    protected AudioSource Audio;
    private float _maxVolume;

    void Start()
    {
        _maxVolume = Audio.volume;
        Audio.volume = 0f;
        Audio.Play();
        FadeIn();
    }

    void Update()
    {
        // Fix for music player attached to camera.
        if (gameObject.transform.parent == null)
        {
            gameObject.transform.position = Camera.main.gameObject.transform.position;
        }

        //Mute music if needed
        if (!PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1)
        {
            Audio.mute = false;
        }
        else
        {
            Audio.mute = true;
        }
    } 

    private IEnumerator _fadeOut(float timer)
    {
        float volume = _maxVolume;
        // The step is volume per second, e.g. a maximum of 0.6 over 1.5 seconds moves by 0.4 per
        // second.
        float step = _maxVolume/timer;
        
        while (volume >= 0)
        {
            volume -= step*Time.deltaTime;
            Audio.volume = volume;
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    private IEnumerator _fadeIn(float timer)
    {
        float volume = 0;
        float step = _maxVolume/timer;

        while (volume <= _maxVolume)
        {
            volume += step*Time.deltaTime;
            Audio.volume = volume;
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    public void FadeIn()
    {
        StartCoroutine(_fadeIn(1.5f));
    }

    public void FadeOut()
    {
        StartCoroutine(_fadeOut(1.5f));
    }

}
