// The panels of a day's end and of the pause (Panels/<id>): NextDayPanel with its counters, GameOverPanel, PausePanel
// (a sidebar on the left, slid off when hidden), ConfirmPanel, and the falling stars the counters show.
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers the end-of-day, game-over, pause and confirm panels as prefabs under
/// Panels/&lt;id&gt;. One falling-stars particle prefab is built first and shared by the day and
/// game-over panels. ConfirmPanel is built through Shops.Confirm, with a yes and a no button.
/// </summary>
static class PlayPanels
{
    public static void Register()
    {
        // Tagged particle and unregistered; both result panels get this same prefab as
        // particleEffect.
        Transform stars = Make.Prefab(null, () => { GameObject g = Make.Obj("FallingStars", tag: "particle"); g.Add<ParticleSystem>(); return g; }).transform;

        Make.Prefab("Panels/NextDayPanel", () =>
        {
            GameObject g = Make.Obj("NextDayPanel");
            Transform t = g.transform;
            // Six captioned rows 110 apart, from y 300 down to y -250.
            Transform[] items = new[] { "Lost treasures", "Balloons", "Pigs", "Coins", "Score", "Rank" }
                .Select((caption, i) => Make.Obj("Item" + i, t, -250, 300 - i * 110, -2).Text(caption).transform).ToArray();
            g.Add<NextDayPanel>(p =>
            {
                p.items = items;
                // One value label per row, 550 to the right of its caption; labels[i] belongs to
                // items[i].
                p.labels = items.Select(item => Make.Obj("Label", item, 550, 0).Text()).ToArray();
                p.titleLabel = Make.Obj("Title", t, 0, 450, -2).Text();
                p.particleEffect = stars;
                p.homeButton = Make.Button<ButtonMenuNextDay>("ButtonMenuNextDay", t, -450, -420, -2).transform;
                p.restartButton = Make.Button<ButtonRestartNextDay>("ButtonRestartNextDay", t, 0, -420, -2).transform;
                p.nextButton = Make.Button<ButtonNext>("ButtonNext", t, 450, -420, -2).transform;
            });
            return g;
        });

        Make.Prefab("Panels/GameOverPanel", () =>
        {
            GameObject g = Make.Obj("GameOverPanel");
            Transform t = g.transform;
            g.Add<GameOverPanel>(p =>
            {
                p.label = Make.Obj("Title", t, 0, 350, -2).Text("Game over");
                p.coinLabel = Make.Obj("CoinLabel", t, 0, 0, -2).Text();
                p.particleEffect = stars;
                p.homeButton = Make.Button<ButtonMenuGameOver>("ButtonMenuGameOver", t, -250, -350, -2).transform;
                p.restartButton = Make.Button<ButtonRestartGameOver>("ButtonRestartGameOver", t, 250, -350, -2).transform;
            });
            return g;
        });

        Make.Prefab("Panels/PausePanel", () =>
        {
            GameObject g = Make.Obj("PausePanel");
            Transform t = g.transform;
            // PausePanel gets no fields here; its five buttons form a column at x -800, 200 apart.
            g.Add<PausePanel>();
            Make.Button<ButtonBackToGame>("ButtonBackToGame", t, -800, 400, -2);
            Make.Button<ButtonRestart>("ButtonRestart", t, -800, 200, -2);
            Make.Button<ButtonMenu>("ButtonMenu", t, -800, 0, -2);
            Make.Button<ButtonArrowShopPause>("ButtonArrowShopPause", t, -800, -200, -2);
            Make.Button<ButtonCoinshop>("ButtonCoinshop", t, -800, -400, -2);
            return g;
        });

        // Empty text and a no button, so ConfirmYes sits at x -200 and ConfirmNo at 200.
        Shops.Confirm("ConfirmPanel", "", true);
    }
}
