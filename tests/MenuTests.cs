/*
 * xUnit facts for the menu scene: each starts it through Play.Menu, optionally with preset prefs,
 * scripts further steps as command strings for Play.Run, then asserts on PlayerPrefs, which menu
 * screens are active, the banner flag, the last clip played, the loaded scene index and text
 * printed to the console. PlayerPrefs and the engine's scene lists are process-wide statics, so
 * every fact shares them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchSavesOnlyMissingDefaultsAndOpensRegisterScreenWithBanner()
    {
        // Three prefs are preset before the scene starts; the asserts below show which presets
        // survive: Car1Speed keeps 95, ZombieKill ends at 0 and SelectedCar 2 picks the shown car.
        Play.Menu("pref Car1Speed 95", "pref ZombieKill 7", "pref SelectedCar 2");

        Assert.Equal(95, PlayerPrefs.GetInt("Car1Speed"));
        // Cars 2 to 4 had no preset speed, so these are the values the menu stores itself.
        Assert.Equal(new[] { 90, 100, 120 }, new[] { 2, 3, 4 }.Select(car => PlayerPrefs.GetInt("Car" + car + "Speed")));
        Assert.Equal(new[] { 20, 25, 30, 30 }, new[] { 1, 2, 3, 4 }.Select(car => PlayerPrefs.GetInt("Car" + car + "Handling")));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1Played"));
        Assert.Equal(1, PlayerPrefs.GetInt("Steer"));
        Assert.Equal(1, PlayerPrefs.GetInt("Enviorment"));
        Assert.Equal(0, PlayerPrefs.GetInt("ZombieKill"));
        Assert.Equal(120, PlayerPrefs.GetInt("Time"));
        MenuController menu = Play.Get<MenuController>();
        // SelectedCar indexes cars directly: the value 2 shows cars[2] and hides cars[0].
        Assert.True(menu.cars[2].activeSelf);
        Assert.False(menu.cars[0].activeSelf);
        Assert.True(menu.registerUserScreen.activeSelf);
        Assert.True(GoogleAd.Instance.bannerShown);
    }

    [Fact]
    public void RegisterSavesIdOnTheReplyAndTheNextLoadOpensNoRegisterScreen()
    {
        Play.Menu();
        MenuController menu = Play.Get<MenuController>();
        ScoreServer.Stop();
        // With the score server stopped, the register call gets no reply: the loading screen is
        // off again and the register screen stays open after the wait.
        Play.Run("set RegisterInput Rider", "call MenuController Submit_Register", "wait 0.02");
        ScoreServer.Start(Constant_Manager.API_URL);
        Assert.False(menu.loadingScreen.activeSelf);
        Assert.True(menu.registerUserScreen.activeSelf);

        // Right after the call, the loading screen shows while UserRegistered is still 0; both
        // change only once the reply is handled during the following frames.
        Play.Run("call MenuController Submit_Register");
        Assert.True(menu.loadingScreen.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("UserRegistered"));

        Play.Run("wait 0.02");

        Assert.NotEqual("", PlayerPrefs.GetString("UserID"));
        Assert.Equal(1, PlayerPrefs.GetInt("UserRegistered"));
        Assert.False(menu.loadingScreen.activeSelf);
        Assert.False(menu.registerUserScreen.activeSelf);
        // Reloading scene 0 checks that the stored registration keeps the register screen closed.
        SceneManager.LoadScene(0);
        Play.Run("wait 0.02");
        Assert.False(Play.Get<MenuController>().registerUserScreen.activeSelf);
    }

    [Fact]
    public void PlayHidesBannerClicksAndLoadsTheRace()
    {
        Play.Menu("pref UserRegistered 1");
        MenuController menu = Play.Get<MenuController>();
        Assert.True(GoogleAd.Instance.bannerShown);

        Play.Run("call MenuController Play_Btn");

        Assert.False(GoogleAd.Instance.bannerShown);
        Assert.Equal("Click", menu.audioSource.lastPlayed.name);
        Assert.True(menu.loadingScreen.activeSelf);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Play.Get<CarController>());
    }

    [Fact]
    public void RateMoreAndShareOpenTheStoreAndTheShareSheets()
    {
        Play.Menu("pref UserRegistered 1");
        Play.Run("call MenuController RateUs_Brn");
        Assert.StartsWith("market://details?id=", Application.openedURL);
        Play.Run("call MenuController More_Btn");
        Assert.StartsWith("market://search?q=", Application.openedURL);

        // The console is swapped for a StringWriter to capture what the share calls print, and
        // restored in finally so a failure doesn't leave later facts writing into it.
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Play.Run("call MenuController Share_Btn", "call MenuController ShareViaShareSheet");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("its awesome Share it!", printed.ToString());
        Assert.Contains("share sheet: Share this awesome game", printed.ToString());
    }

    [Fact]
    public void SettingsButtonOpensItsScreenAndEscapeStepsBackOneScreenAtATime()
    {
        Play.Menu("pref UserRegistered 1");
        MenuController menu = Play.Get<MenuController>();
        Play.Run("call MenuController Setting_Btn");
        Assert.True(menu.settingScreen.activeSelf);
        Play.Run("call MenuController Back_Setting_Btn");
        Assert.False(menu.settingScreen.activeSelf);

        Play.Run("call MenuController Setting_Btn", "call MenuController Leaderboard_Btn");
        // Input applies one change of a key per frame, so press and release land on separate
        // frames; the wait lets the menu's Update see the key. Each Escape closes only the topmost
        // screen.
        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.False(menu.settingScreen.activeSelf);
        Assert.True(menu.leaderBoard_Mode_Screen.activeSelf);
        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.False(menu.leaderBoard_Mode_Screen.activeSelf);

        // with nothing open, Escape changes nothing
        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.Equal(new[] { false, false, false, false }, new[] { menu.settingScreen, menu.leaderBoard_Mode_Screen, menu.leaderBoardScreen, menu.loadingScreen }.Select(s => s.activeSelf));
    }

    [Fact]
    public void MenuBackdropMovesOnAndItsPropsComeRoundOnTheirSide()
    {
        Play.Menu("pref UserRegistered 1");
        MenuController menu = Play.Get<MenuController>();
        // 21 seconds is 1260 frames at the 1/60 step.
        Play.Run("wait 21");

        Assert.InRange(menu.transform.position.z, 104, 106);
        foreach (ProbController prop in UnityEngine.Object.FindObjectsOfType(typeof(ProbController)).Cast<ProbController>())
        {
            // Each prop stays between 60 and 200 units ahead of the menu and 15 to 35 units to the
            // side, on the side its left flag gives.
            Assert.InRange(prop.transform.position.z, menu.transform.position.z + 60, menu.transform.position.z + 200);
            Assert.InRange(Math.Abs(prop.transform.position.x), 15, 35);
            Assert.Equal(prop.left, prop.transform.position.x < 0);
        }
    }
}
