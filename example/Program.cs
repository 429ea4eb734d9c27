// The start: does the engine's part for the game's scripts. It builds the scene each one loads and
// plays it from commands typed one a line (see README), printing what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Must be set before the first Load, which calls SceneBuilder with the scene name to create its
// objects.
Engine.SceneBuilder = Scenes.Build;
Engine.Load("MainMenuScene");
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting at the first space only keeps the rest whole, so "type Bun Bun" sets the field
    // text to "Bun Bun".
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : string.Empty;
    switch (words[0])
    {
        case "click":
            Click(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            break;
        case "type":
            // Every live input field gets the same text, and one frame then runs so the scripts
            // see it.
            foreach (InputField field in Engine.Live<InputField>())
            {
                field.text = rest;
            }
            Engine.Frame();
            break;
        case "press":
            // Only the space key can be pressed or released from here.
            Engine.Press("space");
            break;
        case "release":
            Engine.Release("space");
            break;
        case "wait":
            // Seconds become frames at 60 a second, so "wait 1.5" runs 90 frames; game time moves
            // by timeScale/60 each frame, so it covers 1.5 s only at timeScale 1.
            for (int frame = 0; frame < float.Parse(rest, CultureInfo.InvariantCulture) * 60; frame++)
            {
                Engine.Frame();
            }
            break;
        case "look":
            Look(rest);
            // Continue skips the Show below, so look and unknown commands don't reprint the
            // screen.
            continue;
        default:
            Console.WriteLine("unknown command: " + line);
            continue;
    }
    Show();
}

// What a button's click does: the scene's public method of that name, with the optional argument.
static void Click(string[] words)
{
    // "click SetVolume 0.5" asks for a method SetVolume taking one argument, "0.5".
    string[] arguments = words.Skip(1).ToArray();
    foreach (MonoBehaviour script in Engine.Live<MonoBehaviour>())
    {
        // GetMethods with no flags lists public methods only, inherited ones too; a bare "click"
        // gives a null name, which matches nothing.
        MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words.FirstOrDefault() && m.GetParameters().Length == arguments.Length);
        if (method != null)
        {
            // Each argument string is converted to its parameter's type with invariant culture, so
            // "0.5" becomes 0.5f whatever the machine's locale.
            method.Invoke(script, method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            Engine.Frame();
            // Only the first script with a matching method is called.
            return;
        }
    }
    Console.WriteLine("nothing here does " + string.Join(" ", words));
}

static void Show()
{
    Console.WriteLine("[" + Application.loadedLevelName + "]");
    // Only enabled behaviours on active objects are listed.
    foreach (Behaviour shown in Engine.Live<Behaviour>().Where(b => b.enabled))
    {
        string state = shown switch
        {
            InputField field => "\"" + field.text + "\"",
            Text text when shown.GetComponent<InputField>() == null => text.text,
            Slider slider => Number(slider.value, "0.00"),
            Button button => (button.interactable ? "on" : "off") + (button.colors.normalColor.r < 1 ? ", dimmed" : string.Empty),
            _ => null
        };
        if (state != null)
        {
            Console.WriteLine("  " + shown.name + ": " + state);
        }
    }
}

// One line for each object of that name: its place, turn and state, and what its renderer, skeleton,
// sound and camera show.
static void Look(string name)
{
    // Engine.Objects holds inactive objects too, so they can be looked at; prefabs are not in it.
    GameObject[] found = Engine.Objects.Where(g => g.name == name).ToArray();
    if (found.Length == 0)
    {
        Console.WriteLine("no " + name + " here");
    }
    foreach (GameObject shown in found)
    {
        Renderer renderer = shown.GetComponent<Renderer>();
        SkeletonAnimation skeleton = shown.GetComponent<SkeletonAnimation>();
        AudioSource audio = shown.GetComponent<AudioSource>();
        Camera camera = shown.GetComponent<Camera>();
        Console.WriteLine(name + ": at " + shown.transform.position + ", turned " + Number(shown.transform.eulerAngles.z, "0.0")
            + ", " + (shown.activeInHierarchy ? "active" : "inactive")
            + (renderer != null ? ", " + renderer.sharedMaterial.color + ", offset " + renderer.sharedMaterial.GetTextureOffset("_MainTex") : string.Empty)
            + (skeleton != null ? ", animation " + (skeleton.state.GetCurrent(0) ?? "none") + string.Concat(skeleton.skeleton.Slots.Where(s => s.Value != null).Select(s => ", " + s.Key + ": " + s.Value)) : string.Empty)
            + (audio != null ? ", volume " + Number(audio.volume, "0.00") + (audio.mute ? ", muted" : string.Empty) : string.Empty)
            + (camera != null ? ", size " + Number(camera.orthographicSize, "0.00") : string.Empty));
    }
}

// Invariant culture keeps the decimal point a dot in all output.
static string Number(float value, string format) => value.ToString(format, CultureInfo.InvariantCulture);
