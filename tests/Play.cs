using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (score server, the example's scenes) on a fresh device, and
/// plays a player's commands through the example's command reader.
/// </summary>
static class Play
{
    static Play()
    {
        ScoreServer.Start(Constant_Manager.API_URL);
        Scenes.Register();
    }

    /// <summary>A fresh device: the commands (prefs) first, then the menu and its first frame.</summary>
    public static void Menu(params string[] commands)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        CALROLINGlobalVariables.fireBullet = false;
        CALROLINGlobalVariables.CarCollided = false;
        GoogleAd.Instance.bannerShown = false;
        GoogleAd.Instance.interstitialsShown = 0;
        Input.acceleration = new Vector3(0, 0, 0);
        Run(commands);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>A registered player without ads, whose garage choices are the commands, in a race
    /// after its first frame.</summary>
    public static void Race(params string[] commands)
    {
        Menu("pref UserRegistered 1", "pref RemoveAds 1");
        Run(commands);
        Run("call MenuController Play_Btn", "wait 0.02");
    }

    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands)
            Commands.Run(command, output);
        return output.ToString();
    }

    public static T Get<T>() where T : Component
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().First();
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }
}
