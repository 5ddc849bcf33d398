// Stand-in for the DOTween tween library (DG.Tweening): tweens of floats, ints, positions, scales,
// rotations, alphas and colours that advance with the frame loop on scaled time. Every ease is linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only six eases are listed, far fewer than DOTween has.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutBack
    }

    /// <summary>
    /// Only Restart and Yoyo are here; DOTween also has Incremental.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tween
    {
        UnityEngine.Object target;
        Action begin;
        Action<float> apply;
        float duration, delay, elapsed;
        int loops = 1;
        LoopType loopType;
        bool started;
        internal bool killed;
        TweenCallback onStart, onUpdate, onComplete;

        /// <summary>
        /// begin reads the start value; apply sets the value at a position from 0 (start) to 1 (end).
        /// </summary>
        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>
        /// The ease is dropped, so each tween moves evenly from start to end. In DOTween the ease
        /// shapes the progress, and a tween that sets none gets the default ease.
        /// </summary>
        public Tween SetEase(Ease ease)
        {
            return this;
        }

        public Tween OnStart(TweenCallback action)
        {
            onStart = action;
            return this;
        }

        public Tween OnUpdate(TweenCallback action)
        {
            onUpdate = action;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public bool IsPlaying()
        {
            return !killed;
        }

        /// <summary>
        /// With complete, the value jumps to where the last loop ends and OnComplete fires.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && loops > 0 && !TargetGone())
            {
                Finish();
                return;
            }
            killed = true;
            DOTween.tweens.Remove(this);
        }

        bool TargetGone()
        {
            return !ReferenceEquals(target, null) && target == null;
        }

        void Begin()
        {
            started = true;
            begin();
            if (onStart != null)
            {
                onStart();
            }
        }

        void Finish()
        {
            killed = true;
            DOTween.tweens.Remove(this);
            if (!started)
            {
                Begin();
            }
            apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal void Step(float deltaTime)
        {
            if (TargetGone())
            {
                Kill();
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                Begin();
                if (killed)
                {
                    return;
                }
            }

            float time = elapsed - delay;
            if (duration <= 0f || (loops > 0 && time >= duration * loops))
            {
                Finish();
                return;
            }

            int loop = (int)(time / duration);
            float position = (time - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = 1f - position;
            }
            apply(position);
            if (onUpdate != null)
            {
                onUpdate();
            }
        }
    }

    /// <summary>
    /// Only To, Tick and KillAll are here; DOTween also has sequences, global settings and many
    /// more calls.
    /// </summary>
    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return FloatTween(setter.Target as UnityEngine.Object, () => getter(), x => setter(x), endValue, duration);
        }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tween(setter.Target as UnityEngine.Object, duration,
                () => start = getter(),
                p => setter((int)Math.Round(start + (endValue - start) * (double)p)));
        }

        internal static Tween FloatTween(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0f;
            return new Tween(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }

        internal static Tween VectorTween(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tween(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }

        /// <summary>
        /// Called by the frame loop once a frame: advances every tween by the scaled frame time.
        /// </summary>
        internal static void Tick()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed)
                {
                    continue;
                }
                try
                {
                    tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.Kill();
                }
            }
        }

        internal static void KillAll()
        {
            foreach (Tween tween in tweens)
            {
                tween.killed = true;
            }
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.VectorTween(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.VectorTween(target, () => target.localPosition, v =>
            {
                if (snapping)
                {
                    v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                }
                target.localPosition = v;
            }, endValue, duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.VectorTween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Fast turns each axis the short way round; FastBeyond360 turns through the full angles given.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            return new Tween(target, duration, () =>
            {
                start = target.localEulerAngles;
                if (mode == RotateMode.Fast)
                {
                    end = new Vector3(start.x + ShortTurn(start.x, endValue.x),
                        start.y + ShortTurn(start.y, endValue.y), start.z + ShortTurn(start.z, endValue.z));
                }
            }, p => target.localEulerAngles = start + (end - start) * p);
        }

        static float ShortTurn(float from, float to)
        {
            float turn = (to - from) % 360f;
            if (turn > 180f)
            {
                turn -= 360f;
            }
            if (turn < -180f)
            {
                turn += 360f;
            }
            return turn;
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.FloatTween(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = endValue;
            return new Tween(target, duration, () => start = target.color, p => target.color = Color.Lerp(start, endValue, p));
        }
    }
}
