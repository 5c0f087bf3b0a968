/*
 * Groups the per-level records, the per-egg flag records and a finished-test flag into one object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// 游戏数据
    /// </summary>
    public class GameData
    {
        //关卡数据
        public List<LevelData> levels;
        public List<EggData> eggs;

        public bool isFinishTest;
    }
}
