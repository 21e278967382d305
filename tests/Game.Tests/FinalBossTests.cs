using System.Linq;
using UnityEngine;
using Xunit;

// The last day, from a saved day 40: the king of the pigs comes down; popping all his balloons brings the winner's
// screen, letting the time run out ends the game.
public class FinalBossTests
{
    // A saved game at day 40 (heavy arrows bought, their help seen), continued from the menu and past the arrow shop.
    static GameManager FinalDay()
    {
        Run.Boot();
        PlayerPrefs.SetInt("lastDay", 40);
        // The help already seen and the stocked heavy arrows keep panels from blocking the final
        // day.
        PlayerPrefs.SetInt("help_heavy_arrow", 1);
        PlayerPrefs.SetFloat("arrowHeavyAmount", 300);
        // Quitting writes the prefs and the second boot reads them back.
        Application.Quit();
        Run.Boot(prefs: Run.Prefs);
        Player.Tap("MenuButtonContinue");
        Player.Wait(5);
        // The arrow shop opens when the day starts; ButtonBack leaves it.
        Player.Tap("ButtonBack");
        Player.Wait(2);
        Assert.Equal(PlayState.FINAL_BOSS, Spawn.GetInstance().currentPlayState);
        Assert.NotNull(GameObject.Find("King"));
        return GameManager.GetInstance();
    }

    [Fact]
    public void PoppingAllTheKingsBalloonsBringsTheWinnersScreenWhoseButtonCountsTheDay()
    {
        GameManager gm = FinalDay();
        Player.Tap("Radio_heavy");
        Vector3 gun = GameObject.Find("GunHandle").transform.position;
        // Each shot: the lowest balloon in reach, seen twice a frame apart, aimed at where it will be.
        for (int shot = 0; shot < 400 && Application.loadedLevelName == "_ingame"; shot++)
        {
            // Only balloons with y between 250 and 1450 and z under 200 count as in reach.
            GameObject b = GameObject.FindGameObjectsWithTag("balloon").Select(g => g.transform).Where(t => t.position.y > 250 && t.position.y < 1450 && t.position.z < 200)
                .OrderBy(t => t.position.y).FirstOrDefault()?.gameObject;
            Vector3 p = b != null ? b.transform.position : Vector3.zero;
            Player.Wait(b == null ? 0.5f : 0.02f);
            if (b == null) continue;
            // The speed comes from two positions 0.02 s apart, times the flight time used in
            // IngameTests.Lead: at a distance of 900 the balloon is led by 0.24 + 0.3 = 0.54 s.
            Vector3 aim = b.transform.position + (b.transform.position - p) / 0.02f * (0.24f + Vector3.Distance(p, gun) / 3000) - gun;
            aim.z = 0;
            aim = aim.normalized * 300;
            Player.Drag("GunHandle", -aim.x, -aim.y);
        }
        Assert.Equal("_winner", Application.loadedLevelName);

        Player.Wait(2);
        Transform text = GameObject.Find("EndText").transform;
        float y = text.localPosition.y;
        Player.Wait(1);
        // The end text scrolls 100 to 120 units a second.
        Assert.InRange(text.localPosition.y - y, 100, 120);
        Assert.NotNull(GameObject.Find("CLIP: AMBIENT_CRICKETS"));
        Player.Tap("ButtonMenuWinner");
        Player.Wait(1);
        Assert.Equal("_menu", Application.loadedLevelName);
        // Winning counts the day: both dayCount and the saved lastDay become 41.
        Assert.Equal((41, 41), (gm.dayCount, PlayerPrefs.GetInt("lastDay")));
        Run.Clean();
    }

    [Fact]
    public void WhenTheTimeRunsOutTheKingEscapesAndTheGameIsOver()
    {
        FinalDay();
        // At 115 s the king is still there; by 125 s he has escaped.
        Player.Wait(115);
        Assert.Equal(PlayState.FINAL_BOSS, Spawn.GetInstance().currentPlayState);
        Player.Wait(10);
        Assert.Null(GameObject.FindGameObjectWithTag("finalboss"));
        Assert.Null(GameObject.Find("CLIP: ROTOR_LOOP"));
        Assert.Equal("Don't let the ship to escape!", ((GameOverPanel)Object.FindObjectOfType(typeof(GameOverPanel))).label.text);
        Run.Clean();
    }

    [Fact]
    public void RestartingTheFinalDayAfterTheKingEscapedBringsBackItsAmbient()
    {
        FinalDay();
        Player.Wait(125);
        // Tap gives true, which shows the restart button was there.
        Assert.True(Player.Tap("ButtonRestartGameOver"));
        Player.Wait(5);
        Player.Tap("ButtonBack");
        Player.Wait(2);
        Assert.Equal(PlayState.FINAL_BOSS, Spawn.GetInstance().currentPlayState);
        Assert.NotNull(GameObject.Find("CLIP: AMBIENT_DESERT2"));
        Run.Clean();
    }
}
