using System.Collections.Generic;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// 访问器(第9题)
    /// </summary>
    public class Accesser_Level9
    {
        /// <summary>
        /// 9键数字
        /// </summary>
        public List<Lv9Number> lv9Numbers;
    }
}
