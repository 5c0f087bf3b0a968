/*
 * Runs a set of behaviors for one entity, placing each in named aisles, or in all of them, and
 * handling entry, eviction, pausing, timed expiry and the motion state they drive. EnterBehavior
 * classifies a request with InternalContainsBehavior and checks every target BehaviorAisles before
 * changing any. It then merges the aisles' eviction lists, removes those behaviors, runs OnEnter,
 * recomputes pauses and applies the motion. RemoveBehavior undoes this bookkeeping and recomputes
 * pauses again. RunTimeline advances timers and removes expired behaviors, while CallbackOnEnters
 * and CallbackOnExits flush the end-of-frame callbacks queued by entries and removals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// GenerateAuthoringComponent has Unity Entities generate an authoring component for this managed
/// IComponentData class.
/// </summary>
[GenerateAuthoringComponent]
public class BehaviorTreeComponent : IComponentData
{
    [HideInInspector]
    public Entity entity;
    
    /// <summary>
    /// Scales the step passed to RunTimeline; a negative value runs timers backwards.
    /// </summary>
    public float TimeScale { get; set; } = 1;

    /// <summary>
    /// Maps each aisle name to its aisle and is filled only by Initialize, so a behavior naming an
    /// unregistered aisle fails to enter.
    /// </summary>
    private Dictionary<string, BehaviorAisles> behaviorTreeAisles = new Dictionary<string, BehaviorAisles>();

    /// <summary>
    /// Master list of active behaviors in entry order, which timers, lookups and pause resets
    /// iterate.
    /// </summary>
    private List<BehaviorState> m_BehaviorStates = new List<BehaviorState>();

    /// <summary>
    /// Scratch set of evictions merged across aisles during one EnterBehavior call.
    /// </summary>
    private List<BehaviorState> m_PendingRemove = new List<BehaviorState>();

    /// <summary>
    /// Grows across calls until CallbackOnEnters flushes it; a re-entered behavior is queued again.
    /// </summary>
    private List<BehaviorState> newEnterBehaviorStates = new List<BehaviorState>();

    private List<BehaviorState> newRemoveBehaviorStates = new List<BehaviorState>();
    
    /// <summary>
    /// Serialized mirrors of names and timers, rebuilt together only by UpdateBehaviorNames so that
    /// indexes line up.
    /// </summary>
    [SerializeField]
    private List<string> currentBehaviorNames = new List<string>();

    [SerializeField]
    private List<float2> currentBehaviorTimer = new List<float2>();

    
    
    /// <summary>
    /// Must run before any EnterBehavior; a repeated aisle name makes Dictionary.Add throw.
    /// </summary>
    public void Initialize(List<string> aisles)
    {
        for (int i = 0; i < aisles.Count; i++)
        {
            string aisle = aisles[i];
            behaviorTreeAisles.Add(aisle, new BehaviorAisles(this, aisle));
        }
    }

    public string[] AislesNames => behaviorTreeAisles.Keys.ToArray();

    /// <summary>
    /// 默认动作状态
    /// </summary>
    public MotionState DefaultMotionState { get; set; }

    /// <summary>
    /// 当前进入的行为
    /// </summary>
    public BehaviorState CurrentEnterBehavior { get; private set; }

    public int CurrentBehaviorCount => m_BehaviorStates.Count;


    public int GetCount(string aislesName)
    {
        behaviorTreeAisles.TryGetValue(aislesName, out var behaviorAisles);
        if (behaviorAisles!=null)
        {
            return behaviorAisles.Count;
        }

        // -1 distinguishes an unregistered aisle from an empty one, which returns 0.
        return -1;
    }

    public bool ContainsBehavior(BehaviorState behaviorState)
    {
        return m_BehaviorStates.Contains(behaviorState);
    }

    public bool ContainsBehavior(string behaviorName)
    {
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            if (m_BehaviorStates[i].BehaviorName == behaviorName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first behavior with a matching name, with result left null when none matches.
    /// </summary>
    public bool TryGetBehavior(string behaviorName, out BehaviorState result)
    {
        result = null;
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            if (m_BehaviorStates[i].BehaviorName == behaviorName)
            {
                result = m_BehaviorStates[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Filters by each behavior's own aisle membership and returns a new list on every call.
    /// </summary>
    public List<BehaviorState> GetBehaviorStatesOfAisle(string aisleName)
    {
        List<BehaviorState> result=new List<BehaviorState>();
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            var behaviorState = m_BehaviorStates[i];
            if (behaviorState.ContainsAisle(aisleName))
            {
                result.Add(behaviorState);
            }
        }
        return result;
    }
    
    
    /// <summary>
    /// Returns false for null, for a behavior owned by another component, for an unknown aisle or
    /// when an aisle refuses; any other path that reaches the end attaches the behavior and makes
    /// it the current one.
    /// </summary>
    public bool EnterBehavior(BehaviorState behaviorState)
    {
        if (behaviorState.IsNull())
        {
            Debug.LogError("行为不可为空!");
            return false;
        }

        // A behavior belongs to at most one component; re-entering into this same one is allowed.
        if (behaviorState.BehaviorTreeComponent != null &&
            behaviorState.BehaviorTreeComponent != this)
        {
            Debug.LogError("该行为已经被加入到其他的行为树，一个行为最多被添加到一个行为树种");
            return false;
        }

        var code = InternalContainsBehavior(behaviorState, out var sameNameBs);
        #region 去做进入判断

        #region 进入的行为已经在行为树种

        // Re-entry of the same object tests it against its own priorities, for example NowPriority
        // 3 against EnterPriority 3 blocks it unless it specially passes itself. It then reapplies
        // its evictions without being added again and falls through to the shared steps, so
        // OnEnter runs again.
        if (code == 2)
        {
            if (!BehaviorAisles.CanEnterBehaviorState(behaviorState, behaviorState))
            {
                return false;
            }

            if (behaviorState.IsAllAisle)
            {
                foreach (var behaviorAisles in behaviorTreeAisles.Values)
                {
                    behaviorAisles.ExclusionBehaviorState(behaviorState);
                }
            }
            else
            {
                for (int i = 0; i < behaviorState.behaviorAisles.Count; i++)
                {
                    if (behaviorTreeAisles.TryGetValue(behaviorState.behaviorAisles[i], out var behaviorAisles))
                    {
                        behaviorAisles.ExclusionBehaviorState(behaviorState);
                    }
                    else
                    {
                        Debug.LogError("not find behavior aisle :"+ behaviorState.behaviorAisles[i]);
                        return false;
                    }
                }
            }
        }

        #endregion

        #region 当有同名行为

        else if (code == 1)
        {
            // A different object with the same name is judged against the existing one's
            // priorities.
            if (!BehaviorAisles.CanEnterBehaviorState(sameNameBs, behaviorState))
            {
                return false;
            }

            // Without the flag, the old behavior is removed with its exit callbacks and the call
            // repeats. With the flag, the newcomer is dropped and only the old one is notified,
            // yet the call returns true.
            if (!behaviorState.disSameNameAutoReplace) //不允许自动替换
            {
                RemoveBehavior(sameNameBs);
                return EnterBehavior(behaviorState);
            }
            else
            {
                try
                {
                    sameNameBs.onSameNameBehaviorBunt?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }

                return true;
            }
        }

        #endregion

        #region 行为树不存在该行为

        else if (code == 0)
        {
            // Two passes: every target aisle is checked before any is changed, so a refusal or an
            // unknown aisle leaves all aisles untouched.
            if (behaviorState.IsAllAisle)
            {
                foreach (var behaviorAisles in behaviorTreeAisles.Values)
                {
                    if (!behaviorAisles.CanEnterBehaviorState(behaviorState))
                    {
                        return false;
                    }
                }

                foreach (var behaviorAisles in behaviorTreeAisles.Values)
                {
                    behaviorAisles.AddBehaviorState(behaviorState);
                }
            }
            else
            {
                for (int i = 0; i < behaviorState.behaviorAisles.Count; i++)
                {
                    string aislesName = behaviorState.behaviorAisles[i];
                    if (behaviorTreeAisles.TryGetValue(aislesName, out var behaviorAisles))
                    {
                        if (!behaviorAisles.CanEnterBehaviorState(behaviorState))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("not find behavior aisle :"+ aislesName);
                        return false;
                    }
                }

                for (int i = 0; i < behaviorState.behaviorAisles.Count; i++)
                {
                    string aislesName = behaviorState.behaviorAisles[i];
                    if (behaviorTreeAisles.TryGetValue(aislesName, out var behaviorAisles))
                    {
                        behaviorAisles.AddBehaviorState(behaviorState);
                    }
                }
            }

            // Joins the master list only after every target aisle has accepted it.
            m_BehaviorStates.Add(behaviorState);
        }

        #endregion

        else
        {
            Debug.LogError("稀奇古怪的问题");
            return false;
        }

        #endregion

        CurrentEnterBehavior = behaviorState;
        behaviorState.BehaviorTreeComponent = this;
        newEnterBehaviorStates.Add(behaviorState);

        #region 移除等待被移除的数据

        // The aisles filled pendingRemove during AddBehaviorState or the re-entry branch; entries
        // are merged without duplicates because an occupant sharing several aisles with the
        // newcomer is listed in each.
        m_PendingRemove.Clear();

        if (behaviorState.IsAllAisle)
        {
            foreach (var behaviorAisles in behaviorTreeAisles.Values)
            {
                if (behaviorAisles.pendingRemove.Count > 0)
                {
                    for (int z = 0; z < behaviorAisles.pendingRemove.Count; z++)
                    {
                        var bs = behaviorAisles.pendingRemove[z];
                        if (!m_PendingRemove.Contains(bs))
                        {
                            m_PendingRemove.Add(bs);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < behaviorState.behaviorAisles.Count; i++)
            {
                string aislesName = behaviorState.behaviorAisles[i];
                if (behaviorTreeAisles.TryGetValue(aislesName, out var behaviorAisles))
                {
                    if (behaviorAisles.pendingRemove.Count > 0)
                    {
                        for (int z = 0; z < behaviorAisles.pendingRemove.Count; z++)
                        {
                            var bs = behaviorAisles.pendingRemove[z];
                            if (!m_PendingRemove.Contains(bs))
                            {
                                m_PendingRemove.Add(bs);
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("not find behavior aisle :"+ aislesName);
                    return false;
                }
            }
        }

        // Evictions run after the newcomer is attached but before its OnEnter, so the evicted
        // behaviors have already exited when OnEnter runs.
        RemoveBehavior(m_PendingRemove.ToArray());

        #endregion
        try
        {
            // An exception from OnEnter is logged and does not undo the entry.
            behaviorState.OnEnter();
        }
        catch (Exception e)
        {
            Debug.LogError(behaviorState.BehaviorName+" on enter error!"+ e);
        }

        //更新行为暂停关系
        UpdateBehaviorPause();

        #region 改变状态


        // The newcomer's motion replaces the current one outright, with no comparison against it.
        if (!behaviorState.disAutoTurnover)
        {
            if (behaviorState.MotionState != null)
            {
                EnterMotionState(behaviorState.MotionState);
            }
        }

        #endregion


        return true;
    }

    /// <summary>
    /// Each behavior is removed in turn without checking that it is active.
    /// </summary>
    public void RemoveBehavior(params BehaviorState[] behaviorStates)
    {
        for (int i = 0; i < behaviorStates.Length; i++)
        {
            RemoveBehavior(behaviorStates[i]);
        }
    }


    public void RemoveAllBehavior()
    {
        // The array snapshot matters because each removal shrinks m_BehaviorStates.
        RemoveBehavior(m_BehaviorStates.ToArray());
    }

    public void RemoveBehavior(string behaviorName)
    {
        // An unknown name does nothing.
        TryGetBehavior(behaviorName, out var behaviorState);
        if (behaviorState!=null)
        {
            RemoveBehavior(behaviorState);
        }
    }
    
    /// <summary>
    /// Order matters: the behavior is queued for CallbackOnExits, runs OnExit, releases its motion,
    /// is unlinked from the list and aisles, pauses are recomputed so behaviors it paused resume,
    /// and only then does OnExitLater run.
    /// </summary>
    private void RemoveBehavior(BehaviorState behaviorState)
    {
        newRemoveBehaviorStates.Add(behaviorState);
        try
        {
            behaviorState.OnExit();
        }
        catch (Exception e)
        {
            Debug.LogError(behaviorState.BehaviorName+" on exit error!"+ e);
        }
        
        #region 改变状态
        if (!behaviorState.disAutoTurnover)
        {
            if (behaviorState.MotionState != null)
            {
                // Clears the current motion only when it belongs to this behavior and is not the
                // default.
                ResetMotion(behaviorState);
            }
        }
        #endregion
        
        if (m_BehaviorStates.Contains(behaviorState))
        {
            m_BehaviorStates.Remove(behaviorState);
        }
        else
        {
            // A behavior missing from the master list is logged and removal continues through the
            // aisles.
            Debug.Log("behavior state is exists :"+ behaviorState.BehaviorName);
        }

        behaviorState.BehaviorTreeComponent = null;
        if (behaviorState.IsAllAisle)
        {
            foreach (var behaviorAisles in behaviorTreeAisles.Values)
            {
                if (!behaviorAisles.RemoveBehaviorState(behaviorState))
                {
                    Debug.Log("remove behavior faild"+ behaviorState.BehaviorName);
                }
            }
        }
        else
        {
            foreach (var aisleName in behaviorState.behaviorAisles)
            {
                if (behaviorTreeAisles.TryGetValue(aisleName, out var behaviorAisles))
                {
                    if (!behaviorAisles.RemoveBehaviorState(behaviorState))
                    {
                        Debug.Log("remove behavior faild"+ behaviorState.BehaviorName);
                    }
                }
                else
                {
                    Debug.LogError("not find behavior aisle :"+ aisleName);
                }
            }
        }

        //更新行为暂停关系，被它暂停的行为恢复
        UpdateBehaviorPause();
        
        try
        {
            behaviorState.OnExitLater();
        }
        catch (Exception e)
        {
            Debug.LogError(behaviorState.BehaviorName+" on exitlater error!"+ e);
        }
    }

    /// <summary>
    /// 处理行为之间的互相关系
    /// 暂停/恢复 等
    /// </summary>
    private void UpdateBehaviorPause()
    {
        // Pauses are rebuilt from scratch: all are cleared, then each aisle re-pauses, so a
        // behavior in several aisles stays paused if any one of them pauses it.
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            m_BehaviorStates[i].IsPaused = false;
        }

        foreach (var behaviorAisles in behaviorTreeAisles.Values)
        {
            behaviorAisles.DisBehaviorState();
        }
    }

    /// <summary>
    /// 判断是否进入了重复的行为,或已存在的行为
    /// </summary>
    /// <param name="behaviorState"></param>
    /// <param name="sameNameBs"></param>
    /// <returns>0-不存在 1-存在同名 2-重复进入</returns>
    private int InternalContainsBehavior(BehaviorState behaviorState, out BehaviorState sameNameBs)
    {
        // Scans in list order and stops at the first entry that is either the same object (2) or
        // shares the name (1).
        sameNameBs = null;
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            var existing = m_BehaviorStates[i];
            if (existing == behaviorState)
            {
                return 2;
            }
            if (existing.BehaviorName == behaviorState.BehaviorName)
            {
                sameNameBs = existing;
                return 1;
            }
        }
        return 0;
    }


    /// <summary>
    /// 运行行为树的时间线
    /// </summary>
    /// <param name="time"></param>
    public void RunTimeline(float time)
    {
        // Example: time 0.02 with TimeScale 0.5 gives t 0.01.
        var t = time * TimeScale;
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            var behaviorState = m_BehaviorStates[i];
            behaviorState.RunTimeline(t);
            // Timer.y of -1 exempts the behavior from expiry. Otherwise, running forward it
            // expires once Timer.x reaches Timer.y, and running backward once Timer.x falls to 0;
            // a t of 0 removes nothing.
            if (behaviorState.Timer.y != -1)
            {
                if (t > 0 && behaviorState.Timer.x >= behaviorState.Timer.y)
                {
                    // Removing shifts the list, so the index steps back to run the next behaviour.
                    RemoveBehavior(behaviorState);
                    i--;
                }
                else if (t < 0 && behaviorState.Timer.x <= 0)
                {
                    RemoveBehavior(behaviorState);
                    i--;
                }
            }
        }

        // Example: TimeScale 0.5 with time 0.02 becomes 0.52; it can overshoot just above 1, and
        // after that it stays put.
        if (TimeScale < 1)
        {
            TimeScale += time;
        }
    }
    
    private void UpdateBehaviorNames()
    {
        currentBehaviorNames.Clear();
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            currentBehaviorNames.Add(m_BehaviorStates[i].BehaviorName);
        }
        currentBehaviorTimer.Clear();
        for (int i = 0; i < m_BehaviorStates.Count; i++)
        {
            currentBehaviorTimer.Add(m_BehaviorStates[i].Timer);
        }
    }

    /// <summary>
    /// Fires onEnterEndFrame for every behavior queued since the last flush, including any removed
    /// since, and clears the queue even when a callback threw.
    /// </summary>
    public void CallbackOnEnters()
    {
        for (int i = 0; i < newEnterBehaviorStates.Count; i++)
        {
            try
            {
                newEnterBehaviorStates[i]?.onEnterEndFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(newEnterBehaviorStates[i].BehaviorName+" on enter error!"+ e);
            }
        }
        
        newEnterBehaviorStates.Clear();
    }
    

    /// <summary>
    /// Does the same for removals with onExitEndFrame.
    /// </summary>
    public void CallbackOnExits()
    {
        for (int i = 0; i < newRemoveBehaviorStates.Count; i++)
        {
            try
            {
                newRemoveBehaviorStates[i]?.onExitEndFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(newRemoveBehaviorStates[i].BehaviorName+" on exit error!"+ e);
            }
        }
        newRemoveBehaviorStates.Clear();
    }
    
    #region 动作状态

    
    /// <summary>
    /// 上一个动作状态
    /// </summary>
    public MotionState PreviousMotionState { get; set; }

    /// <summary>
    /// 当前动作状态
    /// </summary>
    public MotionState CurrentMotionState { get; set; }

    /// <summary>
    /// 装载动作
    /// </summary>
    /// <param name="motionState"></param>
    /// <returns></returns>
    public bool EnterMotionState(MotionState motionState)
    {
        // Null is accepted and simply clears the current motion; PreviousMotionState is never
        // touched.
        CurrentMotionState = motionState;
        CurrentMotionState?.OnEnter();
        return true;
    }

    /// <summary>
    /// 重置动作
    /// </summary>
    /// <returns></returns>
    public  bool ResetMotion(MotionState motionState)
    {
        // Returns true when there is nothing to clear or the default motion is current, and clears
        // only when the given motion is current; otherwise it returns false and leaves the motion
        // as it was.
        if (motionState == null)
        {
            return false;
        }
        if (CurrentMotionState==null)
        {
            return true;
        }
        if (CurrentMotionState.Equals(DefaultMotionState))
        {
            return true;
        }
        if (motionState.Equals(CurrentMotionState))
        {
            CurrentMotionState = null;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same rules as above, but matched on the motion's owning behavior.
    /// </summary>
    public  bool ResetMotion(BehaviorState behaviorState)
    {
        if (behaviorState==null)
        {
            return false;
        }

        if (CurrentMotionState==null)
        {
            return true;
        }
        if (CurrentMotionState.Equals(DefaultMotionState))
        {
            return true;
        }
        if (behaviorState.Equals(CurrentMotionState.BehaviorState))
        {
            CurrentMotionState = null;
            return true;
        }
        return false;
    }

    public bool MatchOptimalMotion()
    {
        // An empty list returns false and leaves the current motion unchanged.
        if (m_BehaviorStates.Count>0)
        {
            MotionState optimalMotion = null;
            for (int i = 0; i < m_BehaviorStates.Count; i++)
            {
                BehaviorState state = m_BehaviorStates[i];
                if (!state.disAutoTurnover)
                {
                    for (int j = 0; j < state.motionStates.Count; j++)
                    {
                        var motionState = state.motionStates[j];
                        // Negative BPC is never chosen, and ties go to the later candidate: values
                        // 1, 3, 3 pick the second 3. If nothing qualifies, the current motion
                        // becomes null and the method returns false.
                        if (motionState.BPC >=0)
                        {
                            if (optimalMotion==null)
                            {
                                optimalMotion = motionState;
                            }
                            else if(motionState.BPC >= optimalMotion.BPC)
                            {
                                optimalMotion = motionState;
                            }
                        }
                    }
                }
            }
            EnterMotionState(optimalMotion);
            return CurrentMotionState!=null;
        }
        return false;
    }
    #endregion
    
    
    #region auto generate code

    /// <summary>
    /// The default comparer compares the lists and dictionary by reference, so two components are
    /// equal only when they share those objects; aisle names are compared in key order.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is BehaviorTreeComponent component &&
               TimeScale == component.TimeScale &&
               entity.Equals(component.entity) &&
               EqualityComparer<Dictionary<string, BehaviorAisles>>.Default.Equals(behaviorTreeAisles, component.behaviorTreeAisles) &&
               EqualityComparer<List<BehaviorState>>.Default.Equals(m_BehaviorStates, component.m_BehaviorStates) &&
               EqualityComparer<List<BehaviorState>>.Default.Equals(m_PendingRemove, component.m_PendingRemove) &&
               EqualityComparer<List<BehaviorState>>.Default.Equals(newEnterBehaviorStates, component.newEnterBehaviorStates) &&
               EqualityComparer<List<BehaviorState>>.Default.Equals(newRemoveBehaviorStates, component.newRemoveBehaviorStates) &&
               EqualityComparer<List<string>>.Default.Equals(currentBehaviorNames, component.currentBehaviorNames) &&
               EqualityComparer<List<float2>>.Default.Equals(currentBehaviorTimer, component.currentBehaviorTimer) &&
               AislesNames.SequenceEqual(component.AislesNames) &&
               EqualityComparer<MotionState>.Default.Equals(DefaultMotionState, component.DefaultMotionState) &&
               EqualityComparer<BehaviorState>.Default.Equals(CurrentEnterBehavior, component.CurrentEnterBehavior) &&
               CurrentBehaviorCount == component.CurrentBehaviorCount &&
               EqualityComparer<MotionState>.Default.Equals(PreviousMotionState, component.PreviousMotionState) &&
               EqualityComparer<MotionState>.Default.Equals(CurrentMotionState, component.CurrentMotionState);
    }

    public override int GetHashCode()
    {
        // Folds every field into one value, multiplying by the constant before adding each field's
        // hash.
        int hashCode = -1329871396;
        hashCode = hashCode * -1521134295 + TimeScale.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<Entity>.Default.GetHashCode(entity);
        hashCode = hashCode * -1521134295 + EqualityComparer<Dictionary<string, BehaviorAisles>>.Default.GetHashCode(behaviorTreeAisles);
        hashCode = hashCode * -1521134295 + EqualityComparer<List<BehaviorState>>.Default.GetHashCode(m_BehaviorStates);
        hashCode = hashCode * -1521134295 + EqualityComparer<List<BehaviorState>>.Default.GetHashCode(m_PendingRemove);
        hashCode = hashCode * -1521134295 + EqualityComparer<List<BehaviorState>>.Default.GetHashCode(newEnterBehaviorStates);
        hashCode = hashCode * -1521134295 + EqualityComparer<List<BehaviorState>>.Default.GetHashCode(newRemoveBehaviorStates);
        hashCode = hashCode * -1521134295 + EqualityComparer<List<string>>.Default.GetHashCode(currentBehaviorNames);
        hashCode = hashCode * -1521134295 + EqualityComparer<List<float2>>.Default.GetHashCode(currentBehaviorTimer);
        hashCode = hashCode * -1521134295 + AislesNames.Aggregate(0, (h, name) => h * 31 + name.GetHashCode());
        hashCode = hashCode * -1521134295 + EqualityComparer<MotionState>.Default.GetHashCode(DefaultMotionState);
        hashCode = hashCode * -1521134295 + EqualityComparer<BehaviorState>.Default.GetHashCode(CurrentEnterBehavior);
        hashCode = hashCode * -1521134295 + CurrentBehaviorCount.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<MotionState>.Default.GetHashCode(PreviousMotionState);
        hashCode = hashCode * -1521134295 + EqualityComparer<MotionState>.Default.GetHashCode(CurrentMotionState);
        return hashCode;
    }

    /// <summary>
    /// Lets a component reference be used as a condition that is true when it is not null.
    /// </summary>
    public static implicit operator bool(BehaviorTreeComponent exists)
    {
        return exists != null;
    }

    #endregion
}


// 行为树注册的类
public class BehaviorTreeTick : ITimeFrame
{
    /// <summary>
    /// Only logs on enter and exit.
    /// </summary>
    public void OnEnter()
    {
        UnityEngine.Debug.Log("BehaviorTreeTickOnEnter");
    }

    public void OnExit()
    {
        UnityEngine.Debug.Log("BehaviorTreeExitOnEnter");
    }
}
