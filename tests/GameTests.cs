using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly StringWriter _output = new StringWriter();

    // Afresh, in the named scene as the example host builds it, with sounds and addresses caught.
    private void Open(string scene)
    {
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        Engine.Load(scene);
        Console.SetOut(_output);
    }

    private static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    private static void Wait(float seconds)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void PlayOpensRabbitCreation()
    {
        Open("MainMenuScene");
        Find<MainMenuSceneScript>("MainMenu").OnClickPlayButton();
        Engine.Frame();
        Assert.Equal("RabbitCreationScene", Application.loadedLevelName);
    }
}
