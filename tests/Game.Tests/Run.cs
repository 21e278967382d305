// Starts the game as the host does (its scenes, its frame loop), with fresh preferences, for one test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    public static string Prefs;

    /// <summary>Boots to the main menu; prefs names a preferences file to keep, else a new empty one.</summary>
    public static void Boot(string swarmUser = null, string prefs = null)
    {
        EngineHost.Reset();
        EngineHost.Echo = false;
        // Each boot gets its own file, so tests never share preferences; passing prefs reopens a
        // run's file after a restart.
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "boom-test-" + Guid.NewGuid().ToString("N") + ".txt");
        Environment.SetEnvironmentVariable("GAME_PREFS", Prefs);
        // A null value removes the variable, so no user is left over from an earlier test.
        Environment.SetEnvironmentVariable("SWARM_USER", swarmUser);
        // A fixed seed makes the spawns repeat from run to run.
        UnityEngine.Random.seed = 7;
        Game.Register();
        EngineHost.Boot(Game.FirstScene);
        Player.Wait(3);
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject g = GameObject.Find(name);
        return g == null ? null : g.GetComponent<T>();
    }

    /// <summary>No script threw.</summary>
    public static void Clean() { Assert.Empty(EngineHost.Errors.Select(e => e.ToString())); }
}
