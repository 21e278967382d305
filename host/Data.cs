// Inspector values of the persistent managers, compactly: the sound list, the particle effects, the achievements
// and the panels that PanelManager may open.
using System;
using System.Linq;
using UnityEngine;

static class Data
{
    public static readonly string[] Music = { "MENUMUSIC", "INTROMUSIC", "BOSS_FIGHT", "ROTOR_LOOP" };
    public static readonly string[] Ambient = { "AMBIENT_TOWN", "AMBIENT_FOREST", "AMBIENT_DESERT1", "AMBIENT_DESERT2", "AMBIENT_CRICKETS" };
    public static readonly string[] Sounds = ("ACHIEVEMENT_REACHED AMMO_CHANGE ARROW_SHURIKEN BALLOONEXPL1 BALLOONEXPL2 BALLOONEXPL3 BALLOONEXPL4 "
        + "BALLOONEXPL5 BALLOONEXPL6 BALLOONPOP1 BALLOONPOP2 BALLOONPOP3 BALLOONPOP4 BALLOONPOP5 BALLOONPOP_MAGIC BUTTONCLICK "
        + "COINPACK_PURCHASED DAY_BEGIN DAY_END EMPTY_GUN ENDGAME_FIREWORKS FLUFFY_FIRE FLUFFY_HAPPY FLUFFY_HAPPY2 FLUFFY_PIGHIT "
        + "FLUFFY_READY FLY_BUZZING FLY_HIT GAME_OVER GUN_PULL IMPACT_BALLOON IMPACT_GASLEAK IMPACT_OTHER IMPACT_PIG LOST_TREASURE "
        + "PICKUP_AMMO PICKUP_COINS PICKUP_LASER PICKUP_LIFE PIG_DIES1 PIG_DIES2 PIG_DIES3 PIG_DIES4 PIG_DIES5 PIG_DIES6 PIG_DIES7 "
        + "PIG_FALL1 PIG_FALL2 PIG_FALLOVER1 PIG_FALLOVER2 PIG_FALLOVER3 PIG_HIT1 PIG_HIT2 PIG_HIT3 PIG_IDLE1 PIG_IDLE2 PIG_IDLE3 "
        + "PIG_IDLE4 PIG_IDLE5 PIG_IDLE6 PIG_IDLE7 SCORE_COUNTER SKULL_CHEWING TREASURE_COLLECTED SHIELD_METAL SHIELD_WOOD "
        + "SHIELD_METAL_DESTROY SHIELD_WOOD_DESTROY ARROW_NORMAL ARROW_MULTI ARROW_FIRE ARROW_METAL ARROW_HEAVY").Split(' ');

    /// <summary>
    /// Lists every clip in one array: the 4 music ids first, then the 5 ambient ids, then the sound
    /// effects.
    /// </summary>
    public static Clip[] Clips()
    {
        // This local function hides the Make class inside Clips. Its AudioClip gets 1 as the
        // second argument for sound effects and 60 for music and ambient.
        Clip Make(string id, AudioGroup type) { return new Clip { id = id, type = type, clip = new AudioClip(id, type == AudioGroup.SFX ? 1 : 60) }; }
        return Music.Select(id => Make(id, AudioGroup.MUSIC)).Concat(Ambient.Select(id => Make(id, AudioGroup.AMBIENT)))
            .Concat(Sounds.Select(id => Make(id, AudioGroup.SFX))).ToArray();
    }

    /// <summary>
    /// The order here is the order of Boot.Effects and of the "FX_" prefabs built from it.
    /// </summary>
    public static readonly string[] Particles = ("BALLEXPL_SMALL BALLEXPL_MAGIC BALLEXPL_BIG_NORM_MULTI BALLEXPL_HEAVYMETAL BALLEXPL_SHURIKEN "
        + "BALLEXPL_BOSS BALLEXPL_FIRE_AUTO BALLEXPL_BOMBROCKET BLOOD_FOUNTAIN BOMB_EXPLOSION BOSS_FIREWORKS FLUFFY_FLY_DISPLAY FLY_HIT "
        + "GAS_LEAK PICKUP_AMMO TREASURE_FLASH").Split(' ');

