// The _ingame scene (a day of play): spawner and day table, background manager and the worlds, the crossbow with its
// arrows, the arrow buttons, score label, lost-treasure display, Fluffy and her fly-o-meter, pause and shop buttons,
// and the triggers above and below the screen.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the play scene's prefabs once and then the scene itself. Register makes the score-label
/// prefab, the arrow prefabs, the fireball and the ten world backgrounds, and hands Scene to
/// EngineHost under "_ingame". Scene reads the static Arrows and Fireball fields, so Register must
/// run before that scene loads. Scene places its objects against two anchors, wires the crossbow,
/// the arrow radio buttons, the HUD, Fluffy and the off-screen triggers, and gives the spawner a
/// 40-day table from Days.
/// </summary>
static class Ingame
{
    static Transform ScoreLabel, Fireball;
    static Transform[] Arrows;

    public static void Register()
    {
        // Assigned first because each arrow prefab's build copies ScoreLabel into its scoreLabel
        // field.
        ScoreLabel = Make.Prefab(null, () => { GameObject g = Make.Obj("ArrowScore"); g.Text(); return g; }).transform;
        // Neither prefab is in Arrows; they are reached only as childPrefab of the upgraded metal
        // and heavy arrows (shuriken: HP 2 at speed 1500; bomb: HP 1, speed 0, timer 0).
        Transform shuriken = Arrow<Arrow>(ArrowTypes.shuriken, 2, null, 1500), bomb = Arrow<ArrowWithBomb>(ArrowTypes.heavy, 1, b => b.timer = 0, 0);
        // arrows[type] and, upgraded, arrows[5 + type] (GunHandler.FireArrow)
        Arrows = new[]
        {
            Arrow<Arrow>(ArrowTypes.normal, 1), Arrow<Arrow>(ArrowTypes.multi, 1), Arrow<Arrow>(ArrowTypes.fire, 1, a => a.HpPerSec = 1),
            Arrow<Arrow>(ArrowTypes.metal, 3), Arrow<Arrow>(ArrowTypes.heavy, 5),
            Arrow<Arrow>(ArrowTypes.normal, 2), Arrow<Arrow>(ArrowTypes.multi, 2), Arrow<Arrow>(ArrowTypes.fire, 1, a => a.HpPerSec = 2),
            Arrow<ArrowMetalUpgraded>(ArrowTypes.metal, 3, a => a.childPrefab = shuriken), Arrow<ArrowHeavyUpgraded>(ArrowTypes.heavy, 5, a => a.childPrefab = bomb)
        };
        // Speed 500 instead of the default 3000; Scene hands it to Fluffy as her fireball.
        Fireball = Arrow<Arrow>(ArrowTypes.fireball, 1, null, 500);
        for (int n = 1; n <= 10; n++)
        {
            // A C# for-loop variable is one variable shared by every closure, so without this copy
            // a build run after the loop would see n = 11 for every world.
            int w = n;
            Make.Prefab("Backgrounds/world" + w, () =>
            {
                GameObject g = Make.Obj("world" + w);
                Transform sun = Make.Obj("Sun", g.transform, -800, 300, 8).transform;
                sun.gameObject.Sprite();
                tk2dSprite[] tinted = { Make.Obj("Sky", g.transform, 0, 0, 10).Sprite(), Make.Obj("Land", g.transform, 0, -500, 5).Sprite() };
                Make.Obj("ExtraFX", g.transform).Add<ParticleSystem>();
                g.Add<BackgroundBase>(b =>
                {
                    b.theSun = sun; b.sunStartPos = sun.localPosition; b.sunDestPost = new Vector3(800, -400, 8);
                    // The tint gets warmer with the world number: world 1 gives (1, 0.44, 0.33),
                    // world 10 gives (1, 0.8, 0.6).
                    b.spritesToBeTinted = tinted; b.destinationColor = new Color(1, 0.4f + w * 0.04f, 0.3f + w * 0.03f, 1);
                });
                return g;
            });
        }
        EngineHost.RegisterScene("_ingame", Scene);
    }

