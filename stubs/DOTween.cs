// Stand-in for DOTween (DG.Tweening): the shortcut extension methods the scripts call, each tweening its
// value from where it is when the tween starts (after any delay) to the target over the duration, in the
// engine's frame loop (scaled Time.deltaTime), with SetEase, SetLoops (Restart/Yoyo), SetDelay, OnComplete
// and DOKill. A tween whose target has been destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InBack, OutBack, InExpo, OutExpo }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    /// <summary>What every running tween has, DOTween's and iTween's: it waits its delay, then begin reads the
    /// start value and gives the setter for an eased 0..1, then its time runs.</summary>
    public abstract class Tween
    {
        internal float delay, elapsed;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal bool over;   // finished or stopped: the runner drops it
        bool started;

        /// <summary>Advances by dt seconds; false once the tween is over.</summary>
        internal abstract bool Step(float dt);

        /// <summary>Counts the delay down, then begins and runs the time past it; false while the delay lasts.</summary>
        internal bool Advance(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > 0f) return false;
                dt = -delay;
                started = true;
                apply = begin();
            }
            elapsed += dt;
            return true;
        }
    }

    /// <summary>One running tween. The settings return the tween itself so that they chain.</summary>
    public class Tweener : Tween
    {
        internal object target;
        float duration;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        /// <summary>loops -1 repeats for ever; Yoyo plays every second loop backward.</summary>
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops == 0 ? 1 : loops; this.loopType = loopType; return this; }

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal override bool Step(float dt)
        {
            if (over) return false;
            if (target is UnityEngine.Object o && o == null) { over = true; return false; }
            if (!Advance(dt)) return true;
            bool done = duration <= 0f || (loops > 0 && elapsed >= duration * loops);
            int loop;
            float p;
            if (done) { loop = loops > 0 ? loops - 1 : 0; p = 1f; }
            else { loop = (int)(elapsed / duration); p = Math.Min(1f, (elapsed - loop * duration) / duration); }
            bool backward = loopType == LoopType.Yoyo && loop % 2 == 1;
            apply(EaseCurves.Evaluate(ease, backward ? 1f - p : p));
            if (!done) return true;
            over = true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    /// <summary>The tween runner, DOTween's and iTween's: one engine updater that steps every live tween each frame.</summary>
    public static class DOTween
    {
        static List<Tween> running = null;

        internal static void Add(Tween t)
        {
            if (running == null)
            {
                List<Tween> mine = new List<Tween>();
                running = mine;
                StandIn.Engine.AddUpdater(() => mine == running && StepAll(mine));
            }
            running.Add(t);
        }

        /// <summary>Steps each tween by this frame's scaled time, dropping the finished ones.</summary>
        static bool StepAll(List<Tween> list)
        {
            float dt = Time.deltaTime;
            foreach (Tween t in list.ToArray())
            {
                bool keep;
                try { keep = t.Step(dt); }
                catch (Exception e) { keep = false; Debug.LogError(e); }   // a failing callback ends only its own tween
                if (!keep) list.Remove(t);
            }
            return true;
        }

        /// <summary>The tweens of one kind (DOTween's Tweener, iTween's own) that are not over yet.</summary>
        internal static List<T> Live<T>() where T : Tween
        {
            var live = new List<T>();
            if (running != null) foreach (Tween t in running) if (!t.over && t is T x) live.Add(x);
            return live;
        }

        /// <summary>Stops every tween of the target where it is; returns how many.</summary>
        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tweener t in Live<Tweener>())
                if (ReferenceEquals(t.target, target)) { t.over = true; n++; }
            return n;
        }
    }

    /// <summary>The extension methods the scripts call.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () => { Color from = target.color; return e => target.color = Color.LerpUnclamped(from, endValue, e); });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () => { Color from = target.color; return e => target.color = Color.LerpUnclamped(from, endValue, e); });
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return new Tweener(target, duration, () => { Color from = target.GetColor(property); return e => target.SetColor(property, Color.LerpUnclamped(from, endValue, e)); });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return e => { Color c = target.color; c.a = from + (endValue - from) * e; target.color = c; };
            });
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return new Tweener(target, duration, () => { float from = target.GetFloat(property); return e => target.SetFloat(property, from + (endValue - from) * e); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () => { Vector3 from = target.localScale; return e => target.localScale = Vector3.LerpUnclamped(from, endValue, e); });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localScale.y;
                return e => { Vector3 s = target.localScale; s.y = from + (endValue - from) * e; target.localScale = s; };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) { return LocalMoveAxis(target, 0, endValue, duration); }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) { return LocalMoveAxis(target, 1, endValue, duration); }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) { return LocalMoveAxis(target, 2, endValue, duration); }

        static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                float from = axis == 0 ? start.x : axis == 1 ? start.y : start.z;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    float v = from + (endValue - from) * e;
                    if (axis == 0) p.x = v; else if (axis == 1) p.y = v; else p.z = v;
                    target.localPosition = p;
                };
            });
        }

        /// <summary>Fast: turns the shortest way from the current local rotation to the target angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation, to = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
                return e => target.localRotation = e >= 1f ? to : Quaternion.SlerpUnclamped(from, to, e);
            });
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }

        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target); }
    }

    /// <summary>Easing curves (progress 0..1 to eased 0..1; the Back curves overshoot), shared with iTween.</summary>
    internal static class EaseCurves
    {
        const float S = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InBack: return InBack(t);
                case Ease.OutBack: return OutBack(t);
                case Ease.InExpo: return InExpo(t);
                case Ease.OutExpo: return OutExpo(t);
                default: return OutQuad(t);
            }
        }

        internal static float OutQuad(float t) { return t * (2f - t); }
        internal static float OutCubic(float t) { t -= 1f; return t * t * t + 1f; }
        internal static float OutQuart(float t) { t -= 1f; return 1f - t * t * t * t; }
        internal static float InOutQuart(float t) { if (t < 0.5f) return 8f * t * t * t * t; t -= 1f; return 1f - 8f * t * t * t * t; }
        internal static float InExpo(float t) { return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1)); }
        internal static float OutExpo(float t) { return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t); }
        internal static float InBack(float t) { return t * t * ((S + 1f) * t - S); }
        internal static float OutBack(float t) { t -= 1f; return t * t * ((S + 1f) * t + S) + 1f; }

        internal static float InOutBack(float t)
        {
            const float s = S * 1.525f;
            t *= 2f;
            if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
            t -= 2f;
            return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
        }
    }
}
