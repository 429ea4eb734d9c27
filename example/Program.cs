// The start: does the engine's part for the game's scripts. It builds the scene each one loads and
// plays it from commands typed one a line (see README), printing what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Engine.SceneBuilder = Scenes.Build;
Engine.Load("MainMenuScene");
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : string.Empty;
    switch (words[0])
    {
        case "click":
            Click(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            break;
        case "type":
            foreach (InputField field in Engine.Live<InputField>())
            {
                field.text = rest;
            }
            Engine.Frame();
            break;
        case "press":
            Engine.Press("space");
            break;
        case "release":
            Engine.Release("space");
            break;
        case "wait":
            for (int frame = 0; frame < float.Parse(rest, CultureInfo.InvariantCulture) * 60; frame++)
            {
                Engine.Frame();
            }
            break;
        case "look":
            Look(rest);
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
    string[] arguments = words.Skip(1).ToArray();
    foreach (MonoBehaviour script in Engine.Live<MonoBehaviour>())
    {
        MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words.FirstOrDefault() && m.GetParameters().Length == arguments.Length);
        if (method != null)
        {
            method.Invoke(script, method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            Engine.Frame();
            return;
        }
    }
    Console.WriteLine("nothing here does " + string.Join(" ", words));
}

static void Show()
{
    Console.WriteLine("[" + Application.loadedLevelName + "]");
    foreach (Behaviour shown in Engine.Live<Behaviour>().Where(b => b.enabled))
    {
        string state = shown switch
        {
            InputField field => "\"" + field.text + "\"",
            Text text when shown.GetComponent<InputField>() == null => text.text,
            Slider slider => slider.value.ToString("0.00", CultureInfo.InvariantCulture),
            Button button => (button.interactable ? "on" : "off") + (button.colors.normalColor.r < 1 ? ", dimmed" : string.Empty),
            _ => null
        };
        if (state != null)
        {
            Console.WriteLine("  " + shown.name + ": " + state);
        }
    }
}

static void Look(string name)
{
    GameObject found = Engine.Objects.FirstOrDefault(g => g.name == name);
    if (found == null)
    {
        Console.WriteLine("no " + name + " here");
        return;
    }
    Renderer renderer = found.GetComponent<Renderer>();
    Console.WriteLine(name + ": at " + found.transform.position + ", turned " + found.transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture)
        + ", " + (found.activeInHierarchy ? "active" : "inactive") + (renderer != null ? ", " + renderer.sharedMaterial.color : string.Empty));
}
