/*
 * Plays a new day in the _ingame scene through the test harness and checks shooting, scoring, the
 * score multiplier, raw touch input, complexes rising with their pigs and treasures, and the
 * escaped pigs row. Play marks the gun practice and the day's help panels as seen, so the day
 * starts straight in PLAYING with a full quiver. Shoot and Lead are the aiming helpers, and the
 * other test classes reuse them too. Every test ends with Run.Clean, and one builds its display by
 * hand from a bare boot instead of playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A day of play in the _ingame scene: shooting balloons, pigs falling, complexes escaping with their treasures.
public class IngameTests
{
    // A new game from the menu, with the gun practice and the day's help panels already done.
    internal static GameManager Play()
    {
        Run.Boot();
        PlayerPrefs.SetInt("gun_practice", 1);
        PlayerPrefs.SetInt("help_controls", 1);
        PlayerPrefs.SetInt("help_ammo_pack", 1);
        Player.Tap("ButtonPlay");
        Player.Wait(5);
        Assert.Equal(PlayState.PLAYING, Spawn.GetInstance().currentPlayState);
        return GameManager.GetInstance();
    }

    // Drags back from the crossbow, away from where the arrow should fly.
    internal static void Shoot(Vector3 target)
    {
        // The drag only steers in the screen plane, so z is dropped and the pull is scaled to a
        // fixed 300 units, which makes every shot pull equally hard whatever the distance; the
        // negated drag pulls away from the target.
        Vector3 d = (target - GameObject.Find("GunHandle").transform.position);
        d.z = 0;
        d = d.normalized * 300;
        Player.Drag("GunHandle", -d.x, -d.y);
    }

    // Where a rising balloon will be when an arrow fired now reaches it.
    internal static Vector3 Lead(GameObject balloon)
    {
        Vector3 p = balloon.transform.position;
        // Flight time is guessed as a fixed 0.24 s plus distance over 3000; a balloon 1200 units
        // from the gun gives 0.24 + 0.4 = 0.64 s.
        float t = 0.24f + Vector3.Distance(p, GameObject.Find("GunHandle").transform.position) / 3000;
        // Only the vertical velocity is projected, so this assumes a body with a rigidbody rising
        // straight up; PlayTests.ShootUntil uses its own Lead for things without one.
        return p + new Vector3(0, balloon.rigidbody.velocity.y * t, 0);
    }

    // What the normal arrow's radio button shows.
    static string NormalArrows() { return ((tk2dTextMesh)Run.Find<Radio>("Radio_normal").GetComponentInChildren(typeof(tk2dTextMesh))).text; }

    [Fact]
    public void AShotPopsABalloonItsPigFallsAndBothScore()
    {
        GameManager gm = Play();
        GameObject balloon = GameObject.FindGameObjectsWithTag("balloon").OrderByDescending(b => b.transform.position.y).First();
        GameObject pig = GameObject.FindGameObjectsWithTag("pig").First();
        Shoot(Lead(balloon));
        Player.Wait(0.5f);
        // Unity's == reports a destroyed object as null, so this proves the balloon was popped,
        // not that a reference was cleared.
        Assert.True(balloon == null);
        // One pop is worth 50 at a multiplier of 1, and the pop then raises the multiplier to 1.1.
        Assert.Equal(50, gm.dailyScore);
        Assert.EndsWith("Score: 00000050", Run.Find<tk2dTextMesh>("ScoreLabel").text);
        Assert.Equal(1.1f, gm.scoreMultiplier, 3);
        Assert.Equal("29", NormalArrows());
        Player.Wait(3);
        Assert.True(pig == null);
        // The pig's fall adds 300 to the 50 already scored.
        Assert.Equal(350, gm.dailyScore);
        Run.Clean();
    }

    [Fact]
    public void AnArrowSpentOnABalloonPopsNoOtherItTouchesAtTheSameMoment()
    {
        GameManager gm = Play();
        Player.Wait(0.5f);
        int before = gm.dailyScore;
        // Two copies of the first complex are put at the same point, so one arrow reaches both
        // Balloon1 objects in the same moment; exactly one survivor and a single 50 points are
        // expected.
        GameObject[] balloons = Enumerable.Range(0, 2).Select(i => ((Transform)Object.Instantiate(Spawn.GetInstance().complexes[0], new Vector3(1000, 300, -1), Quaternion.identity)).Find("Balloon1").gameObject).ToArray();
        Shoot(Lead(balloons[0]));
        Player.Wait(0.5f);
        Assert.Single(balloons, b => b != null);
        Assert.Equal(50, gm.dailyScore - before);
        Run.Clean();
    }

    [Fact]
    public void AMissResetsTheMultiplierAndStillCostsAnArrow()
    {
        GameManager gm = Play();
        // The multiplier is raised first so that the miss has a streak to reset.
        gm.IncreaseScoreMultiplier();
        // This fixed drag is the same pull used by other tests, and the score staying 0 shows that
        // it hits nothing here.
        Player.Drag("GunHandle", 80, -290);
        Player.Wait(1);
        Assert.Equal(1f, gm.scoreMultiplier);
        Assert.Equal(0, gm.dailyScore);
        Assert.Equal("29", NormalArrows());
        Run.Clean();
    }

    // The shot into the pig was judged a miss when it stuck; the arrow falling off the screen with the pig later is no
    // second miss that ends the streak of the balloons popped meanwhile.
    [Fact]
    public void AnArrowStuckInAPigThatFallsOffTheScreenLaterKeepsTheMultiplier()
    {
        GameManager gm = Play();
        GameObject pig = GameObject.FindGameObjectsWithTag("pig").First();
        Shoot(Lead(pig));
        Player.Wait(0.5f);
        // The one arrow still alive is the one stuck in the pig.
        Assert.Single(GameObject.FindGameObjectsWithTag("arrow"));
        gm.IncreaseScoreMultiplier();
        // The children are copied with ToArray before any balloon is destroyed, so the loop walks
        // a fixed list; DestroyBalloon pops them without an arrow, letting the pig fall with the
        // stuck arrow.
        foreach (Transform t in GameObject.FindGameObjectWithTag("complexroot").transform.Cast<Transform>().ToArray()) if (t.tag == "balloon") t.GetComponent<Balloon>().DestroyBalloon();
        Player.Wait(3);
        Assert.True(pig == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("arrow"));
        // The stuck shot already reset the multiplier, so 1.1 is the single raise made afterwards;
        // a second miss from the falling arrow would bring it back to 1.
        Assert.Equal(1.1f, gm.scoreMultiplier, 3);
        Run.Clean();
    }

    [Fact]
    public void ADragOnTheCrossbowThatTheSystemCancelsFiresNothing()
    {
        Play();
        Vector2 p = Player.Screen(GameObject.Find("GunHandle"));
        // Raw touches stand in for a drag: a touch that begins on the handle, ten moves of (8,
        // -29) reaching the same (80, -290) offset as a real shot, then Canceled instead of Ended,
        // which must leave all 30 arrows.
        Input.Feed(new[] { Player.Finger(p, TouchPhase.Began) });
        for (int i = 1; i <= 10; i++) Input.Feed(new[] { Player.Finger(new Vector2(p.x + 8 * i, p.y - 29 * i), TouchPhase.Moved) });
        Input.Feed(new[] { Player.Finger(new Vector2(p.x + 80, p.y - 290), TouchPhase.Canceled) });
        Player.Wait(1);
        Assert.Equal("30", NormalArrows());
        Run.Clean();
    }

    [Fact]
    public void ASecondFingerPutDownBesideTheFirstCanBeTracked()
    {
        Play();
        Input.Feed(new[] { Player.Finger(new Vector2(1000, 1200), TouchPhase.Began) });
        // The first finger stays put while a second one with id 1 begins 200 units to its right;
        // the two frames let TouchManager take both touches in before tracking is asked for.
        Input.Feed(new[] { Player.Finger(new Vector2(1000, 1200), TouchPhase.Stationary), Player.Finger(new Vector2(1200, 1200), TouchPhase.Began, 1) });
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal(1, TouchManager.GetInstance().StartTracking());
        Run.Clean();
    }

    [Fact]
    public void AComplexLeftAloneRisesOutOfTheTopWithItsTreasure()
    {
        GameManager gm = Play();
        GameObject complex = GameObject.FindGameObjectWithTag("complexroot");
        tk2dSprite[] shown = LostTreasureDisplay.GetInstance().treasures;
        // Both treasure sprites start fully opaque.
        Assert.Equal(new[] { 1f, 1f }, new[] { shown[0].color.a, shown[1].color.a });
        Player.Wait(13);
        Assert.Equal(1, gm.stolenTreasures);
        // After 13 s one treasure is counted as stolen and the first sprite fades to alpha 0; four
        // seconds later the complex is gone.
        Assert.Equal(new[] { 0f, 1f }, new[] { shown[0].color.a, shown[1].color.a });
        Player.Wait(4);
        Assert.True(complex == null);
        Run.Clean();
    }

    // The row of eight pigs, one shown escaped for each lost treasure, as a restart takes two lost ones back.
    [Fact]
    public void TheEscapedPigsRowShowsNoPigEscapedOnceNoTreasureIsLost()
    {
        Run.Boot();
        // The row is built by hand from the booted menu: a template sprite and the two sprite
        // names are set before the display runs.
        Transform pig = new GameObject("Piggy").AddComponent<tk2dSprite>().transform;
        EscapedPigDisplay row = new GameObject("EscapedPigs").AddComponent<EscapedPigDisplay>();
        row.piggySprite = pig;
        row.normalImage = "pig_normal";
        row.escapedImage = "pig_escaped";
        // A short wait gives the new display a frame to set itself up before UpdateDisplay is
        // called.
        Player.Wait(0.1f);
        GameManager.GetInstance().stolenTreasures = 2;
        row.UpdateDisplay();
        GameManager.GetInstance().stolenTreasures = 0;
        row.UpdateDisplay();
        int normal = pig.GetComponent<tk2dSprite>().GetSpriteIdByName("pig_normal");
        // The template plus the row's children make the eight pigs, and after treasures drop from
        // 2 back to 0 each of them must show the normal sprite.
        Assert.Equal(Enumerable.Repeat(normal, 8), new[] { pig }.Concat(row.transform.Cast<Transform>()).Select(t => t.GetComponent<tk2dSprite>().spriteId));
        Run.Clean();
    }

    [Fact]
    public void EveryComplexCarriesItsPigsUpAndDropsThemWhenItsBalloonsPop()
    {
        Play();
        foreach (Transform prefab in Spawn.GetInstance().complexes)
        {
            GameObject[] before = GameObject.FindGameObjectsWithTag("pig");
            Transform complex = (Transform)Object.Instantiate(prefab, new Vector3(800, 200, -1), Quaternion.identity);
            // The complex's pigs are the pig-tagged objects that were not there before it was
            // spawned.
            GameObject[] pigs = GameObject.FindGameObjectsWithTag("pig").Except(before).ToArray();
            Assert.NotEmpty(pigs);
            float[] start = pigs.Select(p => p.transform.position.y).ToArray();
            Player.Wait(1);
            // In one second every pig climbs with its complex by 100 to 140 units.
            Assert.All(pigs.Select((p, i) => p.transform.position.y - start[i]), dy => Assert.InRange(dy, 100, 140));
            foreach (Transform t in complex.Cast<Transform>().ToArray()) if (t.tag == "balloon") t.GetComponent<Balloon>().DestroyBalloon();
            Player.Wait(1);
            Assert.Equal(0, complex.GetComponent<BaseComplex>().balloonCount);
            // With every balloon popped, each pig must be more than 300 units below its start a
            // second later; the message names the prefab that failed.
            Assert.All(pigs.Select((p, i) => p.transform.position.y - start[i]), dy => Assert.True(dy < -300, prefab.name + " " + dy));
        }
        Run.Clean();
    }

    [Fact]
    public void APlayerShootingTheBalloonsPlaysTheDayUntilTheBoss()
    {
        GameManager gm = Play();
        for (int frame = 0; Spawn.GetInstance().currentPlayState == PlayState.PLAYING; frame++)
        {
            GameObject balloon = GameObject.FindGameObjectsWithTag("balloon").Where(b => b.transform.position.y > 300).OrderBy(b => b.transform.position.y).FirstOrDefault();
            // Every 30th frame shoots at the lowest balloon above y 300; the other frames advance
            // 0.02 s.
            if (frame % 30 == 0 && balloon != null) Shoot(Lead(balloon)); else Player.Wait(0.02f);
        }
        Assert.Equal(PlayState.BOSS, Spawn.GetInstance().currentPlayState);
        // Fewer than eight stolen treasures, the length of the escaped pigs row, means the day was
        // not lost before the boss.
        Assert.True(gm.stolenTreasures < 8);
        Run.Clean();
    }
}
