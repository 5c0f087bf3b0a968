using System.Collections.Generic;
using Unity.Entities;
using Unity.Mathematics;

/// <summary>
/// 导航图测试命令：把Testing发布的点连成三角形扇（第一个点与相邻两点），交给Testing.navTriangles显示。
/// Not created by the default world, so it runs only after being added to a world explicitly.
/// </summary>
[DisableAutoCreation]
public class NavigationGraphCommandTesting : ComponentSystem
{
    /// <summary>
    /// 由Testing每帧写入的点
    /// </summary>
    public static float3[] points;

    public static NavigationGraph navigationGraph = new NavigationGraph { graphTiles = new List<GraphTile>() };

    protected override void OnUpdate()
    {
        if (points == null || points.Length < 3)
        {
            return;
        }

        GraphTile graphTile = new GraphTile();
        graphTile.points.AddRange(points);
        List<GraphTriangle> graphTriangles = new List<GraphTriangle>();
        for (int i = 1; i < points.Length - 1; i++)
        {
            float3 p0 = points[0], p1 = points[i], p2 = points[i + 1];
            // 三个点必须不相同，否则GraphTriangle会抛出异常
            if (p0.Equals(p1) || p0.Equals(p2) || p1.Equals(p2))
            {
                continue;
            }

            GraphTriangle graphTriangle = new GraphTriangle(p0, p1, p2);
            graphTriangle.index = graphTriangles.Count;
            graphTriangle.center = (p0 + p1 + p2) / 3f;
            graphTriangles.Add(graphTriangle);
        }

        graphTile.graphTriangles = graphTriangles.ToArray();
        navigationGraph.graphTiles.Clear();
        navigationGraph.graphTiles.Add(graphTile);
        Testing.navTriangles = graphTile.graphTriangles;
    }
}
