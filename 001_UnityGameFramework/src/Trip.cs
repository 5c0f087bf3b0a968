/*
 * Per-frame countdown advanced by Run. Scaled frame time accumulates, and everyTodo fires at each
 * multiple of the interval up to the duration. lastTodo fires once when the duration is reached,
 * after which Run does nothing.
 */
namespace GameFramework
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 计时行程：持续duration秒，每interval秒执行everyTodo，结束时执行lastTodo
    /// </summary>
    public sealed class Trip
    {
        private readonly float m_Duration;
        private readonly float m_Interval;
        private double m_Elapsed;
        private float m_NextEvery;

        public Action everyTodo;
        public Action lastTodo;

        /// <summary>
        /// 是否已结束
        /// </summary>
        public bool IsDone { get; private set; }

        public Trip(float duration, float interval)
        {
            m_Duration = duration;
            m_Interval = interval;
            m_NextEvery = interval;
        }

        /// <summary>
        /// 推进一帧
        /// </summary>
        public void Run()
        {
            if (IsDone)
            {
                return;
            }
            m_Elapsed += Time.deltaTime;
            // The while loop lets one long frame fire several catch-up ticks. Example: duration 1
            // and interval 0.5 fire everyTodo at 0.5 and 1.0, then lastTodo. An interval of 0 or
            // less disables everyTodo.
            while (m_Interval > 0 && m_Elapsed >= m_NextEvery && m_NextEvery <= m_Duration)
            {
                m_NextEvery += m_Interval;
                everyTodo?.Invoke();
            }
            if (m_Elapsed >= m_Duration)
            {
                IsDone = true;
                lastTodo?.Invoke();
            }
        }
    }
}
