/*
 * Tracks the behaviors that occupy one named aisle and decides, from their priorities and their
 * special name and label lists, whether a newcomer may enter, which occupants it evicts and which
 * it pauses. BehaviorTreeComponent holds one instance per aisle. It calls CanEnterBehaviorState on
 * every target aisle before calling AddBehaviorState, then reads pendingRemove to evict. It also
 * calls DisBehaviorState after it has cleared every pause flag. Evictions are only recorded here,
 * and the component performs the removal so that the exit callbacks run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BehaviorAisles
{
    private BehaviorTreeComponent m_BehaviorTreeComponent;
    
    public string AisleName { get; private set; }

    internal int Count => behaviorStateLinked.Count;
    
    internal LinkedList<BehaviorState> behaviorStateLinked=new LinkedList<BehaviorState>();

    internal List<BehaviorState> pendingRemove { get; private set; } = new List<BehaviorState>();

    /// <summary>
    /// Reused scratch list of null nodes found during the entry check.
    /// </summary>
    private List<LinkedListNode<BehaviorState>> m_InternalPendingRemove=new List<LinkedListNode<BehaviorState>>();
    
    internal BehaviorAisles(BehaviorTreeComponent behaviorTreeComponent,string aisleName)
    {
        this.m_BehaviorTreeComponent = behaviorTreeComponent;
        AisleName = aisleName;
    }

    /// <summary>
    /// 判断是和可以进入这个行为
    /// </summary>
    /// <param name="behaviorState"></param>
    /// <returns></returns>
    internal bool CanEnterBehaviorState(BehaviorState behaviorState)
    {
        m_InternalPendingRemove.Clear();
        for (LinkedListNode<BehaviorState> point = behaviorStateLinked.First; point!=null; point = point.Next)
        {
            if (point.Value == null)
            {
                m_InternalPendingRemove.Add(point);
                continue;
            }

            // Every occupant must allow the newcomer, so a single refusal rejects entry into this
            // aisle.
            if (!CanEnterBehaviorState(point.Value, behaviorState))
            {
                return false;
            }
        }

        // Null nodes are pruned after the walk because LinkedList.Remove invalidates a node, which
        // would make point.Next null mid-loop.
        for (int i = 0; i < m_InternalPendingRemove.Count; i++)
        {
            behaviorStateLinked.Remove(m_InternalPendingRemove[i]);
        }

        return true;
    }

    internal static bool CanEnterBehaviorState(BehaviorState now, BehaviorState enter)
    {

        // Example: NowPriority 5 against EnterPriority 3 blocks the newcomer unless its name or a
        // label is in the occupant's special-pass lists; with NowPriority 2 it passes unless its
        // name or a label is in the special-intercept lists.
        if (now.NowPriority>= enter.EnterPriority)
        {
            //是否是特殊的放行
            if (now.ContainsSpecialPassed(enter.BehaviorName))
            {
                return true;
            }

            if (now.ContainsSpecialPassedOfLabel(enter.labels))
            {
                return true;
            }

            return false;
        }

        if (now.ContainsSpecialInterceptOfLabel(enter.labels))
        {
            return false;
        }
        if (now.ContainsSpecialIntercept(enter.BehaviorName))
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 当一个行为被加入时，默认将会立刻排除所有 无法保持的行为
    /// </summary>
    /// <param name="behaviorState"></param>
    internal void AddBehaviorState(BehaviorState behaviorState)
    {
        // A duplicate is only logged; it is not added again and its exclusions are not recomputed.
        if (!behaviorStateLinked.Contains(behaviorState))
        {
            behaviorStateLinked.AddLast(behaviorState);
            //处理掉不能保持的行为
            ExclusionBehaviorState(behaviorState);
            return;
        }
        Debug.LogError("behavior repet in aisles :" + behaviorState.BehaviorName);
    }


    /// <summary>
    /// 排除不能此行为保持的行为
    /// </summary>
    /// <param name="behaviorState">被排除的行为对象</param>
    internal void ExclusionBehaviorState(BehaviorState behaviorState)
    {
        // pendingRemove holds only the result of the latest exclusion pass; the component reads it
        // right after this call.
        pendingRemove.Clear();
        
        for (LinkedListNode<BehaviorState> point = behaviorStateLinked.First; point != null;  point = point.Next)
        {
            //跳过自己
            if (point.Value.Equals(behaviorState))
            {
                continue;
            }

            // KeepPriority -1 marks an occupant that any newcomer evicts, whatever the special
            // keep lists say.
            if (point.Value.KeepPriority == -1)
            {
                pendingRemove.Add(point.Value);
                continue;
            }
            
            //保持优先级小于排除的优先级
            if (point.Value.KeepPriority < behaviorState.ExclusionPriority)
            {
                //是否在特殊保持行为中
                if (behaviorState.ContainsSpecialKeep(point.Value.BehaviorName) ||
                    behaviorState.ContainsSpecialKeepOfLabel(point.Value.labels))
                {
                    continue;
                }

                pendingRemove.Add(point.Value);
            }
            //存在于特殊排除里面
            else if (behaviorState.ContainsSpecialExclusion(point.Value.BehaviorName) ||
                     behaviorState.ContainsSpecialExclusionOfLabel(point.Value.labels))
            {
                pendingRemove.Add(point.Value);
            }
        }
    }
    

    /// <summary>
    /// Flags are only set to true here, so the caller must reset them first; a behavior that is
    /// already paused still pauses others.
    /// </summary>
    internal void DisBehaviorState()
    {
        for (LinkedListNode<BehaviorState> point1 = behaviorStateLinked.First; point1 != null; point1 = point1.Next)
        {
            if (!point1.Value.IsPaused)
            {
                for (LinkedListNode<BehaviorState> point2 = behaviorStateLinked.First; point2 != null; point2 = point2.Next)
                {
                    if (point1.Value.Equals(point2.Value))
                    {
                        continue;
                    }

                    //执行优先级小于禁用优先级
                    if (point1.Value.RunPriority < point2.Value.DisablePriority)
                    {
                        //是否在特殊执行行为中
                        if (point2.Value.ContainsSpecialRun(point1.Value.BehaviorName) ||
                            point2.Value.ContainsSpecialRunOfLabel(point1.Value.labels))
                        {
                            continue;
                        }

                        point1.Value.IsPaused = true;
                    }
                    //存在于特殊禁用里面
                    else if (point2.Value.ContainsSpecialDisable(point1.Value.BehaviorName) ||
                             point2.Value.ContainsSpecialDisableOfLabel(point1.Value.labels))
                    {
                        point1.Value.IsPaused = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false for null or for a behavior absent from this aisle, and the caller logs that
    /// case.
    /// </summary>
    internal bool RemoveBehaviorState(BehaviorState behaviorState)
    {
        if (behaviorState == null)
        {
            return false;
        }

        if (behaviorStateLinked.Remove(behaviorState))
        {
            return true;
        }

        return false;
    }
}
