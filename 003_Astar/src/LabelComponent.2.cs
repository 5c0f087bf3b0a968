using System.Collections.Generic;
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;

/// <summary>
/// The managed list rules out Burst jobs, and an unset list is null rather than empty.
/// </summary>
public struct LabelComponent : IComponentData
{
    public List<GameEnum.Label> labels;
}
