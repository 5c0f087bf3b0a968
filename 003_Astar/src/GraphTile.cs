/*
 * Holds one tile's points and triangles, plus an update flag.
 */
using System.Collections.Generic;
using Unity.Mathematics;

public class GraphTile
{
    public bool needUpdate;
    
    public List<float3> points = new List<float3>();

    public GraphTriangle[] graphTriangles;
}
