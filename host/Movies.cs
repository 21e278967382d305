// The movie scenes: the intro cartoon (_cartoon); the winner's film (_winner) has its own issue.
using UnityEngine;

static class Movies
{
    public static readonly string[] Pictures = { "intro1", "intro2", "intro3", "intro4", "intro5", "intro6", "intro7", "intro8" };

    public static void Register()
    {
        RegisterCartoon();
    }

    // IntroScript scrolls two tables and an image holder left, and brings in one Intro/<id> picture every 750/scrollSpeed s.
    static void RegisterCartoon()
    {
        foreach (string id in Pictures) Make.Prefab("Intro/" + id, () => { GameObject g = Make.Obj(id); g.Sprite(); return g; });
        EngineHost.RegisterScene("_cartoon", () =>
        {
            Transform anchor = Make.Obj("Anchor_MC", null, 1024, 768).transform;
            Transform[] tables = { Make.Obj("Table1", anchor, 0, -500, 0).transform, Make.Obj("Table2", anchor, 2048, -500, 0).transform };
            foreach (Transform t in tables) t.gameObject.Sprite();
            Transform holder = Make.Obj("ImageHolder").transform;
            Make.Obj("Intro").Add<IntroScript>(s =>
            {
                s.images = System.Array.ConvertAll(Pictures, id => new IntroImage { id = id });
                s.scrollSpeed = 250;
                s.tables = tables;
                s.imageHolder = holder;
            });
            Make.Button<ButtonSkipIntro>("ButtonSkipIntro", anchor, 860, -660, -100, 240, 120);
        });
    }
}
