/*
 * Holds a level's list of hint entries and the player's chosen viewing mode. Reset closes and
 * unsees every entry, and CopyData restores the mode and the per-entry flags from a StrategyData
 * by position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Strategy
    {
        /// <summary>
        /// None means no mode has been chosen; once opens all hints together, and fractional opens
        /// them one at a time, as StrategyForm applies them.
        /// </summary>
        public enum CheckType
        {
            None,
            once,
            fractional,
        }

        public CheckType checkType;
        /// <summary>
        /// The list reference is set only by the constructor, but the entries inside stay mutable
        /// and are what Reset and CopyData change.
        /// </summary>
        public readonly List<StrategyContent> strategys;

        public Strategy(List<StrategyContent> strategys)
        {
            this.strategys = strategys;
        }

        public void Reset()
        {
            if (this.strategys == null) return;
            this.checkType = CheckType.None;
            for (int i = 0; i < this.strategys.Count; i++)
            {
                this.strategys[i].isOpen = false;
                this.strategys[i].isSeen = false;
            }
        }

        public void CopyData(StrategyData sd)
        {
            if (sd == null) return;
            this.checkType = sd.checkType;
            if (sd.strategys1 != null)
            {
                // Saved entries past the current list length are skipped, and entries with no
                // saved value keep their flags; strategys must be non-null whenever a saved list
                // has entries.
                for (int i = 0; i < sd.strategys1.Count; i++)
                {
                    if (i < this.strategys.Count)
                    {
                        this.strategys[i].isOpen = sd.strategys1[i];
                    }
                }
            }
            if (sd.strategys2 != null)
            {
                for (int i = 0; i < sd.strategys2.Count; i++)
                {
                    if (i < this.strategys.Count)
                    {
                        this.strategys[i].isSeen = sd.strategys2[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// One hint: isOpen means shown, isSeen means viewed before the level was completed.
    /// </summary>
    public class StrategyContent
    {
        public bool isOpen;
        public bool isSeen;
        public string content;
    }
}
