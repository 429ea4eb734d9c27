/*
 * Plays a game-over sound half a second after the scene starts and offers buttons to go back to
 * the main menu or play again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class HighScoresScript : MonoBehaviour {

    private SoundMachine _soundMachine;

	// Use this for initialization
	void Awake () {
        _soundMachine = GetComponent<SoundMachine>();
	}

    void Start()
    {
        Invoke("PlayGameOverSound", 0.5f);
    }

    public void GoHome()
    {
        Application.LoadLevel("MainMenuScene");
    }

    public void Restart()
    {
        Application.LoadLevel("MainScene");
    }

    private void PlayGameOverSound()
    {
        if (_soundMachine != null)
        {
            // Sound index 2 plays only when a SoundMachine sits on this same object.
            _soundMachine.PlayOnce(2);
        }
    }

}
