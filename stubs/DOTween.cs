// Stand-in for the DOTween tween library (DG.Tweening): the DO… shortcuts on Transform, SpriteRenderer,
// Image and Text, DOTween.To/Kill and the chained settings. Tweens move linearly (every Ease is linear)
// on scaled frame time; the engine stand-in advances them through DOTween.Step once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Plugins { }

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Linear, InBack, OutBack, OutCubic }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathMode { Full3D }
    public enum PathType { CatmullRom }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => MakeF(null, () => getter(), v => setter(v), endValue, duration);

        // Kills the tweens whose target is this very object; with complete, they jump to their end first.
        public static int Kill(object targetOrId, bool complete = false)
        {
            // Only tweens whose target is this object by reference are matched, while the real
            // DOTween.Kill also kills tweens whose id equals the argument.
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, targetOrId)) continue;
                t.killed = true;
                n++;
                if (complete) t.Complete();
            }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        // Called by the engine once a frame with the scaled delta time.
        internal static void Step(float deltaTime)
        {
            if (deltaTime <= 0f) return;
            try
            {
                foreach (var t in tweens.ToArray())
                {
                    if (t.killed) continue;
                    if (t.target is UnityEngine.Object o && !o) { t.killed = true; continue; }
                    t.Advance(deltaTime);
                }
            }
            finally { tweens.RemoveAll(t => t.killed); }
        }

        // Called by the engine on reset.
        internal static void Clear()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static VectorTweener Make(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            var t = new VectorTweener { target = target, get = get, set = set, endValue = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }

        // A float tween rides on the x of a Vector3.
        internal static VectorTweener MakeF(object target, Func<float> get, Action<float> set, float endValue, float duration)
            => Make(target, () => new Vector3(get(), 0f, 0f), v => set(v.x), new Vector3(endValue, 0f, 0f), duration);
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        /// <summary>
        /// This stays at Linear unless set. The real DOTween's default ease is OutQuad, so an
        /// untouched tween there starts fast and slows down, while here it runs at even speed.
        /// </summary>
        internal Ease ease;
        internal bool relative, started, killed;
        internal TweenCallback onComplete, onUpdate;

        internal Tween() { }

        internal abstract void Begin();                 // captures the start value
        internal abstract void Apply(int loop, float p); // p: 0..1 through the current loop

        internal void Advance(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                started = true;
                Begin();
            }
            elapsed += dt;
            bool endless = loops < 0;
            if (duration <= 0f && !endless) loop = loops - 1;
            while (duration > 0f && elapsed >= duration && (endless || loop + 1 < loops))
            {
                elapsed -= duration;
                loop++;
            }
            bool done = !endless && loop + 1 >= loops && elapsed >= duration;
            float p = done || duration <= 0f ? 1f : elapsed / duration;
            Apply(loop, Directed(loop, p));
            onUpdate?.Invoke();
            if (done && !killed)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }

        internal void Complete()
        {
            if (!started) { started = true; Begin(); }
            if (loops < 0) return; // an endless tween has no end
            Apply(loops - 1, Directed(loops - 1, 1f));
            onComplete?.Invoke();
        }

        float Directed(int loop, float p) => loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p;
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    internal sealed class VectorTweener : Tweener
    {
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 endValue, start, end;
        internal bool backToStart;                          // shake and punch end where they started
        internal bool shortest;                             // RotateMode.Fast: each angle turns at most 180°
        internal Func<VectorTweener, float, Vector3> shape; // null: straight from start to end

        internal override void Begin()
        {
            start = get();
            end = backToStart ? start : relative ? start + endValue : endValue;
            if (shortest) end = start + new Vector3(Shortest(end.x - start.x), Shortest(end.y - start.y), Shortest(end.z - start.z));
        }

        static float Shortest(float turn) => turn - 360f * MathF.Round(turn / 360f);

        internal override void Apply(int loop, float p)
        {
            Vector3 v = p >= 1f ? end : p <= 0f ? start : shape != null ? shape(this, p) : start + (end - start) * p;
            if (loopType == LoopType.Incremental && loop > 0) v = v + (end - start) * loop;
            set(v);
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        // snapping is accepted and not applied.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.MakeF(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.MakeF(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.MakeF(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);

        // Piecewise linear, at even speed, through the local position at the start and then the waypoints.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = default,
            PathMode pathMode = default, int resolution = 10, Color? gizmoColor = null)
        {
            var wps = (Vector3[])path.Clone();
            // pathType, pathMode, resolution and gizmoColor are ignored. The real DOTween bends a
            // CatmullRom path into a smooth curve through the waypoints.
            var t = DOTween.Make(target, () => target.localPosition, v => target.localPosition = v,
                wps.Length > 0 ? wps[wps.Length - 1] : Vector3.zero, duration);
            t.backToStart = wps.Length == 0;
            t.shape = (tw, p) => OnPath(tw.start, wps, p);
            return t;
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            // WorldAxisAdd just adds endValue to the Euler angles. The real DOTween turns by that
            // amount about the world axes with quaternions, which differs once more than one axis
            // turns.
            if (mode == RotateMode.WorldAxisAdd) t.relative = true;
            t.shortest = mode == RotateMode.Fast;
            return t;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            if (mode == RotateMode.WorldAxisAdd) t.relative = true;
            t.shortest = mode == RotateMode.Fast;
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => DOTween.MakeF(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => DOTween.MakeF(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);

        // A swing of the scale that dies away: vibrato half-swings, the backward ones times elasticity.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = DOTween.Make(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration);
            t.backToStart = true;
            int n = Math.Max(vibrato, 1);
            t.shape = (tw, p) =>
            {
                float s = MathF.Sin(p * MathF.PI * n);
                if (s < 0f) s *= elasticity;
                return tw.start + punch * (s * (1f - p));
            };
            return t;
        }

        // Shakes: a new random offset up to strength on each axis every step, shrinking to nothing when fadeOut.
        // vibrato and randomness are accepted and not used; a float strength shakes every axis.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
            => Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, fadeOut);

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
            => DOShakeRotation(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
            => Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, fadeOut);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
            => DOShakeScale(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        static Tweener Shake(Transform target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, bool fadeOut)
        {
            var t = DOTween.Make(target, get, set, Vector3.zero, duration);
            t.backToStart = true;
            t.shape = (tw, p) =>
            {
                float k = fadeOut ? 1f - p : 1f;
                return tw.start + new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f),
                    strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * k;
            };
            return t;
        }

        static Vector3 OnPath(Vector3 start, Vector3[] wps, float p)
        {
            float total = 0f;
            Vector3 prev = start;
            foreach (var w in wps) { total += Distance(prev, w); prev = w; }
            float d = total * p;
            prev = start;
            foreach (var w in wps)
            {
                float len = Distance(prev, w);
                if (len > 0f && d <= len) return prev + (w - prev) * (d / len);
                d -= len;
                prev = w;
            }
            return prev;
        }

        static float Distance(Vector3 a, Vector3 b)
            => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => DOTween.MakeF(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);

        public static Tweener DOFade(this Text target, float endValue, float duration) => Fade(target, endValue, duration);

        static Tweener Fade(Graphic target, float endValue, float duration)
            => DOTween.MakeF(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        // Waits before the first loop only.
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        // Recorded; every ease runs linearly.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(loops, 1); return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return SetLoops(t, loops);
        }

        // The end becomes start + end, worked out when the tween starts.
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
    }
}
