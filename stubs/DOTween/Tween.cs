// Stand-in for DOTween (DG.Tweening): tweens, their ease and completion callback. Every tween runs in
// the player loop at the start of each frame, in the order made: it takes its start value on its
// first step, reaches its end value after its duration of game time, then calls onComplete. A tween
// whose target is destroyed stops without completing.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        OutBack,
    }

    public abstract class Tween
    {
        private static readonly List<Tween> s_Running = new List<Tween>();
        private static bool s_Hooked;

        public TweenCallback onComplete;

        internal float m_Duration;
        internal float m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;

        protected Tween()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoop.BeforeUpdate += StepAll;
            }
            s_Running.Add(this);
        }

        private static void StepAll()
        {
            foreach (Tween t in s_Running.ToArray())
            {
                if (!t.Step(Time.deltaTime)) s_Running.Remove(t);
            }
        }

        /// <summary>Moves the tween on; false once it is over.</summary>
        internal abstract bool Step(float deltaTime);

        internal float Eased(float t)
        {
            switch (m_Ease)
            {
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
            => new TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, 0f, 0f), duration,
                (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y, a.z));

        /// <summary>
        /// The snapping argument is ignored in this stub; in DOTween, true rounds the tweened
        /// position to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);

        /// <summary>Fades the graphic's alpha.</summary>
        public static TweenerCore<Color, Color, Plugins.Options.ColorOptions> DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
            => new TweenerCore<Color, Color, Plugins.Options.ColorOptions>(target, () => target.color, c => target.color = c, new Color(0, 0, 0, endValue), duration,
                (a, b, t) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * t));
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tween of one value of its target, read and written through a getter and a setter.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly UnityEngine.Object m_Target;
        private readonly Func<T1> m_Getter;
        private readonly Action<T1> m_Setter;
        private readonly T2 m_EndValue;
        private readonly Func<T1, T2, float, T1> m_Lerp;
        private T1 m_StartValue;
        private bool m_Started;

        internal TweenerCore(UnityEngine.Object target, Func<T1> getter, Action<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Duration = duration;
            m_Lerp = lerp;
        }

        internal override bool Step(float deltaTime)
        {
            if (m_Target == null) return false;
            if (!m_Started)
            {
                m_Started = true;
                m_StartValue = m_Getter();
            }
            m_Elapsed += deltaTime;
            float t = m_Duration <= 0f ? 1f : Math.Min(m_Elapsed / m_Duration, 1f);
            m_Setter(m_Lerp(m_StartValue, m_EndValue, t >= 1f ? 1f : Eased(t)));
            if (t < 1f) return true;
            onComplete?.Invoke();
            return false;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }
}
