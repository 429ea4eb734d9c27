using System;
using System.IO;
using System.Linq;
using Spine;
using UnityEngine;
using UnityEngine.UI;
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
        // Cleared after Engine.Load, so sounds and addresses written while the scene starts are
        // dropped and Lines begins empty.
        _output.GetStringBuilder().Clear();
        // From here on the stubs' console lines, "sound" plus a clip name or "open" plus an
        // address, land in _output.
        Console.SetOut(_output);
    }

    /// <summary>
    /// Empty entries are dropped, so a test with no sound or address gets an empty array.
    /// </summary>
    private string[] Lines() => _output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// First throws if no live object has the name; where several share it, the first in
    /// Engine.Objects wins.
    /// </summary>
    private static GameObject Named(string name) => Engine.Objects.First(g => g.name == name);

    /// <summary>
    /// Gives whatever GetComponent returns, so a missing component shows up as null at the use
    /// site, not here.
    /// </summary>
    private static T Find<T>(string name) => Named(name).GetComponent<T>();

    private static void Wait(float seconds)
    {
        // Runs seconds × 60 frames: Wait(2) is 120 frames, Wait(0.5f) is 30.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Frame();
        }
    }

    private static void Load(string scene)
    {
        // LoadLevel only records the level; the frame that follows applies it, so the assertion
        // can hold right after.
        Application.LoadLevel(scene);
        Engine.Frame();
        Assert.Equal(scene, Application.loadedLevelName);
    }

    private static RabbitScript Rabbit() => Find<RabbitScript>("Rabbit");

    private static Skeleton Skeleton() => Find<SkeletonAnimation>("Rabbit").skeleton;

    private static RabbitCreationSceneScript Creation() => Find<RabbitCreationSceneScript>("RabbitCreation");

    // The rabbit dropped from above the planet at x and left until it lands.
    private static RabbitScript LandAt(float x, float height = 4)
    {
        RabbitScript rabbit = Rabbit();
        rabbit.transform.position = new Vector3(x, height, 0);
        // Gives up after 300 frames, and the assertion below then fails instead of the loop
        // running on.
        for (int frame = 0; frame < 300 && !rabbit._landed; frame++)
        {
            Engine.Frame();
        }
        Assert.True(rabbit._landed);
        return rabbit;
    }

    [Fact]
    public void PlayOpensRabbitCreation()
    {
        Open("MainMenuScene");
        Find<MainMenuSceneScript>("MainMenu").OnClickPlayButton();
        Engine.Frame();
        Assert.Equal("RabbitCreationScene", Application.loadedLevelName);
    }

    [Fact]
    public void MenuLinksOpenTheirOwnAddresses()
    {
        Open("MainMenuScene");
        MainMenuSceneScript menu = Find<MainMenuSceneScript>("MainMenu");
        // Each call writes one line, so the array checks both the addresses and their order.
        menu.OpenFacebook();
        menu.OpenTwitter();
        menu.OpenWeb();
        menu.OpenSneaky();
        Assert.Equal(new[] { "open https://www.facebook.com/ExampleGameStudio", "open https://twitter.com/examplegamestudio", "open http://www.studio-one.example/", "open http://studio-two.example/" }, Lines());
    }

    [Fact]
    public void MenuMusicFadesInStaysAndMutesWhileMusicIsOff()
    {
        Open("MainMenuScene");
        AudioSource music = Find<AudioSource>("MusicPlayer");
        // After one frame the volume is still under 0.1, so the music starts near silent; 120
        // frames later it has reached exactly 1.
        Engine.Frame();
        Assert.True(music.volume < 0.1f);
        Wait(2);
        Assert.Equal(1f, music.volume);
        Assert.False(music.mute);

        Load("RabbitCreationScene");
        Load("MainMenuScene");
        Engine.Frame();
        // Single also fails if a second MusicPlayer appeared, so returning to the menu keeps the
        // original player and adds none.
        Assert.Same(music.gameObject, Engine.Objects.Single(g => g.name == "MusicPlayer"));
        // No line at all since Open: neither scene change started a sound again.
        Assert.Empty(Lines());

        // One frame after Music drops to 0 the player is muted, so the setting is read while the
        // scene runs, not only at its start.
        PlayerPrefs.SetInt("Music", 0);
        Engine.Frame();
        Assert.True(music.mute);
    }

    [Fact]
    public void SoundAndMusicSettingsAreSavedAndShownOnStart()
    {
        Open("MainMenuScene");
        // activeSelf, so each icon's own flag is checked, whatever its parents.
        Func<string, bool> active = name => Named(name).activeSelf;
        Assert.True(active("SoundOn") && !active("SoundOff") && active("MusicOn") && !active("MusicOff"));

        SoundMachine settings = Find<SoundMachine>("MainMenu");
        // Each toggle flips the stored value between 0 and 1; the Turn calls then fix both
        // settings at off.
        settings.ToggleSound();
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        settings.ToggleSound();
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        settings.TurnOffSound();
        settings.ToggleMusic();
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        settings.ToggleMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        settings.TurnOffMusic();

        // Reloading the same scene shows the Off icons, so the icons are set from the saved values
        // when the scene starts.
        Load("MainMenuScene");
        Assert.True(!active("SoundOn") && active("SoundOff") && !active("MusicOn") && active("MusicOff"));
        settings.TurnOnSound();
        settings.TurnOnMusic();
        // The product is 1 only if both values are 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Sound") * PlayerPrefs.GetInt("Music"));
    }

    [Fact]
    public void SoundMachinePlaysUnlessSoundIsOff()
    {
        Open("GameOverScene");
        SoundMachine sounds = Find<SoundMachine>("HighScores");
        // PlayOnce(0) is the Click clip; once Sound is 0 the second call writes nothing, so the
        // setting is read at each play.
        sounds.PlayOnce(0);
        PlayerPrefs.SetInt("Sound", 0);
        sounds.PlayOnce(1);
        Assert.Equal(new[] { "sound Click" }, Lines());
    }

    [Fact]
    public void RabbitNameIsSavedShownAndCleared()
    {
        Open("RabbitCreationScene");
        Creation().RabbitName.text = "Hops";
        Creation().OnClickLetsGoButton();
        Engine.Frame();
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Equal("Hops", PlayerPrefs.GetString("Name"));

        Load("RabbitCreationScene");
        // Creation() finds the object of the reloaded scene, so the name shown comes from
        // PlayerPrefs.
        Assert.Equal("Hops", Creation().RabbitName.text);
        Creation().ClearName();
        Assert.Equal(string.Empty, Creation().RabbitName.text);
    }

    [Fact]
    public void RandomRabbitGetsANewNameAndOutfit()
    {
        Open("RabbitCreationScene");
        string previous = Creation().RabbitName.text;
        // Each of five draws must differ from the one just before, be lowercase and have at least
        // four letters; repeats further back are allowed.
        for (int i = 0; i < 5; i++)
        {
            Creation().UpdateRandomName();
            string name = Creation().RabbitName.text;
            Assert.NotEqual(previous, name);
            Assert.True(name.Length >= 4);
            Assert.Equal(name.ToLower(), name);
            previous = name;
        }
        Assert.NotNull(Skeleton().Slots["eyes"]);
        // Unlike a Select call, which leaves only its own button white, a random rabbit leaves
        // every category button white with Prev and Next disabled.
        Assert.False(Find<Button>("Prev").interactable || Find<Button>("Next").interactable);
        Assert.All(Creation().CategoryButtons, b => Assert.Equal(Color.white, b.colors.normalColor));
    }

    [Fact]
    public void OutfitSlotsStepWrapAndSave()
    {
        Open("RabbitCreationScene");
        RabbitCreationSceneScript creation = Creation();
        creation.SelectHatSlot();
        Assert.Equal(Color.white, Find<Button>("HatButton").colors.normalColor);
        Assert.NotEqual(Color.white, Find<Button>("EyesButton").colors.normalColor);
        Assert.True(Find<Button>("Prev").interactable && Find<Button>("Next").interactable);

        // Hats may be none: -1 sits between the last and the first.
        creation.NextAttachment();
        // From index -1, Next gives 0, the first hat; Prev returns to -1 and saves it; Prev again
        // wraps to the thirteenth hat, and Next from there back to none.
        Assert.Equal("05 Hats/hat (1)", Skeleton().Slots["hat"]);
        Assert.Equal("05 Hats/hat (1)", PlayerPrefs.GetString("HatSlot"));
        creation.PrevAttachment();
        Assert.Null(Skeleton().Slots["hat"]);
        Assert.Equal(-1, PlayerPrefs.GetInt("HatSlotIndex"));
        creation.PrevAttachment();
        Assert.Equal("05 Hats/hat (13)", Skeleton().Slots["hat"]);
        creation.NextAttachment();
        Assert.Null(Skeleton().Slots["hat"]);

        // Eyes may not be none.
        creation.SelectEyesSlot();
        creation.PrevAttachment();
        // Prev from index 0 wraps to the tenth eyes, and Next from there returns to 0, the default
        // eyes.
        Assert.Equal("01 Eyes/eyes (10)", Skeleton().Slots["eyes"]);
        creation.NextAttachment();
        Assert.Equal("eyes 01", Skeleton().Slots["eyes"]);
        Assert.Equal(0, PlayerPrefs.GetInt("EyesSlotIndex"));

        // A body outfit clears the slots the one before it used; a category goes on from its saved index.
        creation.SelectBodySlot();
        // Four steps on from where the body category starts; in this scene that outfit fills pants
        // l.
        for (int i = 0; i < 4; i++)
        {
            creation.NextAttachment();
        }
        Assert.Equal("06 Clothes/clothes (3bottom)", Skeleton().Slots["pants l"]);
        creation.SelectHatSlot();
        // Leaving and reselecting keeps the body index, so this step goes one past the four, an
        // outfit that leaves pants l empty and sets ArmRSlot.
        creation.SelectBodySlot();
        creation.NextAttachment();
        Assert.Null(Skeleton().Slots["pants l"]);
        Assert.Equal("06 Clothes/clothes (4arm)", PlayerPrefs.GetString("ArmRSlot"));
    }

    [Fact]
    public void ResetEverythingPutsTheDefaultOutfitBack()
    {
        Open("RabbitCreationScene");
        Creation().RabbitName.text = "Hops";
        Creation().SelectHatSlot();
        Creation().NextAttachment();
        // Reset undoes both the name and the hat chosen just before.
        Creation().ResetEverything();
        Assert.Null(Skeleton().Slots["hat"]);
        Assert.Equal("eyes 01", Skeleton().Slots["eyes"]);
        Assert.Equal("ear r 01", PlayerPrefs.GetString("EarRightSlot"));
        // GetString gives an empty string for a missing key too, so this holds whether HatSlot is
        // cleared or removed; HatSlotIndex must really be stored as -1, since a missing int reads
        // 0.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("HatSlot"));
        Assert.Equal(-1, PlayerPrefs.GetInt("HatSlotIndex"));
        Assert.Equal(string.Empty, Creation().RabbitName.text);
        Assert.All(Creation().CategoryButtons, b => Assert.Equal(Color.white, b.colors.normalColor));
    }

    [Fact]
    public void MainSceneRabbitWearsTheSavedOutfit()
    {
        Open("RabbitCreationScene");
        Creation().SelectHatSlot();
        Creation().NextAttachment();
        Creation().SelectEarsSlot();
        Creation().NextAttachment();
        Creation().NextAttachment();
        Creation().OnClickLetsGoButton();
        // The first frame applies the pending MainScene; the assertions then read that scene's
        // rabbit, which wears what was saved in the creation scene.
        Wait(0.1f);
        Assert.Equal("05 Hats/hat (1)", Skeleton().Slots["hat"]);
        Assert.Equal("04 Ears/ear (1)", Skeleton().Slots["ear r"]);
    }

    [Fact]
    public void RabbitLandsSitsOnThePlanetAndTurnsWithIt()
    {
        Open("MainScene");
        Camera.main.transform.position = new Vector3(0, 0, -10);
        // Dropped at x -25, the rabbit lands and becomes a child of the planet, which is how it is
        // carried round later.
        RabbitScript rabbit = LandAt(-25);
        Transform planet = rabbit.transform.parent;
        Assert.True(planet.gameObject.CompareTag("Planet"));
        Assert.Equal(2, (rabbit.transform.position - planet.position).magnitude, 3);
        // A first landing banks no points.
        Assert.Equal(0, rabbit.TotalScore);
        Assert.Equal(new[] { "sound Landing" }, Lines());

        Vector3 before = rabbit.transform.position;
        Wait(2);
        // The rabbit's x changes while its distance stays 2, so it is carried round the planet
        // rather than sliding off.
        Assert.NotEqual(before.x, rabbit.transform.position.x, 1);
        Assert.Equal(2, (rabbit.transform.position - planet.position).magnitude, 3);
        Assert.Equal(planet.position.x + 5, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void JumpThrowsOutwardAndDoubleJumpPushesUpOnce()
    {
        Open("MainScene");
        RabbitScript rabbit = LandAt(-25);
        Wait(1);
        Rigidbody2D planet = rabbit.transform.parent.GetComponent<Rigidbody2D>();
        // Holding space stops the planet turning: its rotation does not change over the next
        // second, and the camera zooms out to size 7.
        Engine.Press("space");
        float stoppedAt = planet.rotation;
        Wait(1);
        Assert.Equal(stoppedAt, planet.rotation);
        Assert.Equal(7, Camera.main.orthographicSize);

        // Taken before release, from planet centre to rabbit; the jump's velocity must be this
        // direction times 20.
        Vector2 outward = (rabbit.transform.position - planet.transform.position).normalized;
        Engine.Release("space");
        Assert.False(rabbit._landed);
        Assert.Equal(outward.x * 20, rabbit._rigidBody.velocity.x, 3);
        Assert.Equal(outward.y * 20, rabbit._rigidBody.velocity.y, 3);

        Wait(0.2f);
        float across = rabbit._rigidBody.velocity.x;
        // A second release in the air keeps the sideways speed and sets the upward speed to
        // exactly 30.
        Engine.Release("space");
        Assert.Equal(new Vector2(across, 30), rabbit._rigidBody.velocity);
        // A third release gives no further push, and no third Jump line appears below.
        Engine.Release("space");
        Assert.True(rabbit._rigidBody.velocity.y < 30);
        Assert.Equal(new[] { "sound Landing", "sound Jump", "sound Jump" }, Lines());
    }

    [Fact]
    public void FlightScoreIsBankedOnTheNextPlanet()
    {
        Open("MainScene");
        RabbitScript rabbit = LandAt(-25);
        Text partScore = Find<Text>("PartScore");
        // The jump goes out along the rabbit's direction from the planet centre, which by this
        // time has turned with the planet.
        Wait(4.5f);
        Engine.Release("space");
        int flown = 0;
        float furthest = -25;
        for (int frame = 0; frame < 180 && !rabbit._landed; frame++)
        {
            Engine.Frame();
            // flown keeps the last value PartScore showed before it was hidden, and furthest stops
            // growing on the landing frame.
            flown = partScore.enabled ? int.Parse(partScore.text) : flown;
            furthest = rabbit._landed ? furthest : Math.Max(furthest, rabbit.transform.position.x);
        }
        // A point for each unit flown right of the planet, whatever the frame rate.
        Assert.True(flown > 0);
        // For example, a furthest x of -13.4 gives (int)(11.6) = 11 points.
        Assert.Equal((int)(furthest + 25), flown);
        Assert.Equal(-15, rabbit.transform.parent.position.x);
        Assert.Equal(flown, rabbit.TotalScore);
        Assert.Equal(rabbit.TotalScore.ToString(), Find<Text>("Score").text);
        Assert.False(partScore.enabled);
    }

    [Fact]
    public void AirDrainsInFlightAndEndsTheRoundAtZero()
    {
        Open("MainScene");
        Slider air = Find<Slider>("AirSlider");
        // Dropped from height 40, the long fall drains the air to just over half, and none is lost
        // in the second spent on the planet.
        RabbitScript rabbit = LandAt(-25, 40);
        float left = air.value;
        Assert.True(left < 0.55f && left > 0.5f);
        Wait(1);
        Assert.Equal(left, air.value);

        // AddAir adds to the slider: left + 0.3, then 0.5 more would pass 1, so the slider's clamp
        // holds it at 1.
        rabbit.AddAir(0.3f);
        Assert.Equal(left + 0.3f, air.value, 3);
        rabbit.AddAir(0.5f);
        Assert.Equal(1, air.value);

        rabbit.TotalScore = 120;
        // Emptying the slider directly ends the round on the next frame and saves TotalScore as
        // CurrentScore.
        air.value = 0;
        Engine.Frame();
        Assert.Equal("GameOverScene", Application.loadedLevelName);
        Assert.Equal(120, PlayerPrefs.GetInt("CurrentScore"));
    }

    [Fact]
    public void RoundEndsByFallingSpikeOrLosingTheRabbit()
    {
        Open("MainScene");
        // After one frame GameOverCollider has followed the rabbit to x -20, and the rabbit
        // falling from there ends the round within 3 s.
        Rabbit().transform.position = new Vector3(-20, 4, 0);
        Engine.Frame();
        Assert.Equal(-20, Named("GameOverCollider").transform.position.x, 3);
        Wait(3);
        Assert.Equal("GameOverScene", Application.loadedLevelName);

        Open("MainScene");
        Transform spike = Named("Spike").transform;
        Vector3 outward = (spike.position - spike.parent.position).normalized;
        // 0.9 units out from the spike, along the line from its parent's centre through it, close
        // enough that two frames bring the hit.
        Rabbit().transform.position = spike.position + outward * 0.9f;
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("hit", Find<SkeletonAnimation>("Rabbit").state.GetCurrent(0));
        // The hit plays for a while first: still MainScene after 0.9 s, game over by 1.1 s.
        Wait(0.9f);
        Assert.Equal("MainScene", Application.loadedLevelName);
        Wait(0.2f);
        Assert.Equal("GameOverScene", Application.loadedLevelName);

        Open("MainScene");
        // Removing the rabbit altogether also ends the round on the next frame.
        UnityEngine.Object.Destroy(Named("Rabbit"));
        Engine.Frame();
        Assert.Equal("GameOverScene", Application.loadedLevelName);
    }

    [Fact]
    public void ExplosivePlanetsPulseAndBlowUp()
    {
        // The third planet of the first tile is explosive; the others are plain.
        Open("MainScene");
        RabbitScript rabbit = LandAt(-5);
        PlanetScript[] planets = Engine.Live<PlanetScript>().Take(3).ToArray();
        Assert.True(planets[2].Explosive);
        // material copies sharedMaterial on first use; the explosive planet is tinted while a
        // plain one stays white.
        Assert.NotEqual(Color.white, planets[2].GetComponent<SpriteRenderer>().material.color);
        Assert.Equal(Color.white, planets[1].GetComponent<SpriteRenderer>().material.color);

        // Jumping off it.
        Engine.Release("space");
        // The collider is off by the time Release returns, before any Wait.
        Assert.False(planets[2].GetComponent<CircleCollider2D>().enabled);
        Wait(1);
        // Within a second the planet has faded to fully transparent and the rabbit is no longer
        // its child.
        Assert.Equal(0, planets[2].GetComponent<SpriteRenderer>().material.color.a);
        Assert.Null(rabbit.transform.parent);
        Assert.Contains("sound Explode", Lines());

        // With the rabbit on it for 630 degrees.
        Open("MainScene");
        rabbit = LandAt(-5);
        // Still on it after 10 s, off by 11 s: the plain planet below turns 718 to 722 degrees in
        // 12 s, about 60 a second, and at that rate 630 degrees takes 10.5 s.
        Wait(10);
        Assert.NotNull(rabbit.transform.parent);
        Wait(1);
        Assert.Null(rabbit.transform.parent);
        Assert.False(rabbit._rigidBody.isKinematic);
        Assert.True(Named("ExplosionParticles(Clone)").activeSelf);

        // A plain one never does.
        Open("MainScene");
        rabbit = LandAt(-25);
        // The stub keeps whatever angle MoveRotation gives without wrapping, so two turns read as
        // about 720 rather than near 0.
        float turned = rabbit.transform.parent.GetComponent<Rigidbody2D>().rotation;
        Wait(12);
        Assert.InRange(rabbit.transform.parent.GetComponent<Rigidbody2D>().rotation - turned, 718, 722);
        Assert.True(rabbit.transform.parent.GetComponent<CircleCollider2D>().enabled);
        Assert.DoesNotContain("sound Explode", Lines());
    }

    [Fact]
    public void CameraFollowsAndZooms()
    {
        Open("MainScene");
        CameraScript camera = Camera.main.GetComponent<CameraScript>();
        LandAt(-25);
        // The camera is then thrown far off; five seconds later it sits 5 right of and 1.5 above
        // the rabbit, so it comes back on its own.
        camera.MoveCameraToRabbit();
        Camera.main.transform.position = new Vector3(-40, -5, -10);
        Wait(5);
        Transform rabbit = Rabbit().transform;
        Assert.Equal(rabbit.position.x + 5, Camera.main.transform.position.x, 3);
        Assert.Equal(rabbit.position.y + 1.5f, Camera.main.transform.position.y, 3);
        camera.ZoomOut();
        Wait(1);
        Assert.Equal(7, Camera.main.orthographicSize);
        camera.ZoomIn();
        Wait(1);
        Assert.Equal(5, Camera.main.orthographicSize);

        Engine.Aspect = 4f / 3f;
        // Engine.Load without Open, after Aspect is set, so the new scene's camera starts at 4:3;
        // there the sizes are 6 and 7.5 instead of 5 and 7.
        Engine.Load("MainScene");
        Assert.Equal(6, Camera.main.orthographicSize);
        Camera.main.GetComponent<CameraScript>().ZoomOut();
        Wait(1);
        Assert.Equal(7.5f, Camera.main.orthographicSize);
    }

    [Fact]
    public void LevelGrowsAheadAndDropsTilesBehind()
    {
        Open("MainScene");
        // Compared as sequences, so both the tile x values and their order in Engine.Objects
        // count: two tiles 40 apart.
        Assert.Equal(new float[] { -10, 30 }, Engine.Objects.Where(g => g.name == "Tile(Clone)").Select(g => g.transform.position.x));
        // With the camera at 30 a tile appears at 70 and the one at -10 is gone.
        Camera.main.transform.position = new Vector3(30, 0, -10);
        Wait(0.1f);
        Assert.Equal(new float[] { 30, 70 }, Engine.Objects.Where(g => g.name == "Tile(Clone)").Select(g => g.transform.position.x));
    }

    [Fact]
    public void HudShowsNameSetsSpeedPausesAndLeaves()
    {
        Open("MainScene");
        HUDScript hud = Find<HUDScript>("HUD");
        RabbitScript rabbit = Rabbit();
        // Kinematic so the rabbit does not fall and end the round during the checks.
        rabbit._rigidBody.isKinematic = true;
        Assert.Equal("no name", Find<Text>("Name").text);

        // The checks fit 1 + TotalScore / 15000: 15000 gives 2, 30000 gives 3, 90000 gives 7.
        rabbit.TotalScore = 15000;
        Engine.Frame();
        Assert.Equal(2, Time.timeScale);
        // Pause sets 0; Resume brings back the speed for the score as it is then, 3 for 30000.
        hud.Pause();
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        rabbit.TotalScore = 30000;
        hud.Resume();
        Engine.Frame();
        Assert.Equal(3, Time.timeScale);

        // Past a speed of 5 the score no longer sets it, and Resume must.
        rabbit.TotalScore = 90000;
        Engine.Frame();
        hud.Pause();
        hud.Resume();
        Engine.Frame();
        Assert.Equal(7, Time.timeScale);

        // Restart reloads the scene; the Name text found afterwards is the new scene's and shows
        // the saved name.
        PlayerPrefs.SetString("Name", "Hops");
        hud.Restart();
        Engine.Frame();
        Assert.Equal("Hops", Find<Text>("Name").text);
        // Found again, as the HUD found earlier belongs to the scene Restart replaced.
        Find<HUDScript>("HUD").GoHome();
        Engine.Frame();
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void BubblePlaysTheBubbleSound()
    {
        Open("MainScene");
        // Placing the rabbit on the bubble is enough; within 0.1 s only the Bubble sound is heard.
        Rabbit().transform.position = Named("Bubble").transform.position;
        Wait(0.1f);
        Assert.Equal(new[] { "sound Bubble" }, Lines());
    }

    [Fact]
    public void BackgroundDriftsFollowsTheCameraAndKeepsTheDrift()
    {
        Open("MainMenuScene");
        Material material = Find<Renderer>("Background").sharedMaterial;
        Engine.Frame();
        Camera.main.transform.position = new Vector3(4, 2, -10);
        Engine.Frame();
        // Three frames, summed as the script sums them.
        float drift = 0.05f / 150 + 0.05f / 150 + 0.05f / 150;
        // The camera adds a twentieth of its position: 4 / 20 = 0.2 on x and 2 / 20 = 0.1 on y.
        Assert.Equal(drift + 0.2f, material.GetTextureOffset("_MainTex").x, 5);
        Assert.Equal(0.1f, material.GetTextureOffset("_MainTex").y, 5);
        // Deactivating drops the camera part at once but keeps the drift, and y goes back to 0.
        Named("Background").SetActive(false);
        Assert.Equal(new Vector2(drift, 0), material.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void TitleBobsAndTilts()
    {
        Open("MainMenuScene");
        Wait(0.5f);
        Transform title = Named("Title").transform;
        // Half a second in, the title has left y 3 and is tilted, both beyond two decimals.
        Assert.NotEqual(3, title.position.y, 2);
        Assert.NotEqual(0, title.eulerAngles.z, 2);
    }

    [Fact]
    public void ChangeColorToPicksTheColour()
    {
        Open("MainMenuScene");
        ChangeColor title = Find<ChangeColor>("Title");
        // Index 4 gives white again, the same as index 0.
        Color[] expected = { Color.white, Color.cyan, Color.green, Color.red, Color.white };
        for (int to = 0; to < expected.Length; to++)
        {
            title.ChangeColorTo(to);
            Assert.Equal(expected[to], title.GetComponent<Renderer>().material.color);
        }
    }

    [Fact]
    public void ChooseSubwayPicksIndexOne()
    {
        Open("MainScene");
        int index = 0;
        // On a fresh component with an empty array, index 0 becomes 1.
        new GameObject("AI").AddComponent<AIControlled>().ChooseSubway(ref index, new Vector3[0]);
        Assert.Equal(1, index);
    }

    [Fact]
    public void GameOverScreenSoundsAndLeaves()
    {
        Open("GameOverScene");
        // The GameOver sound comes between 0.4 s and 0.6 s after the scene opens.
        Wait(0.4f);
        Assert.Empty(Lines());
        Wait(0.2f);
        Assert.Equal(new[] { "sound GameOver" }, Lines());
        // Restart and GoHome each reach their own scene after one frame; the scene is reopened
        // between them because Restart left it.
        Find<HighScoresScript>("HighScores").Restart();
        Engine.Frame();
        Assert.Equal("MainScene", Application.loadedLevelName);
        Open("GameOverScene");
        Find<HighScoresScript>("HighScores").GoHome();
        Engine.Frame();
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }
}
