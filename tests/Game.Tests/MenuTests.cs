/*
 * Writes a saved later run into prefs, quits to flush them to Run.Prefs and reboots from that
 * file, then checks what Continue, New and New with reset keep or clear in GameManager and in the
 * prefs. The _ingame scene is registered as a bare placeholder, so each check reads the state at
 * the moment of the tap and AssertLoadedIngame then only confirms the scene load. Further tests
 * cover the score multiplier after going back to the menu and the intro cartoon with its skip
 * button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu's three ways into the game (what each keeps and clears) and the intro cartoon.
public class MenuTests
{
    /// <summary>
    /// Fire indexes both the ammunition and the arrowUpgradeStatus arrays.
    /// </summary>
    const int Fire = (int)ArrowTypes.fire;

    // A later run: day 2 saved with a score, lost treasures, fire arrows upgraded, coins, a help seen, an achievement begun.
    static GameManager LaterRun()
    {
        Run.Boot();
        foreach (var (key, value) in new[] { ("lastDay", 1), ("lastScore", 12345), ("stolenTreasures", 3), ("amountOfCoins", 300),
            ("boughtCoins", 200), ("arrowFireStatus", 1), ("help_controls", 1), ("flies", 2) }) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetFloat("arrowFireAmount", 4);
        PlayerPrefs.SetFloat("score10k", 500);
        // Quitting writes the prefs set above to Run.Prefs, and the second boot starts from them.
        Application.Quit();
        Run.Boot(prefs: Run.Prefs);
        EngineHost.RegisterScene("_ingame", () => new GameObject("IngamePlaceholder"));
        // With a saved day the menu offers Continue and New in place of ButtonPlay.
        Assert.Null(GameObject.Find("ButtonPlay"));
        return GameManager.GetInstance();
    }

    static void AssertLoadedIngame()
    {
        // Straight after the tap the game is still in TRANSITION; a second later _ingame has
        // loaded.
        Assert.Equal(GameManager.GameState.TRANSITION, GameManager.GetInstance().State);
        Player.Wait(1);
        Assert.Equal("_ingame", Application.loadedLevelName);
        Run.Clean();
    }

    static float Score10k() { return AchievementManager.GetInstance().GetAchievements().First(a => a.id == "score10k").GetCurrentProgress(); }

    [Fact]
    public void ContinueResumesTheSavedDayWithEverything()
    {
        GameManager gm = LaterRun();
        Player.Tap("MenuButtonContinue");
        // Continue takes every saved value as it stands: day 1, the score, 3 treasures, 300 coins,
        // 4 fire arrows at upgrade 1 and 2 flies.
        Assert.Equal((1, 12345, 3, 300, 4, 1, 2), (gm.dayCount, gm.score, gm.stolenTreasures, gm.amountOfCoins, gm.ammunition[Fire], gm.arrowUpgradeStatus[Fire], gm.flies));
        AssertLoadedIngame();
    }

    [Fact]
    public void NewGameStartsDayOneWithScoreAndTreasuresClearedAndTheRestKept()
    {
        GameManager gm = LaterRun();
        Player.Tap("MenuButtonNew");
        Player.Wait(1);
        Player.Tap("MenuButtonNewStart");
        // New clears only day, score and treasures; coins, fire arrows, upgrades and flies are
        // kept in memory, and the prefs keep the help seen and score10k's progress of 500.
        Assert.Equal((0, 0, 0, 300, 4, 1, 2), (gm.dayCount, gm.score, gm.stolenTreasures, gm.amountOfCoins, gm.ammunition[Fire], gm.arrowUpgradeStatus[Fire], gm.flies));
        Assert.Equal((0, 0, 0, 1), (PlayerPrefs.GetInt("lastDay"), PlayerPrefs.GetInt("lastScore"), PlayerPrefs.GetInt("stolenTreasures"), PlayerPrefs.GetInt("help_controls")));
        Assert.Equal(500, Score10k());
        AssertLoadedIngame();
    }

    [Fact]
    public void NewGameWithResetStartsOverFromNothingButBoughtCoins()
    {
        GameManager gm = LaterRun();
        Player.Tap("MenuButtonNew");
        Player.Wait(1);
        Player.Tap("MenuButtonNewReset");
        // Reset instead sets 5200 coins and 10 normal arrows, fire ammunition to -1, its upgrade
        // and flies to 0, and clears help_controls and score10k's progress as well.
        Assert.Equal((0, 0, 0, 5200, 10, -1, 0, 0), (gm.dayCount, gm.score, gm.stolenTreasures, gm.amountOfCoins, gm.ammunition[0], gm.ammunition[Fire], gm.arrowUpgradeStatus[Fire], gm.flies));
        Assert.Equal((0, 0, 5200), (PlayerPrefs.GetInt("lastDay"), PlayerPrefs.GetInt("help_controls"), PlayerPrefs.GetInt("amountOfCoins")));
        Assert.Equal(0, Score10k());
        AssertLoadedIngame();
    }

    // A streak of popped balloons is the day's: leaving it for the menu and going back in starts the score multiplier over.
    [Fact]
    public void GoingBackIntoTheGameFromTheMenuStartsTheScoreMultiplierOver()
    {
        GameManager gm = IngameTests.Play();
        IngameTests.Shoot(IngameTests.Lead(GameObject.FindGameObjectsWithTag("balloon").OrderByDescending(b => b.transform.position.y).First()));
        Player.Wait(0.5f);
        // The first pop of the day raises the multiplier from 1 to 1.1.
        Assert.Equal(1.1f, gm.scoreMultiplier, 3);
        foreach (string button in new[] { "ButtonPause", "ButtonMenu", "ConfirmYes" }) { Player.Tap(button); Player.Wait(1); }
        Player.Wait(2);
        Player.Tap("ButtonPlay");
        Player.Wait(5);
        IngameTests.Shoot(IngameTests.Lead(GameObject.FindGameObjectsWithTag("balloon").OrderByDescending(b => b.transform.position.y).First()));
        Player.Wait(0.5f);
        // A pop worth 50 after going back in shows it was scored at 1 again, and a single raise
        // gives 1.1, where a streak carried over would show more.
        Assert.Equal((50, 1.1f), (gm.dailyScore, (float)System.Math.Round(gm.scoreMultiplier, 3)));
        Run.Clean();
    }

    // A quick second tap on the movie button, then on skip: each loads once, and no black fade is left over the screen.
    [Fact]
    public void TheMovieAndSkipButtonsTappedTwiceLeaveNoBlackScreen()
    {
        Run.Boot();
        Player.Tap("ButtonViewMovie");
        // Both buttons are tapped twice without a frame in between.
        Player.Tap("ButtonViewMovie");
        Player.Wait(3);
        Player.Tap("ButtonSkipIntro");
        Player.Tap("ButtonSkipIntro");
        Player.Wait(3);
        Assert.Equal("_menu", Application.loadedLevelName);
        // Any BlackMask left in the scene must be fully transparent.
        Assert.DoesNotContain(EngineHost.SceneObjects, g => g.name == "BlackMask(Clone)" && g.renderer.material.color.a > 0);
        Run.Clean();
    }

    [Fact]
    public void TheCartoonShowsItsPicturesInTurnAndReturnsToTheMenuAndSkipReturnsAtOnce()
    {
        Run.Boot();
        Player.Tap("ButtonViewMovie");
        Player.Wait(1.5f);
        Assert.Equal("_cartoon", Application.loadedLevelName);
        Transform pictures = GameObject.Find("ImageHolder").transform;
        // 1.5 s in, the cartoon shows one picture, and three seconds later a second one.
        Assert.Equal(1, pictures.childCount);
        Player.Wait(3);
        Assert.Equal(2, pictures.childCount);
        Player.Wait(35);
        Assert.Equal("_menu", Application.loadedLevelName);
        // Running to the end logs its end event and hands back to the menu in the MENU state.
        Assert.Contains("[Flurry] 1st_intro_end {Kepkocka: =8}", EngineHost.Log);
        Assert.Equal(GameManager.GameState.MENU, GameManager.GetInstance().State);

        Player.Tap("ButtonViewMovie");
        Player.Wait(1.5f);
        // On a second viewing Skip returns to the menu within a second.
        Player.Tap("ButtonSkipIntro");
        Player.Wait(1);
        Assert.Equal("_menu", Application.loadedLevelName);
        Run.Clean();
    }
}
