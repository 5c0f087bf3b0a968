/*
 * Checks the navigation graph built from marker positions. One frame publishes the markers under a
 * Testing object, and NavigationGraphCommandTesting triangulates them into Testing.navTriangles.
 * Their vertices, centers and shared side indices are then compared with a unit grid. Other tests
 * cover GraphQuadrilateral gaining sides from lines, and GraphTransform mapping Vector3 and int3
 * points back through its inverse.
 */
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Xunit;

public class NavigationGraphTests
{
    /// <summary>A new scene: a Testing object with a marker child at each point; one frame publishes them, then the command triangulates them.</summary>
    private static GameObject Triangulate(params Vector3[] points)
    {
        // Resets frames so that markers from an earlier scene do not take part.
        PlayerLoop.Reset();
        GameObject markers = new GameObject("Markers");
        markers.AddComponent<Testing>();
        foreach (Vector3 p in points)
        {
            // Each marker is a MeshRenderer child of the Testing object; its world position is the
            // point.
            GameObject marker = new GameObject("Marker");
            marker.AddComponent<MeshRenderer>();
            marker.transform.SetParent(markers.transform);
            marker.transform.position = p;
        }
        PlayerLoop.RunFrames(1);
        // A new World per call, so a system from an earlier test is not reused.
        new World("Navigation").GetOrCreateSystem<NavigationGraphCommandTesting>().Update();
        return markers;
    }

    [Fact]
    public void TestingPointsOnAGridBecomeTwoTrianglesACell()
    {
        // The first six points form a 2×1 grid of unit cells. (5,0,5) lies apart and forms no
        // triangle, so four triangles result.
        GameObject markers = Triangulate(new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(2, 0, 1), new Vector3(5, 0, 5));

        GraphTriangle[] triangles = Testing.navTriangles;
        Assert.Equal(4, triangles.Length);
        Assert.Equal((new float3(0, 0, 0), new float3(1, 0, 0), new float3(1, 0, 1)), (triangles[0].vertex1, triangles[0].vertex2, triangles[0].vertex3));
        Assert.Equal((new float3(0, 0, 0), new float3(1, 0, 1), new float3(0, 0, 1)), (triangles[1].vertex1, triangles[1].vertex2, triangles[1].vertex3));
        // The center is the mean of the vertices: ((0+1+1)/3, 0, (0+0+1)/3) = (2/3, 0, 1/3).
        Assert.Equal(new float3(2, 0, 1) / 3f, triangles[0].center);
        // The two triangles of a cell share the diagonal; neighbouring cells share a side.
        Assert.Equal(triangles[0].sideIndex3, triangles[1].sideIndex1);
        // The edge from (1,0,0) to (1,0,1), between the two cells, carries the same index in
        // triangles[0] and triangles[3].
        Assert.Equal(triangles[0].sideIndex2, triangles[3].sideIndex3);
        Assert.True(triangles[3].index == 3 && triangles[3].HasVertex(new float3(2, 0, 1)) && triangles[3].Walkable);
    }

    [Fact]
    public void AQuadrilateralTakesItsFourthSideOnlyAtAFilledThirdCorner()
    {
        // Starts from the line (1,0,0)-(2,0,0) with vertex indices 0 and 1. A line not touching it
        // is rejected. (2,0,0)-(2,0,1) attaches at index 1 and fills the third corner; only then
        // does (2,0,1)-(1,0,1) add the fourth vertex.
        GraphQuadrilateral quadrilateral = new GraphQuadrilateral(new GraphLine(new float3(1, 0, 0), new float3(2, 0, 0), 0, 1));
        Assert.False(quadrilateral.TryFillCompleted2(new GraphLine(new float3(0, 0, 0), new float3(5, 0, 5), 2, 3), out _));
        Assert.True(quadrilateral.TryFillCompleted2(new GraphLine(new float3(2, 0, 0), new float3(2, 0, 1), 1, 4), out _));
        Assert.True(quadrilateral.TryFillCompleted2(new GraphLine(new float3(2, 0, 1), new float3(1, 0, 1), 4, 5), out _));
        Assert.Equal((new float3(2, 0, 1), new float3(1, 0, 1)), (quadrilateral.vertex3, quadrilateral.vertex4));
    }

    [Fact]
    public void AGraphTransformMapsPointsBackThroughItsInverse()
    {
        GraphTransform moved = new GraphTransform(Matrix4x4.Translate(new Vector3(2.5f, 0, 3)));
        Assert.True(moved.onlyTranslational && !moved.identity);
        // A pure translation by (2.5, 0, 3): the inverse of zero is (-2.5, 0, -3). For an int3 the
        // expected result is (-2, 0, -3).
        Assert.Equal(new Vector3(-2.5f, 0, -3), moved.InverseTransform(Vector3.zero));
        Assert.Equal(new int3(-2, 0, -3), moved.InverseTransform(new int3(0, 0, 0)));

        // A 90° turn about y is composed on, so forward maps to (1,0,0) and the transform is no
        // longer only translational.
        GraphTransform turned = moved * Matrix4x4.Rotate(Quaternion.Euler(0, 90, 0));
        Assert.False(turned.onlyTranslational);
        Assert.True(Vector3.Distance(new Vector3(1, 0, 0), turned.TransformVector(Vector3.forward)) < 1e-5f);
        // Removing the translation from (3.5,0,3) leaves (1,0,0), which turns back to forward.
        Assert.True(Vector3.Distance(Vector3.forward, turned.InverseTransform(new Vector3(3.5f, 0, 3))) < 1e-5f);
        // (4,0,3) minus (2.5,0,3) is (1.5,0,0), which turns back to (0,0,1.5); the int3 expected
        // is (0,0,1).
        Assert.Equal(new int3(0, 0, 1), turned.InverseTransform(new int3(4, 0, 3)));
    }

    [Fact]
    public void AMarkerOffTheLatticeLeavesTheOtherCellsWhole()
    {
        // A 3×3 lattice less its corner (4,4), with the corner (4,0) moved off it to (5,1).
        Triangulate(new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(5, 0, 1), new Vector3(0, 0, 2), new Vector3(2, 0, 2), new Vector3(4, 0, 2), new Vector3(0, 0, 4), new Vector3(2, 0, 4));
        // The two intact cells give two triangles each, and each cell's triangles start at its lower
        // left corner, the end of the diagonal they list as a side.
        Assert.Equal(new[] { new float3(0, 0, 0), new float3(0, 0, 0), new float3(0, 0, 2), new float3(0, 0, 2) }, Testing.navTriangles.Select(t => t.vertex1));
    }
}
