// The first scene (the persistent managers), the main menu and the prefabs they use.
using UnityEngine;

static class Boot
{
    /// <summary>
    /// Register fills these before it registers the two scenes, and FirstScene reads them to wire
    /// the managers. So they are set by the time either scene is built.
    /// </summary>
    public static GameObject Mask, BlackMask, Hand, AlertLabel, AchievementBadge;
    public static ParticleEffect[] Effects;

    public static void Register()
    {
        Mask = Make.Prefab(null, () => Screen("Mask"));
        BlackMask = Make.Prefab(null, () => Screen("BlackMask"));
        // This sprite prefab gets no field of its own. It reaches the game only through the Hand
        // builder's closure, which passes its transform to PointingHand as handObject.
        GameObject handSprite = Make.Prefab(null, () => { GameObject g = Make.Obj("Hand"); g.Sprite(); return g; });
        Hand = Make.Prefab(null, () => { GameObject g = Make.Obj("PointingHand", tag: "mightyhand"); g.Add<PointingHand>(p => p.handObject = handSprite.transform); return g; });
        AlertLabel = Make.Prefab(null, () => { GameObject g = Make.Obj("AlertLabel"); g.Text(); return g; });
        AchievementBadge = Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj("AchievementBadge");
            g.Sprite();
            Make.Obj("Label", g.transform).Text();
            return g;
        });
        // Builds one ParticleEffect per id of Data.Particles, in the same order. Each one gets its
        // own prefab named "FX_" plus the id, such as "FX_GAS_LEAK" for GAS_LEAK.
        Effects = System.Array.ConvertAll(Data.Particles, id => new ParticleEffect
        {
            id = id,
            pfx = Make.Prefab(null, () => { GameObject g = Make.Obj("FX_" + id); g.Add<ParticleSystem>(); return g; })
        });
        // Registered by path and not stored. Its name matches "invalid_user", the first entry of
        // Data.PanelIds, which is how PanelManager knows it.
        Make.Prefab("Panels/invalid_user", () =>
        {
            GameObject g = Make.Obj("invalid_user");
            Make.Obj("Message", g.transform, 0, 100, -1).Text("This user name is not allowed. Please sign in with another name.");
            InvalidUserPanel panel = g.Add<InvalidUserPanel>();
            panel.okButton = Make.Button<ButtonInvalidUser>("ButtonInvalidUser", g.transform, 0, -200, -2).transform;
            return g;
        });
        // Game.FirstScene ("_init") builds the managers that persist, and "_menu" builds the main
        // menu.
        EngineHost.RegisterScene(Game.FirstScene, FirstScene);
        EngineHost.RegisterScene("_menu", Menu);
    }

    /// <summary>
    /// Mask and BlackMask both come from here, so they are alike: an opaque black quad scaled to
    /// 2048 by 1536.
    /// </summary>
    static GameObject Screen(string name)
    {
        GameObject g = Make.Obj(name);
        g.transform.localScale = new Vector3(2048, 1536, 1);
        g.Add<Renderer>(r => r.material.color = new Color(0, 0, 0, 1));
        return g;
    }

    static void FirstScene()
    {
        GameObject gm = Make.Obj("GameManager");
        // The masks are handed over as transforms of the prefabs built in Register. The day length
        // starts at 60.
        gm.Add<GameManager>(m => { m.mask = Mask.transform; m.blackMask = BlackMask.transform; m.initialDayLength = 60; });
        // The camera is a child of GameManager at z -500, so it sits in front of the menu items at
        // z -10 and the sprites at z 5.
        GameObject cam = Make.Obj("tk2dCamera", gm.transform, 0, 0, -500);
        cam.Add<Camera>();
        cam.Add<tk2dCamera>();
        Make.Obj("ParticleFX", gm.transform).Add<ParticleFX>(p => p.particleEffects = Effects);
        Make.Obj("AlertDisplay", gm.transform).Add<AlertDisplay>(a => { a.theLabel = AlertLabel.transform; a.theAchievementBadge = AchievementBadge.transform; });
        // PanelManager gets the Data.Panels list, whose every entry targets Anchor_MC. It is a
        // root object, not a child of GameManager.
        Make.Obj("PanelManager").Add<PanelManager>(p => { p.panels = Data.Panels(); p.theHand = Hand.transform; });
        Make.Obj("TouchManager").Add<TouchManager>();
        Make.Obj("GameAudioManager").Add<GameAudioManager>(a => a.AudioClips = Data.Clips());
        Make.Obj("AchievementManager").Add<AchievementManager>(a => a.achievements = Data.Achievements());
        Make.Obj("Monetization").Add<Monetization>();
        Make.Obj("Init").Add<Init>();
    }

    // A main-menu button of one level: shown at visible, hidden (and out of sight) at hidden.
    static T Level<T>(string name, Transform holder, string tag, float x, float y, bool shown) where T : MenuButtonBase
    {
        // The hidden spot keeps x and only drops y to -1100. So showing or hiding a level moves
        // its buttons straight up or down.
        Vector3 visible = new Vector3(x, y, -10), hidden = new Vector3(x, -1100, -10);
        // A level's button is 360 by 120. If it starts hidden, it is built at y -1100 instead of
        // its visible y.
        T b = Make.Button<T>(name, holder, x, shown ? y : -1100, -10, 360, 120, tag);
        b.visibleDestPos = visible;
        b.hiddenDestPos = hidden;
        // A hidden button is also made fully transparent. For example, MenuButtonContinue starts
        // at (0, -1100, -10) with alpha 0 and has (0, 50, -10) as visibleDestPos.
        if (!shown) b.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
        return b;
    }

    static void Menu()
    {
        Make.Obj("MenuScript").Add<MenuScript>();
        // Anchor_MC sits at (1024, 768), the centre of the 2048 by 1536 area the masks cover. The
        // buttons below are placed relative to it.
        Transform anchor = Make.Obj("Anchor_MC", null, 1024, 768).transform;
        Make.Obj("FluffySleeps", anchor, 600, -500, 5).Add<tk2dSpriteAnimator>();
        Transform holder = Make.Obj("MenuButtons", anchor, tag: "menubuttonholder").transform;
        // The tag groups the buttons by level. Level 1 holds only Play, shown at start. Levels 2
        // and 3 each fill the rows at y 50, -100 and -250 and start hidden.
        Level<ButtonPlay>("ButtonPlay", holder, "menulevel1", 0, -100, true);
        Level<MenuButtonContinue>("MenuButtonContinue", holder, "menulevel2", 0, 50, false).imageDisabled = "btn_continue_disabled";
        Level<MenuButtonNew>("MenuButtonNew", holder, "menulevel2", 0, -100, false);
        Level<MenuButtonBack>("MenuButtonBack", holder, "menulevel2", 0, -250, false);
        Level<MenuButtonNewStart>("MenuButtonNewStart", holder, "menulevel3", 0, 50, false);
        Level<MenuButtonNewReset>("MenuButtonNewReset", holder, "menulevel3", 0, -100, false);
        Level<MenuButtonBackNewGame>("MenuButtonBackNewGame", holder, "menulevel3", 0, -250, false);
        // The corner buttons are 140 by 140 with no level tag and are always shown. Three sit at
        // bottom left, three at bottom right, and one in each top corner.
        Make.Button<ButtonOptions>("ButtonOptions", holder, -880, -640, -10, 140, 140);
        Make.Button<ButtonCredits>("ButtonCredits", holder, -720, -640, -10, 140, 140);
        Make.Button<ButtonHelpScreens>("ButtonHelpScreens", holder, -560, -640, -10, 140, 140);
        Make.Button<ButtonAchievements>("ButtonAchievements", holder, 560, -640, -10, 140, 140);
        Make.Button<ButtonGC>("ButtonGC", holder, 720, -640, -10, 140, 140);
        Make.Button<ButtonGCLDBRD>("ButtonGCLDBRD", holder, 880, -640, -10, 140, 140);
        Make.Button<ButtonMoreGames>("ButtonMoreGames", holder, 880, 640, -10, 140, 140);
        Make.Button<ButtonViewMovie>("ButtonViewMovie", holder, -880, 640, -10, 140, 140);
    }
}
