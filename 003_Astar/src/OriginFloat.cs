/*
 * A stat value whose stored origin changes only through the arithmetic operators, while modifiers
 * feed a cached addition. A private helper owns all list logic, adding or replacing modifiers by
 * label and removing them by title. UpdateResult rebuilds the addition from scratch, so modifier
 * changes reach Result only after it runs. A round goes: UpdateStart clears every isUpdated flag,
 * each still-active modifier is re-added, and UpdateEnd drops the rest, followed by UpdateResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Stat value where Result = origin + addition. Three modifier kinds live in separate lists. Adding
/// matches existing entries by label, while removing matches by title.
/// </summary>
[Serializable]
public class OriginFloat : IFormattable {

    /// <summary>
    /// Shared modifier data. label keys replacement on add, title keys removal, and val is the
    /// amount or factor. Each add sets isUpdated, and UpdateStart clears it.
    /// </summary>
    [Serializable]
    public abstract class OriginAddition
    {
        /// <summary>
        /// 本轮更新中是否已更新
        /// </summary>
        public bool isUpdated;
        /// <summary>
        /// 标题
        /// </summary>
        public string title;
        /// <summary>
        /// 标签
        /// </summary>
        public string label;
        /// <summary>
        /// 增加或者修改的值
        /// </summary>
        public float val;
    }

    //减法,加法，根据是否修正原始值//
    [Serializable]
    public class OriginAdd : OriginAddition
    {
        /// <summary>
        /// 是否修正原始值
        /// </summary>
        public bool isModifyOrigin;
    }
    //乘法：修正后原始值乘或者标题值的乘积加到附属值上//
    [Serializable]
    public class OriginMultiply : OriginAddition
    {
        /// <summary>
        /// 是否修正原始值
        /// </summary>
        public bool isModifyOrigin;
    }
    //乘法结果 ：总汇修正附属值的乘积加到附属值上//
    [Serializable]
    public class OriginResultMultiply : OriginAddition
    {

    }

    //集合减法加法，见集合变量的增删查改//
    private readonly LinkedList<OriginAdd> originAdds;
    //集合乘法，见集合变量的增删查改//
    private readonly LinkedList<OriginMultiply> originMultiplies;
    //集合乘法结果，见集合变量的增删查改//
    private readonly LinkedList<OriginResultMultiply> originResultMultiplies;


    /// <summary>
    /// Stateless helper holding all list logic; it reads and writes this instance's private lists
    /// and fields through the OriginFloat passed to each call.
    /// </summary>
    private OriginFloatCollection m_OriginFloatCollection;


    private string m_Title;
    /// <summary>
    /// 原始值，每次更新都从它算起，更新不改变它
    /// </summary>
    private float m_Origin;
    /// <summary>
    /// Cached total of all modifier effects, including the rise of the working origin. UpdateResult
    /// resets and recomputes it, and no other method changes it after construction.
    /// </summary>
    private float m_Addition;
    public OriginFloat()
    {
        m_Title = string.Empty;
        m_Origin = 0;
        m_Addition = 0;
        originAdds = new LinkedList<OriginAdd>();
        originMultiplies = new LinkedList<OriginMultiply>();
        originResultMultiplies = new LinkedList<OriginResultMultiply>();
        m_OriginFloatCollection = new OriginFloatCollection();
    }

    public OriginFloat(float origin)
        : this()
    {
        m_Origin = origin;
    }
    public OriginFloat(string title, float origin)
        :this()
    {
        m_Title = title;
        m_Origin = origin;
    }
    public string Title { get { return m_Title; } }
    /// <summary>
    /// Uses the addition from the last UpdateResult, so operator changes to the origin show at once
    /// but modifier changes do not.
    /// </summary>
    public float Result { get { return m_Origin + m_Addition; } }
    public float Addition { get { return m_Addition; } }
    /// <summary>
    /// Dispatches on runtime type. A null argument, or any other subclass of OriginAddition,
    /// matches no branch and is ignored.
    /// </summary>
    public void AddOrOverlap(OriginAddition originAddition)
    {
        if (originAddition is OriginAdd)
        {
            AddOrOverlapOriginAdd((OriginAdd)originAddition);
        }else if (originAddition is OriginMultiply)
        {
            AddOrOverlapOriginMultiply((OriginMultiply)originAddition);
        }else if (originAddition is OriginResultMultiply)
        {
            AddOrOverlapOriginResultMultiply((OriginResultMultiply)originAddition);
        }
    }
    /// <summary>
    /// A modifier whose label already exists replaces that entry. Every add marks the modifier
    /// updated for the current round.
    /// </summary>
    public void AddOrOverlapOriginAdd(OriginAdd originAdd)
    {
        m_OriginFloatCollection.AddOriginAdd(this, originAdd);
    }

    /// <summary>
    /// A replacement by label keeps the old node's position in the list, even when the new
    /// modifier's isModifyOrigin differs.
    /// </summary>
    public void AddOrOverlapOriginMultiply(OriginMultiply originMultiply)
    {
        m_OriginFloatCollection.AddOriginMultiply(this, originMultiply);
    }

    public void AddOrOverlapOriginResultMultiply(OriginResultMultiply originResultMultiply)
    {
        m_OriginFloatCollection.AddOriginResultMultiply(this, originResultMultiply);
    }

    /// <summary>
    /// Matches title, not label, and removes only the first match. The change takes effect at the
    /// next UpdateResult.
    /// </summary>
    public void RemoveOriginAdd(string title)
    {
        m_OriginFloatCollection.RemoveOriginAdd(this, title);
    }

    public void RemoveOriginMultiply(string title)
    {
        m_OriginFloatCollection.RemoveOriginMultiply(this, title);
    }

    public void RemoveOriginResultMultiply(string title)
    {
        m_OriginFloatCollection.RemoveOriginResultMultiply(this, title);
    }

    /// <summary>
    /// Every call starts from the stored origin, and isModifyOrigin modifiers change a working copy
    /// of it, whose rise goes into addition. Example: origin 100, add 10 (modify origin), add 5,
    /// multiply 0.5 (modify origin), multiply 0.2, result multiplies 0.1 and 0.1. The working origin
    /// becomes 110 then 165, and 5 + 33 = 38 is added. Then 203 * 0.2 adds 40.6, giving Result
    /// 243.6 (addition 143.6) on every call.
    /// </summary>
    public void UpdateResult()
    {
        m_OriginFloatCollection.UpdateResult(this);
    }

    /// <summary>
    /// Empties all three lists but leaves m_Addition as last computed, so Result changes only after
    /// the next UpdateResult.
    /// </summary>
    public void ClearAddition()
    {
        originAdds.Clear();
        originMultiplies.Clear();
        originResultMultiplies.Clear();
    }

    /// <summary>
    /// Starts a round. Modifiers that are added again before UpdateEnd survive it.
    /// </summary>
    public void UpdateStart()
    {
        m_OriginFloatCollection.UpdateStart(this);
    }

    /// <summary>
    /// Removes modifiers only; the addition keeps its old value until UpdateResult.
    /// </summary>
    public void UpdateEnd()
    {
        m_OriginFloatCollection.UpdateEnd(this);
    }

    //运算操作符//
    public static OriginFloat operator +(OriginFloat originFloat, float val)
    { originFloat.m_Origin += val; return originFloat; }
    /// <summary>
    /// Each operator mutates and returns the same instance, so a - 5 changes a itself. None of them
    /// recomputes the addition.
    /// </summary>
    public static OriginFloat operator -(OriginFloat originFloat, float val)
    { originFloat.m_Origin -= val; return originFloat; }
    public static OriginFloat operator *(OriginFloat originFloat, float val)
    { originFloat.m_Origin *= val; return originFloat; }
    public static OriginFloat operator /(OriginFloat originFloat, float val)
    { originFloat.m_Origin /= val; return originFloat; }   
    /// <summary>
    /// Creates a fresh instance with an empty title and no modifiers.
    /// </summary>
    public static implicit operator OriginFloat(float v) => new OriginFloat(v);
    /// <summary>
    /// Ignores format and provider and prints origin, cached addition and Result.
    /// </summary>
    public string ToString(string format, IFormatProvider formatProvider)
    {
        return string.Format("({0},{1},{2})", m_Origin, m_Addition, Result);
    }

    private class OriginFloatCollection
    {
        /// <summary>
        /// The incoming modifier is flagged before matching. A same-label entry is replaced in
        /// place, keeping its position; otherwise the modifier is appended. Labels are compared
        /// with string ==, so two null labels match.
        /// </summary>
        public void AddOriginAdd(OriginFloat originFloat, OriginAdd originAdd)
        {
            originAdd.isUpdated = true;
            for (var node = originFloat.originAdds.First; node != null; node = node.Next)
            {
                if (node.Value.label == originAdd.label)
                {
                    node.Value = originAdd;
                    return;
                }
            }
            originFloat.originAdds.AddLast(originAdd);
        }

        public void AddOriginMultiply(OriginFloat originFloat, OriginMultiply originMultiply)
        {
            originMultiply.isUpdated = true;
            for (var node = originFloat.originMultiplies.First; node != null; node = node.Next)
            {
                if (node.Value.label == originMultiply.label)
                {
                    node.Value = originMultiply;
                    return;
                }
            }
            // Front placement makes origin-modifying multipliers run before the others in
            // UpdateResult, so the addition multipliers always read the fully scaled working
            // origin.
            if (originMultiply.isModifyOrigin)
            {
                originFloat.originMultiplies.AddFirst(originMultiply);
            }
            else
            {
                originFloat.originMultiplies.AddLast(originMultiply);
            }
            
        }

        /// <summary>
        /// Same replace-or-append rule as AddOriginAdd. List order does not matter here, because
        /// UpdateResult only sums these factors.
        /// </summary>
        public void AddOriginResultMultiply(OriginFloat originFloat, OriginResultMultiply originResultMultiply)
        {
            originResultMultiply.isUpdated = true;
            for (var node = originFloat.originResultMultiplies.First; node != null; node = node.Next)
            {
                if (node.Value.label == originResultMultiply.label)
                {
                    node.Value = originResultMultiply;
                    return;
                }
            }
            originFloat.originResultMultiplies.AddLast(originResultMultiply);
        }

        public void RemoveOriginAdd(OriginFloat originFloat, string title)
        {
            for (var node = originFloat.originAdds.First; node != null; node = node.Next)
            {
                if (node.Value.title == title)
                {
                    originFloat.originAdds.Remove(node);
                    return;
                }
            }
        }

        public void RemoveOriginMultiply(OriginFloat originFloat, string title)
        {
            for (var node = originFloat.originMultiplies.First; node != null; node = node.Next)
            {
                if (node.Value.title == title)
                {
                    originFloat.originMultiplies.Remove(node);
                    return;
                }
            }
        }

        public void RemoveOriginResultMultiply(OriginFloat originFloat, string title)
        {
            for (var node = originFloat.originResultMultiplies.First; node != null; node = node.Next)
            {
                if (node.Value.title == title)
                {
                    originFloat.originResultMultiplies.Remove(node);
                    return;
                }
            }
        }

        public void UpdateResult(OriginFloat originFloat)
        {
            // The stored origin is left as it is; modifiers of the origin change this copy.
            float origin = originFloat.m_Origin;
            // Reset before summing, so repeated calls give the same result instead of
            // accumulating.
            originFloat.m_Addition = 0;
            for (var node = originFloat.originAdds.First; node != null; node = node.Next)
            {
                if (node.Value.isModifyOrigin)
                {
                    origin += node.Value.val;
                }
                else
                {
                    originFloat.m_Addition += node.Value.val;
                }
                
            }
            // Multipliers read the origin after the additions. With 100, add 10 (modify origin)
            // and multiply 0.5 (modify origin), the copy ends at 165, not 160.
            for (var node = originFloat.originMultiplies.First; node != null; node = node.Next)
            {
                if (node.Value.isModifyOrigin)
                {
                    // Compounds: each origin multiplier scales the copy by (1 + val). For example,
                    // 200 with 0.1 and then 0.1 gives 220, then 242.
                    origin += (origin * node.Value.val);
                }
                else
                {
                    // Reads the copy after every origin multiplier, since those sit earlier in the
                    // list.
                    originFloat.m_Addition += (origin * node.Value.val);
                }
                
            }
            // Total before result multipliers: working origin plus the addition so far.
            var result = origin + originFloat.m_Addition;
            var resultAll = 0f;
            for (var node = originFloat.originResultMultiplies.First; node != null; node = node.Next)
            {
                // Result factors are summed, not compounded, so 0.1 and 0.1 give a single 0.2
                // bonus on result.
                resultAll +=  node.Value.val;
            }
            // Adds the result bonus and moves the working origin's rise into m_Addition, because
            // Result adds back the untouched m_Origin. For example, stored 50, copy 60, addition 0
            // and no result factors give addition 10, so Result is 60.
            originFloat.m_Addition += result * resultAll + origin - originFloat.m_Origin;
        }


        /// <summary>
        /// Clears the flags in all three lists; AddOrOverlap calls made afterwards set them again.
        /// </summary>
        public void UpdateStart(OriginFloat originFloat)
        {
            for (var node = originFloat.originAdds.First; node != null; node = node.Next)
            {
                node.Value.isUpdated = false;
            }
            for (var node = originFloat.originMultiplies.First; node != null; node = node.Next)
            {
                node.Value.isUpdated = false;
            }
            for (var node = originFloat.originResultMultiplies.First; node != null; node = node.Next)
            {
                node.Value.isUpdated = false;
            }
        }

        public void UpdateEnd(OriginFloat originFloat)
        {
            for (var node = originFloat.originAdds.First; node != null; )
            {
                // Next is read before Remove, because a removed LinkedListNode's Next becomes null
                // and the walk would stop.
                var next = node.Next;
                if (!node.Value.isUpdated)
                {
                    originFloat.originAdds.Remove(node);
                }
                node = next;
            }
            for (var node = originFloat.originMultiplies.First; node != null; )
            {
                var next = node.Next;
                if (!node.Value.isUpdated)
                {
                    originFloat.originMultiplies.Remove(node);
                }
                node = next;
            }
            for (var node = originFloat.originResultMultiplies.First; node != null; )
            {
                var next = node.Next;
                if (!node.Value.isUpdated)
                {
                    originFloat.originResultMultiplies.Remove(node);
                }
                node = next;
            }
        }
    }
}
