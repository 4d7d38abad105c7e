// Stand-in for DOTween's core (DG.Tweening): Tween, Tweener, Sequence, DOTween, eases and loops, advanced every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only four of DOTween's eases are defined; Evaluate treats any other value as OutQuad.
    /// </summary>
    public enum Ease { Linear = 1, OutQuad = 6, OutCubic = 9, OutExpo = 18 }
    /// <summary>
    /// DOTween's Incremental loop type is not offered.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsedDelay, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, killed, completed, nested, started;
        internal TweenCallback onComplete;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        public float position
        {
            get
            {
                if (duration <= 0) return 0;
                if (loops >= 0 && time >= FullDuration) return duration;
                return time % duration;
            }
        }

        internal void SetTime(float t, bool callbacks)
        {
            if (killed) return;
            float full = FullDuration;
            t = Math.Max(0, Math.Min(t, full));
            time = t;
            if (!started) { started = true; Startup(); }
            int loop = 0;
            float local = duration;
            if (duration > 0)
            {
                loop = (int)(t / duration);
                local = t - loop * duration;
                if (loops >= 0 && loop >= loops) { loop = loops - 1; local = duration; }
            }
            Apply(local, loop, callbacks);
            bool done = loops >= 0 && t >= full;
            if (!done) { completed = false; return; }
            if (completed) return;
            completed = true;
            if (onComplete != null && (callbacks || !nested)) onComplete();
            if (!nested) killed = true;
        }

        internal virtual void Startup() { }
        internal abstract void Apply(float local, int loop, bool callbacks);

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            killed = true;
            OnKilled();
        }

        internal virtual void OnKilled() { }

        public void Complete() { Complete(false); }
        public void Complete(bool withCallbacks)
        {
            if (killed || loops < 0) return;
            elapsedDelay = delay;
            SetTime(FullDuration, withCallbacks);
        }

        public void Goto(float to, bool andPlay = false)
        {
            if (killed) return;
            elapsedDelay = delay;
            SetTime(to, false);
            playing = andPlay;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        Action<float> setter;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override void Startup() { setter = startup(); }

        internal override void Apply(float local, int loop, bool callbacks)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            setter(duration > 0 ? Evaluate(ease, local / duration) : 1f);
        }

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default: return -t * (t - 2);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<Tween, float>> items = new List<KeyValuePair<Tween, float>>();
        float lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastInsert, t); }

        Sequence Insert(float at, Tween t)
        {
            if (t == null || t.killed || t.nested) return this;
            DOTween.active.Remove(t);
            at += t.delay;
            lastInsert = at;
            t.nested = true;
            t.delay = t.elapsedDelay = 0;
            if (t.loops < 0) t.loops = 1;
            items.Add(new KeyValuePair<Tween, float>(t, at));
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Apply(float local, int loop, bool callbacks)
        {
            foreach (var it in items)
            {
                Tween t = it.Key;
                float ct = local - it.Value;
                if (ct < 0) { if (t.started && t.time > 0) t.SetTime(0, callbacks); continue; }
                if (t.completed && ct >= t.FullDuration) continue;
                t.SetTime(ct, callbacks);
            }
        }

        internal override void OnKilled() { foreach (var it in items) it.Key.Kill(); }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenRunner runner;

        static DOTween() { UnityHost.ResetParts += () => active.Clear(); }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            active.Add(t);
            return t;
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (!t.killed && Equals(t.target, target)) { t.Kill(complete); n++; }
            active.RemoveAll(x => x.killed);
            return n;
        }

        internal static void Step(float dt)
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
                if (!t.playing) continue;
                float d = dt;
                if (t.elapsedDelay < t.delay)
                {
                    t.elapsedDelay += d;
                    if (t.elapsedDelay < t.delay) continue;
                    d = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                }
                t.SetTime(t.time + d, true);
            }
            active.RemoveAll(x => x.killed);
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = Math.Max(0, delay); return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (!t.killed) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (!t.killed) t.playing = false; return t; }
    }
}
