/*
 * Shows one button of each on/off pair to match the saved Sound and Music flags, treating a
 * missing flag as on; each Off button takes the opposite state of its On button, so the On buttons
 * must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartupMusicSoundButtonScript : MonoBehaviour
{
    public Button SoundOn;
    public Button SoundOff;
    public Button MusicOn;
    public Button MusicOff;

    // Use this for initialization
    void Awake()
    {
        SoundOn.gameObject.SetActive(!PlayerPrefs.HasKey("Sound") || PlayerPrefs.GetInt("Sound") == 1);
        MusicOn.gameObject.SetActive(!PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1);

        SoundOff.gameObject.SetActive(!SoundOn.gameObject.activeSelf);
        MusicOff.gameObject.SetActive(!MusicOn.gameObject.activeSelf);
    }
}
