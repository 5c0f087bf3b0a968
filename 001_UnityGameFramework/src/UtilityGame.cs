/*
 * Small game helpers: an in-place shuffle of a list, the reduction of a direction to its main
 * axis, and a coroutine that saves a screenshot and then calls back.
 */
namespace Utility
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// 数学相关的实用函数。
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// 原地打乱列表
        /// </summary>
        public static void RandomList<T>(List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // This is a Fisher–Yates shuffle. The int upper bound of Range is exclusive, so i
                // + 1 lets an element stay where it is; lists of zero or one element are left
                // unchanged.
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }

    /// <summary>
    /// 向量相关的实用函数。
    /// </summary>
    public static class Vector
    {
        /// <summary>
        /// 取主要方向：x或y中绝对值较大的轴上的单位向量，两者相等（含零向量）时为零
        /// </summary>
        public static UnityEngine.Vector2 GetRoundDirection(UnityEngine.Vector3 direction)
        {
            float x = System.Math.Abs(direction.x), y = System.Math.Abs(direction.y);
            // Only x and y count; for example, (3, -5, 9) gives (0, -1).
            if (x > y) return new UnityEngine.Vector2(System.Math.Sign(direction.x), 0);
            if (y > x) return new UnityEngine.Vector2(0, System.Math.Sign(direction.y));
            return UnityEngine.Vector2.zero;
        }
    }

    /// <summary>
    /// 其他实用函数。
    /// </summary>
    public static class Other
    {
        /// <summary>
        /// 截屏分享：等到本帧画完后截屏，再回调
        /// </summary>
        /// <param name="onDone">截屏完成回调</param>
        public static IEnumerator ShareScreenshot(Action onDone)
        {
            // This must run under StartCoroutine. Waiting for the end of the frame captures a
            // fully rendered frame, and the callback runs one frame after the capture call.
            yield return new UnityEngine.WaitForEndOfFrame();
            UnityEngine.ScreenCapture.CaptureScreenshot("Screenshot.png");
            yield return null;
            onDone?.Invoke();
        }
    }
}
