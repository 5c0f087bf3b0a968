/*
 * Marks one named moment on a BehaviorState's timeline, either in seconds (fixedVal) or as a
 * fraction of the duration (ratioVal). BehaviorState.RunTimeline sets IsPassed when the timer
 * reaches the point and sets previousPass one running tick later, and IsJustPass reads the gap
 * between them; Reset clears both flags.
 */
using System;
using UnityEngine;

[Serializable]
public class BehaviorTimePoint
{

    /// <summary>
    /// 所属的BehaviorState
    /// </summary>
    public BehaviorState BehaviorState
    {
        get;
        private set;
    }
    /// <summary>
    /// 事件点名称
    /// </summary>
    public string TimePointName
    {
        get;
        internal set;
    }
    /// <summary>
    /// 事件点值
    /// </summary>
    public float TimePoint
    {
        get;
        internal set;
    }
    /// <summary>
    /// 通过事件点时，应当改变的优先级
    /// </summary>
    public int TimePointPriority
    {
        get;
        internal set;
    }

    /// <summary>
    /// 事件点计算模式
    /// </summary>
    public TimepointModeType TimepointMode
    {
        get;
        internal set;
    }

    /// <summary>
    /// 当前事件点是否已经被通过
    /// </summary>
    public bool IsPassed
    {
        get;
        internal set;
    }

    /// <summary>
    /// Trails IsPassed by one running tick, which makes the just-passed window one tick long.
    /// </summary>
    internal bool previousPass;
    /// <summary>
    /// 当前事件点是否是刚被通过的
    /// </summary>
    public bool IsJustPass
    {
        get
        {
            // True only while IsPassed is set and previousPass is not yet, which is the tick on
            // which the point was passed.
            return IsPassed && IsPassed != previousPass;
        }
    }

    /// <summary>
    /// 事件点计算模式
    /// </summary>
    public enum TimepointModeType
    {
        fixedVal, ratioVal
    }

    public BehaviorTimePoint(
        BehaviorState behaviorState,
        string timePointName,
        float timePoint,
        int pointPriority,
        TimepointModeType timepointModeType)
    {
        this.BehaviorState = behaviorState;
        this.TimePointName = timePointName;
        this.TimePoint = timePoint;
        this.TimePointPriority = pointPriority;
        this.TimepointMode = timepointModeType;
    }

    /// <summary>
    /// Converts to seconds: a ratio point of 0.25 with a duration of 4 gives 1. Without an owner,
    /// the error is logged and the raw value is returned.
    /// </summary>
    public float GetRealTimePoint()
    {
        if (TimepointMode == TimepointModeType.fixedVal)
        {
            return TimePoint;
        }
        else if (BehaviorState != null)
        {
            return TimePoint * BehaviorState.Timer.y;
        }
        Debug.LogError("no BehaviorState in BehaviorTimePoint");
        return TimePoint;
    }

}
