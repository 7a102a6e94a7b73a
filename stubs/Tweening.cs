// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's frames after Update; they
// reach their end values when their time is up, then call onComplete. Loops, Yoyo, easing (a few
// computed, the rest linear), sequences, paths (linear between waypoints) and the shortcuts used.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    public enum RotateMode
    {
        Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd
    }

    public enum PathType
    {
        Linear, CatmullRom
    }

    public enum PathMode
    {
        Ignore, Full3D, TopDown2D, Sidescroller2D
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        public object target;
        internal float mDuration;
        internal float mElapsed;
        internal int mLoops = 1;
        internal LoopType mLoopType;
        internal Ease mEase = Ease.OutQuad;
        internal bool mKilled;
        internal bool mStarted;
        internal bool mComplete;
        internal bool mPreset;

        internal float FullDuration { get { return mLoops < 0 ? float.PositiveInfinity : mDuration * mLoops; } }

        public void Kill(bool complete = false)
        {
            if (complete && !mKilled && !mComplete && mLoops >= 0)
            {
                Goto(FullDuration);
                Complete();
            }
            mKilled = true;
        }

        internal abstract void Begin();
        internal abstract void Apply(float p);

        // Puts the tween at time t; true when it has reached its end.
        internal bool Goto(float t)
        {
            if (!mStarted)
            {
                mStarted = true;
                Begin();
            }
            bool done = t >= FullDuration - 1e-5f;
            int cycle = done ? mLoops - 1 : mDuration > 0f ? (int)(t / mDuration) : 0;
            float frac = done || mDuration <= 0f ? 1f : (t - cycle * mDuration) / mDuration;
            float e = Eval(mEase, mLoopType == LoopType.Yoyo && cycle % 2 == 1 ? 1f - frac : frac);
            Apply(mLoopType == LoopType.Incremental ? e + cycle : e);
            return done;
        }

        internal void Update(float dt)
        {
            mElapsed += dt;
            bool done = mPreset || Goto(mElapsed);
            Call(onUpdate);
            if (done)
            {
                Complete();
            }
        }

        internal void Complete()
        {
            mComplete = true;
            mKilled = true;
            Call(onComplete);
        }

        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Linear, InOutSine, InQuad and OutQuad (the default) are computed; the others run linear.
        internal static float Eval(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return -(Mathf.Cos(Mathf.PI * x) - 1f) / 2f;
                case Ease.InQuad:
                    return x * x;
                case Ease.Unset:
                case Ease.OutQuad:
                    return 1f - (1f - x) * (1f - x);
                default:
                    return x;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action mBegin;
        internal Action<float> mSet;

        internal override void Begin() { mBegin?.Invoke(); }
        internal override void Apply(float p) { mSet(p); }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> mItems = new List<KeyValuePair<float, Tween>>();
        private readonly List<KeyValuePair<float, TweenCallback>> mCallbacks = new List<KeyValuePair<float, TweenCallback>>();
        private float mLastStart;
        private int mFired;

        internal Sequence() { mEase = Ease.Linear; }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.sTweens.Remove(t);
            mItems.Add(new KeyValuePair<float, Tween>(atPosition, t));
            float end = atPosition + (t.mLoops < 0 ? t.mDuration : t.FullDuration);
            mDuration = Math.Max(mDuration, end);
            return this;
        }

        public Sequence Append(Tween t)
        {
            mLastStart = mDuration;
            return Insert(mDuration, t);
        }

        public Sequence Join(Tween t) { return Insert(mLastStart, t); }

        public Sequence AppendInterval(float interval)
        {
            mDuration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            mCallbacks.Add(new KeyValuePair<float, TweenCallback>(mDuration, callback));
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float p)
        {
            float time = p * mDuration;
            foreach (KeyValuePair<float, Tween> item in mItems)
            {
                Tween t = item.Value;
                float local = time - item.Key;
                if (t.mKilled || (local < 0f && !t.mStarted) || (t.target is UnityEngine.Object o && !o))
                {
                    continue;
                }
                bool done = t.Goto(Math.Max(0f, Math.Min(local, t.mLoops < 0 ? t.mDuration : t.FullDuration)));
                Call(t.onUpdate);
                if (done && !t.mComplete && t.mLoops >= 0)
                {
                    t.Complete();
                }
            }
            while (mFired < mCallbacks.Count && mCallbacks[mFired].Key <= time + 1e-5f)
            {
                Call(mCallbacks[mFired++].Value);
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> sTweens = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, duration, () => getter(), v => setter(v), s => endValue, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(null, duration, () => getter(), v => setter(v), s => endValue, Vector3.LerpUnclamped);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Make(null, duration, () => getter().a, a => setter(WithAlpha(getter(), a)), s => endValue, (a, b, p) => a + (b - a) * p);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in sTweens.ToArray())
            {
                // Only the target is compared, unlike DOTween, which also matches ids set on
                // tweens.
                if (!t.mKilled && Equals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            sTweens.Add(t);
            return t;
        }

        // A tween between a start value read when it starts and an end value; a zero-length one is
        // set at once and completes on the next frame.
        internal static Tweener Make<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, T> end, Func<T, T, float, T> lerp)
        {
            Tweener tw = new Tweener { target = target, mDuration = duration };
            T a = default(T);
            T b = default(T);
            tw.mBegin = () =>
            {
                a = get();
                b = end(a);
            };
            tw.mSet = p => set(lerp(a, b, p));
            Add(tw);
            if (duration <= 0f)
            {
                tw.Goto(0f);
                tw.mPreset = true;
            }
            return tw;
        }

        internal static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in sTweens.ToArray())
            {
                if (t.mKilled)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && !o)
                {
                    t.mKilled = true;
                    continue;
                }
                t.Update(dt);
            }
            sTweens.RemoveAll(t => t.mKilled);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.mEase = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.mLoops = loops == 0 ? 1 : loops;
            t.mLoopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, duration, () => t.position, v => t.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return F(t, duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return F(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue);
        }

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
        {
            return F(t, duration, () => t.position.z, z => t.position = new Vector3(t.position.x, t.position.y, z), endValue);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, duration, () => t.localScale, v => t.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return DOScale(t, Vector3.one * endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, mode);
        }

        // Follows the waypoints from the current position, at even speed along the lines between them.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are ignored, so a CatmullRom path still runs in
            // straight lines between the waypoints, unlike DOTween, which curves it.
            List<Vector3> points = new List<Vector3>();
            Tweener tw = new Tweener { target = t, mDuration = duration };
            tw.mBegin = () =>
            {
                points.Add(t.position);
                points.AddRange(path);
            };
            tw.mSet = p => t.position = PathPoint(points, Mathf.Clamp01(p));
            return DOTween.Add(tw);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        internal static Tweener V3(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return DOTween.Make(target, duration, get, set, s => endValue, Vector3.LerpUnclamped);
        }

        internal static Tweener F(object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            return DOTween.Make(target, duration, get, set, s => endValue, (a, b, p) => a + (b - a) * p);
        }

        private static Tweener Rotate(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, RotateMode mode)
        {
            Func<Vector3, Vector3> end = s =>
            {
                // Both add modes just add the Euler angles to the start angles, unlike DOTween,
                // which turns around world or local axes.
                if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                {
                    return s + endValue;
                }
                if (mode == RotateMode.FastBeyond360)
                {
                    return endValue;
                }
                return s + new Vector3(Mathf.DeltaAngle(s.x, endValue.x), Mathf.DeltaAngle(s.y, endValue.y), Mathf.DeltaAngle(s.z, endValue.z));
            };
            return DOTween.Make(t, duration, get, set, end, Vector3.LerpUnclamped);
        }

        private static Vector3 PathPoint(List<Vector3> points, float p)
        {
            float total = 0f;
            for (int i = 1; i < points.Count; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
            }
            float left = p * total;
            for (int i = 1; i < points.Count; i++)
            {
                float len = Vector3.Distance(points[i - 1], points[i]);
                if (left <= len && len > 0f)
                {
                    return Vector3.LerpUnclamped(points[i - 1], points[i], left / len);
                }
                left -= len;
            }
            return points[points.Count - 1];
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.F(target, duration, () => target.color.a, a => target.color = DOTween.WithAlpha(target.color, a), endValue);
        }
    }
}
