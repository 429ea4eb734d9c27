/*
 * Creates, for a scene name, the objects, tags, fields and colliders the game's scripts look up,
 * starting every scene with a tagged main camera and then adding that scene's own objects.
 * Engine.Load calls Build while its Building flag is set, so no script wakes until the whole scene
 * exists; the fields assigned here after AddComponent are therefore in place before any Awake.
 * Small helpers make named objects, trigger or solid boxes, sound lists and the rabbit. The main
 * scene's tile is turned into a prefab, so only the level generator's clones of it run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the four scenes the scripts load by name from the game's components, in place of the
/// engine's scene files: only the objects, names, tags and wiring the scripts look up, with blank
/// art and sound.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// An unknown name leaves just the camera.
    /// </summary>
    public static void Build(string name)
    {
        // Every scene's camera carries an AudioSource, and the camera is handed on to the scenes
        // that need it.
        GameObject camera = Make("Main Camera", new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();

        switch (name)
        {
            case "MainMenuScene":
                BuildMainMenu(camera);
                break;
            case "RabbitCreationScene":
                BuildRabbitCreation();
                break;
            case "MainScene":
                BuildMain(camera);
                break;
            case "GameOverScene":
                Sounds(Make("HighScores").AddComponent<HighScoresScript>().gameObject, "Click", "Swoosh", "GameOver");
                break;
        }
    }

    private static void BuildMainMenu(GameObject camera)
    {
        GameObject menu = Make("MainMenu");
        menu.AddComponent<MainMenuSceneScript>();
        Sounds(menu, "Click", "Swoosh", "Pop");
        // Each of the four buttons is its own named object, wired into the script's field of the
        // same name.
        StartupMusicSoundButtonScript buttons = menu.AddComponent<StartupMusicSoundButtonScript>();
        buttons.SoundOn = Make("SoundOn").AddComponent<Button>();
        buttons.SoundOff = Make("SoundOff").AddComponent<Button>();
        buttons.MusicOn = Make("MusicOn").AddComponent<Button>();
        buttons.MusicOff = Make("MusicOff").AddComponent<Button>();

        GameObject music = Make("MusicPlayer");
        AudioSource source = music.AddComponent<AudioSource>();
        // The music player's clip is named MenuMusic and starts at full volume.
        source.clip = new AudioClip("MenuMusic");
        source.volume = 1;
        music.AddComponent<MainMenuMusicPlayerScript>();

        Background(camera);
        GameObject title = Make("Title", new Vector3(0, 3, 0));
        title.AddComponent<SpriteRenderer>();
        title.AddComponent<FloatScript>();
        title.AddComponent<ChangeColor>();
    }

    private static void BuildRabbitCreation()
    {
        GameObject creation = Make("RabbitCreation");
        Sounds(creation, "Click", "Swoosh", "Pop");
        RabbitCreationSceneScript script = creation.AddComponent<RabbitCreationSceneScript>();

        GameObject field = Make("RabbitName");
        script.RabbitName = field.AddComponent<InputField>();
        // The field's text component sits on the same object, which is why Show prints that Text
        // once, as the field.
        script.RabbitName.textComponent = field.AddComponent<Text>();
        // It stands still here.
        script.Rabbit = Rabbit(Vector3.zero, true);
        script.PrevButton = Make("Prev").AddComponent<Button>();
        script.NextButton = Make("Next").AddComponent<Button>();
        // Each category button is its own object named after its entry, and the array keeps this
        // order.
        script.CategoryButtons = new[] { "HatButton", "EyesButton", "MiscButton", "MouthButton", "CheeksButton", "BodyButton", "EarsButton", "LegsButton" }
            .Select(n => Make(n).AddComponent<Button>()).ToArray();
    }

    private static void BuildMain(GameObject camera)
    {
        // The rabbit starts above the first planet of the first tile.
        RabbitScript rabbit = Rabbit(new Vector3(-25, 4, 0), false);
        // Five units right of the rabbit's start at x -25.
        camera.transform.position = new Vector3(-20, 1.5f, -10);
        camera.AddComponent<CameraScript>().Rabbit = rabbit.transform;
        // Far enough behind the view that a tile has left the screen before it is reached.
        GameObject destroyer = Make("TerrainDestroyCollider", new Vector3(-75, 0, 0), camera.transform);
        // One unit wide and 200 tall, so anything passing it at any height meets it.
        Box(destroyer, 1, 200, true);
        destroyer.AddComponent<Rigidbody2D>().isKinematic = true;

        foreach (string text in new[] { "Name", "Score", "PartScore" })
        {
            // Each HUD text starts as "0".
            Make(text).AddComponent<Text>().text = "0";
        }
        Make("AirSlider").AddComponent<Slider>();
        GameObject hud = Make("HUD");
        hud.AddComponent<HUDScript>().Rabbit = rabbit;
        Sounds(hud, "Click", "Swoosh", "Pop");

        // A solid box 400 wide and 2 tall, its top at y -11, spans x -225 to 175 below the level.
        GameObject gameOver = Make("GameOverCollider", new Vector3(-25, -12, 0));
        Box(gameOver, 400, 2, false);
        gameOver.AddComponent<GameOverColliderScript>().Rabbit = rabbit.transform;

        // The generator's tile list holds this single prefab.
        Make("LevelGeneration").AddComponent<LevelGenerationScript>().tiles = new[] { Tile() };
        Background(camera);
    }

    // Forty units wide around its centre: four planets ten apart, the third explosive, a spike on
    // the second and a bubble over the gap after it.
    private static GameObject Tile()
    {
        GameObject tile = Make("Tile");
        tile.AddComponent<TerrainDestroyScript>();
        // A trigger box covering the whole 40 by 40 tile.
        Box(tile, 40, 40, true);
        for (int i = 0; i < 4; i++)
        {
            // With the tile at the origin, planets sit at x -15, -5, 5 and 15; clones copy these
            // as local offsets from their own tile.
            GameObject planet = Make("Planet", new Vector3(-15 + 10 * i, 0, 0), tile.transform);
            planet.tag = "Planet";
            // Only the third, at x 5, is explosive.
            planet.AddComponent<PlanetScript>().Explosive = i == 2;
            planet.AddComponent<Rigidbody2D>().isKinematic = true;
            planet.AddComponent<CircleCollider2D>().radius = 2;
            planet.AddComponent<SpriteRenderer>();
            planet.AddComponent<FadeObjectInOut>();
            if (i == 1)
            {
                // The spike's world point (-5, -2.2) lies 0.2 beyond the second planet's radius of
                // 2, just under it.
                GameObject spike = Make("Spike", new Vector3(-5, -2.2f, 0), planet.transform);
                spike.AddComponent<SpikeScript>();
                spike.AddComponent<CircleCollider2D>().radius = 0.3f;
            }
        }
        // At (0, 4), between the planets at x -5 and 5, as a trigger tagged Bubble.
        GameObject bubble = Make("Bubble", new Vector3(0, 4, 0), tile.transform);
        bubble.tag = "Bubble";
        CircleCollider2D bubbleCollider = bubble.AddComponent<CircleCollider2D>();
        bubbleCollider.isTrigger = true;
        // The same object is returned after it and its children are taken out of the scene's list.
        return Engine.MakePrefab(tile);
    }

    private static RabbitScript Rabbit(Vector3 position, bool kinematic)
    {
        GameObject rabbit = Make("Rabbit", position);
        rabbit.tag = "Rabbit";
        // Four particle children, all inactive, sit at the rabbit's position.
        foreach (string particles in new[] { "GroundHitParticles", "DoubleJumpStartParticles", "JumpAuraParticles", "ExplosionParticles" })
        {
            Make(particles, position, rabbit.transform).SetActive(false);
        }
        // Only the explosion child gets a ParticleSystem.
        rabbit.transform.FindChild("ExplosionParticles").gameObject.AddComponent<ParticleSystem>();
        rabbit.AddComponent<SkeletonAnimation>();
        // Kinematic in the creation scene, so the shown rabbit is not moved by physics.
        rabbit.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        rabbit.AddComponent<MeshRenderer>();
        // A triangle 0.8 wide at the feet, peaking 0.8 above them.
        rabbit.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.4f, 0), new Vector2(0.4f, 0), new Vector2(0, 0.8f) };
        RabbitScript script = rabbit.AddComponent<RabbitScript>();
        script.JumpSound = new AudioClip("Jump");
        script.LandingSound = new AudioClip("Landing");
        script.BubbleSound = new AudioClip("Bubble");
        script.ExplodeSound = new AudioClip("Explode");
        return script;
    }

    private static void Background(GameObject camera)
    {
        GameObject background = Make("Background");
        background.AddComponent<MeshRenderer>();
        // The parallax script is given the camera's transform.
        background.AddComponent<ParalaxOffsetBackgroundScript>().Camera = camera.transform;
    }

    private static void Sounds(GameObject holder, params string[] clips)
    {
        // Each name becomes a clip, in the order given.
        holder.AddComponent<SoundMachine>().Sounds = clips.Select(c => new AudioClip(c)).ToArray();
    }

    private static void Box(GameObject holder, float width, float height, bool trigger)
    {
        BoxCollider2D box = holder.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// The position given is a world position whether or not there is a parent, as
    /// Transform.position converts it.
    /// </summary>
    private static GameObject Make(string name, Vector3 position = default(Vector3), Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = position;
        return made;
    }
}
