using Unity.Mathematics;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// One answer choice; the conclusion is kept alongside the shown content.
    /// </summary>
    public class Answer
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string content;

        /// <summary>
        /// 结论
        /// </summary>
        public string conclusion;
    }
}
