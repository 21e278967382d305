/*
 * Starts saved games at a chosen 0-based day, with the practices and help panels seen and any
 * extra prefs a test adds, then plays them: double arrows, restart refunds, ammo packs, Fluffy's
 * flies and fireballs, the day-one gun practice and achievements kept across a quit. ShootUntil
 * fires through IngameTests.Shoot every 0.6 s, leading bodies that have a rigidbody by their
 * velocity and anything else by its measured motion. Persistence checks quit, which writes
 * Run.Prefs, and reboot from that file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// In play: arrow types, addons, flies and Fluffy's fire, the practices and help panels, achievements.
public class PlayTests
{
    // A saved game at day (0-based) with the gun practice and the daily help panels seen, and what saved adds.
    static GameManager Play(int day = 0, Action saved = null, string swarmUser = null)
    {
        // swarmUser is passed to Run.Boot; the badge test sets one so that the unlock is logged.
        Run.Boot(swarmUser);
        foreach (string id in "gun_practice help_controls help_ammo_pack help_laser_guide help_fluffy_fly help_fluffy_fire".Split(' ')) PlayerPrefs.SetInt(id, 1);
        PlayerPrefs.SetInt("lastDay", day);
        // Extra prefs are written before ButtonPlay is tapped, so the day starts with them.
        saved?.Invoke();
        Player.Tap("ButtonPlay");
        Player.Wait(5);
        return GameManager.GetInstance();
    }

    static string Text(string name) { return ((tk2dTextMesh)GameObject.Find(name).transform.GetComponentInChildren(typeof(tk2dTextMesh))).text; }

    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    // Where something flying without a body (a fly) will be when an arrow fired now reaches it, from how it moves.
    static Vector3 Lead(GameObject g)
    {
        Vector3 p = g.transform.position;
        // The wait advances game time, so speed is the 0.1 s displacement over 0.1; a fly that
        // moves 10 units while 900 units from the gun gives t = 0.24 + 0.3 = 0.54 and a lead of 54
        // units.
        Player.Wait(0.1f);
        float t = 0.24f + Vector3.Distance(p, GameObject.Find("GunHandle").transform.position) / 3000;
        return g.transform.position + (g.transform.position - p) / 0.1f * t;
    }

    // Shoots at the lowest balloon on the screen (or at target when given) every 0.6 s until done, at most n times.
    static int ShootUntil(Func<bool> done, int n = 40, Func<GameObject> target = null)
    {
        int shots = 0;
        // done is checked before every shot, so a goal already met fires nothing.
        for (; shots < n && !done(); shots++)
        {
            // Without a given target, the lowest balloon between y 250 and 1100 is chosen.
            GameObject b = target?.Invoke() ?? Tagged("balloon").Where(x => x.transform.position.y > 250 && x.transform.position.y < 1100).OrderBy(x => x.transform.position.y).FirstOrDefault();
            // When there is nothing to shoot the decrement cancels the loop's increment, so only
            // real shots are counted and returned.
            if (b != null) IngameTests.Shoot(b.rigidbody != null ? IngameTests.Lead(b) : Lead(b)); else shots--;
            Player.Wait(0.6f);
        }
        return shots;
    }

    [Fact]
    public void DoubleArrowsShowTheirHelpOnceFireTwoAndWhenOutTheGunGoesBackToNormal()
    {
        GameManager gm = Play(0, () => PlayerPrefs.SetFloat("arrowMultiAmount", 3));
        Player.Tap("Radio_multi");
        Player.Wait(1);
        // The first choice of double arrows opens their help panel, which must be closed before
        // shooting.
        Assert.True(Player.Tap("ButtonOK_help_double_arrow"));
        Player.Wait(1);
        Assert.Equal(ArrowTypes.multi, gm.currentArrowType);
        Player.Drag("GunHandle", 80, -290);
        Arrow[] arrows = Tagged("arrow").Select(a => a.GetComponent<Arrow>()).ToArray();
        Assert.Equal(new[] { ArrowTypes.multi, ArrowTypes.multi }, arrows.Select(a => a.type));
        // One drag launches two multi arrows, and their child counts add up to 1.
        Assert.Equal(1, arrows.Sum(a => a.nrOfChildren));
        Assert.Equal("1", Text("Radio_multi"));
        Player.Wait(1);
        Player.Tap("Radio_normal");
        Player.Tap("Radio_multi");
        Player.Wait(1);
        Assert.Null(GameObject.Find("help_double_arrow(Clone)"));
        Player.Drag("GunHandle", 80, -290);
        Assert.Single(Tagged("arrow"));
        // The last double shot fires a single arrow, empties the stock and puts the gun back on
        // normal arrows.
        Assert.Equal(0, gm.ammunition[1]);
        Assert.Equal(ArrowTypes.normal, gm.currentArrowType);
        Run.Clean();
    }

    [Fact]
    public void RestartingTheDayGivesBackAndShowsTheArrowsSpentInIt()
    {
        GameManager gm = Play(0, () => { PlayerPrefs.SetFloat("arrowMultiAmount", 3); PlayerPrefs.SetInt("help_double_arrow", 1); });
        Player.Tap("Radio_multi");
        Player.Drag("GunHandle", 80, -290);
        // One double shot takes two of the three, leaving 1.
        Assert.Equal(1, gm.ammunition[1]);
        Player.Tap("ButtonPause");
        Player.Wait(1);
        Player.Tap("ButtonRestart");
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(3);
        Assert.Equal(PlayState.PLAYING, Spawn.GetInstance().currentPlayState);
        // The restart restores all 3 in the field, on the radio button and in the saved prefs.
        Assert.Equal((3, "3", 3f), (gm.ammunition[1], Text("Radio_multi"), PlayerPrefs.GetFloat("arrowMultiAmount", 0)));
        Run.Clean();
    }

    [Fact]
    public void ShootingDownAnAmmoPackGivesItsArrows()
    {
        GameManager gm = Play();
        GameObject pack = null;
        // Waits up to 30 s for an ammo pack to appear, and below for its balloon to climb above y
        // 300.
        for (int i = 0; i < 300 && (pack = GameObject.Find("Addons(Clone)")) == null; i++) Player.Wait(0.1f);
        Addon goods = (Addon)pack.transform.GetComponentInChildren(typeof(Addon));
        GameObject balloon = pack.transform.Find("Balloon").gameObject;
        int amount = goods.amount;
        Assert.Equal(ArrowTypes.normal, goods.arrowType);
        Assert.Contains(amount, new[] { 5, 10, 20 });
        for (int i = 0; i < 100 && balloon.transform.position.y < 300; i++) Player.Wait(0.1f);
        int shots = ShootUntil(() => balloon == null, 6, () => balloon);
        Player.Wait(3);
        Assert.True(goods == null);
        // Every shot costs one of the 30 arrows and the pack adds its amount; two shots at a pack
        // of 10 leave 38.
        Assert.Equal(30 - shots + amount, gm.ammunition[0]);
        Assert.Equal((30 - shots + amount).ToString(), Text("Radio_normal"));
        Run.Clean();
    }

    [Fact]
    public void OnDayFourFluffysPracticeFeedsHerAFlyAndHerFireballsPopBalloons()
    {
        // Day index 3 is day four, and the confirm starts Fluffy's practice.
        Play(3);
        Assert.True(Player.Tap("ConfirmYes"));
        Player.Wait(4);
        Assert.Equal(PlayState.PRACTICE_FLUFFY, Spawn.GetInstance().currentPlayState);
        Assert.Equal("42", Text("FlyOMeter"));
        GameObject fly = Tagged("fly").First();
        float y = fly.transform.position.y;
        Player.Wait(0.02f);
        Assert.Equal(fly.GetComponent<Fly>().baseVerticalSpeed * 0.02f, fly.transform.position.y - y, 2); // its drift sideways leaves its climb alone
        ShootUntil(() => !fly.GetComponent<Fly>().StillAlive(), 15, () => fly);
        Player.Wait(2);
        // The fly that was shot takes the meter from 42 to 43.
        Assert.Equal("43", Text("FlyOMeter"));
        GameObject[] balloons = Tagged("balloon").Where(b => b.transform.position.y < 1100).ToArray();
        Assert.True(Player.Tap("Cheerleader"));
        HashSet<GameObject> fireballs = new HashSet<GameObject>();
        // Fireballs are collected into a set every 0.02 s for 3 s, so each one counts once even
        // after it is destroyed.
        for (int i = 0; i < 150; i++) { Player.Wait(0.02f); fireballs.UnionWith(EngineHost.SceneObjects.Where(g => g.name == "Arrow_fireball(Clone)")); }
        Assert.Equal(Run.Find<Fluffy>("Cheerleader").nuberOfFireballs, fireballs.Count);
        // The volley takes ten flies, from 43 to 33.
        Assert.Equal("33", Text("FlyOMeter"));
        Assert.Contains(balloons, b => b == null);
        // Each remaining complex's balloonCount must match the balloons still among its children.
        Assert.All(Tagged("complexroot"), c => Assert.Equal(c.transform.Cast<Transform>().Count(t => t.tag == "balloon"), c.GetComponent<BaseComplex>().balloonCount));
        Assert.NotNull(GameObject.Find("ReadyButton"));
        Run.Clean();
    }

    [Fact]
    public void FluffyIsNotFiredByATapOnHerWhileTheGameIsPaused()
    {
        // Day five, with 20 flies and Fluffy's practice and help already done.
        GameManager gm = Play(4, () => { PlayerPrefs.SetInt("flies", 20); PlayerPrefs.SetInt("fluffy_practice", 1); PlayerPrefs.SetInt("fluffy_food", 1); PlayerPrefs.SetInt("help_life_addon", 1); });
        Player.Wait(2);
        Assert.True(Player.Tap("ButtonBack"));
        Player.Wait(3);
        Assert.True(Player.Tap("ButtonPause"));
        Player.Wait(1);
        Assert.True(Player.Tap("Cheerleader"));
        Player.Wait(1);
        // The tap on Fluffy during the pause must spend no fly.
        Assert.Equal((20, "20"), (gm.GetFlies(), Text("FlyOMeter")));
        Assert.True(Player.Tap("ButtonBackToGame"));
        Player.Wait(2);
        Assert.Empty(Tagged("arrow"));
        Run.Clean();
    }

    [Fact]
    public void TheDayOnePracticeRunsToItsReadyButtonAndBackToTheDay()
    {
        Run.Boot();
        Player.Tap("ButtonPlay");
        Player.Wait(5);
        // From a bare boot the help panels come in order, then the confirm starts the gun
        // practice.
        Assert.True(Player.Tap("ButtonOK_help_controls"));
        Player.Wait(1);
        Assert.True(Player.Tap("ButtonOK_help_ammo_pack"));
        Player.Wait(1);
        Assert.True(Player.Tap("ConfirmYes"));
        Player.Wait(1);
        Assert.Equal(PlayState.PRACTICE_GUN, Spawn.GetInstance().currentPlayState);
        Assert.NotNull(GameObject.FindGameObjectWithTag("mightyhand"));
        ShootUntil(() => GameObject.Find("ReadyButton") != null);
        // No pigs are out while the practice runs.
        Assert.Empty(Tagged("pig"));
        Player.Wait(1);
        Assert.True(Player.Tap("ReadyButton"));
        Player.Wait(1);
        Assert.True(Player.Tap("ButtonOK_practice_gun_ctrl"));
        Player.Wait(4);
        Assert.Equal(PlayState.PLAYING, Spawn.GetInstance().currentPlayState);
        // After the practice the day starts with a full 30 arrows and its pigs.
        Assert.Equal("30", Text("Radio_normal"));
        Assert.NotEmpty(Tagged("pig"));
        Run.Clean();
    }

    [Fact]
    public void PoppingFiveBalloonsShowsABadgeUnlocksItAndIsKeptAfterARestart()
    {
        Play(0, null, "fluffyfan");
        ShootUntil(() => GameObject.Find("AchievementBadge(Clone)") != null);
        Assert.Equal("Sharpshooter", Text("AchievementBadge(Clone)"));
        // The unlock is logged with the user set at boot.
        Assert.Contains("[Swarm] achievement unlocked 1000", EngineHost.Log);
        Run.Clean();
        Application.Quit();
        Run.Boot(prefs: Run.Prefs);
        // The reboot from the saved prefs must still report shoot5 as reached.
        Assert.True(AchievementManager.GetInstance().GetAchievements().First(a => a.id == "shoot5").IsReached());
    }

    [Fact]
    public void AScorePastAnAchievementsGoalIsKeptAsTheGoalAfterARestart()
    {
        // A last score of 9990 lets the first 50-point pop pass 10000.
        Play(0, () => PlayerPrefs.SetInt("lastScore", 9990));
        ShootUntil(() => GameObject.Find("AchievementBadge(Clone)") != null);
        Assert.Equal("Ten grand", Text("AchievementBadge(Clone)"));
        Application.Quit();
        Run.Boot(prefs: Run.Prefs);
        // After the reboot the progress reads exactly the goal, 10000, not the score that passed
        // it, such as 10040.
        Assert.Equal(10000, AchievementManager.GetInstance().GetAchievements().First(a => a.id == "score10k").GetCurrentProgress());
    }
}
