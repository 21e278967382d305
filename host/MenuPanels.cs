// The menu's panels (Panels/<id>): options, credits, help pages and achievements, with what their scripts look up.
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers the menu panels as prefabs under Panels/&lt;id&gt;, each built from Make calls with
/// its script's fields pointed at the children it made. Rows and lines the panels copy (credits
/// line, achievement row) are built as unregistered prefabs and passed in by reference. Slider
/// builds the two option sliders, each a 600-wide bar with a draggable knob.
/// </summary>
static class MenuPanels
{
    /// <summary>
    /// Split on '|' into one credits line per piece: each "||" gives an empty line between blocks,
    /// and the trailing '|' adds one empty last line.
    /// </summary>
    const string Credits = "BOOM OR DIE|The balloon pigs||Game scripts|from the first commit||Stand-ins, start and tests|made by this project's team|"
        + "to run the game without Unity||Art and sound|blank in this build||Thank you for playing!|";

    public static void Register()
    {
        Make.Prefab("Panels/OptionsPanel", () =>
        {
            GameObject g = Make.Obj("OptionsPanel");
            GameObject group = Make.Obj("ControlRadioGroup", g.transform, 0, 60, -1);
            // Two radio buttons 300 apart, ControlDrag at x -150 and ControlAnywhere at x 150,
            // using the radio_n and radio_a images for off and on.
            group.Add<GenericRadioGroup>(r => r.Buttons = new[] { "ControlDrag", "ControlAnywhere" }.Select((n, i) => Make.Button<GenericRadioButton>(n, group.transform,
                300 * i - 150, 0, 0, 240, 100, null, b => { b.disabled = false; b.radioNormal = "radio_n"; b.radioSelected = "radio_a"; })).ToArray());
            g.Add<OptionsPanel>(p =>
            {
                // The music slider sits at y 350 and the sfx slider 150 below it.
                p.musicSlider = Slider("Music", g.transform, 350);
                p.sfxSlider = Slider("Sfx", g.transform, 200);
                p.ctrlRadioGroup = group.transform;
                p.bloodSwitch = Make.Button<ViolenceSwitch>("ViolenceSwitch", g.transform, 0, -250, -1, 200, 100, null, s => { s.imageNormal = "switch_off"; s.imageSelected = "switch_on"; }).transform;
                p.okButton = Make.Button<ButtonOK>("ButtonOK", g.transform, 0, -420, -1).transform;
            });
            return g;
        });

        // Not registered under a path; CreditsPanel gets it as textLinePrefab for its text lines.
        GameObject line = Make.Prefab(null, () => { GameObject l = Make.Obj("CreditsLine"); l.Text(); return l; });
        Make.Prefab("Panels/CreditsPanel", () =>
        {
            GameObject g = Make.Obj("CreditsPanel");
            Transform ok = Make.Button<ButtonOK>("ButtonCreditsOK", g.transform, 0, -500, -5).transform;
            // Each credits piece becomes a TextLines whose id is that text.
            g.Add<CreditsPanel>(c => { c.okButton = ok; c.textLinePrefab = line.transform; c.theText = Credits.Split('|').Select(t => new TextLines { id = t }).ToArray(); });
            return g;
        });

        Make.Prefab("Panels/MainMenuHelpPanel", () =>
        {
            GameObject g = Make.Obj("MainMenuHelpPanel");
            Transform content = Make.Obj("HelpPages", g.transform, 0, 0, -5).transform;
            // Drops the first five characters of each id and turns underscores into spaces, so an
            // id such as help_fire_arrow becomes "fire arrow"; an id shorter than five characters
            // makes Substring throw.
            string[] topics = Data.HelpPanelIds.Select(id => id.Substring(5).Replace('_', ' ')).ToArray();
            for (int i = 0; i < topics.Length; i++)
            {
                // Pages sit 2048 apart on x, page i at i * 2048 inside HelpPages.
                GameObject page = Make.Obj("HelpPage" + (i + 1), content, i * 2048, 0, 0);
                page.Sprite();
                // E.g. the second of five pages reads "Help 2/5: " followed by its topic.
                Make.Obj("Label", page.transform, 0, 400, -1).Text("Help " + (i + 1) + "/" + topics.Length + ": " + topics[i]);
            }
            GameObject dot = Make.Obj("PagerItem", Make.Obj("Pager", g.transform, 0, -560, -6).transform);
            dot.Sprite();
            Transform ok = Make.Button<ButtonOK>("ButtonHelpOK", g.transform, 800, -560, -7).transform;
            // Only one PagerItem dot is built; itemNumber gives the script the page count.
            g.Add<MainMenuHelpScreens>(h => { h.okButton = ok; h.content = content; h.pagerItem = dot.transform; h.itemNumber = topics.Length; });
            return g;
        });

        GameObject row = Make.Prefab(null, () =>
        {
            GameObject r = Make.Obj("AchievementItem");
            r.Sprite();
            GameObject badge = Make.Obj("Badge", r.transform, -500, 0, -1);
            badge.Sprite();
            // The shadow sits 4 right and 4 down from the label and one step further back in z, so
            // the label is drawn over it.
            tk2dTextMesh shadow = Make.Obj("LabelShadow", r.transform, -396, -4, -1).Text();
            tk2dTextMesh label = Make.Obj("Label", r.transform, -400, 0, -2).Text();
            r.Add<AchievementItem>(a => { a.badge = badge.transform; a.labelMesh = label; a.labelShadowMesh = shadow; a.badgeImageOff = "badge_off"; a.badgeImageOn = "badge_on"; });
            return r;
        });
        Make.Prefab("Panels/AchievementsPanel", () =>
        {
            GameObject g = Make.Obj("AchievementsPanel");
            Transform holder = Make.Obj("ItemHolder", g.transform, 0, 0, -2).transform;
            g.Add<AchievementsPanel>(p =>
            {
                p.itemPrefab = row.transform;
                p.itemHolder = holder;
                // Two identical hide buttons at x -300 and 300.
                p.button1 = Make.Button<ButtonHideAchievements>("ButtonHideAchievements1", g.transform, -300, 0, -3).transform;
                p.button2 = Make.Button<ButtonHideAchievements>("ButtonHideAchievements2", g.transform, 300, 0, -3).transform;
            });
            return g;
        });
    }

    // A slider from its left end (x -300) to its right end (x 300), with its knob.
    static Transform Slider(string name, Transform panel, float y)
    {
        // The slider object is placed at its left end (x -300), and its 600-wide sliced sprite
        // spans to x 300.
        GameObject s = Make.Obj(name + "Slider", panel, -300, y, -1);
        s.Add<tk2dSlicedSprite>(d => d.dimensions = new Vector2(600, 60));
        // The knob starts at the slider's origin, the left end; its 100 by 100 box is what gets
        // dragged.
        GameObject knob = Make.Obj(name + "Knob", s.transform, 0, 0, -1);
        knob.Sprite();
        knob.Box(100, 100);
        knob.Add<Knob>();
        // Added after the knob exists so knobSprite can point at it.
        s.Add<GenericSlider>(d => d.knobSprite = knob.transform);
        return s.transform;
    }
}
