/*
 * Keeps a single menu music player alive across scene loads. A later copy destroys its own object,
 * and the first one claims the shared instance and its AudioSource before the base Start uses it.
 */
using UnityEngine;

public class MainMenuMusicPlayerScript : MusicPlayerScript {

    private static MusicPlayerScript _instance = null;
    public static MusicPlayerScript Instance
    {
        get { return _instance; }
    }


    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        Audio = GetComponent<AudioSource>();
    }

}
