/*
 * Quadrilateral built side by side from graph lines, or given all four corners at once. Corners
 * run vertex1, vertex2, vertex3, vertex4 around the shape. Side 1 joins vertex1 and vertex2, side
 * 2 joins vertex1 and vertex4, side 3 joins vertex2 and vertex3, and side 4 closes the shape
 * between vertex3 and vertex4. Unfilled corners hold zero and unfilled side indices hold -1.
 * Candidate lines are fed to TryFillCompleted or TryFillCompleted2 until isCompleted becomes true.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

public struct GraphQuadrilateral
{
    public bool isCreated;
    public int index;
    public float3 vertex1;
    public float3 vertex2;
    public float3 vertex3;
    public float3 vertex4;
    public int sideIndex1;
    public int sideIndex2;
    public int sideIndex3;
    public int sideIndex4;
    /// <summary>
    /// Set once all sides are placed, or at once by the four-point constructor.
    /// </summary>
    public bool isCompleted;

    
    
    public GraphQuadrilateral(GraphLine graphLine)
    {
        index = 0;
        vertex1 = graphLine.point1;
        vertex2 = graphLine.point2;
        // Zero marks the two corners not yet known.
        vertex3 = 0;
        vertex4 = 0;
        sideIndex1 = graphLine.index;
        sideIndex2 = -1;
        sideIndex3 = -1;
        sideIndex4 = -1;
        isCreated = true;
        isCompleted = false;
    }
    
    public GraphQuadrilateral(GraphLine graphLine1,GraphLine graphLine2)
    {
        index = 0;
        vertex1 = graphLine1.point1;
        vertex2 = graphLine1.point2;
        // vertex1 is checked first, so a line touching it becomes side 2 with its far end as
        // vertex4. Otherwise, if it touches vertex2, it becomes side 3 with its far end as
        // vertex3.
        if (graphLine2.HasPoint(vertex1, out var temp))
        {
            vertex4 = temp;
            vertex3 = 0;
            sideIndex2 = graphLine2.index;
            sideIndex3 = -1;
        }
        else if (graphLine2.HasPoint(vertex2, out temp))
        {
            vertex3 = temp;
            vertex4 = 0;
            sideIndex3 = graphLine2.index;
            sideIndex2 = -1;
        }
        else
        {
            throw new Exception("创建四边形的两条边必须是相连的");
        }

        sideIndex1 = graphLine1.index;
        sideIndex4 = -1;
        isCreated = true;
        isCompleted = false;
    }
    
    /// <summary>
    /// Four distinct corners give a completed shape whose side indices all stay -1.
    /// </summary>
    public GraphQuadrilateral(float3 pos1, float3 pos2,float3 pos3,float3 pos4)
    {
        if (pos1.Equals(pos2) || pos1.Equals(pos3) || pos1.Equals(pos4) || 
            pos2.Equals(pos3) || pos2.Equals(pos4) || 
            pos3.Equals(pos4))
        {
            throw new Exception("四边形必须是四个不相同的点");
        }

        index = 0;
        vertex1 = pos1;
        vertex2 = pos2;
        vertex3 = pos3;
        vertex4 = pos4;
        sideIndex1 = -1;
        sideIndex2 = -1;
        sideIndex3 = -1;
        sideIndex4 = -1;
        isCreated = true;
        isCompleted = true;
    }

    /// <summary>
    /// Matches by index only; an unfilled side holds -1, so it matches a line whose index is -1.
    /// </summary>
    public bool HasSide(GraphLine graphLine)
    {
        return sideIndex1.Equals(graphLine.index) || 
               sideIndex2.Equals(graphLine.index) || 
               sideIndex3.Equals(graphLine.index) || 
               sideIndex4.Equals(graphLine.index);
    }
    
    /// <summary>
    /// Unfilled corners are zero, so float3.zero matches an incomplete shape.
    /// </summary>
    public bool HasVertex(float3 point)
    {
        return vertex1.Equals(point) ||
               vertex2.Equals(point) ||
               vertex3.Equals(point) ||
               vertex4.Equals(point);
    }

    /// <summary>
    /// Returns true when the line is accepted, which includes a line equal to side 1 that changes
    /// nothing. compResult is true only when the shape is complete or already was. Example: sides
    /// A-B, A-D and B-C leave vertex4 as D and vertex3 as C, and then D-C completes the shape.
    /// </summary>
    public bool TryFillCompleted(GraphLine graphLine,out bool compResult)
    {
        compResult = isCompleted;
        
        if (isCompleted)
        {
            return false;
        }

        if (graphLine.Equals(new GraphLine(vertex1, vertex2, -1, -1)))
        {
            return true;
        }

        if (sideIndex2 == -1 && graphLine.HasPoint(vertex1, out var temp2))
        {
            vertex4 = temp2;
            sideIndex2 = graphLine.index;
            return true;
        }
        if (sideIndex3 == -1 && graphLine.HasPoint(vertex2, out var temp3))
        {
            vertex3 = temp3;
            sideIndex3 = graphLine.index;
            return true;
        }
        
        // Side 4 must be exactly the line vertex3-vertex4. If sides 2 and 3 share their far end,
        // vertex3 equals vertex4 and building this comparison line throws.
        if (sideIndex2 != -1 && sideIndex3 != -1 && sideIndex4 == -1 && graphLine.Equals(new GraphLine(vertex3, vertex4, -1, -1)))
        {
            sideIndex4 = graphLine.index;
            isCompleted = true;
            compResult = true;
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Unlike TryFillCompleted, the fourth side attaches at vertex3 once side 3 is filled, and its
    /// other end overwrites vertex4. The shape completes only when all four side indices are set.
    /// </summary>
    public bool TryFillCompleted2(GraphLine graphLine,out bool compResult)
    {
        compResult = isCompleted;
        
        if (isCompleted)
        {
            return false;
        }

        if (graphLine.Equals(new GraphLine(vertex1, vertex2, -1, -1)))
        {
            return true;
        }

        if (sideIndex2 == -1 && graphLine.HasPoint(vertex1, out var temp2))
        {
            vertex4 = temp2;
            sideIndex2 = graphLine.index;

            // Completion is rechecked after every fill, so the last side to arrive may be side 2.
            // Example: A-B, B-C, C-D, then A-D completes the shape.
            isCompleted = sideIndex1 != -1 &&
                          sideIndex2 != -1 &&
                          sideIndex3 != -1 &&
                          sideIndex4 != -1;
            
            compResult = isCompleted;
            
            return true;
        }
        
        if (sideIndex3 == -1 && graphLine.HasPoint(vertex2, out var temp3))
        {
            vertex3 = temp3;
            sideIndex3 = graphLine.index;
            
            isCompleted = sideIndex1 != -1 &&
                          sideIndex2 != -1 &&
                          sideIndex3 != -1 &&
                          sideIndex4 != -1;
            
            compResult = isCompleted;
            return true;
        }

        if (sideIndex3 != -1 && sideIndex4 == -1 && graphLine.HasPoint(vertex3, out var temp4))
        {
            vertex4 = temp4;
            sideIndex4 = graphLine.index;
            
            isCompleted = sideIndex1 != -1 &&
                          sideIndex2 != -1 &&
                          sideIndex3 != -1 &&
                          sideIndex4 != -1;
            
            compResult = isCompleted;
            
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// True when every corner of other appears among this shape's corners, in any order;
    /// placeholder zeros take part in the match.
    /// </summary>
    public bool Equals(GraphQuadrilateral other)
    {
        if (other.vertex1.Equals(vertex1) ||
            other.vertex1.Equals(vertex2) ||
            other.vertex1.Equals(vertex3) ||
            other.vertex1.Equals(vertex4))
        {
            if (other.vertex2.Equals(vertex1) ||
                other.vertex2.Equals(vertex2) ||
                other.vertex2.Equals(vertex3) ||
                other.vertex2.Equals(vertex4))
            {
                if (other.vertex3.Equals(vertex1) ||
                    other.vertex3.Equals(vertex2) ||
                    other.vertex3.Equals(vertex3) ||
                    other.vertex3.Equals(vertex4))
                {
                    if (other.vertex4.Equals(vertex1) ||
                        other.vertex4.Equals(vertex2) ||
                        other.vertex4.Equals(vertex3) ||
                        other.vertex4.Equals(vertex4))
                    {
                        return true;
                    }
                }
            }
        }
        
        return false;
    }
}
