// Stand-in for Unity's touch and key input, written from the game's calls. The host feeds it one frame at a time
// (Input.Feed): a tap is a Began touch one frame and an Ended touch a frame later.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public override string ToString() { return "Touch(" + fingerId + ", " + phase + ")"; }
    }

    public static class Input
    {
        static readonly Queue<(Touch[] touches, KeyCode[] keys)> queue = new Queue<(Touch[], KeyCode[])>();
        static Touch[] current = new Touch[0];
        static KeyCode[] keys = new KeyCode[0];

        /// <summary>Host side: what the next frame sees (touches and keys pressed that frame).</summary>
        public static void Feed(Touch[] touches, params KeyCode[] pressed) { queue.Enqueue((touches ?? new Touch[0], pressed)); }

        internal static void BeginFrame()
        {
            if (queue.Count > 0) (current, keys) = queue.Dequeue();
            else { current = new Touch[0]; keys = new KeyCode[0]; }
            if (current.Length > 0) mousePosition = current[0].position;
        }
        internal static void Reset() { queue.Clear(); current = new Touch[0]; keys = new KeyCode[0]; mousePosition = Vector3.zero; }

        public static Touch[] touches { get { return current.ToArray(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Any(t => t.phase == TouchPhase.Began); }
    }
}
