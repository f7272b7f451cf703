/*
 * Reads one text command at a time and plays it into the running game: player prefs, key presses,
 * tilt, waiting, button-like method calls, UI edits, contacts and a printed report of the scene.
 * Run splits a line into a command word, an argument and the rest, then either acts through Input,
 * PlayerPrefs and Engine or hands off to Call, Set, Hit or Show. Those four read the live scene,
 * so their results depend on which scene is loaded at the time. All output, including errors from
 * bad keys or numbers, goes to the given writer.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's commands, one a line: pref, press, release, tilt, wait, call, set, hit and show.
/// </summary>
public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        // A count of 3 keeps any spaces after the second word in the last part, so "set Name hello
        // world" gives the words "set", "Name" and "hello world".
        string[] words = line.Trim().Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # do nothing.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        // A missing argument or value becomes "", so "pref Volume" reaches int.Parse("") and its
        // FormatException is printed by the catch below.
        string argument = words.Length > 1 ? words[1] : "";
        string value = words.Length > 2 ? words[2] : "";
        try
        {
            switch (words[0])
            {
                case "pref":
                    PlayerPrefs.SetInt(argument, int.Parse(value));
                    break;
                case "press":
                    Input.Press(System.Enum.Parse<KeyCode>(argument));
                    break;
                case "release":
                    Input.Release(System.Enum.Parse<KeyCode>(argument));
                    break;
                case "tilt":
                    // Only the x axis is set. Y and z are reset to 0 on every tilt.
                    Input.acceleration = new Vector3(Number(argument), 0, 0);
                    break;
                case "wait":
                    // The argument is parsed as a float with a '.' decimal point, as Number
                    // requires, before it is passed to Engine.Run.
                    Engine.Run(Number(argument));
                    break;
                case "call":
                    Call(argument, value, output);
                    break;
                case "set":
                    Set(argument, value, output);
                    break;
                case "hit":
                    Hit(argument, value, output);
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (System.Exception error) when (error is System.FormatException || error is System.ArgumentException)
        {
            // A misspelt key or number.
            output.WriteLine(error.Message);
        }
    }

    /// <summary>Calls a public method of that component in the loaded scene, as a button's click does.</summary>
    static void Call(string typeName, string method, TextWriter output)
    {
        // The type is looked up by full name in the assembly that holds GameController. GetType
        // gives null for a name it does not know.
        System.Type type = typeof(GameController).Assembly.GetType(typeName);
        // If there are several instances, the first one returned is used.
        Object component = type == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
        // With Type.EmptyTypes, only a public method that takes no parameters matches.
        System.Reflection.MethodInfo action = type?.GetMethod(method, System.Type.EmptyTypes);
        // An unknown type name also leaves component null, so it prints the same "no ... in the
        // scene" line as a missing object.
        if (component == null)
            output.WriteLine("no " + typeName + " in the scene");
        else if (action == null)
            output.WriteLine("no method " + method + " without arguments on " + typeName);
        else
            action.Invoke(component, null);
    }

    static void Set(string name, string value, TextWriter output)
    {
        GameObject target = GameObject.Find(name);
        // The checks run in this order and only the first matching component is changed. An object
        // with none of the four components is left alone and nothing is printed.
        if (target == null)
            output.WriteLine("no " + name + " in the scene");
        else if (target.GetComponent<InputField>() != null)
            target.GetComponent<InputField>().text = value;
        else if (target.GetComponent<Text>() != null)
            target.GetComponent<Text>().text = value;
        else if (target.GetComponent<Toggle>() != null)
            target.GetComponent<Toggle>().isOn = value == "1" || value == "true" || value == "on";
        else if (target.GetComponent<Slider>() != null)
            target.GetComponent<Slider>().value = Number(value);
    }

    /// <summary>Reports a contact between that object and the nearest active object with that tag.</summary>
    static void Hit(string name, string tag, TextWriter output)
    {
        GameObject first = GameObject.Find(name);
        // The object itself is left out, and the others are ordered by distance. For example, with
        // tagged objects 5 and 2 units away, the one 2 units away is hit.
        GameObject second = first == null ? null : GameObject.FindGameObjectsWithTag(tag).Where(o => o != first)
            .OrderBy(o => Vector3.Distance(o.transform.position, first.transform.position)).FirstOrDefault();
        // This also covers a name that was not found, because second is then null as well.
        if (second == null)
            output.WriteLine("no " + name + " or no " + tag + " to hit");
        else
            Engine.Contact(first, second);
    }

    /// <summary>What a player sees: texts, bars, open screens, the car and its gun, the menu's backdrop or
    /// the race's scenery, road and what is on it, the camera, sky and lights, music and sound, the
    /// steering controls, the banner and interstitials. Each line only where the scene has it.</summary>
    static void Show(TextWriter output)
    {
        // Each Transform that is found gives its GameObject. The name-based lines below (screens,
        // car models, guns, explosions) all filter this one list.
        GameObject[] active = Find<Transform>().Select(t => t.gameObject).ToArray();
        foreach (Text text in Find<Text>())
            output.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", " "));
        // Width is read from the x scale of the bar, so a bar resized by scaling shows there
        // rather than in its fill.
        foreach (Image bar in Find<Image>())
            output.WriteLine(bar.gameObject.name + ": fill " + bar.fillAmount.ToString("F2") + ", width " + bar.rectTransform.localScale.x.ToString("F2"));
        // Any object whose name ends in "Screen" counts, so both LoadingScreen and SettingScreen
        // are listed when they are found.
        output.WriteLine("screens: " + string.Join(", ", active.Select(o => o.name).Where(n => n.EndsWith("Screen"))));
        CarController car = Find<CarController>().FirstOrDefault();
        if (car != null)
            output.WriteLine("car: position " + car.transform.position + ", speed " + car.moveSpeed.ToString("F1"));
        List(output, "car model", active.Where(o => o.name.StartsWith("CarModel")).Select(o => o.name));
        List(output, "gun", active.Where(o => o.name.StartsWith("Gun")).Select(o => o.name));
        List(output, "backdrop", Find<MenuController>().Select(menu => "at " + menu.transform.position));
        // Only environments that are active in the hierarchy are named, so the scenery in use is
        // shown.
        List(output, "scenery", Find<GameController>().SelectMany(game => game.enviorments).Where(o => o.activeInHierarchy).Select(o => o.name));
        List(output, "props", Find<ProbController>().Select(prop => prop.gameObject.name + " at " + prop.transform.position));
        List(output, "road", Find<TrackController>().Select(track => track.gameObject.name + " at " + track.transform.position + " " + track.GetComponent<MeshRenderer>().material?.name));
        List(output, "hurdles", GameObject.FindGameObjectsWithTag("Hurdle").Select(o => "at " + o.transform.position));
        List(output, "traffic", GameObject.FindGameObjectsWithTag("Traffic").Select(o => "at " + o.transform.position));
        List(output, "explosions", active.Where(o => o.name.StartsWith("Explosion")).Select(o => "at " + o.transform.position));
        Camera camera = Camera.main;
        if (camera != null)
            output.WriteLine("camera: position " + camera.transform.position + (camera.transform.parent == null ? ", off the rig" : ", on the rig"));
        foreach (Button_Manager buttons in Find<Button_Manager>())
            output.WriteLine("sky: " + RenderSettings.skybox?.name + ", light: " + string.Join(", ", new[] { buttons.dayDirectionalLight, buttons.nightDirectionalLight }.Where(o => o.activeSelf).Select(o => o.name))
                + ", headlights " + (buttons.carsHeadLights.Any(o => o.activeInHierarchy) ? "on" : "off"));
        // Sources are split by whether their object's name contains "Music". Looking up a key with
        // no entries gives an empty sequence, so List then prints nothing.
        ILookup<bool, AudioSource> isMusic = Find<AudioSource>().ToLookup(source => source.gameObject.name.Contains("Music"));
        List(output, "music", isMusic[true].Select(Sound));
        List(output, "sound", isMusic[false].Select(Sound));
        if (car != null)
            List(output, "steering", new[] { car.steer_Buttons, car.steer_Accelorometer }.Where(o => o.activeSelf).Select(o => o.name));
        output.WriteLine("banner: " + (GoogleAd.Instance.bannerShown ? "shown" : "hidden") + ", interstitials shown: " + GoogleAd.Instance.interstitialsShown);
    }

    static IEnumerable<T> Find<T>() where T : Component
    {
        // The non-generic lookup is cast to T, so callers get typed components.
        return Object.FindObjectsOfType(typeof(T)).Cast<T>();
    }

    /// <summary>One line of the label and its items, when there are any.</summary>
    static void List(TextWriter output, string label, IEnumerable<string> items)
    {
        string line = string.Join(", ", items);
        // An empty item list joins to "", so the label line is skipped.
        if (line != "")
            output.WriteLine(label + ": " + line);
    }

    static string Sound(AudioSource source)
    {
        return source.gameObject.name + (source.enabled ? " on" : " off") + " at volume " + source.volume.ToString("F2");
    }

    static float Number(string text)
    {
        // The invariant culture means "0.5" parses on every machine, while "0,5" throws a
        // FormatException that Run prints.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
