// Stand-in for the Unity player: the frame loop and life cycle (Awake when added or instantiated, Start before the
// first Update, FixedUpdate at a fixed step, Update, coroutines after Update, Destroy at the end of the frame),
// scenes and prefabs that the host registers, and the simulated clock. EngineHost is the part the host drives;
// Time, Application, Screen, QualitySettings, Resources, TextAsset and Debug are the game's view of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal enum Mode { Play, Loading, Asset }
        internal static Mode mode = Mode.Play;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> awakeQueue = new List<Component>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingLevel;

        /// <summary>Real seconds per frame; a frame advances the scaled clock by this times Time.timeScale.</summary>
        public const float FrameStep = 0.02f;
        /// <summary>Where Resources.Load finds the game's data files (src/Resources copied to the output).</summary>
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Debug.Log lines are printed when true and always kept in Log.</summary>
        public static bool Echo = true;
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by scripts: logged, as Unity does, and kept here.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static event Action Resetting;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }
        internal static Object Prefab(string path) { prefabs.TryGetValue(path, out Object o); return o; }

        /// <summary>Builds a prefab: objects made by build are assets (not in the scene, never awoken).</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            Mode old = mode; mode = Mode.Asset;
            try { return build(); } finally { mode = old; }
        }

        /// <summary>Every object of the running scene, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }
        internal static IEnumerable<GameObject> Active() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }

        /// <summary>Loads the first scene, as the player does at start.</summary>
        public static void Boot(string firstScene) { Load(firstScene); }

        /// <summary>Forgets everything: objects, scenes, prefabs, clock, input, preferences (for tests).</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); awakeQueue.Clear(); destroyQueue.Clear(); coroutines.Clear();
            scenes.Clear(); prefabs.Clear(); Log.Clear(); Errors.Clear();
            pendingLevel = null; QuitRequested = false; mode = Mode.Play;
            Time.Reset(); Input.Reset(); Physics.Reset(); PlayerPrefs.Reload();
            Application.loadedLevelName = "";
        }

        internal static void Print(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        // ---- life cycle ----
        internal static MethodInfo Method(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name + args), out MethodInfo m)) return m;
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == name && x.GetParameters().Length == args && !x.IsAbstract)
                .OrderBy(x => x.DeclaringType == t ? 0 : 1).FirstOrDefault();
            return methods[(t, name + args)] = m;
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Fail(ex.InnerException); }
            return null;
        }

        static void Fail(Exception ex)
        {
            Errors.Add(ex);
            Print(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        internal static void Added(Component c)
        {
            GameObject g = c.gameObject;
            Serialized(c, c.GetType(), 0);
            if (g.asset) return;
            if (mode == Mode.Loading) awakeQueue.Add(c);
            else if (g.activeInHierarchy) Awake(c);
        }

        static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                // OnEnable is sent only here, once after Awake. Re-enabling a script or
                // reactivating its object later does not send it again, and OnDisable is never
                // sent. Unity sends OnEnable on every enable and OnDisable on every disable.
                if (mb.enabled) Call(mb, "OnEnable");
            }
        }

        internal static void Activated(GameObject g)
        {
            if (g.asset || mode == Mode.Loading) return;
            foreach (Component c in g.components.ToArray()) Awake(c);
            foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        static void FlushAwake()
        {
            List<Component> queue = awakeQueue.ToList();
            awakeQueue.Clear();
            foreach (Component c in queue) if (c.gameObject.activeInHierarchy) Awake(c);
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed) list.Add(mb);
            return list;
        }

        static void StartPending()
        {
            for (int round = 0; round < 10; round++)
            {
                List<MonoBehaviour> pending = Running().Where(m => !m.started).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour m in pending)
                    if (!m.started && !m.destroyed) { m.started = true; Call(m, "Start"); }
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Running())
                if (m.started && !m.destroyed && m.gameObject.activeInHierarchy && m.enabled) Call(m, message);
        }

        // ---- the frame ----
        /// <summary>Runs one frame: FixedUpdate and physics at the fixed step, Update, coroutines, destroys, a level load.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            StartPending();
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-6)
            {
                Time.BeginFixed();
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.EndFixed();
                StartPending();
            }
            Each("Update");
            RunCoroutines();
            Each("LateUpdate");
            EndOfFrame();
        }

        /// <summary>Runs frames for that many real seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameStep) && !QuitRequested; i++) Frame();
        }

        static void EndOfFrame()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = destroyQueue.Where(d => d.due <= Time.timeD + 1e-6).Select(d => d.obj).ToList();
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.due <= Time.timeD + 1e-6);
                foreach (Object o in due) DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel; pendingLevel = null;
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
                Load(level);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void LoadLevel(string name) { pendingLevel = name; }

        static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Print("Level '" + name + "' is not registered"); return; }
            Application.loadedLevelName = name;
            Print("[engine] level " + name + " loaded");
            Time.LevelLoaded();
            Mode old = mode; mode = Mode.Loading;
            try { build(); } catch (Exception ex) { Fail(ex); } finally { mode = old; }
            FlushAwake();
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, Time.timeD + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                foreach (Transform child in g.transform) DestroyNow(child.gameObject);
                g.transform.SetParentKeepLocal(null);
                g.destroyed = g.transform.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case double until: return Time.timeD >= until - 1e-6;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                // A coroutine on an inactive object is only skipped here and resumes once the
                // object is active again, whereas Unity stops all of a GameObject's coroutines
                // when it is deactivated.
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) continue;
                if (!co.done && Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done || c.owner == null);
        }

        static void Advance(Coroutine co)
        {
            co.waiting = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Fail(ex); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.waiting = Time.timeD + w.seconds; return;
                    case Coroutine other: co.waiting = other; return;
                    default: return;
                }
            }
            co.done = true;
        }

        // ---- instantiate: a deep copy of the tree, references inside it pointed at the copies ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, from.GetType());
                    ((Component)pair.Value).Cloned();
                }
            if (mode == Mode.Loading) awakeQueue.AddRange(map.Values.OfType<Component>());
            else if (mode == Mode.Play && copy.activeInHierarchy)
                foreach (object o in map.Values) if (o is Component c && c.gameObject.activeInHierarchy) Awake(c);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            GameObject to = new GameObject(from.name) { tag = from.tag, layer = from.layer, activeSelf = from.activeSelf };
            map[from] = to; map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            to.transform.SetParentKeepLocal(parent);
            foreach (Component c in from.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                to.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in from.transform) CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        static readonly Assembly stubs = typeof(EngineHost).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the game's own scripts are never copied, including ones
                    // marked [SerializeField], which Unity's Instantiate does copy. The clone
                    // keeps what its constructor and field initializers set.
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && t.Assembly != stubs)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface) continue;
                    if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) && f.Name != "enabled") continue;
                    object value = f.GetValue(from);
                    if (Copyable(f.FieldType) || t.Assembly == stubs) f.SetValue(to, Convert(value, map));
                }
        }

        // Unity's serializer never leaves a script's public string, array, list or [Serializable] field null.
        static void Serialized(object o, Type type, int depth)
        {
            for (Type t = type; t != null && t.Assembly != stubs && depth < 7; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(o) != null || !Copyable(ft) || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !ft.IsAbstract)
                    {
                        object v = Activator.CreateInstance(ft, true);
                        Serialized(v, ft, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable && t.IsClass;
        }

        static object Convert(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string s: return s;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Convert(a.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object x in l) nl.Add(Convert(x, map));
                    return nl;
            }
            Type t = value.GetType();
            if (t.IsValueType || t.Assembly == stubs || !t.IsSerializable) return value;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map, t);
            return copy;
        }
    }

    public static class Time
    {
        internal static double timeD, fixedTimeD, realD, levelD;
        static bool inFixed;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static float fixedTime { get { return (float)fixedTimeD; } }
        /// <summary>
        /// This advances by EngineHost.FrameStep each frame rather than by wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelD); } }

        internal static void BeginFrame()
        {
            realD += EngineHost.FrameStep;
            deltaTime = EngineHost.FrameStep * timeScale;
            timeD += deltaTime;
        }
        internal static void BeginFixed() { inFixed = true; fixedTimeD += fixedDeltaTime; deltaTime = fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; deltaTime = EngineHost.FrameStep * timeScale; }
        internal static void LevelLoaded() { levelD = timeD; }
        internal static void Reset() { timeD = fixedTimeD = realD = levelD = 0; timeScale = 1; fixedDeltaTime = 0.02f; deltaTime = 0; inFixed = false; }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// The value is only stored: frames always step by EngineHost.FrameStep whatever this
        /// holds. It starts at 60, where Unity's default is -1.
        /// </summary>
        public static int targetFrameRate = 60;
        /// <summary>
        /// This is always Android here, whereas Unity reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            foreach (GameObject g in EngineHost.SceneObjects)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) EngineHost.Call(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 2048 by 1536 here, whereas Unity reports the actual screen size in
        /// pixels.
        /// </summary>
        public static int width { get { return 2048; } }
        public static int height { get { return 1536; } }
        public static int sleepTimeout;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// This does nothing in this stub, whereas Unity switches to the quality level at that
        /// index.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            Object prefab = EngineHost.Prefab(path);
            if (prefab != null && type.IsInstanceOfType(prefab)) return prefab;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".txt", ".xml", ".json", ".csv", ".bytes" })
            {
                string file = Path.Combine(EngineHost.DataPath, path + ext);
                // The file is read anew and a new TextAsset is made on every call, whereas Unity
                // hands back the same loaded asset for the same path.
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
        public static void DebugBreak() { }
    }
}
