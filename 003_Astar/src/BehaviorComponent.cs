/*
 * Managed ECS component that holds a list of behaviour states, tracks which one is current, and
 * raises enter and exit events. The first state in the list is the default Behavior that the
 * parameterless timing helpers read. OnEnter and OnExit keep IsEntered true while any state in the
 * list still reports itself entered. Reset returns everything to an empty, unsubscribed state for
 * reuse.
 */
using System;
using System.Collections.Generic;
using Unity.Entities;

[GenerateAuthoringComponent]
public class BehaviorComponent : IComponentData
{
    public BehaviorTreeComponent BehaviorTree { get; private set; }
    [UnityEngine.HideInInspector]
    public List<BehaviorState> behaviorStates = new List<BehaviorState>();

    /// <summary>
    /// Null when the list is null or empty. The parameterless ReleaseTime and HitTimePoint
    /// dereference it, so they need at least one state.
    /// </summary>
    public BehaviorState Behavior => behaviorStates is { Count: > 0 } ? behaviorStates[0] : null;

    //标识，是否正在执行
    public BehaviorState CurBehavior { get; private set; }
    //执行
    public event Action<BehaviorState> onEnter;
    //退出执行
    public event Action<BehaviorState> onExit;

    //状态
    public bool IsEntered { get; private set; }


    /// <summary>
    /// Clears each state but keeps the list and its entries, and drops all event subscribers.
    /// </summary>
    public void Reset()
    {
        BehaviorTree = null;
        for (int i = 0; i < behaviorStates.Count; i++)
        {
            behaviorStates[i].Clear();
        }
        onEnter = null;
        onExit = null;
        IsEntered = false;
        CurBehavior = null;
    }

    public void SetBehaviorTree(BehaviorTreeComponent behaviorTreeComponent) 
    {
        BehaviorTree = behaviorTreeComponent;
    }
    /// <summary>
    /// Passes the same label list to every state.
    /// </summary>
    public void SetStateLabels(List<string> labels)
    {
        for (int i = 0; i < behaviorStates.Count; i++)
        {
            behaviorStates[i].InitializeLabels(labels);
        }
    }

    public void OnEnter(BehaviorState behaviorState)
    {
        CurBehavior = behaviorState;
        // Handler exceptions are swallowed so that IsEntered is still set.
        try
        {
            onEnter?.Invoke(behaviorState);
        }
        catch { }
        IsEntered = true;
    }
    public void OnExit(BehaviorState behaviorState)
    {
        try
        {
            onExit?.Invoke(behaviorState);
        }
        catch { }

        // If any state is still entered, the component stays entered and CurBehavior is left as
        // is. Otherwise IsEntered is cleared, and CurBehavior is cleared only when the exiting
        // state is the current one.
        for (int i = 0; i < behaviorStates.Count; i++)
        {
            if (behaviorStates[i].IsEntered)
            {
                IsEntered = true;
                return;
            }
        }
        IsEntered = false;
        if (CurBehavior == behaviorState)
        {
            CurBehavior = null;
        }
    }

    /// <summary>
    /// 获取行为时间长度
    /// </summary>
    public float ReleaseTime()
    {
        // Returns the real time of the "sfh" point minus that of "qyh", so 0.8 and 0.3 give 0.5.
        // If either point is missing, it logs an error and returns -1.
        var tp1=Behavior.GetTimepoint("qyh");
        var tp2=Behavior.GetTimepoint("sfh");
        float time = -1;
        if (tp1!=null&&tp2!=null)
        {
            time = tp2.GetRealTimePoint()-tp1.GetRealTimePoint();
        }
        else
        {
            UnityEngine.Debug.LogError("行为没有找到 前摇或施法 时间点"+Behavior.BehaviorName);
        }
        return time;
    }
    /// <summary>
    /// 获取行为时间长度
    /// </summary>
    public float ReleaseTime(BehaviorState behaviorState)
    {
        // Same calculation as above, but for a given state instead of the default one.
        var tp1 = behaviorState.GetTimepoint("qyh");
        var tp2 = behaviorState.GetTimepoint("sfh");
        float time = -1;
        if (tp1 != null && tp2 != null)
        {
            time = tp2.GetRealTimePoint() - tp1.GetRealTimePoint();
        }
        else
        {
            UnityEngine.Debug.LogError("行为没有找到 前摇或施法 时间点" + behaviorState.BehaviorName);
        }
        return time;
    }
    /// <summary>
    /// 击打表现时间点
    /// </summary>
    public float HitTimePoint()
    {
        // Returns the real time of the "qyh" point, or logs an error and returns -1 if that point
        // is missing.
        var tp1 = Behavior.GetTimepoint("qyh");
        float time = -1;
        if (tp1 != null)
        {
            time = tp1.GetRealTimePoint();
        }
        else
        {
            UnityEngine.Debug.LogError("行为没有找到 前摇 时间点" + Behavior.BehaviorName);
        }
        return time;
    }
    /// <summary>
    /// 击打表现时间点
    /// </summary>
    public float HitTimePoint(BehaviorState behaviorState)
    {
        var tp1 = behaviorState.GetTimepoint("qyh");
        float time = -1;
        if (tp1 != null)
        {
            time = tp1.GetRealTimePoint();
        }
        else
        {
            UnityEngine.Debug.LogError("行为没有找到 前摇 时间点" + behaviorState.BehaviorName);
        }
        return time;
    }




    /// <summary>
    /// Compares the tree, the list by reference, the default Behavior and IsEntered. CurBehavior
    /// and the event subscribers are not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is BehaviorComponent component &&
               EqualityComparer<BehaviorTreeComponent>.Default.Equals(BehaviorTree, component.BehaviorTree) &&
               EqualityComparer<List<BehaviorState>>.Default.Equals(behaviorStates, component.behaviorStates) &&
               EqualityComparer<BehaviorState>.Default.Equals(Behavior, component.Behavior) &&
               IsEntered == component.IsEntered;
    }

    /// <summary>
    /// Uses the same members as Equals, so equal components hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = -93627673;
            hashCode = hashCode * -1521134295 + EqualityComparer<BehaviorTreeComponent>.Default.GetHashCode(BehaviorTree);
            hashCode = hashCode * -1521134295 + EqualityComparer<List<BehaviorState>>.Default.GetHashCode(behaviorStates);
            hashCode = hashCode * -1521134295 + EqualityComparer<BehaviorState>.Default.GetHashCode(Behavior);
            hashCode = hashCode * -1521134295 + IsEntered.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Allows null checks such as if (component).
    /// </summary>
    public static implicit operator bool(BehaviorComponent exists)
    {
        return exists != null;
    }
}

/// <summary>
/// Declares no members.
/// </summary>
public interface ITimeFrame
{
}
