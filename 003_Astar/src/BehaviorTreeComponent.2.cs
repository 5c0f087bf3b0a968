using System;
using System.Collections.Generic;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;
using Unity.Collections;
using UnityEngine.Serialization;


// 行为树注册的类
public class BehaviorTreeTick : ITimeFrame
{
    public void OnEnter()
    {
        UnityEngine.Debug.Log("BehaviorTreeTickOnEnter");
    }

    public void OnExit()
    {
        UnityEngine.Debug.Log("BehaviorTreeExitOnEnter");
    }
}


/// <summary>
/// Both lists are managed types, so this component cannot be read inside Burst jobs.
/// </summary>
[Serializable]
public struct BehaviorTreeComponent : IComponentData
{
    // 自己的实体引用 将自己添加到实体管理器中去
    public Entity entity;

    // 当前所处的行为状态集合
    [SerializeField]
    private List<string> currentBehaviorNames;

    // 单组记录行为进度
    [SerializeField]
    private List<float2> currentBehaviorTimer;

}
