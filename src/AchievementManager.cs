/*
 * Turns game events into achievement progress and keeps the counters those achievements depend on.
 * Awake makes this the shared instance, indexes the inspector array by id and restores saved
 * progress. Event methods then update daily, per-range and streak counters. They pass progress to
 * AddProgressToAchievement or SetAchievementToValue, which ignore practice modes and follow each
 * achievement's nextLevel chain. Other code must call ResetDailyCounters, ResetStolenTreasures and
 * the practice methods at the right moments, and GetInstance returns null until Awake has run.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class AchievementManager : MonoBehaviour
{
    public Achievement[] achievements;

    private int stolenTreasureInRow;

    /// <summary>
    /// Lookup by achievement id, built in Awake from the same objects as the achievements array.
    /// </summary>
    private Dictionary<string, Achievement> myAchievements;

    /// <summary>
    /// Kill counters for days 1–5, 6–10 and 1–10; the first two start over after their award, the
    /// third never does.
    /// </summary>
    private int deadPigsd1d5;

    private int deadPigsd6d10;

    private int deadPigsd1d10;

    private int dailyDeadPigs;

    private int dailyBalloons;

    /// <summary>
    /// Treasures collected since Awake; no method here resets it.
    /// </summary>
    private int treasuresUntilD10;

    private int practicePoppedBalloons;

    private int practiceFiredArrows;

    /// <summary>
    /// Set by other code around a practice session; ReportPracticePoppedBalloons needs the end to
    /// be later than the start.
    /// </summary>
    public float practiceStartTime;

    public float practiceEndTime;

    [NonSerialized]
    private static AchievementManager Instance;

    public AchievementManager()
    {
        myAchievements = new Dictionary<string, Achievement>();
    }

    static AchievementManager()
    {
    }

    public static AchievementManager GetInstance()
    {
        return Instance;
    }

    public virtual void Awake()
    {
        // Keeps the manager and its counters alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(this);
        Instance = this;
        Achievement[] ach = achievements;
        for (int i = 0; i < ach.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so every id in the array must be unique.
            myAchievements.Add(ach[i].id, ach[i]);
            // Saved progress is read back by id with 0 as the default, so achievements finished
            // earlier are marked reached without showing a badge again.
            myAchievements[ach[i].id].SetProgress(PlayerPrefs.GetFloat(ach[i].id, 0));
        }
        dailyDeadPigs = 0;
        deadPigsd1d5 = 0;
        deadPigsd6d10 = 0;
        deadPigsd1d10 = 0;
        stolenTreasureInRow = 0;
        treasuresUntilD10 = 0;
        practicePoppedBalloons = 0;
        practiceFiredArrows = 0;
        dailyBalloons = 0;
    }

    public virtual void Start()
    {
    }

    public virtual void ResetAll()
    {
        foreach (string key in myAchievements.Keys)
        {
            myAchievements[key].Reset();
        }
        // Each Reset writes a zero into PlayerPrefs; Save then writes them to disk.
        PlayerPrefs.Save();
    }

    public virtual void AddProgressToAchievement(string achievementId, float amount)
    {
        // Progress is dropped in either practice state, but only outside the menu and when a Spawn
        // instance exists; the GameManager instance must already exist.
        if (GameManager.GetInstance().State != GameManager.GameState.MENU && Spawn.GetInstance() != null)
            if (Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN
                || Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_FLUFFY)
                return;

        if (myAchievements.ContainsKey(achievementId))
        {
            string current = achievementId;

            // The same amount goes to every level in the chain, not only the unfinished one. With
            // shoot5 linking to a next level, one balloon adds 1 to both, until a level with an
            // empty nextLevel returns false.
            while (myAchievements[current].AddToProgress(amount))
            {
                current = myAchievements[current].nextLevel;
            }

        }
    }

    public virtual void SetAchievementToValue(string achievementId, float amount)
    {
        if (GameManager.GetInstance().State != GameManager.GameState.MENU && Spawn.GetInstance() != null)
            if (Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN
                || Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_FLUFFY)
                return;

        if (myAchievements.ContainsKey(achievementId))
        {
            string current = achievementId;

            // Each linked level gets the same absolute value, so a score of 12000 is applied to
            // every level, each clamped to its own target.
            while (myAchievements[current].SetToValue(amount))
            {
                current = myAchievements[current].nextLevel;
            }

        }
    }

    public virtual void ResetAllAchievements()
    {
    }

    public virtual void BallonShoot(ArrowTypes aType)
    {
        // Counts every balloon, including fireball hits that earn no type-specific progress.
        dailyBalloons++;

        switch (aType)
        {
            case ArrowTypes.normal:
                AddProgressToAchievement("shoot5", 1f);
                break;
            case ArrowTypes.multi:
                AddProgressToAchievement("shoot5double", 1f);
                break;
            case ArrowTypes.fire:
                AddProgressToAchievement("shoot5fire", 1f);
                break;
            case ArrowTypes.metal:
                AddProgressToAchievement("shoot5metal", 1f);
                break;
            case ArrowTypes.heavy:
                AddProgressToAchievement("shoot5heavy", 1f);
                break;
            case ArrowTypes.fireball:
                break;
            default:
                break;

        }

        AddProgressToAchievement("shoot300overall", 1f);
        // Reads Spawn with no check, so a Spawn instance must exist whenever a balloon is shot.
        if (Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN)
        {
            practicePoppedBalloons++;
            // The event fires only at exactly the second pop, so it is logged once until
            // ResetPracticeCounters runs.
            if (practicePoppedBalloons == 2) FlurryAndroid.logEvent("tutor_2nd_ballon_pop", false);
        }
    }

    public virtual void PracticeFireArrow()
    {
        practiceFiredArrows++;
        if (practiceFiredArrows == 2) FlurryAndroid.logEvent("tutor_2nd_shot", false);
    }

    public virtual void ReportPracticePoppedBalloons()
    {
        // Nothing is reported for a zero-length or reversed session or when either counter is
        // zero, which also keeps the division below from dividing by zero.
        if (practiceEndTime <= practiceStartTime || practiceFiredArrows == 0 || practicePoppedBalloons == 0) return;
        float firedArrows = practiceFiredArrows;
        float poppedBalloons = practicePoppedBalloons;
        // The hit ratio is rounded down to whole tens: 7 popped of 9 fired gives 77.7, which
        // floors to 77, and subtracting 7 leaves 70.
        float hitRatio = Mathf.Floor(poppedBalloons / firedArrows * 100);
        hitRatio -= hitRatio % 10;
        // Session length rounded to the nearest integer.
        int playTime = Mathf.RoundToInt(practiceEndTime - practiceStartTime);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Kipukkant_lufik:", practicePoppedBalloons.ToString());
        dict.Add("Talalati arany:", hitRatio.ToString());
        dict.Add("Prctice idotartam:", playTime.ToString());
        FlurryAndroid.logEvent("tutor_ready_tap", dict, false);
    }

    public virtual void ResetPracticeCounters()
    {
        practiceFiredArrows = 0;
        practicePoppedBalloons = 0;
    }

    public virtual void PigShoot()
    {
        AddProgressToAchievement("shoot20pigs", 1f);
    }

    public virtual void FallingPigShot()
    {
        AddProgressToAchievement("shoot20fallingpigs", 1f);
    }

    public virtual void PigKill()
    {
        // A kill ends the current run of stolen treasures tracked for escape5.
        ResetStolenTreasures();
        AddProgressToAchievement("kill20pigs", 1f);
        // dayCount is offset by one, so a dayCount of 0 is day 1.
        int day = 1 + GameManager.GetInstance().dayCount;
        dailyDeadPigs = dailyDeadPigs + 1;
        if (day < 11) deadPigsd1d10++;

        if (day < 6)
            deadPigsd1d5++;
        else
            deadPigsd6d10++;

        // A day's achievement gets its full target once that day's kills reach it. Later kills
        // call it again, but the clamp keeps it at the target. Days 8 and 9 and days above 10 have
        // no daily goal.
        switch (day)
        {
            case 1:
                if (dailyDeadPigs >= 10) AddProgressToAchievement("kill10pigsd1", 10f);
                break;
            case 2:
                if (dailyDeadPigs >= 20) AddProgressToAchievement("kill20pigsd2", 20f);
                break;
            case 3:
                if (dailyDeadPigs >= 20) AddProgressToAchievement("kill20pigsd3", 20f);
                break;
            case 4:
                if (dailyDeadPigs >= 25) AddProgressToAchievement("kill25pigsd4", 25f);
                break;
            case 5:
                if (dailyDeadPigs >= 25) AddProgressToAchievement("kill25pigsd5", 25f);
                break;
            case 6:
                if (dailyDeadPigs >= 30) AddProgressToAchievement("kill30pigsd6", 30f);
                break;
            case 7:
                if (dailyDeadPigs >= 30) AddProgressToAchievement("kill30pigsd7", 30f);
                break;
            case 10:
                if (dailyDeadPigs >= 35) AddProgressToAchievement("kill35pigsd10", 35f);
                break;
        }

        // Because the counter resets after the award, the next grant needs another 30 kills in
        // days 1–5.
        if ((day <= 5) && (deadPigsd1d5 >= 30))
        {
            AddProgressToAchievement("kill30pigsd1_5", 30f);
            deadPigsd1d5 = 0;
        }

        // This counter never resets, so every kill from 150 on repeats the call, and the clamp
        // absorbs it.
        if ((day <= 10) && (deadPigsd1d10 >= 150)) AddProgressToAchievement("kill150pigsd1_10", 150f);

        if ((day > 5) && (day <= 10) && (deadPigsd6d10 >= 50))
        {
            AddProgressToAchievement("kill50pigsd6_10", 50f);
            deadPigsd6d10 = 0;
        }
    }

    public virtual void FullComplex()
    {
        AddProgressToAchievement("shoot10complex", 1f);
    }

    public virtual void CollectTreasure()
    {
        treasuresUntilD10++;
        int day = 1 + GameManager.GetInstance().dayCount;
        AddProgressToAchievement("get50treasures", 1f);
        // Sets rather than adds, so repeated calls past 150 leave the value at 150.
        if ((treasuresUntilD10 >= 150) && (day < 11)) SetAchievementToValue("get150trasuresd10", 150f);
    }

    public virtual void StolenTreasures()
    {
        stolenTreasureInRow++;
        // The streak length is used as an absolute value; since SetToValue ignores lower values,
        // the best streak is kept after a reset.
        SetAchievementToValue("escape5", stolenTreasureInRow);
    }

    public virtual void AchievedScore(int score)
    {
        SetAchievementToValue("score10k", score);
    }

    public virtual void Days(int day)
    {
        // The day number is used directly as progress for the day chain.
        SetAchievementToValue("day2", day);
    }

    public virtual void HaveSomeArrows(ArrowTypes aType)
    {
        switch (aType)
        {
            case ArrowTypes.normal:
                // Progress mirrors the current ammunition for this arrow type, indexed by the
                // enum's integer value; only a count above the stored one counts.
                SetAchievementToValue("have100normal", GameManager.GetInstance().ammunition[(int)aType]);
                break;
            case ArrowTypes.multi:
                SetAchievementToValue("have100double", GameManager.GetInstance().ammunition[(int)aType]);
                break;
            case ArrowTypes.fire:
                SetAchievementToValue("have100fire", GameManager.GetInstance().ammunition[(int)aType]);
                break;
            case ArrowTypes.metal:
                SetAchievementToValue("have100metal", GameManager.GetInstance().ammunition[(int)aType]);
                break;
            case ArrowTypes.heavy:
                SetAchievementToValue("have100heavy", GameManager.GetInstance().ammunition[(int)aType]);
                break;
            default:
                break;
        }
    }

    public virtual void IncreaseTotalMinutes()
    {
        // Each call adds a quarter, so four calls add 1.
        AddProgressToAchievement("playfor20m", 15f / 60f);
    }

    public virtual void DoubleCombo()
    {
        // Shows the localized combo label with its bonus, then adds that same bonus to the score.
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0",Localization.ins.GetLabel("COMBO2")), "\r\n^1+2500"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(2500);
        AddProgressToAchievement("doublecombo20", 1f);
    }

    public virtual void TripleCombo()
    {
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("COMBO3")), "\r\n^1+7500"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(7500);
        AddProgressToAchievement("triplecombo20", 1f);
    }

    public virtual void QuadCombo()
    {
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("COMBO4")), "\r\n^1+12500"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(12500);
        AddProgressToAchievement("quadcombo20", 1f);
    }

    /// <summary>
    /// Combos of five and up give score and a display but no achievement progress.
    /// </summary>
    public virtual void QuintupleCombo()
    {
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("COMBO5")), "\r\n^1+15000"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(15000);
    }

    public virtual void HextupleCombo()
    {
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("COMBO6")), "\r\n^1+17500"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(17500);
    }

    public virtual void SeptupleCombo()
    {
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("COMBO7")), "\r\n^1+20000"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(20000);
    }

    public virtual void OctupleCombo()
    {
        AlertDisplay.GetInstance().DisplayCombo(RuntimeServices.op_Addition(RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("COMBO8")), "\r\n^1+25000"), new Vector3(0f, 0f, 0f));
        GameManager.GetInstance().AddToScore(25000);
    }

    /// <summary>
    /// Clears only the per-day counters read by PigKill and the getters; the range counters are
    /// kept.
    /// </summary>
    public virtual void ResetDailyCounters()
    {
        dailyDeadPigs = 0;
        dailyBalloons = 0;
    }

    public virtual void ResetStolenTreasures()
    {
        stolenTreasureInRow = 0;
    }

    public virtual Achievement[] GetAchievements()
    {
        // Sized from the inspector array, which matches the dictionary's count because Awake added
        // every element.
        Achievement[] achvs = new Achievement[achievements.Length];

        int i = 0;
        // Follows the dictionary's enumeration order, not the order of the inspector array.
        foreach (string k in myAchievements.Keys)
        {
            achvs[i] = myAchievements[k];
            i++;
        }
        return achvs;
    }

    public virtual int GetDailyPigs()
    {
        return dailyDeadPigs;
    }

    public virtual int GetDailyBalloons()
    {
        return dailyBalloons;
    }
    
} 
