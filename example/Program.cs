using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part for the game's scripts. It starts the score server stand-in,
/// registers the scenes, loads the menu, runs its first frame and plays a player's commands from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        ScoreServer.Start(Constant_Manager.API_URL);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line, Console.Out);
    }
}
