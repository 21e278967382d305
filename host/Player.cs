// The typed commands of DESIGN.md, as a player gives them: tap, drag, key escape, wait, look, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// A drag is split into this many Moved touches, so Drag runs DragFrames + 2 frames in all.
    /// </summary>
    const int DragFrames = 10;

    /// <summary>Runs one command line; false when the run should end.</summary>
    public static bool Run(string line)
    {
        // Empty entries are removed, so words may be split by any number of spaces. A blank line
        // does nothing and keeps the run going.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            // The when guards check the word count and parse any numbers. A command with wrong
            // arguments falls through to the help line.
            case "tap" when w.Length == 2: Report(Tap(w[1]), w[1]); break;
            case "drag" when w.Length == 4 && Num(w[2]) is float dx && Num(w[3]) is float dy: Report(Drag(w[1], dx, dy), w[1]); break;
            case "key" when w.Length == 2 && w[1] == "escape": Key(KeyCode.Escape); break;
            case "wait" when w.Length == 2 && Num(w[1]) is float seconds: Wait(seconds); break;
            case "look": Console.Write(Look()); break;
            case "quit": return false;
            default: Console.WriteLine("? commands: tap NAME | drag NAME DX DY | key escape | wait SECONDS | look | quit"); break;
        }
        // Even after a handled command, the run ends once the game itself has asked to quit.
        return !EngineHost.QuitRequested;
    }

    /// <summary>
    /// Parses with the invariant culture and allows thousands separators, so "1,500" reads as 1500
    /// and "0.5" as a half. Anything else gives null, which makes the is float patterns above fail.
    /// </summary>
    static float? Num(string s) { return float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float n) ? n : null; }
    static void Report(bool found, string name) { if (!found) Console.WriteLine("no object called " + name + " on the screen"); }
    /// <summary>
    /// Off is true for points outside 0..width by 0..height; points exactly on an edge count as on
    /// screen.
    /// </summary>
    static bool Off(Vector2 p) { return p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height; }

    /// <summary>A finger on the object called name one frame, lifted the next.</summary>
    public static bool Tap(string name)
    {
        GameObject g = GameObject.Find(name);
        // An object that is found but lies off screen is reported like one that is not found.
        if (g == null || Off(Screen(g))) return false;
        Vector2 p = Screen(g);
        // Began and Ended are fed in two calls and two frames are run, so the touch is down one
        // frame and lifted the next.
        Input.Feed(new[] { Finger(p, TouchPhase.Began) });
        Input.Feed(new[] { Finger(p, TouchPhase.Ended) });
        Frames(2);
        return true;
    }

    /// <summary>A finger put on the object called name, moved by (dx, dy) over a few frames and lifted.</summary>
    public static bool Drag(string name, float dx, float dy)
    {
        GameObject g = GameObject.Find(name);
        if (g == null || Off(Screen(g))) return false;
        Vector2 p = Screen(g);
        Input.Feed(new[] { Finger(p, TouchPhase.Began) });
        // Each Moved step covers a growing share of the move. With dx = 100 the finger goes to
        // +10, +20 and so on up to +100, so Ended lifts it where the last Moved left it. One
        // Began, ten Moved and one Ended make the twelve frames run below.
        for (int i = 1; i <= DragFrames; i++)
            Input.Feed(new[] { Finger(new Vector2(p.x + dx * i / DragFrames, p.y + dy * i / DragFrames), TouchPhase.Moved) });
        Input.Feed(new[] { Finger(new Vector2(p.x + dx, p.y + dy), TouchPhase.Ended) });
        Frames(DragFrames + 2);
        return true;
    }

    public static void Key(KeyCode key)
    {
        Input.Feed(null, key);
        Frames(1);
    }

    public static void Wait(float seconds) { EngineHost.Run(seconds); }

    /// <summary>
    /// Stops early once a frame asks to quit.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame(); }

    /// <summary>
    /// Every command uses finger id 0, the default.
    /// </summary>
    public static Touch Finger(Vector2 p, TouchPhase phase, int id = 0) { return new Touch { fingerId = id, position = p, phase = phase }; }

    /// <summary>Where an object is on the screen: its collider's centre, else its position, seen by the camera.</summary>
    public static Vector2 Screen(GameObject g)
    {
        Collider c = g.collider;
        // The points on the bounds closest to two far-off corners are the bounds' min and max, so
        // their average is the centre. For example, bounds from (0, 0) to (200, 100) give (100,
        // 50).
        Vector3 p = c != null ? c.ClosestPointOnBounds(new Vector3(-1e9f, -1e9f, -1e9f)) / 2 + c.ClosestPointOnBounds(new Vector3(1e9f, 1e9f, 1e9f)) / 2 : g.transform.position;
        // The screen position is world x and y minus the camera's x and y, and z is ignored. With
        // no tk2dCamera, the world position is used as it is.
        Vector3 cam = tk2dCamera.Instance != null ? tk2dCamera.Instance.transform.position : Vector3.zero;
        return new Vector2(p.x - cam.x, p.y - cam.y);
    }

    /// <summary>The scene as a player sees it: each active object that shows text, is a button or has a collider.</summary>
    public static string Look()
    {
        GameManager gm = GameManager.GetInstance();
        // The music is the names of objects with a looping AudioSource, with the "CLIP: " prefix
        // taken off.
        string music = string.Join(" ", EngineHost.SceneObjects.Where(g => g.GetComponent<AudioSource>() is AudioSource a && a.loop).Select(g => g.name.Replace("CLIP: ", "")));
        // The header shows the level name, the time to one decimal and the game state. The Spawn
        // play state follows after a slash when a Spawn exists, and then the music.
        StringBuilder s = new StringBuilder("-- " + Application.loadedLevelName + ", " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s, state "
            + (gm != null ? gm.State.ToString() : "-") + (Spawn.GetInstance() != null ? "/" + Spawn.GetInstance().currentPlayState : "") + ", playing " + music + " --\n");
        foreach (GameObject g in EngineHost.SceneObjects.Where(g => g.activeInHierarchy))
        {
            tk2dTextMesh text = g.GetComponent<tk2dTextMesh>();
            bool button = g.GetComponent<BasicButton>() != null || g.GetComponent<BasicSwitch>() != null || g.GetComponent<Radio>() != null || g.GetComponent<GenericRadioButton>() != null;
            // Objects with no text, no button script and no collider are left out.
            if (text == null && !button && g.collider == null) continue;
            Vector2 p = Screen(g);
            bool off = Off(p);
            s.Append(button ? "button " : text != null ? "text   " : "thing  ").Append(g.name);
            if (g.tag != "Untagged") s.Append(" [").Append(g.tag).Append(']');
            // The int casts drop the fraction, so coordinates are shown in whole pixels.
            s.Append(" at ").Append(((int)p.x).ToString()).Append(',').Append(((int)p.y).ToString());
            if (off) s.Append(" (off screen)");
            // Line breaks become " / " so each object stays on one output line.
            if (text != null && !string.IsNullOrEmpty(text.text)) s.Append(" \"").Append(text.text.Replace("\r", "").Replace("\n", " / ")).Append('"');
            s.Append('\n');
        }
        return s.ToString();
    }
}
