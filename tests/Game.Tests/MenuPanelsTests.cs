/*
 * Opens the menu's panels the way a player does: options, achievements, help pages, credits with
 * the back key, and a panel reached after leaving a paused game. Settings survive across runs
 * because Application.Quit writes the prefs to Run.Prefs and Run.Boot reads that file back, one
 * type|key|value entry per line. Sprite state is checked by comparing a sprite id against the id
 * that its own collection gives for a name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu's panels, opened and used as a player does.
public class MenuPanelsTests
{
    [Fact]
    public void OptionsAreSavedAndShownAtTheNextStart()
    {
        Run.Boot();
        Player.Tap("ButtonOptions");
        Player.Wait(1);
        // Dragging the knob 600 units to the left takes the music volume down to 0.
        Player.Drag("MusicKnob", -600, 0);
        Player.Tap("ViolenceSwitch");
        Player.Tap("ControlAnywhere");
        Player.Tap("ButtonOK");
        Player.Wait(1);
        Assert.Equal(0, GameAudioManager.GetInstance().GetMusicVolume());
        Assert.Equal(1, GameManager.GetInstance().violence);
        Application.Quit();
        // The saved file is expected to hold a float music volume of 0 and ints for violence and
        // for the second control choice.
        Assert.Subset(File.ReadAllLines(Run.Prefs).ToHashSet(), new[] { "f|musicVolume|0", "i|violence|1", "i|defaultControl|1" }.ToHashSet());

        Run.Boot(prefs: Run.Prefs);
        Player.Tap("ButtonOptions");
        Player.Wait(1);
        tk2dSprite blood = Run.Find<tk2dSprite>("ViolenceSwitch");
        Assert.Equal(blood.GetSpriteIdByName("switch_on"), blood.spriteId);
        Assert.Equal(1, Run.Find<GenericRadioGroup>("ControlRadioGroup").GetSelectedIndex());
        Assert.Equal(0.75f, Run.Find<GenericSlider>("MusicSlider").GetValue()); // GameManager.InitAll: the billing plug-in's music-on wins at start
        Run.Clean();
    }

    [Fact]
    public void AchievementsListEveryAchievementAndAReachedOneAsReached()
    {
        string prefs = Path.GetTempFileName();
        // A prefs file with shoot5 progress at 5 is enough for Sharpshooter, the first item, to
        // show as reached.
        File.WriteAllText(prefs, "f|shoot5|5\n");
        Run.Boot(prefs: prefs);
        Player.Tap("ButtonAchievements");
        Player.Wait(1);
        AchievementItem first = Run.Find<AchievementItem>("AchievementItem(Clone)");
        tk2dSprite badge = first.badge.GetComponent<tk2dSprite>();
        Assert.Equal("Sharpshooter", first.labelMesh.text);
        Assert.Equal(badge.GetSpriteIdByName("badge_on"), badge.spriteId);
        // Eight upward drags of 250 scroll the list, after which the log must carry the name and
        // description of every achievement the manager holds.
        for (int i = 0; i < 8; i++) { Player.Drag("ItemHolder", 0, 250); Player.Wait(1); }
        foreach (Achievement a in AchievementManager.GetInstance().achievements)
            Assert.Contains(EngineHost.Log, l => l.StartsWith("Achievement name: " + a.name + ", Achievement description: " + a.description));
        Run.Clean();
    }

    [Fact]
    public void HelpPagesMoveOnePagePerSwipeAndThePagerMarksIt()
    {
        Run.Boot();
        Player.Tap("ButtonHelpScreens");
        Player.Wait(1);
        Player.Drag("HelpPage1", -900, 0);
        Player.Wait(1);
        // One 900-unit swipe to the left moves exactly one page, leaving page 2 at x 1024.
        Assert.Equal(1024, GameObject.Find("HelpPage2").transform.position.x, 1);
        Transform pager = GameObject.Find("Pager").transform;
        int active = pager.GetChild(0).GetComponent<tk2dSprite>().GetSpriteIdByName("pager_a");
        // Only pager child 1, the second page's mark, may show the active sprite.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, pager.childCount).Where(i => pager.GetChild(i).GetComponent<tk2dSprite>().spriteId == active));
        Run.Clean();
    }

    [Fact]
    public void BackKeyClosesAPanelAndOnTheBareMenuEndsTheRun()
    {
        Run.Boot();
        Player.Tap("ButtonCredits");
        Player.Wait(2);
        Assert.Contains(EngineHost.SceneObjects, g => g.name == "CreditsLine(Clone)" && g.GetComponent<tk2dTextMesh>().text == "BOOM OR DIE");
        Player.Key(KeyCode.Escape);
        Player.Wait(1);
        // The first Escape closes the credits panel but must not quit.
        Assert.Null(GameObject.Find("CreditsPanel(Clone)"));
        Assert.False(EngineHost.QuitRequested);
        Time.fixedDeltaTime = 0.1f; // a phone that draws more frames than it steps its physics
        Player.Key(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
        Run.Clean();
    }

    // Back in the menu from a paused game: a menu panel closes back to a working menu, not to a still paused one.
    [Fact]
    public void AMenuPanelAfterLeavingAPausedGameClosesBackToTheMenu()
    {
        IngameTests.Play();
        Player.Tap("ButtonPause");
        Player.Wait(1);
        Player.Tap("ButtonMenu");
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(3);
        Assert.Equal("_menu", Application.loadedLevelName);
        Player.Tap("ButtonOptions");
        Player.Wait(1);
        Player.Tap("ButtonOK");
        Player.Wait(1);
        // Leaving the panel must restore both the MENU state and a normal timeScale of 1.
        Assert.Equal((GameManager.GameState.MENU, 1f), (GameManager.GetInstance().State, Time.timeScale));
        Run.Clean();
    }
}
