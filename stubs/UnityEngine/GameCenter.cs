// Stands in for Unity's Game Center platform, written from the game's one call (MenuScript.NewGameReset):
// ResetAllAchievements calls back with true at once, as there is nothing remote to reset.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback) { callback(true); }
    }
}
