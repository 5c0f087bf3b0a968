/*
 * A level 3 number whose digit steps up through 1 to 9 on each Upgrade.
 */
using Unity.Mathematics;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// 第3题数字类型（点击递增）
    /// </summary>
    public class Lv3Number
    {
        /// <summary>
        /// 当前序号
        /// </summary>
        public int index;

        public int2 indexv2;

        /// <summary>
        /// 数字(1-9),不会出现0
        /// </summary>
        public int number;

        /// <summary>
        /// Trace: 4 becomes 5; 9 becomes 10, then 0 after the modulo, then 1, so the digit cycles
        /// within 1..9.
        /// </summary>
        public void Upgrade()
        {
            number++;
            number %= 10;
            //9按+1后会变成0，限制一下
            if (number == 0) number++;
        }
    }
}
