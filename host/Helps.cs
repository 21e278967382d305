// In play: help panels, the practices' confirm panels and ready button, the fly; the _ingame values they need.
using System;
using System.Linq;
using UnityEngine;

static class Helps
{
    public static Transform Fly;

    // id | text (the help panels; help_*_arrow open on a type's first pick, the others by day below)
    const string HelpTable = @"help_controls|Drag back from the crossbow and let go to shoot. Pop the balloons before the pigs fly off with your treasures.
help_ammo_pack|Shoot the balloon of an ammo pack: its arrows are yours.
help_laser_guide|A magic pack with a laser guide shows where your arrows will fly.
help_double_arrow|Double arrows: two arrows with every shot.
help_fluffy_fly|Shoot the flies: Fluffy eats them.
help_fire_arrow|Fire arrows set the balloons they hit burning.
help_life_addon|A magic pack with a treasure gives back a stolen treasure.
help_fluffy_fire|When the fly-o-meter is full, tap Fluffy: fireballs!
help_coins_addon|A magic pack with coins gives you 3,000 coins.
help_metal_arrow|Metal arrows go through several balloons.
help_heavy_arrow|Heavy arrows burst even the biggest balloons.
practice_gun_ctrl|Well done! You can change how the crossbow is aimed in the options.";

    // day (0-based): the help panels shown before it, once each
    const string DailyHelp = "0:help_controls help_ammo_pack|1:help_laser_guide|3:help_fluffy_fly help_fluffy_fire|4:help_life_addon|5:help_coins_addon";

    // magic addons and the day (0-based) they first come
    static readonly (MagicAddon addon, int day)[] Magic = { (MagicAddon.LASERGUIDE, 1), (MagicAddon.LIFE, 4), (MagicAddon.COIN, 5) };

    public static void Register()
    {
        // Trim drops a trailing '\r'. Each row becomes the prefab "Panels/" plus its id; text may
        // not contain '|'.
        foreach (string[] f in HelpTable.Split('\n').Select(l => l.Trim().Split('|')))
            Make.Prefab("Panels/" + f[0], () =>
            {
                GameObject g = Make.Obj(f[0]);
                g.Sprite();
                Make.Obj("Label", g.transform, 0, 100, -1).Text(f[1]);
                // OK named after its panel: TouchManager keeps buttons by name, and the next panel comes while this one hides
                g.Add<HelpPanel>(p => p.okButton = Make.Button<ButtonOK>("ButtonOK_" + f[0], g.transform, 0, -300, -2).transform);
                return g;
            });
        Shops.Confirm("ConfirmPanelGun", "Practise with the crossbow first?", true);
        Shops.Confirm("ConfirmPanelFluffy", "Practise with Fluffy first?", true);
        Make.Prefab("PracticeDoneButton", () =>
        {
            GameObject g = Make.Obj("PracticeDoneButton");
            g.Sprite();
            Make.Button<ButtonPracticeDone>("ReadyButton", g.transform, 400, 0, -1, 300, 150);
            return g;
        });
        Fly = Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj("Fly", tag: "fly");
            g.Sprite();
            g.Box(60, 60, 100);
            g.Add<Fly>();
            return g;
        }).transform;
    }

    /// <summary>The _ingame scene's values for this part: Spawn's addon and fly, the day table's addon rule, the daily help.</summary>
    public static void Ingame()
    {
        // Both lookups assume the _ingame scene holds a Spawn and a BackgroundManager. The cast
        // result is used without a null check.
        Spawn spawn = (Spawn)UnityEngine.Object.FindObjectOfType(typeof(Spawn));
        spawn.addon = Complexes.Addon;
        spawn.fly = Fly;
        for (int d = 0; d < spawn.DayDefaults.Length; d++)
        {
            DayPrefs p = spawn.DayDefaults[d];
            // The first min(5, d + 1) arrow types: day 0 gets only type 0, and from day 4 on,
            // types 0 to 4.
            p.addonDistribution = Enumerable.Range(0, Math.Min(5, d + 1)).Select(i => (ArrowTypes)i).ToArray();
            p.addonAmounts = new[] { 5, 10, 20 };
            // Day 0 gives 5 and day 9 gives 14.
            p.hpUntilNextAddon = 5 + d;
            // Day 0 gets none, days 1 to 3 the laser guide, day 4 adds LIFE, and from day 5 all
            // three.
            p.magicAddons = Magic.Where(m => d >= m.day).Select(m => m.addon).ToArray();
        }
        ((BackgroundManager)UnityEngine.Object.FindObjectOfType(typeof(BackgroundManager))).helpPanelsDaily = DailyHelp.Split('|').Select(e => e.Split(':'))
            .Select(e => new HelpPanels { id = e[0], dailyHelp = e[1].Split(' ') }).ToArray();
    }
}
