using System.Collections.Generic;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class NavigationSurface : MonoBehaviour
{

}

// GraphTile 与  GraphTriangle 一一对应
public struct NavigationGraph : IComponentData
{
    /// <summary>
    /// Null until assigned; callers must create the list before adding tiles.
    /// </summary>
    public List<GraphTile> graphTiles;
}

public struct GraphTile
{
    public List<float3> points;

    /// <summary>
    /// Flags this tile's points or triangles for rebuilding.
    /// </summary>
    public bool needUpdate;

    public GraphTriangle[] graphTriangles;
}

// 算式三角形图 只是记录属性与内容  不改变图的结构
// 记录所有的区域属性与内容
// 使用区划划分的形式完成管理导航图  
// 区划就是权重值与属性相同的一个区域
public struct GraphTriangle
{
}
