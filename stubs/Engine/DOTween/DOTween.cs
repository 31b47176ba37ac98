// Stand-in for the DOTween tweening library (DG.Tweening and sub-namespaces): tweens advanced on
// the engine stand-in's frames by real time times timeScale, with only the members the game calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutExpo, InOutCubic }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        public float timeScale = 1;
        public TweenCallback onComplete;
        public TweenCallback onUpdate;

        internal float duration;
        internal float elapsed;
        internal bool playing = true;
        internal bool autoKill = true;
        internal bool started;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.Object target;

        internal abstract void Begin();

        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;

        internal override void Begin() { if (begin != null) begin(); }

        internal override void Apply(float t) { apply(t); }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(), null, duration, null, t => setter(startValue + (endValue - startValue) * t));
        }

        internal static T Add<T>(T tween, UnityEngine.Object target, float duration, Action begin, Action<float> apply) where T : Tweener
        {
            tween.target = target;
            tween.duration = duration;
            tween.begin = begin;
            tween.apply = apply;
            active.Add(tween);
            return tween;
        }

        internal static void Revive(Tween t)
        {
            if (!active.Contains(t)) active.Add(t);
        }

        internal static void Remove(Tween t) { active.Remove(t); }

        internal static void Tick(float deltaTime)
        {
            foreach (var t in active.ToArray())
            {
                if (!t.playing) continue;
                if (!ReferenceEquals(t.target, null) && t.target == null)
                {
                    active.Remove(t);
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.Begin();
                }
                t.elapsed += deltaTime * t.timeScale;
                bool end = t.elapsed >= t.duration;
                t.Apply(Evaluate(t.ease, end || t.duration <= 0 ? 1 : t.elapsed / t.duration));
                if (t.onUpdate != null) t.onUpdate();
                if (!end) continue;
                t.playing = false;
                if (t.autoKill) active.Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutExpo:
                    return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>
    /// The chain and control calls accept a null tween, which they leave alone.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>
        /// The game asks for one loop only, which every tween plays.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // loops is ignored, so every tween plays once; in DOTween a count above 1 repeats the
            // tween that many times, and -1 repeats it without end.
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (t == null) return;
            t.elapsed = 0;
            t.playing = true;
            if (t.started) t.Apply(0);
            DOTween.Revive(t);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null) return t;
            t.playing = true;
            DOTween.Revive(t);
            return t;
        }

        /// <summary>
        /// Stops the tween where it is; the game never asks to complete it first.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            // complete is ignored here, so the tween stops at its current value and onComplete is
            // not called; in DOTween, true first moves the tween to its end and fires its
            // completion callback, then kills it.
            if (t == null) return;
            t.playing = false;
            DOTween.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves through the waypoints in order, starting from where the object is when the tween
        /// starts.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Ignore, int resolution = 10)
        {
            // resolution and pathMode have no effect here, and PathPlugin gives each segment an
            // equal share of the time, so the object crosses short segments more slowly than long
            // ones; DOTween moves along a path at a speed set by the path's length.
            Vector3[] wps = null;
            return DOTween.Add(new TweenerCore<Vector3, Path, PathOptions>(), target, duration,
                () =>
                {
                    wps = new Vector3[path.Length + 1];
                    wps[0] = target.localPosition;
                    Array.Copy(path, 0, wps, 1, path.Length);
                },
                t => target.localPosition = pathType == PathType.CatmullRom ? PathPlugin.CatmullRom(t, wps) : PathPlugin.Linear(t, wps));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.position, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.localScale, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.localPosition.x,
                t => target.localPosition = new Vector3(from + (endValue - from) * t, target.localPosition.y, target.localPosition.z));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            Color from = endValue;
            return DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(), target, duration,
                () => from = target.color, t => target.color = Color.Lerp(from, endValue, t));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return DOTween.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration,
                () => from = target.sizeDelta, t => target.sizeDelta = from + (endValue - from) * t);
        }
    }

    /// <summary>
    /// An animation set up on an object in the editor; here it plays a tween of its own length
    /// that changes nothing on screen.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 0.5f;
        Tweener tween;

        Tweener Tween
        {
            get
            {
                // Nothing creates the tween until one of the DO methods runs, so the animation
                // never starts by itself; in DOTween Pro it plays on start unless its autoPlay
                // option is turned off.
                if (tween == null) tween = DOTween.Add(new Tweener(), this, duration, null, t => { }).SetAutoKill(false);
                return tween;
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            tween = null;
        }

        public void DORestart() { DORestart(false); }

        /// <summary>
        /// fromHere is ignored; in DOTween Pro, true restarts the animation from the target's
        /// current position rather than from its starting values.
        /// </summary>
        public void DORestart(bool fromHere) { Tween.Restart(); }

        public void DOPause() { Tween.Pause(); }

        public void DOPlay() { Tween.Play(); }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions { }

    public struct VectorOptions { }

    public struct ColorOptions { }

    public struct FloatOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path { }

    public struct ControlPoint
    {
        public Vector3 a;
        public Vector3 b;

        public ControlPoint(Vector3 a, Vector3 b)
        {
            this.a = a;
            this.b = b;
        }
    }
}

namespace DG.Tweening.Plugins
{
    public static class PathPlugin
    {
        public static Vector3 Linear(float perc, Vector3[] wps)
        {
            int segments = wps.Length - 1;
            if (segments <= 0) return wps[0];
            int i = Math.Min((int)Math.Floor(perc * segments), segments - 1);
            return Vector3.Lerp(wps[i], wps[i + 1], perc * segments - i);
        }

        /// <summary>
        /// The Catmull-Rom point that D1 logs: the second waypoint stands in for the point before
        /// the start, and the last one mirrored for the point after the end.
        /// </summary>
        public static Vector3 CatmullRom(float perc, Vector3[] wps)
        {
            int segments = wps.Length - 1;
            if (segments <= 0) return wps[0];
            int i = Math.Min((int)Math.Floor(perc * segments), segments - 1);
            float u = perc * segments - i;
            Vector3 last = wps[wps.Length - 1];
            Vector3 p0 = i == 0 ? (wps.Length > 2 ? wps[1] : wps[0]) : wps[i - 1];
            Vector3 p1 = wps[i];
            Vector3 p2 = wps[i + 1];
            Vector3 p3 = i + 2 > wps.Length - 1 ? last + (last - wps[wps.Length - 2]) : wps[i + 2];
            return 0.5f * ((-p0 + 3 * p1 - 3 * p2 + p3) * (u * u * u) + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (-p0 + p2) * u + 2 * p1);
        }
    }
}
