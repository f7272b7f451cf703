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
        string[] words = line.Trim().Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        string argument = words.Length > 1 ? words[1] : "";
        string value = words.Length > 2 ? words[2] : "";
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
                Input.acceleration = new Vector3(Number(argument), 0, 0);
                break;
            case "wait":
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

    /// <summary>Calls a public method of that component in the loaded scene, as a button's click does.</summary>
    static void Call(string typeName, string method, TextWriter output)
    {
        System.Type type = typeof(GameController).Assembly.GetType(typeName);
        Object component = type == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
        if (component == null)
            output.WriteLine("no " + typeName + " in the scene");
        else
            type.GetMethod(method).Invoke(component, null);
    }

    static void Set(string name, string value, TextWriter output)
    {
        GameObject target = GameObject.Find(name);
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
        GameObject second = first == null ? null : GameObject.FindGameObjectsWithTag(tag).Where(o => o != first)
            .OrderBy(o => Vector3.Distance(o.transform.position, first.transform.position)).FirstOrDefault();
        if (second == null)
            output.WriteLine("no " + name + " or no " + tag + " to hit");
        else
            Engine.Contact(first, second);
    }

    /// <summary>What a player sees: texts, bars, open screens, the car, the banner and interstitials.</summary>
    static void Show(TextWriter output)
    {
        foreach (Text text in Object.FindObjectsOfType(typeof(Text)).Cast<Text>())
            output.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", " "));
        foreach (Image bar in Object.FindObjectsOfType(typeof(Image)).Cast<Image>())
            output.WriteLine(bar.gameObject.name + ": fill " + bar.fillAmount.ToString("F2") + ", width " + bar.rectTransform.localScale.x.ToString("F2"));
        output.WriteLine("screens: " + string.Join(", ", Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject.name).Where(n => n.EndsWith("Screen"))));
        CarController car = Object.FindObjectsOfType(typeof(CarController)).Cast<CarController>().FirstOrDefault();
        if (car != null)
            output.WriteLine("car: position " + car.transform.position + ", speed " + car.moveSpeed.ToString("F1"));
        output.WriteLine("banner: " + (GoogleAd.Instance.bannerShown ? "shown" : "hidden") + ", interstitials shown: " + GoogleAd.Instance.interstitialsShown);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
