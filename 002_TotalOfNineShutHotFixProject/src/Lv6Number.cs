using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// 第6题数字类型（块总量消去）
    /// </summary>
    public class Lv6Number
    {
        /// <summary>
        /// 当前序号
        /// </summary>
        public int index;

        /// <summary>
        /// 数字(0-9)
        /// </summary>
        public int number;

        /// <summary>
        /// 已按下（表明该数字已被使用，不再使用）
        /// </summary>
        public bool isPressed;

        /// <summary>
        /// 总是显示
        /// </summary>
        public bool alwaysVisible;  
    }


    /// <summary>
    /// 第9题数字类型（非完美总量消去）
    /// </summary>
    public class Lv9Number
    {
        /// <summary>
        /// 当前序号
        /// </summary>
        public int index;
        /// <summary>
        /// 当前X序号
        /// </summary>
        public int index_x;
        /// <summary>
        /// 当前Y序号
        /// </summary>
        public int index_y;

        /// <summary>
        /// 数字(0-9)
        /// </summary>
        public int number;

        /// <summary>
        /// 该数所属等级
        /// </summary>
        /// <remarks>只有非0等级才能使用</remarks>
        public int parent;
    }
}
