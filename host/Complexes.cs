// The balloon complexes of Spawn.complexes and the pig with its treasure. Bodies are laid out so that the engine's
// physics rules carry the pig: a balloon's joint body (its first child) is kinematic and leads its joint group, so
// platform, joints and pig follow the balloon; when a balloon pops its joint body is freed (mass 1, not kinematic),
// and once none is kinematic the pig (heaviest, with gravity) leads and the group falls.
using System;
using System.Linq;
using UnityEngine;

static class Complexes
{
    public static Transform Pig;
    public static Transform[] Regular;
    public static Transform[] Bosses;
    public static Transform Addon;

    public static void Register()
    {
        // The final boss registers first. Pig is created before Regular because every Complex gets
        // Pig as its pig.
        RegisterFinalBoss();
        Pig = Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj("Pig", tag: "pig");
            // Clips run at 10 fps. Blink loops over 20 frames, 2 s a cycle, and fires "blinkstart"
            // on frame 0. Shocked1..6 play once and fire an event with empty info on their last
            // frame, 7.
            g.Add<tk2dAnimatedSprite>(a => a.playAutomatically = true).clips = new[] { Clip("blink", 20, 0, "blinkstart", false), Clip("ham", 6), Clip("die", 6) }
                .Concat(Enumerable.Range(1, 6).Select(i => Clip("shocked" + i, 8, 7, "", true))).ToArray();
            g.Box(100, 100, 100);
            // Mass 20 with gravity makes the pig the heaviest body, so it leads once no joint body
            // is kinematic.
            g.Body(20, false, true);
            GameObject t = Make.Obj("Treasure", g.transform, -20, 30, -1, "treasure");
            t.Sprite();
            t.Box(50, 50, 100);
            t.Add<Treasure>();
            g.Add<Pig>(p => p.TreasureSprite = t.transform);
            return g;
        }).transform;

        // ---- regular complexes (days 1-40), in the order the day table's unit ranges use ----
        Regular = new[]
        {
            Complex<Basic>("Basic", (c, r) =>
            {
                // Balloon1's joint body is at 380 - 70 - 10 = 300, below a small balloon.
                c.Platform = Platform(r, "Platform", 0, 0);
                c.JPlatformLeft = Join(r, "JPlatformLeft", -60, 20, c.Platform);
                c.JPlatformRight = Join(r, "JPlatformRight", 60, 20, c.Platform);
                // JBigToPad is fixed to nothing here.
                c.JBigToPad = Join(r, "JBigToPad", 0, 180);
                c.JBalloon1 = Balloon(r, "Balloon1", 0, 380, 1, "JBalloon1");
            }),
            Complex<OnePlatform>("OnePlatform", (c, r) =>
            {
                c.Platform = Platform(r, "Platform", 0, 0);
                c.JPlatformLeft = Join(r, "JPlatformLeft", -60, 20, c.Platform);
                c.JPlatformRight = Join(r, "JPlatformRight", 60, 20, c.Platform);
                c.JBalloonLeft = Balloon(r, "BalloonLeft", -90, 330, 1, "JBalloonLeft");
                c.JBalloonRight = Balloon(r, "BalloonRight", 90, 330, 1, "JBalloonRight");
            }),
            Complex<TwoPlatforms2>("TwoPlatforms2", (c, r) =>
            {
                c.Platform1 = Platform(r, "Platform1", 0, 160);
                c.Platform2 = Platform(r, "Platform2", 0, 0);
                c.JPlatform1Left = Join(r, "JPlatform1Left", -60, 180, c.Platform1);
                c.JPlatform1Right = Join(r, "JPlatform1Right", 60, 180, c.Platform1);
                c.JPlatform1Platform2Left = Join(r, "JPlatform1Platform2Left", -60, 140, c.Platform1);
                c.JPlatform1Platform2Right = Join(r, "JPlatform1Platform2Right", 60, 140, c.Platform1);
                c.JPlatform2Left = Join(r, "JPlatform2Left", -60, 20, c.Platform2);
                c.JPlatform2Right = Join(r, "JPlatform2Right", 60, 20, c.Platform2);
                c.JBallLeft = Balloon(r, "BalloonLeft", -90, 500, 1, "JBallLeft");
                c.JBallRight = Balloon(r, "BalloonRight", 90, 500, 1, "JBallRight");
            }),
            Complex<NormalFourBalloons>("NormalFourBalloons", (c, r) =>
            {
                c.Platform = Platform(r, "Platform", 0, 0);
                c.JPlatformLeft = Join(r, "JPlatformLeft", -60, 20, c.Platform);
                c.JPlatformRight = Join(r, "JPlatformRight", 60, 20, c.Platform);
                c.JBigToPad = Join(r, "JBigToPad", 0, 180);
                c.JBalloon1 = Balloon(r, "Balloon1", -150, 400, 1, "JBalloon1");
                c.JBalloon2 = Balloon(r, "Balloon2", -50, 460, 1, "JBalloon2");
                c.JBalloon3 = Balloon(r, "Balloon3", 50, 460, 1, "JBalloon3");
                c.JBalloon4 = Balloon(r, "Balloon4", 150, 400, 1, "JBalloon4");
            }),
            Complex<TwoPlatforms>("TwoPlatforms", (c, r) =>
            {
                c.Platform1 = Platform(r, "Platform1", -110, 140);
                c.Platform2 = Platform(r, "Platform2", 110, 0);
                c.JPlatform1Left = Join(r, "JPlatform1Left", -170, 160, c.Platform1);
                c.JPlatform1Right = Join(r, "JPlatform1Right", -50, 160, c.Platform1);
                c.JPlatform1Platform2 = Join(r, "JPlatform1Platform2", -40, 130, c.Platform1);
                c.JPlatform2Left = Join(r, "JPlatform2Left", 50, 20, c.Platform2);
                c.JPlatform2Right = Join(r, "JPlatform2Right", 170, 20, c.Platform2);
                c.JBallLeft = Balloon(r, "BalloonLeft", -200, 470, 1, "JBallLeft");
                c.JBallMiddle = Balloon(r, "BalloonMiddle", -40, 500, 1, "JBallMiddle");
                c.JBallRight = Balloon(r, "BalloonRight", 170, 360, 1, "JBallRight");
            }),
            Complex<NormalPlusBig>("NormalPlusBig", (c, r) =>
            {
                c.Platform = Platform(r, "Platform", 0, 0);
                c.JPlatformLeft = Join(r, "JPlatformLeft", -60, 20, c.Platform);
                c.JPlatformRight = Join(r, "JPlatformRight", 60, 20, c.Platform);
                c.JBigToPad = Join(r, "JBigToPad", 0, 200);
                c.JBalloonLeft = Balloon(r, "BalloonLeft", -150, 380, 1, "JBalloonLeft");
                c.JBalloonRight = Balloon(r, "BalloonRight", 150, 380, 1, "JBalloonRight");
                // At hp 3 the middle balloon is big (radius 110), so its joint body is at 480 -
                // 120 = 360.
                c.JBalloonMiddle = Balloon(r, "BalloonMiddle", 0, 480, 3, "JBalloonMiddle");
            }),
            Complex<BigBallonWithBasket>("BigBallonWithBasket", (c, r) =>
            {
                c.Basket = Platform(r, "Basket", 0, 0);
                c.JBasketLeft = Join(r, "JBasketLeft", -70, 30, c.Basket);
                c.JBasketRight = Join(r, "JBasketRight", 70, 30, c.Basket);
                c.JBalloonLeft = Balloon(r, "Balloon", 0, 420, 4, "JBalloonLeft");
                // Balloon returns the joint body, so its parent is the hp 4 balloon itself. A
                // second kinematic joint body is added under it, and the first is moved to mirror
                // it at (-80, -120).
                c.Balloon = c.JBalloonLeft.parent;
                c.JBalloonRight = Join(c.Balloon, "JBalloonRight", 80, -120, null, true);
                c.JBalloonLeft.localPosition = new Vector3(-80, -120, 0);
            }),
            Complex<MultiballOne>("MultiballOne", (c, r) =>
            {
                c.Platform = Platform(r, "Platform", 0, 0);
                c.JPlatformLeft = Join(r, "JPlatformLeft", -60, 20, c.Platform);
                c.JPlatformRight = Join(r, "JPlatformRight", 60, 20, c.Platform);
                c.jMultiLeft = Join(r, "jMultiLeft", -80, 200);
                c.jMultiRight = Join(r, "jMultiRight", 80, 200);
                c.jBalloonLeft1 = Balloon(r, "BalloonLeft1", -220, 400, 1, "jBalloonLeft1");
                c.jBalloonLeft2 = Balloon(r, "BalloonLeft2", -140, 480, 1, "jBalloonLeft2");
                c.jBalloonLeft3 = Balloon(r, "BalloonLeft3", -60, 400, 1, "jBalloonLeft3");
                c.jBalloonRight1 = Balloon(r, "BalloonRight1", 60, 400, 1, "jBalloonRight1");
                c.jBalloonRight2 = Balloon(r, "BalloonRight2", 140, 480, 1, "jBalloonRight2");
                c.jBalloonRight3 = Balloon(r, "BalloonRight3", 220, 400, 1, "jBalloonRight3");
            }),
            Complex<ThreePlatforms>("ThreePlatforms", (c, r) =>
            {
                c.Platform1 = Platform(r, "Platform1", 0, 320);
                c.Platform2 = Platform(r, "Platform2", 0, 160);
                c.Platform3 = Platform(r, "Platform3", 0, 0);
                c.JPlatform1Left = Join(r, "JPlatform1Left", -60, 340, c.Platform1);
                c.JPlatform1Right = Join(r, "JPlatform1Right", 60, 340, c.Platform1);
                c.JPlatform2Left = Join(r, "JPlatform2Left", -60, 180, c.Platform2);
                c.JPlatform2Right = Join(r, "JPlatform2Right", 60, 180, c.Platform2);
                c.JPlatform3Left = Join(r, "JPlatform3Left", -60, 20, c.Platform3);
                c.JPlatform3Right = Join(r, "JPlatform3Right", 60, 20, c.Platform3);
                c.JBall1 = Balloon(r, "Balloon1", -150, 620, 1, "JBall1");
                c.JBall2 = Balloon(r, "Balloon2", -50, 680, 1, "JBall2");
                c.JBall3 = Balloon(r, "Balloon3", 50, 680, 1, "JBall3");
                c.JBall4 = Balloon(r, "Balloon4", 150, 620, 1, "JBall4");
            }),
        };
        // ---- end of the regular complexes ----

        // ---- the addon (Spawn.addon): a balloon carrying AddonBase (Addon, the goods) and its AddonImage ----
        Addon = Complex<Addons>("Addons", (c, r) =>
        {
            // The goods body: mass 5 with gravity, not kinematic, and no tag, so it is not counted
            // as a balloon.
            c.AddonBase = Body(r, "AddonBase", 0, 0, null, 80, 80, 5, false, true);
            c.AddonBase.gameObject.Add<Addon>();
            c.AddonImage = Make.Obj("AddonImage", c.AddonBase, 0, 0, -1).transform;
            c.AddonImage.gameObject.Sprite();
            // The balloon's joint body, at 250 - 80 = 170, is fixed to AddonBase. balloonCount
            // comes out as 1.
            Balloon(r, "Balloon", 0, 250, 1, "JBalloon").gameObject.Add<FixedJoint>(f => f.connectedBody = c.AddonBase.rigidbody);
        });
        // ---- end of the addon ----

        // ---- boss complexes (DayPrefs.dailyBoss), easiest first; their pigs (bosspig, no treasure) are not joined to the
        // ship and, as the engine has no contacts to stand them on its deck, drop out below at once ----
        BossPig = Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj("BossPig", tag: "bosspig");
            g.Add<tk2dAnimatedSprite>(a => a.clips = new[] { Clip("blink", 20, 0, "blinkstart", false) });
            g.Box(100, 100, 100);
            g.Body(20, false, true);
            // The boss pig gets only the blink clip and no treasure.
            g.Add<Pig>(p => p.isBoss = true);
            return g;
        }).transform;
        // The debris prefab that each Shield receives.
        ShieldDebris = Make.Prefab(null, () => { GameObject g = Make.Obj("ShieldDebris", tag: "particle"); g.Add<ParticleSystem>(); return g; });
        // Arguments are balloon hp and shield hp (0 means no shield). BossPig and ShieldDebris
        // must already be set here.
        Bosses = new[]
        {
            Boss<TwoBalloons>("TwoBalloons", 3, 1, TwoBig), Boss<BigBoss2Ball>("BigBoss2Ball", 4, 1, TwoBig), Boss<Boss>("Boss", 3, 0, Four),
            Boss<BigBoss>("BigBoss", 4, 1, FourBig), Boss<BigBoss4Ball>("BigBoss4Ball", 5, 1, FourBig), Boss<BigBoss6Ball>("BigBoss6Ball", 5, 1, SixBig),
            Boss<BigBoss8Ball>("BigBoss8Ball", 5, 5, EightBig), Boss<BigBossMaster>("BigBossMaster", 6, 5, EightBig)
        };
        // ---- end of the boss complexes ----
    }

    // A boss's parts, "kind name x y [link]": s the ship, j a joint body (fixed to the part link if given), b a balloon
    // whose joint body is link, d the shield on the ship that guards the balloons on the gun's side. Fields named so get the part.
    const string Ship = "s Ship 0 0|j jPole1 -120 60 Ship|j jPole2 120 60 Ship|";
    /// <summary>
    /// Ship ends with '|', so concatenation keeps one part per segment. The last part must not end
    /// with '|': an empty segment has no f[2] and fails parsing.
    /// </summary>
    const string TwoBig = Ship + "b BigBalloon1 -150 450 jBigBalloon1|b BigBalloon2 150 450 jBigBalloon2|d Shield 360 450";
    const string FourBig = Ship + "j jShip1 -250 20 Ship|j jShip2 250 20 Ship|b BigBalloon1 -130 540 jBigBalloon1|b BigBalloon2 130 540 jBigBalloon2|"
        + "b BigBalloon3 -380 300 jBigBalloon3|b BigBalloon4 380 300 jBigBalloon4|d Shield 560 420";
    const string SixBig = Ship + "j jShip1 -250 20 Ship|j jShip2 250 20 Ship|b BigBalloon1 -340 560 jBigBalloon1|b BigBalloon2 -120 620 jBigBalloon2|"
        + "b BigBalloon3 120 620 jBigBalloon3|b BigBalloon4 340 560 jBigBalloon4|b BigBalloon5 -420 280 jBigBalloon5|b BigBalloon6 420 280 jBigBalloon6|d Shield 600 450";
    /// <summary>
    /// The cluster joint bodies have no link, so they are fixed to nothing.
    /// </summary>
    const string EightBig = Ship + "j jShip1 -250 20 Ship|j jShip2 250 20 Ship|j jClusterLeft -280 300|j jClusterRight 280 300|"
        + "b BigBalloon1 -420 500 jBigBalloon1|b BigBalloon2 -280 720 jBigBalloon2|b BigBalloon3 -140 500 jBigBalloon3|b BigBalloon4 140 500 jBigBalloon4|"
        + "b BigBalloon5 280 720 jBigBalloon5|b BigBalloon6 420 500 jBigBalloon6|b BigBalloon7 -400 240 jBigBalloon7|b BigBalloon8 400 240 jBigBalloon8|d Shield 620 480";
    /// <summary>
    /// Four builds its own ship without poles and has no d part, so its boss never has a shield.
    /// </summary>
    const string Four = "s Ship 0 0|j jShip1 -200 40 Ship|j jShip2 -80 40 Ship|j jShip3 80 40 Ship|j jShip4 200 40 Ship|"
        + "b Balloon1 -330 380 jBalloon1|b Balloon2 -110 500 jBalloon2|b Balloon3 110 500 jBalloon3|b Balloon4 330 380 jBalloon4";

    static Transform BossPig;
    static GameObject ShieldDebris;

    /// <summary>A boss complex of parts: balloons of hp (isBoss, slower than the others), a shield of shieldHp (1 wood, 5 metal, 0 none).</summary>
    static Transform Boss<T>(string name, int hp, int shieldHp, string parts) where T : BaseComplex
    {
        return Complex<T>(name, (c, r) =>
        {
            c.isBossComplex = true;
            // This replaces the Pig that Complex set before calling build.
            c.pig = BossPig;
            foreach (string[] f in parts.Split('|').Select(l => l.Split(' ')))
            {
                float x = float.Parse(f[2]), y = float.Parse(f[3]);
                // At shieldHp 0 the d part is skipped, so the shield field stays unset.
                if (f[0] == "d" && shieldHp == 0) continue;
                // r.Find only sees parts already made, so s must come before any j linked to Ship
                // and before d. The shield is a child of Ship: 80 by 600, mass 1, kinematic, no
                // gravity.
                Transform t = f[0] == "s" ? Body(r, f[1], x, y, "platform", 600, 80, 20, false, true)
                    : f[0] == "j" ? Join(r, f[1], x, y, f.Length > 4 ? r.Find(f[4]) : null)
                    : f[0] == "b" ? Balloon(r, f[1], x, y, hp, f[4]).parent : Body(r.Find("Ship"), f[1], x, y, "shield", 80, 600, 1, true, false);
                // A part name with no matching public field on T is skipped.
                typeof(T).GetField(f[1])?.SetValue(c, t);
                if (f[0] == "d") t.gameObject.Add<Shield>(d => { d.HP = shieldHp; d.particle = ShieldDebris; });
                if (f[0] != "b") continue;
                // Boss balloons rise at 150, against 200 for the others.
                t.GetComponent<Balloon>().isBoss = true;
                t.GetComponent<Balloon>().speed = 150;
                // Unlike the line above, this has no null check, so every b part's link name must
                // be a field of T.
                typeof(T).GetField(f[4]).SetValue(c, t.GetChild(0));
            }
        });
    }

    // ---- the final boss (after day 40): FinalBoss moves its root with HOTween (local y 420..1520 under Anchor_MC), so all hangs
    // below the root and stays under the top trigger; its balloons are kinematic and ride along, reaching the arrows' plane
    // (z 1) from z 100; the king is drawn behind, out of the arrows' way; treasures rain when it flees.
    static void RegisterFinalBoss()
    {
        // Nine treasure prefabs, each mass 1 with gravity, handed to FinalBoss.
        Transform[] treasures = "crown goblet necklace ring goldbar coins ruby emerald pearl".Split(' ').Select(n => Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj(n);
            g.Sprite();
            g.Box(60, 60, 100);
            g.Body(1, false, true);
            return g;
        }).transform).ToArray();
        Make.Prefab("FinalBoss", () =>
        {
            GameObject root = Make.Obj("FinalBoss", tag: "finalboss");
            root.Sprite();
            for (int i = 0; i < 6; i++)
            {
                // i % 3 - 1 gives -1, 0, 1, so x is -230, 0, 230. i / 3 gives 0, 1, so y is -200
                // for the first row and -430 for the second.
                GameObject b = Make.Obj("FinalBalloon" + (i + 1), root.transform, (i % 3 - 1) * 230, -200 - i / 3 * 230, 0, "balloon");
                b.Sprite();
                b.Add<SphereCollider>(c => c.radius = 100);
                // Kinematic and without gravity, so they move only with the root.
                b.Body(50, true, false);
                b.Add<Balloon>(x => { x.HP = 3; x.isFinalBoss = true; });
            }
            Make.Obj("King", root.transform, 0, -680, 100).Sprite().gameObject.Box(220, 220, 60);
            // FinalBoss is not built through Complex, so balloonCount is set by hand and must
            // match the loop's 6.
            root.Add<FinalBoss>(f => { f.treasures = treasures; f.balloonCount = 6; });
            return root;
        });
    }

    /// <summary>
    /// With the default eventAt -1 no frame fires an event. info goes only on the event frame.
    /// </summary>
    static tk2dSpriteAnimationClip Clip(string name, int frames, int eventAt = -1, string info = "", bool once = true)
    {
        return new tk2dSpriteAnimationClip
        {
            name = name, fps = 10, wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop,
            frames = Enumerable.Range(0, frames).Select(i => new tk2dSpriteAnimationFrame { triggerEvent = i == eventAt, eventInfo = i == eventAt ? info : "" }).ToArray()
        };
    }

    /// <summary>A complex prefab: a root tagged complexroot with the script T, its pig and as many balloons as build made.</summary>
    static Transform Complex<T>(string name, Action<T, Transform> build) where T : BaseComplex
    {
        return Make.Prefab(null, () =>
        {
            GameObject root = Make.Obj(name, tag: "complexroot");
            T c = root.Add<T>(x => x.pig = Pig);
            build(c, root.transform);
            // Only direct children tagged balloon are counted, so every balloon must be parented
            // to root. Balloon and the boss parts do this.
            c.balloonCount = root.transform.Cast<Transform>().Count(t => t.tag == "balloon");
            return root;
        }).transform;
    }

    static Transform Body(Transform parent, string name, float x, float y, string tag, float w, float h, float mass, bool kinematic, bool gravity)
    {
        GameObject g = Make.Obj(name, parent, x, y, 0, tag);
        g.Sprite();
        g.Box(w, h, 100);
        g.Body(mass, kinematic, gravity);
        return g.transform;
    }

    static Transform Platform(Transform root, string name, float x, float y) { return Body(root, name, x, y, "platform", 160, 24, 5, false, true); }

    /// <summary>A joint body; fixed to another body when to is given (as the prefab's own joint).</summary>
    static Transform Join(Transform parent, string name, float x, float y, Transform to = null, bool kinematic = false)
    {
        // Joint bodies are 20 by 20, mass 1, tagged join, with no gravity.
        Transform j = Body(parent, name, x, y, "join", 20, 20, 1, kinematic, false);
        if (to != null) j.gameObject.Add<FixedJoint>(f => f.connectedBody = to.rigidbody);
        return j;
    }

    /// <summary>A balloon of hp (big when hp > 1) rising at the day's speed; returns its joint body (kinematic, first child).</summary>
    static Transform Balloon(Transform root, string name, float x, float y, int hp, string join)
    {
        // For example, hp 1 gives radius 70 and a joint body at -80; hp 3 gives 110 and -120.
        float radius = hp > 1 ? 110 : 70;
        GameObject g = Make.Obj(name, root, x, y, 0, "balloon");
        g.Sprite();
        g.Add<SphereCollider>(s => s.radius = radius);
        // Not kinematic: it is the joint body below that leads.
        g.Body(50, false, false);
        g.Add<Balloon>(b => { b.HP = hp; b.speed = 200; });
        // This is the only child Balloon creates, so it is child 0, which Boss reads back with
        // GetChild(0).
        return Join(g.transform, join, 0, -radius - 10, null, true);
    }
}
