/*
 * Holds one achievement's settings and its running progress, saved under its id in PlayerPrefs.
 * AddToProgress and SetToValue only move progress up and clamp it to targetProgress. The first
 * time the target is met, the achievement is marked reached and a badge is shown. Both methods
 * return whether a nextLevel id is set, so a caller can walk a chain of levels.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievement
{
    public string id;

    public int swarmID;

    public string name;

    public string description;

    public int rewardPoints;

    public float targetProgress;

    public bool hidden;

    /// <summary>
    /// Id of the following level in a chain; the empty string set in the constructor marks the last
    /// level.
    /// </summary>
    public string nextLevel;

    private float currentProgress;

    private bool reached;

    public Achievement()
    {
        nextLevel = string.Empty;
    }

    public virtual float GetCurrentProgress()
    {
        return currentProgress;
    }

    public virtual float GetCurrentProgressInPercent()
    {
        // A zero target gives NaN or infinity here; the negated comparison catches NaN as well as
        // values above 100, so both end up as 100.
        float percent = (this.currentProgress / this.targetProgress * 100f);
        if (!(percent <= 100))
        {
            percent = 100;
        }
        return percent;
    }

    public virtual bool IsReached()
    {
        return reached;
    }

    public virtual bool AddToProgress(float amount)
    {
        // Once the target is met, further calls change nothing, but the return value still depends
        // only on nextLevel.
        if (currentProgress < targetProgress)
        {
            currentProgress = Math.Min(currentProgress + amount, targetProgress);
            PlayerPrefs.SetFloat(id, currentProgress);

            if (currentProgress >= targetProgress && !reached)
            {
                reached = true;

                AlertDisplay.GetInstance().DisplayAchievementBadge(name);
                // The online unlock is sent only for a positive swarmID while Swarm is initialised
                // and logged in.
                if (swarmID > 0 && Swarm.isInitialized() && Swarm.isLoggedIn())
                {
                    SwarmAchievement.unlockAchievement(swarmID);
                }
            }
        }

        return nextLevel != string.Empty;
    }

    public virtual void Reset()
    {
        reached = false;
        currentProgress = 0;
        PlayerPrefs.SetFloat(id, currentProgress);
    }

    public virtual bool SetToValue(float amount)
    {
        // Only raises progress; a smaller amount leaves the stored value as it is.
        if (amount > currentProgress)
        {
            currentProgress = Math.Min(amount, targetProgress);
            PlayerPrefs.SetFloat(id, currentProgress);

            if (currentProgress >= targetProgress && !reached)
            {
                reached = true;

                AlertDisplay.GetInstance().DisplayAchievementBadge(name);
                if (swarmID > 0 && Swarm.isInitialized() && Swarm.isLoggedIn())
                {
                    SwarmAchievement.unlockAchievement(swarmID);
                }
            }
        }

        return nextLevel != string.Empty;
    }

    /// <summary>
    /// Restores a saved value with no clamp, no save and no badge; reached can be set here but is
    /// never cleared.
    /// </summary>
    public virtual void SetProgress(float progress)
    {
        currentProgress = progress;
        if (currentProgress >= targetProgress) reached = true;
    }

    public virtual void ResetProgress()
    {
        currentProgress = 0;
        reached = false;
    }
}
