// Stands in for the Swarm service (sign-in, leaderboards, achievements), written from the game's calls (GameManager,
// Spawn, FinalBoss, Achievement, ButtonGC, ButtonGCLDBRD, InvalidUserPanel). Nothing remote: showLogin signs in the
// user named by the environment variable SWARM_USER, or cancels where it is unset; ranks come from this run's
// scores; the screens print a line. A test's reset (EngineHost.Resetting) clears all of it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Swarm
{
    static bool initialized;
    internal static string user;

    static Swarm() { EngineHost.Resetting += () => { initialized = false; user = null; }; }

    public static void enableAlternativeMarketCompatability() { }

    /// <summary>
    /// appId and key are ignored, and any values mark the service as initialized.
    /// </summary>
    public static void init(int appId, string key) { initialized = true; }

    public static void disableNotificationPopups() { }

    public static bool isInitialized() { return initialized; }

    public static bool isLoggedIn() { return user != null; }

    public static void showLogin()
    {
        SwarmLoginManager.Send(SwarmLoginManager.LoginStatus.LOGIN_STARTED);
        string name = Environment.GetEnvironmentVariable("SWARM_USER");
        user = string.IsNullOrEmpty(name) ? null : name;
        SwarmLoginManager.Send(user != null ? SwarmLoginManager.LoginStatus.LOGIN_SUCCEEDED : SwarmLoginManager.LoginStatus.LOGIN_CANCELED);
    }

    public static void showAchievments() { Debug.Log("[Swarm] achievements screen"); }

    public static void showDashboard() { Debug.Log("[Swarm] dashboard screen"); }
}

public static class SwarmLoginManager
{
    public enum LoginStatus { LOGIN_STARTED, LOGIN_SUCCEEDED, LOGIN_CANCELED, USER_LOGGED_OUT }

    static readonly List<Action<int>> listeners = new List<Action<int>>();

    static SwarmLoginManager() { EngineHost.Resetting += listeners.Clear; }

    public static void addLoginListener(Action<int> listener) { listeners.Add(listener); }

    internal static void Send(LoginStatus status)
    {
        foreach (Action<int> listener in listeners.ToArray()) listener((int)status);
    }
}

public static class SwarmActiveUser
{
    public static string getUsername() { return Swarm.user; }
}

public static class SwarmLeaderboard
{
    static readonly List<KeyValuePair<int, float>> scores = new List<KeyValuePair<int, float>>();

    static SwarmLeaderboard() { EngineHost.Resetting += scores.Clear; }

    public static void submitScore(int leaderboardId, float score) { scores.Add(new KeyValuePair<int, float>(leaderboardId, score)); }

    public static void submitScoreGetRank(int leaderboardId, float score, Action<int> callback)
    {
        submitScore(leaderboardId, score);
        callback(1 + scores.Count(s => s.Key == leaderboardId && s.Value > score));
    }

    public static void showLeaderboard(int leaderboardId) { Debug.Log("[Swarm] leaderboard screen " + leaderboardId); }
}

public static class SwarmAchievement
{
    static readonly HashSet<int> unlocked = new HashSet<int>();

    static SwarmAchievement() { EngineHost.Resetting += unlocked.Clear; }

    public static void unlockAchievement(int id)
    {
        unlocked.Add(id);
        Debug.Log("[Swarm] achievement unlocked " + id);
    }
}
