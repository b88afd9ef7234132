// Stands in for the DOTween tween library (DG.Tweening): tweens run on the engine stand-in's
// simulated clock, driven by TweenRunner.Update each frame. Easing is linear for every Ease.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutSine, InQuad, OutQuad, InBack, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started, completed, killed, playing = true, autoKill = true;
        internal Sequence parent;
        internal TweenCallback onStart, onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float p, int loop);

        // t: time since the tween was played, delay included.
        internal void Goto(float t)
        {
            if (killed || completed) return;
            time = t;
            if (t < delay) return;
            if (!started)
            {
                started = true;
                Begin();
                if (onStart != null) onStart();
                if (killed) return;
            }
            float e = t - delay;
            int loop; float p;
            if (loops > 0 && (duration <= 0 || e >= duration * loops)) { loop = loops - 1; p = 1; completed = true; }
            else if (duration <= 0) { loop = 0; p = 1; }
            else { loop = (int)(e / duration); p = (e - loop * duration) / duration; }
            Apply(p, loop);
            if (!completed) return;
            if (onComplete != null) onComplete();
            if (autoKill && parent == null) killed = true;
        }

        internal void Kill() { killed = true; }

        internal void Complete()
        {
            if (killed) return;
            if (loops < 0) { Kill(); return; }
            Goto(delay + Math.Max(duration, 0) * loops + 1);
        }

        internal void Restart()
        {
            if (killed) return;
            if (started) Apply(0, 0);
            completed = false;
            time = 0;
            playing = true;
            TweenRunner.Add(this);
        }

        internal static bool Dead(object o) { return o is UnityEngine.Object u && u == null; }
    }

    // A tween of a value kept as an array of floats (a float, a vector's or a colour's components).
    public class Tweener : Tween
    {
        internal Func<float[]> get;
        internal Action<float[]> set;
        internal float[] given, start, end;
        internal int kind;               // 0 value, 1 punch, 2 jump
        internal bool shortestAngles;    // RotateMode.Fast: each angle takes the short way
        internal float power;
        internal int count;

        internal override void Begin()
        {
            start = get();
            end = new float[start.Length];
            for (int i = 0; i < start.Length; i++)
            {
                end[i] = relative ? start[i] + given[i] : given[i];
                if (shortestAngles && !relative) end[i] = start[i] + DeltaAngle(start[i], given[i]);
            }
        }

        static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        internal override void Apply(float p, int loop)
        {
            float s = loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p;
            if (kind == 0 && loopType == LoopType.Incremental) s = loop + p;
            var v = new float[start.Length];
            for (int i = 0; i < v.Length; i++)
            {
                if (kind == 1) v[i] = start[i] + given[i] * (1 - s) * (float)Math.Sin(s * Math.PI * count);
                else v[i] = start[i] + (end[i] - start[i]) * s;
            }
            if (kind == 2 && v.Length > 1)
            {
                float q = s * count - (float)Math.Floor(s * count);
                if (s >= 1) q = 0;
                v[1] += power * 4 * q * (1 - q);
            }
            set(v);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> offsets = new List<float>();

        internal override void Begin() { }

        internal override void Apply(float p, int loop)
        {
            float lt = p * duration;
            for (int i = 0; i < items.Count; i++)
            {
                var c = items[i];
                if (c.killed) continue;
                if (Dead(c.target)) { c.killed = true; continue; }
                c.Goto(lt - offsets[i]);
            }
        }

        Sequence Add(float at, Tween t)
        {
            if (t == null) return this;
            t.parent = this;
            t.time = 0;
            items.Add(t);
            offsets.Add(at);
            duration = Math.Max(duration, at + t.delay + t.duration * Math.Max(1, t.loops));
            return this;
        }

        public Sequence Append(Tween t) { return Add(duration, t); }
        public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t); }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return TweenRunner.Add(new Sequence { duration = 0 }); }
    }

    public static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            if (!tweens.Contains(t)) tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Unlike DOTween, which advances its tweens on its own every frame, tweens here move only
        /// when this is called, by dt seconds of the simulated clock.
        /// </summary>
        public static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                if (Tween.Dead(t.target)) { t.killed = true; continue; }
                if (t.playing && !t.completed) t.Goto(t.time + dt);
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }

        public static void KillAll()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null || !ReferenceEquals(t.target, target)) continue;
                if (complete) t.Complete();
                t.Kill();
                n++;
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease and overshoot are ignored, so every tween here runs linearly, unlike DOTween,
        /// which applies the chosen ease and defaults to OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) { t.loops = loops < 0 ? -1 : Math.Max(1, loops); t.loopType = loopType; }
            return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null) t.relative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static float[] A(Vector2 v) { return new[] { v.x, v.y }; }
        static float[] A(Vector3 v) { return new[] { v.x, v.y, v.z }; }
        static float[] A(Color c) { return new[] { c.r, c.g, c.b, c.a }; }
        static Vector2 V2(float[] a) { return new Vector2(a[0], a[1]); }
        static Vector3 V3(float[] a) { return new Vector3(a[0], a[1], a[2]); }
        static Color C(float[] a) { return new Color(a[0], a[1], a[2], a[3]); }

        internal static Tweener To(object target, Func<float[]> get, Action<float[]> set, float[] endValue, float duration, bool snapping = false)
        {
            Action<float[]> s = set;
            if (snapping) s = v => { for (int i = 0; i < v.Length; i++) v[i] = (float)Math.Round(v[i]); set(v); };
            return TweenRunner.Add(new Tweener { target = target, get = get, set = s, given = endValue, duration = duration });
        }

        // Transform
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return To(t, () => A(t.position), v => t.position = V3(v), A(endValue), duration, snapping); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return To(t, () => A(t.localPosition), v => t.localPosition = V3(v), A(endValue), duration, snapping); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return To(t, () => new[] { t.localPosition.x }, v => { var p = t.localPosition; t.localPosition = new Vector3(v[0], p.y, p.z); }, new[] { endValue }, duration, snapping); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return To(t, () => new[] { t.localPosition.y }, v => { var p = t.localPosition; t.localPosition = new Vector3(p.x, v[0], p.z); }, new[] { endValue }, duration, snapping); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return To(t, () => A(t.localScale), v => t.localScale = V3(v), A(endValue), duration); }
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        { return To(t, () => new[] { t.localScale.x }, v => { var s = t.localScale; t.localScale = new Vector3(v[0], s.y, s.z); }, new[] { endValue }, duration); }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        { return To(t, () => new[] { t.localScale.y }, v => { var s = t.localScale; t.localScale = new Vector3(s.x, v[0], s.z); }, new[] { endValue }, duration); }
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tw = To(t, () => A(t.eulerAngles), v => t.eulerAngles = V3(v), A(endValue), duration);
            tw.shortestAngles = mode == RotateMode.Fast;
            return tw;
        }

        static Tweener Punch(Tweener tw, int vibrato) { tw.kind = 1; tw.count = Math.Max(1, vibrato); return tw; }
        /// <summary>
        /// Elasticity is ignored here, unlike DOTween, where it sets how far the punch swings back
        /// past the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        { return Punch(To(t, () => A(t.localScale), v => t.localScale = V3(v), A(punch), duration), vibrato); }
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        { return Punch(To(t, () => A(t.localEulerAngles), v => t.localEulerAngles = V3(v), A(punch), duration), vibrato); }

        // RectTransform
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return To(t, () => A(t.anchoredPosition), v => t.anchoredPosition = V2(v), A(endValue), duration, snapping); }
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        { return To(t, () => new[] { t.anchoredPosition.x }, v => t.anchoredPosition = new Vector2(v[0], t.anchoredPosition.y), new[] { endValue }, duration, snapping); }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        { return To(t, () => new[] { t.anchoredPosition.y }, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v[0]), new[] { endValue }, duration, snapping); }
        public static Tweener DOJumpAnchorPos(this RectTransform t, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var tw = To(t, () => A(t.anchoredPosition), v => t.anchoredPosition = V2(v), A(endValue), duration, snapping);
            tw.kind = 2; tw.power = jumpPower; tw.count = Math.Max(1, numJumps);
            return tw;
        }

        // UI graphics and sprites
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        { return To(g, () => A(g.color), v => g.color = C(v), A(endValue), duration); }
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        { return To(g, () => new[] { g.color.a }, v => { var c = g.color; g.color = new Color(c.r, c.g, c.b, v[0]); }, new[] { endValue }, duration); }
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        { return To(r, () => A(r.color), v => r.color = C(v), A(endValue), duration); }
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        { return To(r, () => new[] { r.color.a }, v => { var c = r.color; r.color = new Color(c.r, c.g, c.b, v[0]); }, new[] { endValue }, duration); }

        // Types the text in, one character after another.
        public static Tweener DOText(this Text t, string endValue, float duration)
        {
            string s = endValue ?? "";
            return To(t, () => new[] { 0f }, v => t.text = s.Substring(0, Math.Min(s.Length, Math.Max(0, (int)Math.Round(v[0])))), new[] { (float)s.Length }, duration);
        }

        // Kills the running tweens whose target is this object (completing them first if asked).
        public static int DOKill(this Component target, bool complete = false) { return TweenRunner.Kill(target, complete); }
    }
}
