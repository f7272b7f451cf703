/*
 * Runs full register-race-crash sessions against the score server and reads the leaderboard back
 * from the UI. Each player registers on a fresh device, so the device keeps only the last
 * registered player, and the "own" row is checked against that player. Rows are read as the first
 * three Text children of each object tagged Row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests
{
    [Fact]
    public void ScoresOfTwoPlayersComeBackAsRowsInOrderWithTheOwnRowAndReplaceEarlierRows()
    {
        // A six-character Guid suffix keeps names unique, so rows left on the server by earlier
        // runs cannot match.
        string slower = "Slow" + Guid.NewGuid().ToString("N").Substring(0, 6), faster = "Fast" + Guid.NewGuid().ToString("N").Substring(0, 6);
        // The player who crashes after 6 s covers more distance than the one who crashes after 4
        // s. Registering the faster player last makes that player the device owner.
        int slowerScore = RegisterAndCrashAfter(slower, 4), fasterScore = RegisterAndCrashAfter(faster, 6);
        Play.Run("call Button_Manager Menu", "wait 0.02", "call MenuController Leaderboard_Btn");
        MenuController menu = Play.Get<MenuController>();
        Assert.True(menu.leaderBoard_Mode_Screen.activeSelf);

        Play.Run("call MenuController Mode1_Btn");
        Assert.True(menu.loadingScreen.activeSelf);
        Play.Run("wait 0.02");

        Assert.False(menu.loadingScreen.activeSelf);
        List<string[]> rows = Rows();
        int slowerRow = rows.FindIndex(r => r[1] == slower), fasterRow = rows.FindIndex(r => r[1] == faster);
        // The faster row must come strictly above the slower one.
        Assert.InRange(fasterRow, 0, slowerRow - 1);
        Assert.Equal(fasterScore.ToString(), rows[fasterRow][2]);
        Assert.Equal(slowerScore.ToString(), rows[slowerRow][2]);
        Assert.Equal(rows[fasterRow], Cells(menu.userPostion_Row));

        // Opening the mode again must not add rows; stopping the server must still clear the
        // loading screen and leave no rows. The server is restarted before the asserts so that
        // later tests find it running.
        Play.Run("call MenuController Back_Leaderboard_Screen_Btn", "call MenuController Mode1_Btn", "wait 0.02");
        Assert.Equal(rows.Count, Rows().Count);
        ScoreServer.Stop();
        Play.Run("call MenuController Back_Leaderboard_Screen_Btn", "call MenuController Mode1_Btn", "wait 0.02");
        ScoreServer.Start(Constant_Manager.API_URL);
        Assert.False(menu.loadingScreen.activeSelf);
        Assert.Empty(Rows());
        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.False(menu.leaderBoardScreen.activeSelf);
        Assert.True(menu.leaderBoard_Mode_Screen.activeSelf);
    }

    [Fact]
    public void TimeTrialCountsDownToTheEndOfTheRunAndPostsItsBest()
    {
        string name = "Trial" + Guid.NewGuid().ToString("N").Substring(0, 6);
        // Game mode 2 is the time trial.
        RegisterAndRace(name, 2);
        // The timer reads 60 after 60.1 s, and the run is still going; the next 60.1 s end it.
        Play.Run("wait 60.1");
        Assert.Equal("60", Play.Text("Timer"));
        Assert.False(Play.Get<GameController>().gameOverScreen.activeSelf);

        Play.Run("wait 60.1");

        Assert.True(Play.Get<GameController>().gameOverScreen.activeSelf);
        // The time-trial best is saved apart from the endless HighScore, which stays 0, and it
        // appears in the player's own row for mode 2.
        int best = PlayerPrefs.GetInt("HighScore_TimeTrial");
        Assert.Equal(Play.Text("TotalScore"), best.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore"));
        Play.Run("call Button_Manager Menu", "wait 0.02", "call MenuController Mode2_Btn", "wait 0.02");
        // Skip(1) leaves out the row's first cell, so only the name and score are compared.
        Assert.Equal(new[] { name, best.ToString() }, Cells(Play.Get<MenuController>().userPostion_Row).Skip(1));
    }

    /// <summary>A new player on a fresh device registers and starts a race in that mode.</summary>
    static void RegisterAndRace(string name, int gameMode)
    {
        Play.Menu("pref RemoveAds 1");
        Play.Run("set RegisterInput " + name, "call MenuController Submit_Register", "wait 0.02", "pref GameMode " + gameMode, "call MenuController Play_Btn");
    }

    /// <summary>A new player registers, and an endless run ends after that time.</summary>
    static int RegisterAndCrashAfter(string name, float seconds)
    {
        // The endless HighScore equals the crashed run's score, because game over stores it.
        RegisterAndRace(name, 1);
        Play.Run("wait " + seconds, "call CarController CarHit_GameOver", "wait 0.02");
        return PlayerPrefs.GetInt("HighScore");
    }

    static List<string[]> Rows()
    {
        return GameObject.FindGameObjectsWithTag("Row").Select(Cells).ToList();
    }

    static string[] Cells(GameObject row)
    {
        return Enumerable.Range(0, 3).Select(i => row.transform.GetChild(i).GetComponent<Text>().text).ToArray();
    }
}
