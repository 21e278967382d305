/*
 * Boots the game through the test host (Run, Player, EngineHost) and checks what the start gives.
 * It covers the menu scene with its music and GameManager state, and a single app_launch report
 * even after the intro movie leads back to the menu. It also checks the user-name gate with its
 * panel, coins kept across a restart, and the command runner's answer to a word where a number
 * belongs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstSceneLoadsTheMenuWithItsMusic()
    {
        Run.Boot();
        Assert.Equal("_menu", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.MENU, GameManager.GetInstance().State);
        Assert.True(GameObject.Find("CLIP: MENUMUSIC").GetComponent<AudioSource>().isPlaying);
        Assert.True(GameManager.GetInstance().gameEnabled);
        Run.Clean();
    }

    [Fact]
    public void TheAppLaunchIsReportedOnceAtTheFirstMenuOnly()
    {
        Run.Boot();
        Player.Tap("ButtonViewMovie");
        Player.Wait(1.5f);
        Player.Tap("ButtonSkipIntro");
        Player.Wait(1);
        Assert.Equal("_menu", Application.loadedLevelName);
        // Returning to the menu from the intro must not report the launch a second time.
        Assert.Single(EngineHost.Log, l => l == "[Flurry] app_launch");
        Run.Clean();
    }

    [Fact]
    public void ARefusedUserNameIsStoppedAndAnAcceptedOneEnabled()
    {
        // The argument is the signed-in user name; a refused one leaves gameEnabled false and
        // shows the invalid-user panel, whose button closes it and opens the dashboard.
        Run.Boot("bigbastard77");
        Assert.False(GameManager.GetInstance().gameEnabled);
        Assert.NotNull(GameObject.Find("invalid_user(Clone)"));
        Player.Tap("ButtonInvalidUser");
        Player.Wait(1);
        Assert.Null(GameObject.Find("invalid_user(Clone)"));
        Assert.Contains(EngineHost.Log, l => l.Contains("dashboard"));

        Run.Boot("fluffyfan");
        Assert.True(GameManager.GetInstance().gameEnabled);
        Assert.Null(GameObject.Find("invalid_user(Clone)"));
        Run.Clean();
    }

    [Fact]
    public void PreferencesSurviveARestart()
    {
        Run.Boot();
        GameManager.GetInstance().AddCoins(123);
        Application.Quit();
        Run.Boot(prefs: Run.Prefs);
        // 5123 is the 5000 coins the first boot holds plus the 123 added before quitting, read
        // back from the first run's prefs.
        Assert.Equal(5123, GameManager.GetInstance().GetCoins());
    }

    [Fact]
    public void AWaitOrDragWithAWordForANumberShowsTheCommandsAndTheRunGoesOn()
    {
        Run.Boot();
        // The console is put back in finally so a failing assertion does not leave later output
        // captured.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Assert.True(Player.Run("wait soon") && Player.Run("drag GunHandle left 0")); }
        finally { Console.SetOut(console); }
        // Splitting on the marker gives one piece more than it has matches, so this counts two
        // listings: one for each command given a word as its number.
        Assert.Equal(2, output.ToString().Split("? commands:").Length - 1);
    }
}
