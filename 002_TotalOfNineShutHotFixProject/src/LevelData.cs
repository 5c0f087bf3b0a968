/*
 * Plain records of level, strategy and egg state, kept apart from the runtime objects.
 * StrategyData is built from a Strategy by the implicit conversion and read back by
 * Strategy.CopyData, which matches entries by position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class LevelData
    {
        public bool isCompleted;
        public bool isWritten;
        public int selectedAnswerNumber = -1;
        public int score_x;
        public int score_y;
        public bool isPrompted;
        public bool isCheated;
        public StrategyData strategy;

        public int useTimer;
        public int stepNumber;
    }

    public class StrategyData
    {
        public Strategy.CheckType checkType;
        public List<bool> strategys1;
        public List<bool> strategys2;

        /// <summary>
        /// Flattens each StrategyContent into two parallel lists: strategys1 holds isOpen,
        /// strategys2 holds isSeen, in the same order.
        /// </summary>
        public static implicit operator StrategyData(Strategy strategy)
        {
            // A null strategy converts to null. A strategy whose list is null gives a StrategyData
            // with only checkType set and both lists null.
            if (strategy == null) return null;
            StrategyData strategyData = new StrategyData()
            {
                checkType = strategy.checkType,
            };

            if (strategy.strategys != null)
            {
                // Example: hints with isOpen true, true and isSeen true, false give strategys1
                // [true, true] and strategys2 [true, false].
                strategyData.strategys1 = new List<bool>();
                for (int i = 0; i < strategy.strategys.Count; i++)
                {
                    strategyData.strategys1.Add(strategy.strategys[i].isOpen);
                }
                strategyData.strategys2 = new List<bool>();
                for (int i = 0; i < strategy.strategys.Count; i++)
                {
                    strategyData.strategys2.Add(strategy.strategys[i].isSeen);
                }
            }
            return strategyData;
        }
    }

    public class EggData
    {
        public bool isTrigger;
        public bool isActive;
    }
}
