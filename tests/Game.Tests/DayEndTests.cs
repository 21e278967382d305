/*
 * Drives day 1 from IngameTests.Play with taps, waits, shots and the Escape key. It reads back
 * Spawn's play state, GameManager's coins, score and treasures, label texts and the confirm
 * panel's question. ShootWhile keeps shooting until a state changes, and LeaveTheDay2Panels clears
 * what day 2 opens so a test can play on. The shield and carry tests place a boss prefab from
 * Spawn's DayDefaults themselves instead of playing up to its day, and each test ends with
 * Run.Clean.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of a day: the boss, the next-day panel, game over, pause and restart, the back key, the bosses' shields.
public class DayEndTests
{
    /// <summary>
    /// Read from Spawn's singleton on every call, so loop conditions see the state change between
    /// frames.
    /// </summary>
    static PlayState State { get { return Spawn.GetInstance().currentPlayState; } }

    static string Text(string name) { return Run.Find<tk2dTextMesh>(name).text; }

    /// <summary>
    /// Finds the confirm panel in the scene and returns its question, such as "Restart the day?".
    /// </summary>
    static string Question() { return ((ConfirmPanel)UnityEngine.Object.FindObjectOfType(typeof(ConfirmPanel))).label.text; }

    // Shoots the lowest balloon over the bottom of the screen every 0.6 s for as long as going holds.
    static void ShootWhile(Func<bool> going)
    {
        // The cap of 10,000 passes (at most about 200 s of 0.02 s waits when no balloon is shot)
        // ends the loop if the state never changes, so the test fails on its asserts instead of
        // hanging.
        for (int frame = 0; going() && frame < 10000; frame++)
        {
            GameObject balloon = GameObject.FindGameObjectsWithTag("balloon").Where(b => b.transform.position.y > 300).OrderBy(b => b.transform.position.y).FirstOrDefault();
            if (frame % 30 == 0 && balloon != null) IngameTests.Shoot(IngameTests.Lead(balloon)); else Player.Wait(0.02f);
        }
    }

    // Day 2 opens its help panel and the arrow shop first; the shop's back button waits for a first purchase (the double
    // arrows, with their help).
    static void LeaveTheDay2Panels()
    {
        // Each tap gets a second to act; buy1 opens a confirmation that ConfirmYes accepts, and
        // only after that purchase does ButtonBack close the shop.
        foreach (string button in new[] { "ButtonOK_help_laser_guide", "buy1", "ConfirmYes", "ButtonBack" }) { Player.Tap(button); Player.Wait(1); }
        Player.Wait(1);
        Assert.Equal(PlayState.PLAYING, State);
    }

    [Fact]
    public void ShootingTheBossDownEndsTheDayAndNextStartsTheNextOne()
    {
        GameManager gm = IngameTests.Play();
        ShootWhile(() => State == PlayState.PLAYING);
        Player.Wait(0.1f);
        string look = Player.Look();
        // The boss fight follows at once: the alert text, the BOSS_FIGHT clip named in the first
        // line of Look, and TwoBalloons, day 1's boss.
        Assert.Contains("Boss alert!", look);
        Assert.Contains("BOSS_FIGHT", look.Split('\n')[0]);
        Assert.NotNull(GameObject.Find("TwoBalloons(Clone)"));

        ShootWhile(() => State == PlayState.BOSS);
        Assert.Equal(PlayState.NEXTDAY, State);
        // Daily coins are 30% of the day's score, rounded: a score of 1,240 gives 372.
        int score = gm.dailyScore, coins = gm.amountOfCoins, daily = Mathf.RoundToInt(score * 0.3f);
        // Eight seconds bring up the next-day panel, which freezes time; labels 3 and 4 show the
        // coins and score with thousands separators.
        Player.Wait(8);
        NextDayPanel panel = (NextDayPanel)UnityEngine.Object.FindObjectOfType(typeof(NextDayPanel));
        Assert.Equal(new[] { daily.ToString("N0"), score.ToString("N0") }, new[] { panel.labels[3].text, panel.labels[4].text });
        Assert.Equal(0f, Time.timeScale);

        Player.Tap("ButtonNext");
        Player.Wait(1);
        // Coins are granted only on Next, not when the panel opens.
        Assert.Equal(coins + daily, gm.amountOfCoins);
        // The score keeps eight digits, so 1,240 shows as 00001240.
        Assert.Equal("Day 2    Score: " + score.ToString("00000000"), Text("ScoreLabel"));
        LeaveTheDay2Panels();
        Run.Clean();
    }

    [Fact]
    public void TheNextDayPanelsMenuButtonAsksThenSavesTheNextDayAndContinueResumesIt()
    {
        IngameTests.Play();
        // The debug button ends the day at once, skipping the boss.
        Player.Tap("ButtonDebugNextDay");
        Player.Wait(8);
        Player.Tap("ButtonMenuNextDay");
        Player.Wait(1);
        Assert.Equal("Leave for the main menu?", Question());
        Player.Tap("ConfirmYes");
        Player.Wait(3);
        Assert.Equal("_menu", Application.loadedLevelName);
        // Days count from 0 (dayCount is 0 on day 1), so the saved 1 is day 2.
        Assert.Equal(1, PlayerPrefs.GetInt("lastDay", 0));

        Player.Tap("MenuButtonContinue");
        Player.Wait(4);
        LeaveTheDay2Panels();
        Assert.StartsWith("Day 2 ", Text("ScoreLabel"));
        Run.Clean();
    }

    [Fact]
    public void TheNextDayPanelsMenuAnsweredNoGivesNoCoinsAndNextThenGivesTheDaysCoinsOnce()
    {
        GameManager gm = IngameTests.Play();
        // Shoots the highest balloon so the day's score, and with it its coins, is above zero.
        IngameTests.Shoot(IngameTests.Lead(GameObject.FindGameObjectsWithTag("balloon").OrderByDescending(b => b.transform.position.y).First()));
        Player.Wait(0.5f);
        int coins = gm.amountOfCoins, daily = Mathf.RoundToInt(gm.dailyScore * 0.3f);
        Assert.True(daily > 0);
        Player.Tap("ButtonDebugNextDay");
        Player.Wait(8);
        Player.Tap("ButtonMenuNextDay");
        Player.Wait(1);
        Player.Tap("ConfirmNo");
        Player.Wait(1);
        // Answering No leaves the coins untouched; Next then pays the day's coins exactly once.
        Assert.Equal(coins, gm.amountOfCoins);
        Player.Tap("ButtonNext");
        Player.Wait(1);
        Assert.Equal(coins + daily, gm.amountOfCoins);
        Run.Clean();
    }

    [Fact]
    public void TheNextDayPanelsRestartAsksAndPlaysTheDayAgainFromItsStartingScoreAndTreasures()
    {
        GameManager gm = IngameTests.Play();
        Player.Wait(14);
        // Fourteen seconds without shooting let one treasure be stolen.
        Assert.Equal(1, gm.stolenTreasures);
        Player.Tap("ButtonDebugNextDay");
        Player.Wait(8);
        Player.Tap("ButtonRestartNextDay");
        Player.Wait(1);
        Assert.Equal("Restart the day?", Question());
        Player.Tap("ConfirmYes");
        Player.Wait(2);
        Assert.Equal(PlayState.PLAYING, State);
        // The restart puts back the day's starting values, and the first treasure icon is fully
        // opaque again.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { gm.dayCount, gm.stolenTreasures, gm.dailyScore });
        Assert.Equal(1f, LostTreasureDisplay.GetInstance().treasures[0].color.a);
        Run.Clean();
    }

    [Fact]
    public void LosingTheEighthTreasureEndsTheGameWithCoinsAndItsRestartPlaysTheDayAgain()
    {
        GameManager gm = IngameTests.Play();
        // Fifty seconds without shooting let all eight treasures go; game over grants 2,500 coins
        // on top of the 5,000 held.
        Player.Wait(50);
        Assert.NotNull(GameObject.Find("GameOverPanel(Clone)"));
        Assert.Equal("2,500", Text("CoinLabel"));
        Assert.Equal("All treasures are stolen!\r\nTry it again,\r\nyou can do it better!", ((GameOverPanel)UnityEngine.Object.FindObjectOfType(typeof(GameOverPanel))).label.text);
        Assert.Equal(7500, gm.amountOfCoins);

        Player.Tap("ButtonRestartGameOver");
        Player.Wait(2);
        Assert.Equal(PlayState.PLAYING, State);
        Assert.Equal(0, gm.stolenTreasures);
        Player.Wait(5);
        // Five seconds after the restart the day spawns its complexes again.
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("complexroot"));
        Run.Clean();
    }

    [Fact]
    public void ABossThatEscapesAtTheTopEndsTheGame()
    {
        IngameTests.Play();
        ShootWhile(() => State == PlayState.PLAYING);
        // Up to 3000 waits of 0.02 s (60 s) let the unshot boss rise away; then three seconds for
        // the game-over panel.
        for (int i = 0; i < 3000 && State == PlayState.BOSS; i++) Player.Wait(0.02f);
        Player.Wait(3);
        Assert.NotNull(GameObject.Find("GameOverPanel(Clone)"));
        Run.Clean();
    }

    [Fact]
    public void PauseStopsTheGameItsButtonsAskFirstAndTheBackKeyAnswersNoAndResumes()
    {
        GameManager gm = IngameTests.Play();
        Player.Tap("ButtonPause");
        Player.Wait(1);
        // Time.time is taken while paused; the check further down shows it did not move through
        // the confirm dialogs.
        float paused = Time.time;
        GameObject[] complexes = GameObject.FindGameObjectsWithTag("complexroot");
        Assert.NotEmpty(complexes);
        Assert.Equal(0f, Time.timeScale);

        Player.Tap("ButtonRestart");
        Player.Wait(1);
        Assert.Equal("Restart the day?", Question());
        Player.Tap("ConfirmNo");
        Player.Wait(1);
        // Answering No must leave the very same complex objects, so nothing was restarted.
        Assert.Equal(complexes, GameObject.FindGameObjectsWithTag("complexroot"));
        Player.Tap("ButtonMenu");
        Player.Wait(1);
        Assert.Equal("Leave for the main menu?", Question());
        // Escape on a confirm panel answers No and stays paused; the next Escape leaves the pause
        // and resumes.
        Player.Key(KeyCode.Escape);
        Player.Wait(1);
        Assert.Null(GameObject.Find("ConfirmPanel(Clone)"));
        Assert.Equal(new object[] { "_ingame", paused, GameManager.GameState.PAUSED }, new object[] { Application.loadedLevelName, Time.time, gm.State });

        Player.Key(KeyCode.Escape);
        Player.Wait(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameManager.GameState.PLAYING, gm.State);
        Assert.Null(GameObject.Find("PausePanel(Clone)"));

        Time.fixedDeltaTime = 0.1f; // a phone that draws more frames than it steps its physics
        // With physics steps longer than frames, one Escape while playing must still bring up the
        // menu question.
        Player.Key(KeyCode.Escape);
        Player.Wait(1);
        Assert.Equal("Leave for the main menu?", Question());
        Player.Tap("ConfirmYes");
        Player.Wait(2);
        Assert.Equal("_menu", Application.loadedLevelName);
        Run.Clean();
    }

    [Fact]
    public void LeavingForTheMenuWithTheBackKeyInTheBossFightStopsTheDaysLoops()
    {
        IngameTests.Play();
        ShootWhile(() => State == PlayState.PLAYING);
        Player.Wait(0.1f);
        Assert.NotNull(GameObject.Find("CLIP: BOSS_FIGHT"));
        Player.Key(KeyCode.Escape);
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(3);
        Assert.Equal("_menu", Application.loadedLevelName);
        // Neither the town ambience nor the boss music object may survive into the menu scene.
        Assert.Null(GameObject.Find("CLIP: AMBIENT_TOWN"));
        Assert.Null(GameObject.Find("CLIP: BOSS_FIGHT"));
        Run.Clean();
    }

    [Fact]
    public void EveryBossCarriesItsShipUpAndDropsItOutWhenItsBalloonsPop()
    {
        IngameTests.Play();
        foreach (Transform prefab in Spawn.GetInstance().DayDefaults.Select(d => d.dailyBoss).Distinct())
        {
            // Placed below the screen; within one second the ship must rise 60 to 80 units.
            Transform boss = (Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(700, -150, -1), Quaternion.identity);
            Transform ship = boss.Find("Ship");
            float start = ship.position.y;
            Player.Wait(1);
            Assert.InRange(ship.position.y - start, 60, 80);
            // The children are copied to an array first because popping balloons changes the
            // boss's child list; a destroyed boss then compares equal to null.
            foreach (Transform t in boss.Cast<Transform>().ToArray()) if (t.tag == "balloon") t.GetComponent<Balloon>().DestroyBalloon();
            Player.Wait(1);
            Assert.True(boss == null, prefab.name + " did not fall out");
        }
        // The day table holds eight distinct bosses, so the loop above tried each of them.
        Assert.Equal(8, Spawn.GetInstance().DayDefaults.Select(d => d.dailyBoss).Distinct().Count());
        Run.Clean();
    }

    [Fact]
    public void AMetalShieldTakesTheArrowsHpAndBreaksAtTheFifthHit()
    {
        IngameTests.Play();
        // Day 40's boss carries a metal shield.
        UnityEngine.Object.Instantiate(Spawn.GetInstance().DayDefaults[39].dailyBoss, new Vector3(700, -150, -1), Quaternion.identity);
        Player.Wait(1);
        Shield shield = Run.Find<Shield>("Shield");
        // HP is recorded before and after each shot; Distinct folds repeats from misses, so the
        // sequence shows one HP lost per hit and the break at the fifth. Up to 12 shots leave room
        // for misses.
        System.Collections.Generic.List<int> hp = new System.Collections.Generic.List<int> { shield.HP };
        for (int shot = 0; shot < 12 && shield != null; shot++)
        {
            IngameTests.Shoot(shield.transform.position + new Vector3(0, 60, 0));
            Player.Wait(0.4f);
            if (shield != null) hp.Add(shield.HP);
        }
        Assert.True(shield == null);
        Assert.Equal(new[] { 5, 4, 3, 2, 1 }, hp.Distinct());
        Run.Clean();
    }

    // The game speeds up when 9 of the last 10 shots hit (judged at the 1st, 6th, ... shot; 7 of 10 count as hits at the start).
    [Fact]
    public void ArrowsStuckInAMetalShieldCountAsHitsForTheGamesSpeed()
    {
        IngameTests.Play();
        UnityEngine.Object.Instantiate(Spawn.GetInstance().DayDefaults[39].dailyBoss, new Vector3(700, -150, -1), Quaternion.identity);
        Player.Wait(1);
        Transform shield = Run.Find<Shield>("Shield").transform;
        for (int shot = 0; shot < 6; shot++)
        {
            // Once the shield is destroyed, the remaining shots go to a fixed point; six shots
            // reach the judgement at the sixth shot, and gear 3 shows the stuck arrows counted as
            // hits.
            IngameTests.Shoot((shield != null ? shield.position : new Vector3(1300, 700, 0)) + new Vector3(0, 60, 0));
            Player.Wait(0.4f);
        }
        Player.Wait(2);
        Assert.Equal(3, Spawn.GetInstance().currentGear);
        Run.Clean();
    }

    [Fact]
    public void DoubleArrowsStuckInAMetalShieldAreGoneOnceItBreaks()
    {
        GameManager gm = IngameTests.Play();
        // Twenty double arrows are given and selected; their first selection opens a help panel
        // that must be closed before shooting.
        gm.SetArrowAmount(ArrowTypes.multi, 20, true);
        Player.Tap("Radio_multi");
        Player.Wait(1);
        Player.Tap("ButtonOK_help_double_arrow");
        Player.Wait(1);
        UnityEngine.Object.Instantiate(Spawn.GetInstance().DayDefaults[39].dailyBoss, new Vector3(700, -150, -1), Quaternion.identity);
        Player.Wait(1);
        Shield shield = Run.Find<Shield>("Shield");
        for (int shot = 0; shot < 12 && shield != null; shot++)
        {
            IngameTests.Shoot(shield.transform.position + new Vector3(0, 60, 0));
            Player.Wait(0.4f);
        }
        Assert.True(shield == null);
        Player.Wait(4);
        // Four seconds after the shield breaks, no arrow, stuck or flying, may be left.
        Assert.Empty(GameObject.FindGameObjectsWithTag("arrow"));
        Run.Clean();
    }
}
