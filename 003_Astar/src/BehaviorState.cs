/*
 * Holds one behavior's runtime state: its aisles, priorities, a timer, named time points, motion
 * entries, label and name rule lists, lifecycle callbacks and a keyed data bag. A
 * BehaviorComponent drives it by calling OnEnter, then RunTimeline once per tick, then OnExit.
 * OnEnter resets the timer, the priority and the time points, so the same object can be entered
 * again. RunTimeline advances timer.x, marks time points as passed, may swap NowPriority and
 * invokes the callbacks. The Contains* queries check the special lists for another behavior's name
 * or labels, and Clear drops callbacks and stored data so the object can be reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;

[Serializable]
public class BehaviorState
{
    /// <summary>
    /// Behavior的链路,指明这个Behavior属于哪一个链路。<br/>
    /// 表示Behavior的优先级，用于Behavior之间的优先级比较。<br/> 
    /// <see cref="BehaviorComponent.TryAdd_TrySubstitute(string, bool)"/>中会用到这个优先级
    /// </summary>
    protected internal List<string> behaviorAisles;
    /// <summary>
    /// 动作的集合：MotionState应该是被管理的，不能被动态改变，所以这个集合做成protected
    /// </summary>
    protected internal List<MotionState> motionStates;
    /// <summary>
    /// 被当前此Behavior拦截的行为
    /// </summary>
    protected internal List<string> specialPassedBehaviorOfLabel;
    /// <summary>
    /// 你提交的行为会被拦截
    /// </summary>
    protected internal List<string> specialInterceptBehaviorOfLabel;
    /// <summary>
    /// 被当前此Behavior拦截的行为
    /// </summary>
    protected internal List<string> specialPassedBehavior;
    /// <summary>
    /// 你提交的行为会被拦截
    /// </summary>
    protected internal List<string> specialInterceptBehavior;
    /// <summary>
    /// 保持运行的行为
    /// </summary>
    protected internal List<string> specialKeepBehaviorOfLabel;
    /// <summary>
    /// 排斥中止的行为
    /// </summary>
    protected internal List<string> specialExclusionBehaviorOfLabel;
    /// <summary>
    /// 保持运行的行为
    /// </summary>
    protected internal List<string> specialKeepBehavior;
    /// <summary>
    /// 排斥中止的行为
    /// </summary>
    protected internal List<string> specialExclusionBehavior;
    /// <summary>
    /// 保持运行的行为
    /// </summary>
    protected internal List<string> specialRunBehaviorOfLabel;
    /// <summary>
    /// 保持运行的行为
    /// </summary>
    protected internal List<string> specialDisableBehaviorOfLabel;
    /// <summary>
    /// 排斥中止的行为
    /// </summary>
    protected internal List<string> specialRunBehavior;
    /// <summary>
    /// 排斥中止的行为
    /// </summary>
    protected internal List<string> specialDisableBehavior;

    /// <summary>
    /// 关键时间点
    /// </summary>
    protected internal List<BehaviorTimePoint> behaviorTimePoints;

    /// <summary>
    /// 标签，用于识别
    /// </summary>
    protected internal List<string> labels;

    /// <summary>
    ///  Behavior状态进入时被初始化的方法
    /// </summary>
    public Action onEnter;

    /// <summary>
    /// 暂停时执行的方法
    /// </summary>
    public Action onPause;

    /// <summary>
    /// Behavior状态执行(update)方法：可能是每帧，也可能是固定时间，简单来说由Timeline的更新方式来确定
    /// </summary>
    public Action onRunning;

    /// <summary>
    /// Behavior状态退出时的方法
    /// </summary>
    public Action onExit;

    /// <summary>
    /// 下一帧退出
    /// </summary>
    public Action onExitLater;

    /// <summary>
    /// Receives the point's index in behaviorTimePoints and the point itself each time RunTimeline
    /// marks a point as passed; anything it throws is caught and logged there.
    /// </summary>
    public Action<int, BehaviorTimePoint> onPassedTimePoint;
    /// <summary>
    /// 同名的Behavior呗顶掉了
    /// </summary>
    public Action onSameNameBehaviorBunt;

    public Action onEnterEndFrame;
    public Action onExitEndFrame;

    /// <summary>
    /// 上一帧Behavior是否被暂停
    /// </summary>
    private bool m_IsPausedPrevious;

    /// <summary>
    /// 运行计时器
    /// </summary>
    protected internal float2 timer;
    /// <summary>
    /// 不自动过渡动作
    /// </summary>
    public bool disAutoTurnover;

    /// <summary>
    /// Cleared back to false by Clear, together with disAutoTurnover.
    /// </summary>
    public bool disSameNameAutoReplace;

    /// <summary>
    /// Behavior的具体类型
    /// </summary>
    public Type InstType
    {
        // Both constructors set this from GetType(), so an instance of a subclass reports the
        // subclass type, not BehaviorState.
        get;
        private set;
    }
    /// <summary>
    /// Behavior的名称
    /// </summary>
    public string BehaviorName
    {
        get;
        protected set;
    }
    public void SetBehaviorName(string bName)
    {
        BehaviorName = bName;
    }
    /// <summary>
    /// Bounds-checked lookup: an index outside 0..Count-1 yields null instead of throwing, e.g.
    /// Motion(2) on a state with two motions returns null.
    /// </summary>
    public MotionState Motion(int index)
    {
        if (index >= 0 && index < motionStates.Count)
        {
            return motionStates[index];
        }
        return null;
    }
    /// <summary>
    /// Same bounds rule as Motion, applied to behaviorTimePoints.
    /// </summary>
    public BehaviorTimePoint TimePoint(int index)
    {
        if (index >= 0 && index < behaviorTimePoints.Count)
        {
            return behaviorTimePoints[index];
        }
        return null;
    }
    /// <summary>
    /// 进入优先级
    /// </summary>
    public int EnterPriority
    {
        get;
        protected set;
    }
    /// <summary>
    /// 原始优先级
    /// </summary>
    public int OriginPriority
    {
        get;
        protected set;
    }
    /// <summary>
    /// 运行中的优先级
    /// </summary>
    public int NowPriority
    {
        // Reset copies OriginPriority into this, and a passed time point replaces it with its
        // TimePointPriority unless that value is -1.
        get;
        protected set;
    }
    /// <summary>
    /// 基础优先级(正常情况下，这个优先级不再改变)
    /// </summary>
    public int KeepPriority
    {
        get;
        protected set;
    }
    /// <summary>
    /// 进入暂停状态的优先级
    /// </summary>
    public int ExclusionPriority
    {
        get;
        protected set;
    }
    /// <summary>
    /// 运行优先级
    /// </summary>
    public int RunPriority
    {
        get;
        protected set;
    }
    /// <summary>
    /// 可中止优先级
    /// </summary>
    public int DisablePriority
    {
        get;
        protected set;
    }
    /// <summary>
    /// Behavior是否进入视
    /// </summary>
    public bool IsEntered
    {
        // True from OnEnter until OnExit.
        get;
        private set;
    }
    /// <summary>
    /// Behavior是否被暂停
    /// </summary>
    public bool IsPaused
    {
        // RunTimeline fires onPause only on the tick where this turns from false to true.
        get;
        internal set;
    }
    /// <summary>
    /// Behaviro是否被手动暂停
    /// </summary>
    public bool ManualPaused
    {
        // Stops the timer just as IsPaused does, but never triggers onPause; Reset clears it.
        get;
        set;
    }
    /// <summary>
    /// Each tick's time is multiplied by this before it is added to timer.x, so with 0.5 a 2-second
    /// duration needs 4 seconds of ticks.
    /// </summary>
    public float RunTimeSpeed
    {
        get;
        set;
    } = 1;
    /// <summary>
    /// 计时器(float:当前/float:最长)
    /// </summary>
    public float2 Timer
    {
        // x is the elapsed run time and y is the duration from the constructor or SetTime; float2
        // is a struct, so callers get a copy.
        get
        {
            return timer;
        }
    }
    /// <summary>
    /// 时间计次(用于调试时常用)
    /// </summary>
    public int TimeCounter
    {
        // Counts ticks with positive time since the last Reset; a running tick with zero or
        // negative time lowers it by one.
        get;
        private set;
    }
    /// <summary>
    /// 所绑定的行为组件
    /// </summary>
    public BehaviorComponent BehaviorComponent
    {
        get;
        private set;
    }
    /// <summary>
    /// When this is set, Clear asks it to remove this state.
    /// </summary>
    public BehaviorTreeComponent BehaviorTreeComponent
    {
        get;
        internal set;
    }

    /// <summary>
    /// Backing store for GetData and SetData; values are kept as objects keyed by string, and Clear
    /// empties it.
    /// </summary>
    private readonly Dictionary<string, object> m_Datas = new Dictionary<string, object>();

    /// <summary>
    /// Leaves BehaviorName and BehaviorComponent null, the duration at 0 and every special list
    /// null, so every Contains* query returns false until the lists are set.
    /// </summary>
    public BehaviorState()
    {
        this.InstType = GetType();
        this.behaviorAisles = new List<string>();
        this.motionStates = new List<MotionState>();
        this.behaviorTimePoints = new List<BehaviorTimePoint>();
        this.labels = new List<string>();
    }
    /// <summary>
    /// Throws when behaviorAisles is null or empty, so every state built here has at least one
    /// aisle. Each list argument is copied with ToList, so later changes to the caller's lists
    /// never reach this state; a null list stays null and its Contains* query returns false. The
    /// timer starts at (0, duration), and NowPriority stays 0 until Reset or OnEnter copies
    /// OriginPriority into it.
    /// </summary>
    public BehaviorState(string bsName, BehaviorComponent behaviorComponent, float duration,
        int enterPri, int originPri, int keepPri, int exclusionPri, int runPri, int disablePri,
        List<string> behaviorAisles,
        List<string> specialPassedBehaviorOfLabel,
        List<string> specialInterceptBehaviorOfLabel,
        List<string> specialPassedBehavior,
        List<string> specialInterceptBehavior,
        List<string> specialKeepBehaviorOfLabel,
        List<string> specialExclusionBehaviorOfLabel,
        List<string> specialKeepBehavior,
        List<string> specialExclusionBehavior,
        List<string> specialRunBehaviorOfLabel,
        List<string> specialDisableBehaviorOfLabel,
        List<string> specialRunBehavior,
        List<string> specialDisableBehavior)
    {
        this.InstType = GetType();
        this.motionStates = new List<MotionState>();
        this.behaviorTimePoints = new List<BehaviorTimePoint>();
        this.labels = new List<string>();
        if (behaviorAisles == null || behaviorAisles.Count <= 0)
        {
            throw new Exception("通道不能为空" + bsName);
        }
        this.BehaviorName = bsName;
        this.BehaviorComponent = behaviorComponent;
        this.timer = new float2(0, duration);
        this.EnterPriority = enterPri;
        this.OriginPriority = originPri;
        this.KeepPriority = keepPri;
        this.ExclusionPriority = exclusionPri;
        this.RunPriority = runPri;
        this.DisablePriority = disablePri;
        this.behaviorAisles = behaviorAisles == null ? null : behaviorAisles.ToList();
        this.specialPassedBehaviorOfLabel = specialPassedBehaviorOfLabel == null ? null : specialPassedBehaviorOfLabel.ToList();
        this.specialInterceptBehaviorOfLabel = specialInterceptBehaviorOfLabel == null ? null : specialInterceptBehaviorOfLabel.ToList();
        this.specialPassedBehavior = specialPassedBehavior == null ? null : specialPassedBehavior.ToList();
        this.specialInterceptBehavior = specialInterceptBehavior == null ? null : specialInterceptBehavior.ToList();
        this.specialKeepBehaviorOfLabel = specialKeepBehaviorOfLabel == null ? null : specialKeepBehaviorOfLabel.ToList();
        this.specialExclusionBehaviorOfLabel = specialExclusionBehaviorOfLabel == null ? null : specialExclusionBehaviorOfLabel.ToList();
        this.specialKeepBehavior = specialKeepBehavior == null ? null : specialKeepBehavior.ToList();
        this.specialExclusionBehavior = specialExclusionBehavior == null ? null : specialExclusionBehavior.ToList();
        this.specialRunBehaviorOfLabel = specialRunBehaviorOfLabel == null ? null : specialRunBehaviorOfLabel.ToList();
        this.specialDisableBehaviorOfLabel = specialDisableBehaviorOfLabel == null ? null : specialDisableBehaviorOfLabel.ToList();
        this.specialRunBehavior = specialRunBehavior == null ? null : specialRunBehavior.ToList();
        this.specialDisableBehavior = specialDisableBehavior == null ? null : specialDisableBehavior.ToList();
    }
    /// <summary>
    /// Replaces the current motions with new MotionState objects copied field by field from the
    /// templates and owned by this state, so the template objects are never stored; the list must
    /// not be null.
    /// </summary>
    public void InitializeMotionStates(List<MotionState> motionStates)
    {
        this.motionStates.Clear();
        for (int i = 0; i < motionStates.Count; i++)
        {
            MotionState motionState = motionStates[i];
            MotionState ms = new MotionState(this, motionState.MotionName, motionState.MotionAisle, motionState.AnimationName, motionState.FadeLength, motionState.NormalizeTime, motionState.BPC);
            this.motionStates.Add(ms);
        }
    }
    /// <summary>
    /// Follows the same copy pattern as InitializeMotionStates; each copy gets this state as its
    /// owner, which ratio points need in GetRealTimePoint.
    /// </summary>
    public void InitializeTimePoints(List<BehaviorTimePoint> behaviorTimePoints)
    {
        this.behaviorTimePoints.Clear();
        for (int i = 0; i < behaviorTimePoints.Count; i++)
        {
            BehaviorTimePoint behaviorTimePoint = behaviorTimePoints[i];
            BehaviorTimePoint bp = new BehaviorTimePoint(this, behaviorTimePoint.TimePointName, behaviorTimePoint.TimePoint, behaviorTimePoint.TimePointPriority, behaviorTimePoint.TimepointMode);
            this.behaviorTimePoints.Add(bp);
        }
    }
    /// <summary>
    /// Clears this state's own label list, then copies each string into it, so the caller's list is
    /// never shared.
    /// </summary>
    public void InitializeLabels(List<string> labels)
    {
        this.labels.Clear();
        for (int i = 0; i < labels.Count; i++)
        {
            this.labels.Add(labels[i]);
        }
    }
    /// <summary>
    /// 车开搂底<br/>
    /// 说认真的，判断是谁都没用，谁抢占运行行动权都是应该的，相应的谁也就应该退出
    /// </summary>
    internal void OnEnter()
    {
        // IsEntered is set before Reset and the callbacks, so handlers already see the state as
        // entered, with a zeroed timer and OriginPriority restored.
        IsEntered = true;
        Reset();
        onEnter?.Invoke();
        if (BehaviorComponent != null)
        {
            try
            {
                // Errors from the component are logged, so the enter step still completes.
                BehaviorComponent.OnEnter(this);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
    /// <summary>
    /// 如果是在pasued中退出的，执行顺序不会是pasued->exit而仅仅是exit
    /// </summary>
    internal void OnExit()
    {
        // Unlike OnEnter, nothing is reset here; the timer and the passed flags keep their values
        // until the next Reset.
        IsEntered = false;
        onExit?.Invoke();
        if (BehaviorComponent != null)
        {
            try
            {
                BehaviorComponent.OnExit(this);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Only forwards to onExitLater; the caller decides when this runs.
    /// </summary>
    internal void OnExitLater()
    {
        onExitLater?.Invoke();
    }
    /// <summary>
    /// 当执行功能不是每帧时，应该用time来让时间跑起来<br/>
    /// float time = Time.deltaTime;
    /// </summary>
    internal void RunTimeline(float time)
    {
        // A paused tick does not advance the timer, check time points or call onRunning.
        if (IsPaused || ManualPaused)
        {
            // onPause fires on the first paused tick only: m_IsPausedPrevious is still false then,
            // and it is set to true at the end of that call.
            if (IsPaused && !m_IsPausedPrevious)
            {
                onPause?.Invoke();
            }
        }
        else
        {
            // With time 0.02 and RunTimeSpeed 2, timer.x grows by 0.04; the timer is not clamped
            // to the duration.
            this.timer.x += time * RunTimeSpeed;
            // Only a positive tick counts and checks time points; zero or negative time lowers
            // TimeCounter instead, and onRunning still runs below.
            if (time > 0)
            {
                TimeCounter++;
                for (int i = 0; i < behaviorTimePoints.Count; i++)
                {
                    BehaviorTimePoint behaviorTimePoint = behaviorTimePoints[i];
                    // A point passed on an earlier tick gets previousPass set now, which ends its
                    // IsJustPass window after one running tick.
                    if (behaviorTimePoint.IsPassed)
                    {
                        behaviorTimePoint.previousPass = true;
                        continue;
                    }
                    if (behaviorTimePoint.TimepointMode == BehaviorTimePoint.TimepointModeType.fixedVal)
                    {
                        // Fixed mode compares seconds: a point at 0.3 passes on the first tick
                        // where timer.x reaches 0.3.
                        if (Timer.x >= behaviorTimePoint.TimePoint)
                        {
                            behaviorTimePoint.IsPassed = true;
                            // A value of -1 means passing this point leaves the priority
                            // unchanged.
                            if (behaviorTimePoint.TimePointPriority != -1)
                            {
                                NowPriority = behaviorTimePoint.TimePointPriority;
                            }
                            // If the duration has already been reached, previousPass is set at
                            // once, so IsJustPass is false for a point passed on that tick.
                            if (Timer.x >= Timer.y)
                            {
                                behaviorTimePoint.previousPass = true;
                            }

                            try
                            {
                                // Called once per point, because IsPassed makes later ticks skip
                                // it until Reset.
                                OnPassedTimePoint(i, behaviorTimePoint);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError(e);
                            }
                        }
                    }
                    else if (behaviorTimePoint.TimepointMode == BehaviorTimePoint.TimepointModeType.ratioVal)
                    {
                        // Ratio mode compares progress: with a duration of 2, a point at 0.5
                        // passes when timer.x reaches 1. With a duration of 0 the float division
                        // gives infinity once timer.x is positive, so every ratio point passes on
                        // the first such tick.
                        if (Timer.x / Timer.y >= behaviorTimePoint.TimePoint)
                        {
                            behaviorTimePoint.IsPassed = true;
                            if (behaviorTimePoint.TimePointPriority != -1)
                            {
                                NowPriority = behaviorTimePoint.TimePointPriority;
                            }
                            if (Timer.x >= Timer.y)
                            {
                                behaviorTimePoint.previousPass = true;
                            }

                            try
                            {
                                OnPassedTimePoint(i, behaviorTimePoint);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError(e);
                            }
                        }
                    }

                }
            }
            else
            {
                TimeCounter--;
            }
            try
            {
                // Runs after all time points are handled, so onRunning sees this tick's
                // NowPriority and IsPassed flags.
                onRunning?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        // Recorded on every call, paused or not, so resuming and then pausing again fires onPause
        // again.
        m_IsPausedPrevious = IsPaused;
    }
    private void OnPassedTimePoint(int index, BehaviorTimePoint behaviorTimePoint)
    {
        onPassedTimePoint?.Invoke(index, behaviorTimePoint);
    }
    public void Reset()
    {
        // The duration in timer.y is kept; only the elapsed time, the counters, the pause flags
        // and the pass flags are zeroed.
        this.NowPriority = OriginPriority;
        m_IsPausedPrevious = false;
        IsPaused = false;
        ManualPaused = false;
        this.timer.x = 0;
        TimeCounter = 0;
        for (int i = 0; i < behaviorTimePoints.Count; i++)
        {
            behaviorTimePoints[i].IsPassed = false;
            behaviorTimePoints[i].previousPass = false;
        }
    }

    /// <summary>
    /// 清理所有注册的方法
    /// </summary>
    public void Clear()
    {
        // Names, priorities, aisles, lists and motions stay in place; only callbacks, stored data,
        // the two flags and the tree registration are dropped, and Reset then zeroes the runtime
        // state.
        onEnter = null;
        onExit = null;
        onExitLater = null;
        onRunning = null;
        onPause = null;
        onPassedTimePoint = null;
        onSameNameBehaviorBunt = null;
        onEnterEndFrame = null;
        onExitEndFrame = null;
        m_Datas.Clear();
        disAutoTurnover = false;
        disSameNameAutoReplace = false;
        if (BehaviorTreeComponent != null) BehaviorTreeComponent.RemoveBehavior(this);
        Reset();
    }
    /// <summary>
    /// Linear search by exact name; returns the first match in list order, or null.
    /// </summary>
    public BehaviorTimePoint GetTimepoint(string timepointName)
    {
        for (int i = 0; i < behaviorTimePoints.Count; i++)
        {
            if (behaviorTimePoints[i].TimePointName == timepointName)
            {
                return behaviorTimePoints[i];
            }
        }
        return null;
    }
    public BehaviorTimePoint MainTimePoint
    {
        get
        {
            // The first time point serves as the main one; null when there are none.
            if (behaviorTimePoints == null || behaviorTimePoints.Count <= 0)
            {
                return null;
            }
            return behaviorTimePoints[0];
        }
    }
    public bool IsAllAisle
    {
        get
        {
            // True only when there is a single aisle whose name is all in any letter case; a list
            // that holds all together with other aisles does not count.
            return this.behaviorAisles.Count == 1 && this.behaviorAisles[0].Equals("all", StringComparison.CurrentCultureIgnoreCase);
        }
    }
    public bool ContainsAisle(string aisleName)
    {
        // An exact, case-sensitive match, unlike IsAllAisle.
        return this.behaviorAisles.Contains(aisleName);
    }
    public MotionState MotionState
    {
        get
        {
            // The first motion serves as the main one; null when there are none.
            if (motionStates == null || motionStates.Count <= 0)
            {
                return null;
            }
            return motionStates[0];
        }
    }
    /// <summary>
    /// A null list means no match, otherwise the strings are compared with ==; the other name
    /// queries below follow the same pattern on their own lists.
    /// </summary>
    public bool ContainsSpecialPassed(string name)
    {
        if (this.specialPassedBehavior == null)
        {
            return false;
        }
        for (int i = 0; i < specialPassedBehavior.Count; i++)
        {
            if (specialPassedBehavior[i] == name) return true;
        }
        return false;
    }
    public bool ContainsSpecialIntercept(string name)
    {
        if (this.specialInterceptBehavior == null)
        {
            return false;
        }
        for (int i = 0; i < specialInterceptBehavior.Count; i++)
        {
            if (specialInterceptBehavior[i] == name) return true;
        }
        return false;
    }
    /// <summary>
    /// True when the argument holds any label from specialPassedBehaviorOfLabel, e.g. a rule list
    /// [a, b] with argument [c, b] returns true; the other *OfLabel queries below work the same way
    /// on their own lists.
    /// </summary>
    public bool ContainsSpecialPassedOfLabel(List<string> labels)
    {
        if (this.specialPassedBehaviorOfLabel == null)
        {
            return false;
        }
        if (this.labels == null)
        {
            return false;
        }
        for (int i = 0; i < specialPassedBehaviorOfLabel.Count; i++)
        {
            if (labels.Contains(specialPassedBehaviorOfLabel[i])) return true;
        }
        return false;
    }
    public bool ContainsSpecialInterceptOfLabel(List<string> labels)
    {
        if (this.specialInterceptBehaviorOfLabel == null)
        {
            return false;
        }
        if (this.labels == null)
        {
            return false;
        }
        for (int i = 0; i < specialInterceptBehaviorOfLabel.Count; i++)
        {
            if (labels.Contains(specialInterceptBehaviorOfLabel[i])) return true;
        }
        return false;
    }
    public bool ContainsSpecialKeep(string name)
    {
        if (this.specialKeepBehavior == null)
        {
            return false;
        }
        for (int i = 0; i < specialKeepBehavior.Count; i++)
        {
            if (specialKeepBehavior[i] == name) return true;
        }
        return false;
    }
    public bool ContainsSpecialExclusion(string name)
    {
        if (this.specialExclusionBehavior == null)
        {
            return false;
        }
        for (int i = 0; i < specialExclusionBehavior.Count; i++)
        {
            if (specialExclusionBehavior[i] == name) return true;
        }
        return false;
    }
    public bool ContainsSpecialKeepOfLabel(List<string> labels)
    {
        if (this.specialKeepBehaviorOfLabel == null)
        {
            return false;
        }
        if (this.labels == null)
        {
            return false;
        }
        for (int i = 0; i < specialKeepBehaviorOfLabel.Count; i++)
        {
            if (labels.Contains(specialKeepBehaviorOfLabel[i])) return true;
        }
        return false;
    }
    public bool ContainsSpecialExclusionOfLabel(List<string> labels)
    {
        if (this.specialExclusionBehaviorOfLabel == null)
        {
            return false;
        }
        if (this.labels == null)
        {
            return false;
        }
        for (int i = 0; i < specialExclusionBehaviorOfLabel.Count; i++)
        {
            if (labels.Contains(specialExclusionBehaviorOfLabel[i])) return true;
        }
        return false;
    }
    public bool ContainsSpecialRun(string name)
    {
        if (this.specialRunBehavior == null)
        {
            return false;
        }
        for (int i = 0; i < specialRunBehavior.Count; i++)
        {
            if (specialRunBehavior[i] == name) return true;
        }
        return false;
    }
    public bool ContainsSpecialDisable(string name)
    {
        if (this.specialDisableBehavior == null)
        {
            return false;
        }
        for (int i = 0; i < specialDisableBehavior.Count; i++)
        {
            if (specialDisableBehavior[i] == name) return true;
        }
        return false;
    }
    public bool ContainsSpecialRunOfLabel(List<string> labels)
    {
        if (this.specialRunBehaviorOfLabel == null)
        {
            return false;
        }
        if (this.labels == null)
        {
            return false;
        }
        for (int i = 0; i < specialRunBehaviorOfLabel.Count; i++)
        {
            if (labels.Contains(specialRunBehaviorOfLabel[i])) return true;
        }
        return false;
    }
    public bool ContainsSpecialDisableOfLabel(List<string> labels)
    {
        if (this.specialDisableBehaviorOfLabel == null)
        {
            return false;
        }
        if (this.labels == null)
        {
            return false;
        }
        for (int i = 0; i < specialDisableBehaviorOfLabel.Count; i++)
        {
            if (labels.Contains(specialDisableBehaviorOfLabel[i])) return true;
        }
        return false;
    }
    /// <summary>
    /// BehaviorState 本身用作数据传输，尽量不要做依赖不同程序对象的方法，应当做成data-value结构,嫌弃线程不能当纯模块<br/>
    /// 我们让它会用到主程序中的对象。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool GetData<T>(string key, out T t)
    {
        // Returns false both when the key is missing and when the stored value is not a T, with t
        // left at default; e.g. a stored int read as float gives false and 0.
        t = default(T);
        if (m_Datas.TryGetValue(key, out var stored))
        {
            if (stored is T typed)
            {
                t = typed;
                return true;
            }
            return false;
        }
        return false;
    }
    public void SetData<T>(string key, T t)
    {
        // Adds the key or overwrites its value; the stored type may differ from one call to the
        // next.
        if(m_Datas.ContainsKey(key))
        {
            m_Datas[key] = t;
        }
        else
        {
            m_Datas.Add(key, t);
        }
    }
    /// <summary>
    /// Changes only the duration timer.y, not the elapsed time; ratio points and GetRealTimePoint
    /// use the new value from their next check.
    /// </summary>
    public void SetTime(float val)
    {
        this.timer.y = val;
    }
}
