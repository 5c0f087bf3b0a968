using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Unity.Entities;
using UnityEngine;

// 定义每一个行为在运行时需要的数据  不是所有的行为都需要预先定义  
// 当前只有有需要预先设置初始化数据的状态需要预先定义
// 怪物Behavior状态组件  主要负责处理action相关
// 填入结构体中的action是按照统一规则填入的
public struct BehaviorState
{
    public Action onEnter;
    public Action onPause;
    public Action onRuning;

    public Action onExit;
    public Action onExitLater;

    // 添加一个 PassedTimePoint判断方法  当前时间状态 所有的根据时间节点事件
    public Action<int, BehaviorTimePoint> onPassedTimePoint;

    public Action onSameNameBehaviorBunt;

    public Action onEnterEndFrame;

    public Action onExitEndFrame;

    /// <summary>
    /// When false, the default, the automatic turnover of this state stays on.
    /// </summary>
    public bool disAudoTurnover;

    public bool disSameNameAudoReplace; // default 自动替换同名动作
}

/// <summary>
/// Holds a managed List, so this component can only be used from main-thread code, not from
/// Burst-compiled jobs.
/// </summary>
public struct BehaviorComponent : IComponentData
{
    /// <summary>
    /// NonSerialized keeps Unity and binary serializers from writing the list; every behaviour
    /// state's delegates are rebuilt at runtime.
    /// </summary>
    [NonSerialized]
    public List<BehaviorState> behaviorStates;

}

public interface ITimeFrame
{
}
