/*
 * Value pair holding an integer point count and a float named fv.
 */
using Unity.Collections;
using Unity.Mathematics;

public struct GraphAxis
{
    public int pointCount;
    public float fv;

    public GraphAxis(int pointCount, float fv)
    {
        this.pointCount = pointCount;
        this.fv = fv;
    }
}
