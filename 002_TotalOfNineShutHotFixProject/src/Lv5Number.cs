using Unity.Mathematics;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// 第5题数字类型（有限次的非完美总量消去）
    /// </summary>
    public class Lv5Number
    {
        /// <summary>
        /// 当前序号
        /// </summary>
        public int index;
        /// <summary>
        /// Grid position as an int2 pair.
        /// </summary>
        public int2 indexv2;

        /// <summary>
        /// 数字(0-9)
        /// </summary>
        public int number;

        /// <summary>
        /// 目标
        /// </summary>
        public GameLevel5UIElement target;
    }
}