    static Transform Arrow<T>(ArrowTypes type, int hp, Action<T> set = null, float speed = 3000) where T : Arrow
    {
        return Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj("Arrow_" + type, tag: "arrow");
            g.Sprite();
            g.Box(40, 40, 100);
            g.Body();
            // set runs last, so it can override these defaults; clipId is the upper-cased type
            // name, e.g. ArrowTypes.multi gives "ARROW_MULTI".
            g.Add<T>(a => { a.type = type; a.HP = hp; a.ArrowSpeed = speed; a.clipId = "ARROW_" + type.ToString().ToUpper(); a.scoreLabel = ScoreLabel; set?.Invoke(a); });
            return g;
        }).transform;
    }

    // Day d (0..39): world d/4+1, complexes d/8 .. (d+1)/2 of Complexes.Regular, units and balloons a little faster each day.
    static DayPrefs[] Days()
    {
        // Example, day 9: Bosses[1], world 3, complexes 1 to min(last, 5), speed 1.135, unit
        // frequency 3.55; day 39 reaches Bosses[7] and world 10, the last world Register builds.
        return Enumerable.Range(0, 40).Select(d => new DayPrefs
        {
            dailyBoss = Complexes.Bosses[d / 5], // a harder boss every five days
            backgroundNumber = d / 4 + 1, highlightedComplexes = new int[0], unitRangeStart = d / 8, unitRangeEnd = Math.Min(Complexes.Regular.Length - 1, (d + 1) / 2),
            addonDistribution = new ArrowTypes[0], addonAmounts = new int[0], magicAddonRate = 30, magicAddons = new MagicAddon[0],
            speedMultiplier = 1 + d * 0.015f, defUnitFrequency = 4 - d * 0.05f, InitialAmmo = new[] { 30, 0, 0, 0, 0 }, hpUntilNextAddon = 20
        }).ToArray();
    }

    static void Scene()
    {
        // Children below are placed relative to these anchors, so moving an anchor moves its whole
        // group.
        Transform mc = Make.Obj("Anchor_MC", null, 1024, 768).transform, tc = Make.Obj("Anchor_TC", null, 1024, 1536).transform;
        Make.Obj("Anchor_LC", null, 0, 768);
        Make.Obj("Spawner").Add<Spawn>(s => { s.gearbox = new[] { 0.7f, 0.85f, 1, 1.2f }; s.complexes = Complexes.Regular; s.DayDefaults = Days(); });
        Make.Obj("BackgroundManager").Add<BackgroundManager>();

        GameObject gun = Make.Obj("Gun", mc, 700, -500, -200);
        gun.Sprite();
        GameObject handle = Make.Obj("GunHandle", gun.transform);
        handle.Sprite();
        handle.Box(300, 300);
        Transform loaded = Make.Obj("LoadedArrow", gun.transform, -8, 64, 10).transform;
        loaded.gameObject.Sprite();
        tk2dSprite laser = Make.Obj("LaserGuide", gun.transform, -700, 0, 5).Sprite();
        // The handle carries the 300 by 300 box that is touched; GunHandler gets all ten arrow
        // prefabs, indexed as Register orders them.
        handle.Add<GunHandler>(h => { h.arrows = Arrows; h.loadedArrowSprite = loaded; h.laserGuide = laser; });

        Transform box = Make.Obj("ArrowButtonContainer", mc, -880, -650, -200).transform;
        Radio[] radios = Enumerable.Range(0, 5).Select(i =>
        {
            // Button i is named after (ArrowTypes)i and sits 240 to the right of the one before,
            // so its order matches Arrows[0..4].
            Radio r = Make.Button<Radio>("Radio_" + (ArrowTypes)i, box, i * 240, 0, 0, 234, 175);
            Make.Obj("Label", r.transform, 60, -50, -1).Text();
            return r;
        }).ToArray();
        box.gameObject.Add<RadioGroup>(g => g.Buttons = radios);

        GameObject score = Make.Obj("ScoreLabel", tc, 890, -72, -210);
        score.Text();
        score.Add<ScoreLabelAutoUpdate>();
        GameObject lost = Make.Obj("LostTreasureDisplay", tc, -900, -72, -210);
        // Eight treasure sprites at x 60, 120 … 480 inside the display.
        tk2dSprite[] treasures = Enumerable.Range(1, 8).Select(i => Make.Obj("LostTreasure" + i, lost.transform, i * 60, 0).Sprite()).ToArray();
        lost.Add<LostTreasureDisplay>(d => d.treasures = treasures);

        GameObject meter = Make.Obj("FlyOMeter", mc, -880, 560, 600);
        tk2dClippedSprite bar = Make.Obj("Bar", meter.transform).Add<tk2dClippedSprite>();
        tk2dTextMesh flies = Make.Obj("Label", meter.transform, 80, 0, -1).Text();
        GameObject fluffy = Make.Obj("Cheerleader", mc, 670, 215, -160);
        // Eleven clips of ten frames at 10 fps; only idle loops, the rest play once. Frame 9 of
        // each clip raises an event, and "fire" also raises StartTheFire on frame 5.
        fluffy.Add<tk2dAnimatedSprite>(a => a.playAutomatically = true).clips = new[] { "idle", "fire", "eating", "happy", "smile", "laugh1", "laugh2", "cheer1", "cheer2", "veryhappy1", "veryhappy2" }
            .Select(n => new tk2dSpriteAnimationClip { name = n, fps = 10, wrapMode = n == "idle" ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once,
                frames = Enumerable.Range(0, 10).Select(i => new tk2dSpriteAnimationFrame { triggerEvent = i == 9 || n == "fire" && i == 5, eventInfo = n == "fire" && i == 5 ? "StartTheFire" : "" }).ToArray() }).ToArray();
        fluffy.Add<Renderer>();
        fluffy.Box(200, 200);
        Make.Obj("mouthPos", fluffy.transform, -70, 20);
        // The same point is both the fireball's start and the particle anchor.
        Transform fireFrom = Make.Obj("FireballStart", fluffy.transform, -90, 40, 60).transform;
        fluffy.Add<Fluffy>(f => { f.flyOMeterBar = bar; f.flyOMeterLabel = flies; f.firBallStartPos = fireFrom; f.particleAnchor = fireFrom; f.fireball = Fireball; });

        Make.Button<ButtonPause>("ButtonPause", tc, -940, -80, -200, 120, 120);
        Make.Button<ButtonArrowShop>("ArrowShop", mc, -920, -420, -200, 160, 160);
        // Both triggers are 6000 by 1000 by 1000 boxes tagged triggerarea, centred at y 2900 and y
        // -1000.
        Make.Obj("TopTrigger", null, 1024, 2900, 0, "triggerarea").Add<TopTrigger>().gameObject.Box(6000, 1000, 1000);
        Make.Obj("BottomTrigger", null, 1024, -1000, 0, "triggerarea").Add<BottomTrigger>().gameObject.Box(6000, 1000, 1000);
        Make.Button<ButtonDebugNextDay>("ButtonDebugNextDay", tc, -700, -80, -200, 160, 80);
        Make.Button<ButtonDebugEndgame>("ButtonDebugEndgame", tc, -500, -80, -200, 160, 80);
        // Called after every other object of the scene exists.
        Helps.Ingame();
    }
}
