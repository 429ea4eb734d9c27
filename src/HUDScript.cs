/*
 * Shows the saved player name and speeds the game up as the rabbit's score grows. Pause and Resume
 * freeze and restore that speed, and the remaining handlers switch scenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HUDScript : MonoBehaviour {

    private Text _name;
    private float _timeScale;
    private float _savedTimeScale;
    public RabbitScript Rabbit;
    private bool _pause;

    // Use this for initialization
    void Awake()
    {
        _name = GameObject.Find("Name").GetComponentInChildren<Text>();
        // A missing or empty saved name is shown as a placeholder.
        _name.text = PlayerPrefs.GetString("Name") != String.Empty ? PlayerPrefs.GetString("Name") : "no name";
        _timeScale = 1f;
    }

    void Update()
    {
        if (_timeScale <= 5 && !_pause)
        {
            // The scale grows by 1 per 15000 points, e.g. a score of 30000 gives 3. Once a
            // computed scale passes 5, the check above stops further changes.
            _timeScale = 1f + (Rabbit.TotalScore / 15000f);
            Time.timeScale = _timeScale;
        }
    }

    public void Pause()
    {
        // The current scale is kept so Resume can restore it.
        _savedTimeScale = _timeScale;
        _timeScale = 0;
        Time.timeScale = 0;
        _pause = true;
    }

    public void Resume()
    {
        // Set here too: past a scale of 5 Update no longer applies it.
        _timeScale = _savedTimeScale;
        Time.timeScale = _timeScale;
        _pause = false;
    }

    public void GoHome()
    {
        Application.LoadLevel("MainMenuScene");
    }

    public void Restart()
    {
        Application.LoadLevel("MainScene");
    }

}
