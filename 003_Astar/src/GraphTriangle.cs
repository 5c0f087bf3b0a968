/*
 * Graph triangle holding its three corners, the indices of its sides, the indices of the
 * neighbouring triangles across them, and the costs and parent link that a path search writes into
 * it. The constructor throws on repeated corners. It starts every side and neighbour index at -1,
 * walkable at true, and center and both costs at zero.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

// 算式三角形图 只是记录属性与内容  不改变图的结构
// 记录所有的区域属性与内容
// 使用区划划分的形式完成管理导航图  
// 区划就是权重值与属性相同的一个区域
/// <summary>
/// Triangle used as a search node. FCost is gCost + hCost, and parentNodeIndex -1 means no parent.
/// </summary>
public struct GraphTriangle: IEquatable<GraphTriangle>
{
    public bool isCreated;
    public int index;
    public float3 vertex1;
    public float3 vertex2;
    public float3 vertex3;
    public int sideIndex1;
    public int sideIndex2;
    public int sideIndex3;
    public int neighborTriangleIndex1;
    public int neighborTriangleIndex2;
    public int neighborTriangleIndex3;
    public float3 center;
    bool _walkable;
    public int parentNodeIndex;
    public int hCost;
    public int gCost;

    public bool Walkable
    {
        get => _walkable;
        set => _walkable = value;
    }

    public int FCost => hCost + gCost;

    public GraphTriangle(float3 pos1, float3 pos2,float3 pos3)
    {
        if (pos1.Equals(pos2) || pos1.Equals(pos3) || pos2.Equals(pos3))
        {
            throw new  Exception("三角形必须是三个不相同的点");
        }

        index = 0;
        vertex1 = pos1;
        vertex2 = pos2;
        vertex3 = pos3;
        sideIndex1 = -1;
        sideIndex2 = -1;
        sideIndex3 = -1;
        neighborTriangleIndex1 = -1;
        neighborTriangleIndex2 = -1;
        neighborTriangleIndex3 = -1;
        isCreated = true;
        // center stays zero until it is set from outside the constructor.
        center = 0;
        _walkable = true;
        parentNodeIndex = -1;
        hCost = 0;
        gCost = 0;
    }

    /// <summary>
    /// Matches by index only; an unset side holds -1 and matches a line whose index is -1.
    /// </summary>
    public bool HasSide(GraphLine graphLine)
    {
        return sideIndex1.Equals(graphLine.index) || 
               sideIndex2.Equals(graphLine.index) || 
               sideIndex3.Equals(graphLine.index);
    }
    
    public bool HasVertex(float3 point)
    {
        return vertex1.Equals(point) ||
               vertex2.Equals(point) ||
               vertex3.Equals(point);
    }
    
    /// <summary>
    /// Order does not matter: the result is true when each corner of other is one of this
    /// triangle's corners, so A-B-C equals C-A-B.
    /// </summary>
    public bool Equals(GraphTriangle other)
    {
        if (other.vertex1.Equals(vertex1) || other.vertex1.Equals(vertex2) || other.vertex1.Equals(vertex3))
        {
            if (other.vertex2.Equals(vertex1) || other.vertex2.Equals(vertex2) || other.vertex2.Equals(vertex3))
            {
                if (other.vertex3.Equals(vertex1) || other.vertex3.Equals(vertex2) || other.vertex3.Equals(vertex3))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