    // id | name | description | target | next level
    const string AchievementTable = @"shoot5|Sharpshooter|Pop 5 balloons|5|
shoot5double|Double trouble|Pop 5 balloons with double arrows|5|
shoot5fire|Hot stuff|Pop 5 balloons with fire arrows|5|
shoot5metal|Heavy metal|Pop 5 balloons with metal arrows|5|
shoot5heavy|Heavyweight|Pop 5 balloons with heavy arrows|5|
shoot300overall|Balloon buster|Pop 300 balloons|300|
shoot20pigs|Pig poker|Hit 20 pigs|20|
shoot20fallingpigs|Skeet shooter|Hit 20 falling pigs|20|
kill20pigs|Pig hunter|Bring down 20 pigs|20|
kill10pigsd1|First blood|Bring down 10 pigs on day 1|10|
kill20pigsd2|Day 2 hunter|Bring down 20 pigs on day 2|20|
kill20pigsd3|Day 3 hunter|Bring down 20 pigs on day 3|20|
kill25pigsd4|Day 4 hunter|Bring down 25 pigs on day 4|25|
kill25pigsd5|Day 5 hunter|Bring down 25 pigs on day 5|25|
kill30pigsd6|Day 6 hunter|Bring down 30 pigs on day 6|30|
kill30pigsd7|Day 7 hunter|Bring down 30 pigs on day 7|30|
kill35pigsd10|Day 10 hunter|Bring down 35 pigs on day 10|35|
kill30pigsd1_5|Early bird|Bring down 30 pigs in days 1-5|30|
kill150pigsd1_10|Pig plague|Bring down 150 pigs in days 1-10|150|
kill50pigsd6_10|Second wave|Bring down 50 pigs in days 6-10|50|
shoot10complex|Demolition|Pop every balloon of 10 machines|10|
get50treasures|Treasure keeper|Catch 50 falling treasures|50|
get150trasuresd10|Hoarder|Catch 150 treasures by day 10|150|
escape5|Butterfingers|Lose 5 treasures in a row|5|
score10k|Ten grand|Score 10,000 points|10000|
day2|Survivor|Reach day 2|2|
have100normal|Quiver full|Have 100 normal arrows|100|
have100double|Double stock|Have 100 double arrows|100|
have100fire|Fire stock|Have 100 fire arrows|100|
have100metal|Metal stock|Have 100 metal arrows|100|
have100heavy|Heavy stock|Have 100 heavy arrows|100|
playfor20m|Dedicated|Play for 20 minutes|20|
doublecombo20|Two at once|Pop two balloons with one arrow 20 times|20|
triplecombo20|Three at once|Pop three balloons with one arrow 20 times|20|
quadcombo20|Four at once|Pop four balloons with one arrow 20 times|20|";

    public static Achievement[] Achievements()
    {
        // Each line is trimmed before it is split, which drops indentation and any trailing
        // carriage return. Every row ends with '|', so f[4] is an empty string and nextLevel is
        // "". swarmID counts from 1000 in table order: shoot5 gets 1000, and quadcombo20, the 35th
        // row, gets 1034.
        return AchievementTable.Split('\n').Select((line, i) => line.Trim().Split('|')).Select((f, i) => new Achievement
        { id = f[0], name = f[1], description = f[2], targetProgress = float.Parse(f[3]), nextLevel = f[4], swarmID = 1000 + i }).ToArray();
    }

    /// <summary>
    /// Each id needs a prefab registered as "Panels/" plus the id, or PanelManager has nothing to
    /// open under that name.
    /// </summary>
    public static readonly string[] HelpPanelIds = ("help_controls help_ammo_pack help_laser_guide help_double_arrow help_fluffy_fly "
        + "help_fire_arrow help_life_addon help_fluffy_fire help_coins_addon help_metal_arrow help_heavy_arrow").Split(' ');

    /// <summary>
    /// Holds the 11 fixed panels followed by the 11 help panels, 22 ids in all.
    /// </summary>
    public static readonly string[] PanelIds = new[] { "invalid_user", "GameOverPanel", "NextDayPanel", "NewShopPanel", "CoinShopPanel",
        "AchievementsPanel", "CreditsPanel", "MainMenuHelpPanel", "OptionsPanel", "PausePanel", "practice_gun_ctrl" }.Concat(HelpPanelIds).ToArray();

    /// <summary>
    /// Builds a new array on every call, and every panel targets Anchor_MC.
    /// </summary>
    public static PanelPrefab[] Panels() { return PanelIds.Select(id => new PanelPrefab { id = id, targetAnchor = "Anchor_MC" }).ToArray(); }
}
