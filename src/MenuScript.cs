/*
 * Drives the main menu scene. Start resets the time scale and manager state, starts the menu
 * music, hides the black mask and restarts the sleeping animation. ContinueGame, NewGame and
 * NewGameReset each return early unless the manager's gameEnabled is set. Otherwise they switch to
 * TRANSITION, fade the menu music and load _ingame. They differ in how much saved progress they
 * clear first: nothing, the run's counters, or a full wipe of help flags, arrow stock and
 * achievements.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Boo.Lang;
using Holoville.HOTween;
using Holoville.HOTween.Core;
[Serializable]
public class MenuScript : MonoBehaviour {
    public virtual void Start() {
        // Restores normal speed in case an earlier scene changed it.
        Time.timeScale = 1;
        GameManager.GetInstance().Reset();
        GameAudioManager.GetInstance().PlaySound("MENUMUSIC", true);
        GameManager.GetInstance().ResetRewardedAmmunition();
        // The MENU state and the first-launch event wait until the mask has finished hiding. An
        // isFirstRun of -1 marks the event as not yet logged.
        GameManager.GetInstance().HideBlackMask(new BooCallable(()=>{
            GameManager.GetInstance().State = GameManager.GameState.MENU;
            if (GameManager.GetInstance().isFirstRun == -1) {
                FlurryAndroid.logEvent("app_launch");
                GameManager.GetInstance().isFirstRun = 0;
            }
        }));
        {
            GameObject fluffySleeps = GameObject.Find("FluffySleeps");
            if (fluffySleeps != null) {
                tk2dSpriteAnimator sleepingFluffySpriteAnimator = (tk2dSpriteAnimator)fluffySleeps.GetComponent(typeof(tk2dSpriteAnimator));
                if (sleepingFluffySpriteAnimator != null) {
                    Debug.Log("FLUFFFFFFFFFFFFFFFFFFFFFFYYYYYY    TIMESCALE: " + Time.timeScale);
                    // Stop before Play makes the menusleep clip restart from its beginning.
                    sleepingFluffySpriteAnimator.Stop();
                    sleepingFluffySpriteAnimator.Play("menusleep");
                }
            }
        }
        GameManager.GetInstance().CheckUser();
    }
    public virtual void ContinueGame() {
        if (!GameManager.GetInstance().gameEnabled) {
            return;
        }
        GameManager.GetInstance().State = GameManager.GameState.TRANSITION;
        GameAudioManager.GetInstance().RemoveSource("MENUMUSIC", 0.8f);
        // Continue keeps saved progress: day count and score are left as they are.
        GameManager.GetInstance().InitAll();
        GameManager.GetInstance().LoadLevel("_ingame");
    }
    public virtual void NewGame() {
        if (!GameManager.GetInstance().gameEnabled) {
            return;
        }
        GameManager.GetInstance().State = GameManager.GameState.TRANSITION;
        GameAudioManager.GetInstance().RemoveSource("MENUMUSIC", 0.8f);
        // A new game clears stolen treasures, day count and score, then saves. Help flags and
        // arrow prefs are left untouched.
        PlayerPrefs.SetInt("stolenTreasures", 0);
        GameManager.GetInstance().InitAll();
        GameManager.GetInstance().dayCount = 0;
        GameManager.GetInstance().score = 0;
        GameManager.GetInstance().SavePrefs();
        GameManager.GetInstance().LoadLevel("_ingame");
    }
    public virtual void NewGameReset() {
        if (!GameManager.GetInstance().gameEnabled) {
            return;
        }
        GameManager.GetInstance().State = GameManager.GameState.TRANSITION;
        GameAudioManager.GetInstance().RemoveSource("MENUMUSIC", 0.8f);
        // The achievement reset is asynchronous. The local AchievementManager is cleared only if
        // Game Center reports success, which can happen after the scene load below.
        GameCenterPlatform.ResetAllAchievements((resetResult)=>{
            if (resetResult) {
                AchievementManager.GetInstance().ResetAll();
            }
        });
        // Every help_ flag and the practice and food flags go back to 0.
        PlayerPrefs.SetInt("help_controls", 0);
        PlayerPrefs.SetInt("help_ammo_pack", 0);
        PlayerPrefs.SetInt("help_laser_guide", 0);
        PlayerPrefs.SetInt("help_double_arrow", 0);
        PlayerPrefs.SetInt("help_fluffy_fly", 0);
        PlayerPrefs.SetInt("help_fire_arrow", 0);
        PlayerPrefs.SetInt("help_life_addon", 0);
        PlayerPrefs.SetInt("help_fluffy_fire", 0);
        PlayerPrefs.SetInt("help_coins_addon", 0);
        PlayerPrefs.SetInt("help_metal_arrow", 0);
        PlayerPrefs.SetInt("help_heavy_arrow", 0);
        PlayerPrefs.SetInt("ArrowShopOnDay2", 0);
        PlayerPrefs.SetInt("gun_practice", 0);
        PlayerPrefs.SetInt("fluffy_practice", 0);
        PlayerPrefs.SetInt("fluffy_food", 0);
        // Arrow stock resets to 10 normal arrows. The other arrow types get an amount of -1, and
        // every arrow status becomes 0.
        PlayerPrefs.SetFloat("arrowNormalAmount", 10);
        PlayerPrefs.SetFloat("arrowMultiAmount", -1);
        PlayerPrefs.SetFloat("arrowFireAmount", -1);
        PlayerPrefs.SetFloat("arrowMetalAmount", -1);
        PlayerPrefs.SetFloat("arrowHeavyAmount", -1);
        PlayerPrefs.SetInt("arrowNormalStatus", 0);
        PlayerPrefs.SetInt("arrowMultiStatus", 0);
        PlayerPrefs.SetInt("arrowFireStatus", 0);
        PlayerPrefs.SetInt("arrowMetalStatus", 0);
        PlayerPrefs.SetInt("arrowHeavyStatus", 0);
        PlayerPrefs.SetInt("stolenTreasures", 0);
        PlayerPrefs.SetInt("flies", 0);
        // Writes these keys to disk before InitAll reads the game state back.
        PlayerPrefs.Save();
        GameManager.GetInstance().InitAll();
        GameManager.GetInstance().dayCount = 0;
        GameManager.GetInstance().score = 0;
        // Coin purchases are restored after the wipe and before the final SavePrefs.
        GameManager.GetInstance().RestoreAllCoinPurchases();
        GameManager.GetInstance().SavePrefs();
        GameManager.GetInstance().LoadLevel("_ingame");
    }
}
