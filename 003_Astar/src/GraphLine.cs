/*
 * Undirected edge between two distinct points, holding both endpoint positions and point indices,
 * its own index and up to two adjoining triangle indices. Every constructor throws on coincident
 * endpoints. Each one starts with index 0 and both triangle indices at -1, meaning no adjoining
 * triangle yet.
 */
using System;
using Unity.Mathematics;

public struct GraphLine:IEquatable<GraphLine>
{
    /// <summary>
    /// Tells a built line apart from default(GraphLine), where this is false.
    /// </summary>
    public bool isCreated;
    public int index;
    public float3 point1;
    public float3 point2;
    public int pointIndex1;
    public int pointIndex2;
    public int triangleIndex1;
    public int triangleIndex2;

    /// <summary>
    /// Only the positions are checked; the index arguments are stored as given.
    /// </summary>
    public GraphLine(float3 p1, float3 p2,int pointIndex1,int pointIndex2)
    {
        if (p1.Equals(p2))
        {
            throw new Exception("线必须是两个不相同的点");
        }

        index = 0;
        point1 = p1;
        point2 = p2;
        this.pointIndex1 = pointIndex1;
        this.pointIndex2 = pointIndex2;
        this.triangleIndex1 = -1;
        this.triangleIndex2 = -1;
        isCreated = true;
    }
    
    public GraphLine(GraphPoint np1, GraphPoint np2)
    {
        if (np1.position.Equals(np2.position))
        {
            throw new Exception("线必须是两个不相同的点");
        }

        index = 0;
        point1 = np1.position;
        point2 = np2.position;
        pointIndex1 = np1.index;
        pointIndex2 = np2.index;
        this.triangleIndex1 = -1;
        this.triangleIndex2 = -1;
        isCreated = true;
    }
    
    public GraphLine(GraphPoint_Opponent npo1, GraphPoint_Opponent npo2)
    {
        if (npo1.position.Equals(npo2.position))
        {
            throw new Exception("线必须是两个不相同的点");
        }

        index = 0;
        point1 = npo1.position;
        point2 = npo2.position;
        pointIndex1 = npo1.index;
        pointIndex2 = npo2.index;
        this.triangleIndex1 = -1;
        this.triangleIndex2 = -1;
        isCreated = true;
    }
    
    public GraphLine(GraphPoint np1, GraphPoint_Opponent npo2)
    {
        if (np1.position.Equals(npo2.position))
        {
            throw new Exception("线必须是两个不相同的点");
        }

        index = 0;
        point1 = np1.position;
        point2 = npo2.position;
        pointIndex1 = np1.index;
        pointIndex2 = npo2.index;
        this.triangleIndex1 = -1;
        this.triangleIndex2 = -1;
        isCreated = true;
    }
    
    public GraphLine(GraphPoint_Opponent npo1, GraphPoint np2)
    {
        if (npo1.position.Equals(np2.position))
        {
            throw new Exception("线必须是两个不相同的点");
        }
        index = 0;
        point1 = npo1.position;
        point2 = np2.position;
        pointIndex1 = npo1.index;
        pointIndex2 = np2.index;
        this.triangleIndex1 = -1;
        this.triangleIndex2 = -1;
        isCreated = true;
    }

    public bool HasPoint(float3 point)
    {
        return point1.Equals(point) || point2.Equals(point);
    }

    /// <summary>
    /// Returns the opposite endpoint: for line A-B, HasPoint(A) gives B. On no match, result stays
    /// zero and the method returns false.
    /// </summary>
    public bool HasPoint(float3 point, out float3 result)
    {
        result = new float3();
        if (point1.Equals(point))
        {
            result = point2;
            return true;
        }

        if (point2.Equals(point))
        {
            result = point1;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Compares endpoints only, ignoring their order and all indices, so A-B equals B-A.
    /// </summary>
    public bool Equals(GraphLine other)
    {
        return (point1.Equals(other.point1) || point1.Equals(other.point2)) && (point2.Equals(other.point2) || point2.Equals(other.point1));
    }
}
