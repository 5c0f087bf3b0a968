using System;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// 万变不离其宗 不管实体进行了多大的变化 框架都会有唯一的实体标识 entity进行确认  然后通过将当前的组件结构转换成hybrid实体 进行变化
/// 将原有的GameObject实体的名字和实体进行绑定
/// 将转换的实体作为数据实体
/// </summary>
public struct NameCollection : IComponentData
{
    public string AssetName;
    public string PersonalName;
}




/// <summary>
/// The Entity field is only valid in the world that created it; serializing it elsewhere gives a
/// stale reference.
/// </summary>
[Serializable]
public struct DCEntity : IComponentData
{
    // 当前的实体
    public Entity entity;

    public NameCollection nameCollection;
    
    /// <summary>
    /// 动态变化的动画位移值
    /// </summary>
    public float3 quickTranslation;
    
    /// <summary>
    /// Offset paired with quickTranslation and applied with it.
    /// </summary>
    public quaternion quickRotation;
}
