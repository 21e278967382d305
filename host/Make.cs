// The host's builders: what a Unity scene or prefab file would hold, made in code with the game's components.
using System;
using UnityEngine;

static class Make
{
    /// <summary>An object called name under parent, at local (x, y, z).</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        GameObject g = new GameObject(name);
        if (tag != null) g.tag = tag;
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static tk2dSprite Sprite(this GameObject g) { return g.GetComponent<tk2dSprite>() ?? g.AddComponent<tk2dSprite>(); }

    public static tk2dTextMesh Text(this GameObject g, string text = "")
    {
        tk2dTextMesh t = g.AddComponent<tk2dTextMesh>();
        t.text = text;
        t.Commit();
        return t;
    }

    public static BoxCollider Box(this GameObject g, float w, float h, float d = 1)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.size = new Vector3(w, h, d);
        return b;
    }

    public static Rigidbody Body(this GameObject g, float mass = 1, bool kinematic = false, bool gravity = false)
    {
        return g.Add<Rigidbody>(r => { r.mass = mass; r.isKinematic = kinematic; r.useGravity = gravity; });
    }

    /// <summary>A tappable sprite with the script T (a BasicButton or the like) and a box to hit.</summary>
    public static T Button<T>(string name, Transform parent, float x, float y, float z = 0, float w = 200, float h = 100, string tag = null, Action<T> set = null) where T : Component
    {
        GameObject g = Obj(name, parent, x, y, z, tag);
        g.Sprite();
        g.Box(w, h);
        return g.Add(set);
    }

    /// <summary>A prefab: built as an asset (never awoken, not in the scene), registered for Resources.Load when path is given.</summary>
    public static GameObject Prefab(string path, Func<GameObject> build)
    {
        GameObject g = EngineHost.BuildAsset(build);
        if (path != null) EngineHost.RegisterPrefab(path, g);
        return g;
    }
}
