/*
 * Each update, while Testing has published points, rebuilds the mesh from nothing out of the
 * static array, so nothing carries over between frames. A point's cell is its rank among the
 * distinct x values and among the distinct z values. A cell yields a quadrilateral only when its
 * right, forward and right-forward neighbours all exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;

/// <summary>
/// 导航图测试命令：把Testing发布的点按x、z坐标排成网格（GraphAxis），每个点与右、前、右前的点连成边（GraphLine），
/// 四条边围成的四边形（GraphQuadrilateral）沿对角线分成两个三角形，交给Testing.navTriangles显示。
/// Not created by the default world, so it runs only after being added to a world explicitly.
/// </summary>
[DisableAutoCreation]
public class NavigationGraphCommandTesting : ComponentSystem
{
    /// <summary>
    /// 由Testing每帧写入的点
    /// </summary>
    public static float3[] points;

    protected override void OnUpdate()
    {
        if (points == null)
        {
            return;
        }

        List<GraphAxis> xAxes = Axes(p => p.x), zAxes = Axes(p => p.z);
        Dictionary<int2, GraphPoint> grid = new Dictionary<int2, GraphPoint>();
        for (int i = 0; i < points.Length; i++)
        {
            // Matching uses exact float equality. Example: x values {0, 2, 2, 5} give three x
            // axes, and a point at x = 5 gets x index 2.
            int2 axisIndex = new int2(xAxes.FindIndex(a => a.fv == points[i].x), zAxes.FindIndex(a => a.fv == points[i].z));
            // Two points with the same x and z share a cell, and the later one in the array
            // replaces the earlier.
            grid[axisIndex] = new GraphPoint { index = i, axisIndex = axisIndex, position = points[i] };
        }

        List<GraphLine> lines = new List<GraphLine>();
        List<GraphTriangle> triangles = new List<GraphTriangle>();
        foreach (GraphPoint graphPoint in grid.Values)
        {
            GraphPoint point = graphPoint;
            point.sameAxisRight = Next(grid, point.axisIndex, 1, 0);
            point.sameAxisForward = Next(grid, point.axisIndex, 0, 1);
            // The corner is taken at the right neighbour's x index and the forward neighbour's z
            // index. When either neighbour is missing, this uses default indices, and the check
            // below skips the cell.
            point.quadrantRightUpper = Opponent(grid, point.sameAxisRight.axisIndex.x, point.sameAxisForward.axisIndex.y);
            if (!point.sameAxisRight.isCreated || !point.sameAxisForward.isCreated || !point.quadrantRightUpper.isCreated)
            {
                continue;
            }

            // 左下角为vertex1，右下vertex2，右上vertex3，左上vertex4
            GraphQuadrilateral quadrilateral = new GraphQuadrilateral(AddLine(lines, new GraphLine(point, point.sameAxisRight)));
            // The sides are added in the order bottom, left, right, top, each keeping its
            // direction; only the completed flag from the last call is read.
            quadrilateral.TryFillCompleted(AddLine(lines, new GraphLine(point, point.sameAxisForward)), out _);
            quadrilateral.TryFillCompleted(AddLine(lines, new GraphLine(point.sameAxisRight, point.quadrantRightUpper)), out _);
            quadrilateral.TryFillCompleted(AddLine(lines, new GraphLine(point.quadrantRightUpper, point.sameAxisForward)), out bool completed);
            if (!completed)
            {
                continue;
            }

            // The diagonal runs from the lower-left to the upper-right corner, and both triangles
            // share it. Example: corners (0,0), (1,0), (1,1), (0,1) give triangle centres at (2/3,
            // 1/3) and (1/3, 2/3).
            int diagonal = AddLine(lines, new GraphLine(point, point.quadrantRightUpper)).index;
            triangles.Add(Triangle(triangles.Count, quadrilateral.vertex1, quadrilateral.vertex2, quadrilateral.vertex3, quadrilateral.sideIndex1, quadrilateral.sideIndex3, diagonal));
            triangles.Add(Triangle(triangles.Count, quadrilateral.vertex1, quadrilateral.vertex3, quadrilateral.vertex4, diagonal, quadrilateral.sideIndex4, quadrilateral.sideIndex2));
        }

        Testing.navTriangles = triangles.ToArray();
    }

    /// <summary>
    /// 一个坐标的每个不同值（从小到大）为一条轴，记下轴上的点数
    /// </summary>
    private static List<GraphAxis> Axes(Func<float3, float> coordinate)
    {
        return points.Select(coordinate).Distinct().OrderBy(v => v)
            .Select(v => new GraphAxis(points.Count(p => coordinate(p) == v), v)).ToList();
    }

    private static GraphPoint_Opponent Opponent(Dictionary<int2, GraphPoint> grid, int x, int z)
    {
        return grid.TryGetValue(new int2(x, z), out GraphPoint p) ? new GraphPoint_Opponent(p.index, p.axisIndex, p.position, -1, true) : default;
    }

    /// <summary>
    /// 沿同一条轴往右（dx=1）或往前（dz=1）找下一个存在的点，轴上缺的位置跳过
    /// </summary>
    private static GraphPoint_Opponent Next(Dictionary<int2, GraphPoint> grid, int2 axisIndex, int dx, int dz)
    {
        // Axis indices never exceed the number of points, which bounds the search. Example: with
        // cell (1,0) empty and (2,0) filled, the right neighbour of (0,0) is (2,0).
        for (int x = axisIndex.x + dx, z = axisIndex.y + dz; x < points.Length && z < points.Length; x += dx, z += dz)
        {
            if (grid.ContainsKey(new int2(x, z)))
            {
                return Opponent(grid, x, z);
            }
        }

        return default;
    }

    /// <summary>
    /// 相同的边只记一次，返回带编号的边；边保持传入的方向（可能与记下的相反），四边形的顶点顺序由它定
    /// </summary>
    private static GraphLine AddLine(List<GraphLine> lines, GraphLine line)
    {
        int index = lines.IndexOf(line);
        if (index < 0)
        {
            index = lines.Count;
            // The index is set before Add so the stored line carries it; for a duplicate, the
            // caller's copy takes the stored line's index.
            line.index = index;
            lines.Add(line);
        }

        line.index = index;
        return line;
    }

    private static GraphTriangle Triangle(int index, float3 v1, float3 v2, float3 v3, int side1, int side2, int side3)
    {
        GraphTriangle triangle = new GraphTriangle(v1, v2, v3);
        triangle.index = index;
        triangle.center = (v1 + v2 + v3) / 3f;
        triangle.sideIndex1 = side1;
        triangle.sideIndex2 = side2;
        triangle.sideIndex3 = side3;
        return triangle;
    }
}
