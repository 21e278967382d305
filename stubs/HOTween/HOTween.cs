// Stands in for the HOTween package (Holoville.HOTween), written from the game's calls: real tweens of
// float, int, Vector3, Color and Quaternion (euler goal) members, stepped each frame by a hidden manager.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

// Namespaces the game names in `using` lines; a namespace only exists in another assembly if it holds a type.
namespace Holoville.HOTween.Core.Enums { static class Namespace { } }
namespace Holoville.HOTween.Plugins { static class Namespace { } }
namespace Holoville.HOTween.Plugins.Core { static class Namespace { } }

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        public bool autoKillOnComplete = true;
        public float elapsed { get; private set; }
        internal float delay, duration, fullElapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool timeIndependent, paused, killed, complete, started;
        internal TweenDelegate.TweenCallback onUpdate, onComplete;

        internal float Length { get { return delay + duration; } }
        internal abstract void Goto(float t);
        internal abstract bool TargetGone();

        internal void Seek(float t)
        {
            if (t < delay && !started) return;
            Goto(Math.Max(t - delay, 0));
        }

        internal void Step(float dt)
        {
            if (paused || killed || complete) return;
            fullElapsed += dt;
            float t = fullElapsed - delay;
            if (t < 0) return;
            bool end = loops >= 0 && t >= duration * loops;
            int k = end ? Math.Max(loops - 1, 0) : duration > 0 ? (int)(t / duration) : 0;
            elapsed = end ? duration : t - k * duration;
            Goto(loopType == LoopType.Yoyo && k % 2 == 1 ? duration - elapsed : elapsed);
            if (onUpdate != null) onUpdate();
            if (!end) return;
            complete = true;
            if (onComplete != null) onComplete();
            if (autoKillOnComplete) Kill();
        }

        public void Play() { paused = false; }

        public void Restart()
        {
            if (killed) return;
            fullElapsed = 0;
            elapsed = 0;
            complete = paused = false;
            if (started) Goto(0);
        }

        public void Complete()
        {
            if (killed || complete || loops < 0) return;
            fullElapsed = delay + duration * loops;
            paused = false;
            Step(0);
        }

        public void Kill() { killed = true; }
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// This stub has only these eleven ease types; the real HOTween EaseType also has others, such
    /// as EaseInCubic and EaseOutBounce.
    /// </summary>
    public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseOutSine, EaseInOutSine, EaseInExpo, EaseOutExpo, EaseInQuint, EaseOutElastic, EaseInOutElastic }
    /// <summary>
    /// The real HOTween UpdateType also offers LateUpdate and FixedUpdate, which this stub lacks.
    /// </summary>
    public enum UpdateType { Update, TimeScaleIndependentUpdate }
    public enum LoopType { Restart, Yoyo }

    public interface IHOTweenComponent { }

    public static class HOTween
    {
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            var t = new Tweener(target, duration, parms);
            HOTweenManager.Add(t);
            return t;
        }

        public static Tweener To(object target, float duration, string prop, object goal)
        {
            return To(target, duration, new TweenParms().Prop(prop, goal));
        }
    }

    public class TweenParms
    {
        internal readonly List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal Holoville.HOTween.UpdateType updateType;
        internal float delay;
        internal bool autoKill = true;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenDelegate.TweenCallback onUpdate, onComplete;

        public TweenParms Prop(string name, object goal) { return Prop(name, goal, false); }
        public TweenParms Prop(string name, object goal, bool isRelative) { props.Add(Tuple.Create(name, goal, isRelative)); return this; }
        public TweenParms Ease(EaseType e) { ease = e; return this; }
        public TweenParms UpdateType(Holoville.HOTween.UpdateType u) { updateType = u; return this; }
        public TweenParms Delay(float d) { delay = d; return this; }
        public TweenParms AutoKill(bool a) { autoKill = a; return this; }
        public TweenParms Loops(int n, LoopType type) { loops = n; loopType = type; return this; }
        public TweenParms OnUpdate(TweenDelegate.TweenCallback f) { onUpdate = f; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; return this; }
    }

    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType;

        public SequenceParms Loops(int n, LoopType type) { loops = n; loopType = type; return this; }
    }

    public class Tweener : ABSTweenComponent
    {
        class Member { public MemberInfo info; public Type type; public object goal; public bool relative; public float[] from, to; }

        readonly object target;
        readonly EaseType ease;
        readonly List<Member> members = new List<Member>();

        internal Tweener(object target, float duration, TweenParms p)
        {
            this.target = target;
            this.duration = duration;
            ease = p.ease;
            timeIndependent = p.updateType == UpdateType.TimeScaleIndependentUpdate;
            delay = p.delay;
            autoKillOnComplete = p.autoKill;
            loops = p.loops;
            loopType = p.loopType;
            onUpdate = p.onUpdate;
            onComplete = p.onComplete;
            foreach (var pr in p.props)
            {
                MemberInfo m = null;
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    m = (MemberInfo)t.GetProperty(pr.Item1, f) ?? t.GetField(pr.Item1, f);
                }
                if (m == null) { Debug.Log("HOTween: " + target.GetType().Name + " has no member " + pr.Item1); continue; }
                var pi = m as PropertyInfo;
                members.Add(new Member { info = m, type = pi != null ? pi.PropertyType : ((FieldInfo)m).FieldType, goal = pr.Item2, relative = pr.Item3 });
            }
        }

        internal override bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            if (o is null) return false;
            if (o == null) return true;
            var c = o as Component;
            return c != null && c.gameObject == null;
        }

        internal override void Goto(float t)
        {
            if (!started)
            {
                started = true;
                foreach (var m in members)
                {
                    m.from = Arr(m.info is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m.info).GetValue(target));
                    m.to = Arr(m.goal);
                    if (m.relative) for (int i = 0; i < m.to.Length && i < m.from.Length; i++) m.to[i] += m.from[i];
                }
            }
            float e = Ease(ease, duration > 0 ? Math.Min(t / duration, 1) : 1);
            foreach (var m in members)
            {
                var v = (float[])m.from.Clone();
                for (int i = 0; i < v.Length && i < m.to.Length; i++) v[i] += (m.to[i] - v[i]) * e;
                object val = Make(m.type, v);
                if (m.info is PropertyInfo p) p.SetValue(target, val); else ((FieldInfo)m.info).SetValue(target, val);
            }
        }

        /// <summary>
        /// Only Vector3, Color, Quaternion and plain numbers are handled. A member of another type,
        /// such as Vector2 or string, fails in Convert.ToSingle here, though the real HOTween can
        /// tween those types.
        /// </summary>
        static float[] Arr(object v)
        {
            switch (v)
            {
                case Vector3 a: return new[] { a.x, a.y, a.z };
                case Color c: return new[] { c.r, c.g, c.b, c.a };
                case Quaternion q: return Arr(q.eulerAngles);
                default: return new[] { Convert.ToSingle(v) };
            }
        }

        static object Make(Type t, float[] a)
        {
            if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
            if (t == typeof(Color)) return new Color(a[0], a[1], a[2], a[3]);
            if (t == typeof(Quaternion)) return Quaternion.Euler(a[0], a[1], a[2]);
            if (t == typeof(int)) return (int)Math.Round(a[0]);
            return Convert.ChangeType(a[0], t);
        }

        static float Ease(EaseType type, float t)
        {
            const float pi = (float)Math.PI;
            switch (type)
            {
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return -t * (t - 2);
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : -2 * t * t + 4 * t - 1;
                case EaseType.EaseOutSine: return (float)Math.Sin(t * pi / 2);
                case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(pi * t) - 1);
                case EaseType.EaseInExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case EaseType.EaseOutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInQuint: return t * t * t * t * t;
                case EaseType.EaseOutElastic:
                    return t == 0 || t == 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                case EaseType.EaseInOutElastic:
                    if (t == 0 || t == 1) return t;
                    double s = 2 * t - 1, w = Math.Sin((s - 0.1125) * 2 * Math.PI / 0.45);
                    return (float)(s < 0 ? -0.5 * Math.Pow(2, 10 * s) * w : 0.5 * Math.Pow(2, -10 * s) * w + 1);
                default: return t;
            }
        }
    }

    public class Sequence : ABSTweenComponent
    {
        readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();
        readonly List<float> offsets = new List<float>();

        public Sequence(SequenceParms p)
        {
            loops = p.loops;
            loopType = p.loopType;
            paused = true;
            HOTweenManager.Add(this);
        }

        /// <summary>
        /// Append returns nothing here; in the real HOTween it returns the sequence's new duration.
        /// </summary>
        public void Append(IHOTweenComponent c)
        {
            var t = (ABSTweenComponent)c;
            HOTweenManager.Remove(t);
            t.paused = true;
            items.Add(t);
            offsets.Add(duration);
            duration += t.Length;
        }

        internal override bool TargetGone() { return items.Exists(t => t.TargetGone()); }

        internal override void Goto(float s)
        {
            started = true;
            for (int i = items.Count - 1; i >= 0; i--) if (s < offsets[i]) items[i].Seek(0);
            for (int i = 0; i < items.Count; i++) if (s >= offsets[i]) items[i].Seek(Math.Min(s - offsets[i], items[i].Length));
        }
    }

    internal class HOTweenManager : MonoBehaviour
    {
        static HOTweenManager instance;
        readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        float lastReal;

        internal static void Add(ABSTweenComponent t)
        {
            if (instance == null || instance.gameObject == null)
            {
                var go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<HOTweenManager>();
                instance.lastReal = Time.realtimeSinceStartup;
            }
            instance.tweens.Add(t);
        }

        internal static void Remove(ABSTweenComponent t) { if (instance != null) instance.tweens.Remove(t); }

        public void Update()
        {
            float real = Time.realtimeSinceStartup - lastReal;
            lastReal += real;
            foreach (var t in tweens.ToArray())
            {
                if (!t.killed && t.TargetGone()) t.killed = true;
                t.Step(t.timeIndependent ? real : Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
