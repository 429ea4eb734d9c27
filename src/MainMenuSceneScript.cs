/*
 * Button handlers for the main menu: the play button loads the rabbit creation scene, and the
 * other handlers open fixed external web pages through Application.OpenURL.
 */
using UnityEngine;

public class MainMenuSceneScript : MonoBehaviour
{
    public void OnClickPlayButton()
    {
        Application.LoadLevel("RabbitCreationScene");
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/examplegamestudio");
    }

    public void OpenWeb()
    {
        Application.OpenURL("http://www.studio-one.example/");
    }

    public void OpenSneaky()
    {
        Application.OpenURL("http://studio-two.example/");
    }
}
