/*
 * Graph point with up to eight neighbour slots: four diagonal quadrants and four along the axes.
 * Each slot is a GraphPoint_Opponent that records whether the neighbour exists (isCreated) and
 * whether it is active. SortingId numbers the slots 0 to 7 in a circular order starting at
 * left-lower, and StartOpponent and NextOpponent walk that same order. SortingId must therefore
 * run on this instance before NextOpponent compares ids. The slots are value types, so the ids
 * SortingId sets live only in the copy it was called on.
 */
using System;
using Unity.Mathematics;

public struct GraphPoint: IEquatable<GraphPoint>
{
    public int index;
    public int2 axisIndex;
    public float3 position;
    public bool singleLineFlag;
    public GraphPoint_Opponent quadrantLeftLower;
    public GraphPoint_Opponent quadrantLeftUpper;
    public GraphPoint_Opponent quadrantRightLower;
    public GraphPoint_Opponent quadrantRightUpper;
    public GraphPoint_Opponent sameAxisLeft;
    public GraphPoint_Opponent sameAxisRight;
    public GraphPoint_Opponent sameAxisBack;
    public GraphPoint_Opponent sameAxisForward;

    /// <summary>
    /// Counts slots that hold a neighbour; an unset slot is default, with isCreated false.
    /// </summary>
    public int ValidOpponentCount
    {
        get
        {
            var count = 0;
            if (quadrantLeftLower.isCreated)
                count++;
            if (quadrantLeftUpper.isCreated)
                count++;
            if (quadrantRightLower.isCreated)
                count++;
            if (quadrantRightUpper.isCreated)
                count++;
            if (sameAxisLeft.isCreated)
                count++;
            if (sameAxisRight.isCreated)
                count++;
            if (sameAxisBack.isCreated)
                count++;
            if (sameAxisForward.isCreated)
                count++;
            return count;
        }
    }
    /// <summary>
    /// Counts isActive separately from isCreated; a default slot counts toward neither.
    /// </summary>
    public int ActiveOpponentCount
    {
        get
        {
            var count = 0;
            if (quadrantLeftLower.isActive)
                count++;
            if (quadrantLeftUpper.isActive)
                count++;
            if (quadrantRightLower.isActive)
                count++;
            if (quadrantRightUpper.isActive)
                count++;
            if (sameAxisLeft.isActive)
                count++;
            if (sameAxisRight.isActive)
                count++;
            if (sameAxisBack.isActive)
                count++;
            if (sameAxisForward.isActive)
                count++;
            return count;
        }
    }

    /// <summary>
    /// Returns the first existing slot in id order 0 to 7, or default when the point has no
    /// neighbours.
    /// </summary>
    public GraphPoint_Opponent StartOpponent
    {
        get
        {
            if (quadrantLeftLower.isCreated)
                return quadrantLeftLower;
            if (sameAxisLeft.isCreated)
                return sameAxisLeft;
            if (quadrantLeftUpper.isCreated)
                return quadrantLeftUpper;
            if (sameAxisForward.isCreated)
                return sameAxisForward;
            if (quadrantRightUpper.isCreated)
                return quadrantRightUpper;
            if (sameAxisRight.isCreated)
                return sameAxisRight;
            if (quadrantRightLower.isCreated)
                return quadrantRightLower;
            if (sameAxisBack.isCreated)
                return sameAxisBack;
            return default;
        }
    }
    
    /// <summary>
    /// Identity is the index alone; position is not compared.
    /// </summary>
    public bool Equals(GraphPoint other)
    {
        return other.index == index;
    }

    public void SortingId()
    {
        quadrantLeftLower.id = 0;
        sameAxisLeft.id = 1;
        quadrantLeftUpper.id = 2;
        sameAxisForward.id = 3;
        quadrantRightUpper.id = 4;
        sameAxisRight.id = 5;
        quadrantRightLower.id = 6;
        sameAxisBack.id = 7;
    }

    /// <summary>
    /// Returns the first existing slot one or two ids ahead, checked in id order. From id 1, with
    /// left-upper (2) missing and forward (3) present, it returns forward. If both are missing it
    /// returns default.
    /// </summary>
    public GraphPoint_Opponent NextOpponent(GraphPoint_Opponent curOpp)
    {
        // Ids 5 to 7 wrap round to left-lower, which is returned even when it does not exist.
        if (curOpp.id == 5)
        {
            if (quadrantRightLower.isCreated)
                return quadrantRightLower;
            if (sameAxisBack.isCreated)
                return sameAxisBack;
            return quadrantLeftLower;
        }
        
        if (curOpp.id == 6)
        {
            if (sameAxisBack.isCreated)
                return sameAxisBack;
            return quadrantLeftLower;
        }
        
        if (curOpp.id == 7)
        {
            return quadrantLeftLower;
        }
        
        if (quadrantLeftLower.isCreated && quadrantLeftLower.id > curOpp.id && quadrantLeftLower.id - curOpp.id <= 2)
        {
            return quadrantLeftLower;
        }
        
        if (sameAxisLeft.isCreated && sameAxisLeft.id > curOpp.id && sameAxisLeft.id - curOpp.id <= 2)
        {
            return sameAxisLeft;
        }
        
        if (quadrantLeftUpper.isCreated && quadrantLeftUpper.id > curOpp.id && quadrantLeftUpper.id - curOpp.id <= 2)
        {
            return quadrantLeftUpper;
        }
        
        if (sameAxisForward.isCreated && sameAxisForward.id > curOpp.id && sameAxisForward.id - curOpp.id <= 2)
        {
            return sameAxisForward;
        }
        
        if (quadrantRightUpper.isCreated && quadrantRightUpper.id > curOpp.id && quadrantRightUpper.id - curOpp.id <= 2)
        {
            return quadrantRightUpper;
        }
        
        if (sameAxisRight.isCreated && sameAxisRight.id > curOpp.id && sameAxisRight.id - curOpp.id <= 2)
        {
            return sameAxisRight;
        }
        
        if (quadrantRightLower.isCreated && quadrantRightLower.id > curOpp.id && quadrantRightLower.id - curOpp.id <= 2)
        {
            return quadrantRightLower;
        }
        
        if (sameAxisBack.isCreated && sameAxisBack.id > curOpp.id && sameAxisBack.id - curOpp.id <= 2)
        {
            return sameAxisBack;
        }

        return default;
    }
}

public struct GraphPoint_Opponent:IEquatable<GraphPoint_Opponent>
{
    public int id; // 遍历顺序索引，0 - 3  4 5 6 7
    public int index;
    public int2 axisIndex;
    public float3 position;
    public int lineIndex;
    public bool isCreated;
    public bool isActive;

    /// <summary>
    /// id starts at 0 for every slot until SortingId renumbers it.
    /// </summary>
    public GraphPoint_Opponent(int index, int2 axisIndex, float3 position,int lineIndex,bool isActive)
    {
        this.index = index;
        this.axisIndex = axisIndex;
        this.position = position;
        this.lineIndex = lineIndex;
        this.isActive = isActive;
        isCreated = true;
        id = 0;
    }
    
    /// <summary>
    /// Two neighbours are equal when their axisIndex matches, whatever their index or position.
    /// </summary>
    public bool Equals(GraphPoint_Opponent other)
    {
        return axisIndex.Equals(other.axisIndex);
    }
}
