/*
 * Each test rebuilds the scene, the ECS world and one grid, then checks the grid's cell queries,
 * the AstarFindPathCommand system run over entities, AstarFindPathCommand.FindPaths called
 * directly, and WorldGrid.MoveTowards. Cells sit on whole coordinates with size 1, and cells are
 * indexed as z * width + x. Blocked cells come from Block, from blocker entities or from a
 * collider. NewGrid has to run first in every test, because it resets PlayerLoop and the default
 * world that all the other calls share.
 */
using System.Collections.Generic;
using Astar;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Xunit;

public class AstarTests
{
    /// <summary>A new scene and world: the framework object with its MonoComponent, and a w×h grid "main".</summary>
    private static WorldGrid NewGrid(int w, int h, bool walkable = true)
    {
        // The order matters: the loop and the old default world are torn down before
        // FrameworkScene.Build makes the new scene, so no state from an earlier test reaches the
        // new grid.
        PlayerLoop.Reset();
        World.DefaultGameObjectInjectionWorld.Dispose();
        FrameworkScene.Build(null, typeof(MonoComponent));
        // w cells along x, one layer along y and h along z, each of size 1 with the origin at
        // zero; the first test expects WorldGridCommon.MainWorldGrid to be this grid afterwards.
        WorldGrid grid = WorldGridCommon.CreateWorldGrid(w, 1, h, new float3(1, 1, 1), float3.zero);
        // walkable is tested in the loop condition, so NewGrid(..., false) changes no cell and
        // leaves the grid as CreateWorldGrid made it.
        for (int i = 0; walkable && i < w * h; i++)
        {
            // Each cell is read by index, changed and written back with SetNode; Block does the
            // same by (x, 0, z).
            grid.GetNode(i, out WorldGridNode node);
            node.walkable = true;
            grid.SetNode(i, node);
        }
        return grid;
    }

    private static void Block(WorldGrid grid, int x, int z)
    {
        grid.FindNode(x, 0, z, out WorldGridNode node);
        node.walkable = false;
        grid.SetNode(x, 0, z, node);
    }

    private static Entity Request(EntityManager manager, float3 start, float3 end)
    {
        // The system reads these components. It writes the path into the AstarPathBuffer, and the
        // second test expects it to remove AstarFindPathParams afterwards.
        Entity unit = manager.CreateEntity();
        manager.AddComponentData(unit, new Translation { Value = start });
        manager.AddComponentData(unit, new AstarPathData());
        manager.AddBuffer<AstarPathBuffer>(unit);
        manager.AddComponentData(unit, new AstarFindPathParams { startPoint = start, endPoint = end });
        return unit;
    }

    /// <summary>
    /// Runs the search with no entities or systems, so only the grid's walkable flags count;
    /// stopDistance 0 asks for the full path.
    /// </summary>
    private static List<Vector3> Find(WorldGrid grid, float3 start, float3 end, float stopDistance = 0) =>
        AstarFindPathCommand.FindPaths(grid, new AstarFindPathParams { startPoint = start, endPoint = end, stopDistance = stopDistance });

    [Fact]
    public void TheGridMarksGroundUnderColliderAndAnswersQueries()
    {
        WorldGrid grid = NewGrid(5, 5, false);
        GameObject ground = new GameObject("Ground");
        // The box spans x from -0.5 to 3.5 and z from -0.5 to 4.5, so cells with x 0..3 are under
        // it and the column x = 4 is not; this is why (4,0,2) stays unwalkable below.
        ground.transform.position = new Vector3(1.5f, -0.5f, 2);
        ground.AddComponent<BoxCollider>().size = new Vector3(4, 1, 5);
        WorldGridCommon.UpdateWorldGridFixedOccupied();

        Assert.Same(grid, WorldGridCommon.MainWorldGrid);
        Assert.True(grid.FindNode(new float3(2.4f, 0, 3.6f), out WorldGridNode node));
        // (2.4, 3.6) rounds to cell (2, 4), whose index is 4 * 5 + 2 = 22.
        Assert.Equal((2, 0, 4, 22), (node.x, node.y, node.z, node.index));
        Assert.True(node.Walkable);
        Assert.True(grid.FindNode(4, 0, 2, out node));
        Assert.False(node.Walkable);
        // x 5.6 rounds to 6, outside a grid of width 5, so no node is found.
        Assert.False(grid.FindNode(new float3(5.6f, 0, 0), out _));
        // The corner cell has only two four-way neighbours, (1,0) and (0,1); the returned
        // collection is disposed once it has been checked.
        var neighbors = grid.GetNeighborsFour(new WorldGridNode { x = 0, z = 0 });
        Assert.Equal(2, neighbors.Length);
        neighbors.Dispose();
    }

    [Fact]
    public void TheCommandFillsEachRequestersBufferAroundBlockers()
    {
        // A wall of blocker entities at x = 1, z 1..4: the way from the left column passes (0,0).
        WorldGrid grid = NewGrid(5, 5);
        World world = World.DefaultGameObjectInjectionWorld;
        EntityManager manager = world.EntityManager;
        for (int z = 1; z < 5; z++)
        {
            Entity wall = manager.CreateEntity();
            manager.AddComponentData(wall, new Translation { Value = new float3(1, 0, z) });
            manager.AddComponentData(wall, new AstarFindPathOccupied { radius = 0.4f });
        }
        // Both requesters are served by the single Update below.
        Entity first = Request(manager, new float3(4, 0, 0), new float3(4, 0, 2));
        Entity unit = Request(manager, new float3(0, 0, 4), new float3(4, 0, 4));
        world.GetOrCreateSystem<AstarFindPathCommand>().Update();

        Assert.Equal(3, manager.GetBuffer<AstarPathBuffer>(first).Length);
        DynamicBuffer<AstarPathBuffer> path = manager.GetBuffer<AstarPathBuffer>(unit);
        // The way is (0,4) down to (0,0), then across to (4,0), then up to (4,4): 4 + 4 + 4 = 12
        // steps, which gives 13 points.
        Assert.Equal(13, path.Length);
        // The buffer holds the end first and the start last.
        Assert.Equal(new float3(4, 0, 4), path[0].position);
        Assert.Equal(new float3(0, 0, 4), path[12].position);
        // Every step has length 1, so the moves are four-way only, and no point falls on the wall.
        for (int i = 1; i < path.Length; i++)
        {
            Assert.False(path[i].position.x == 1 && path[i].position.z >= 1);
            Assert.Equal(1f, Vector3.Distance(path[i].position, path[i - 1].position), 3);
        }
        Assert.False(manager.HasComponent<AstarFindPathParams>(unit));
    }

    [Fact]
    public void FindPathsGivesTheShortestPathAroundBlockedCells()
    {
        WorldGrid grid = NewGrid(7, 3);
        Block(grid, 2, 0);
        Block(grid, 2, 1);
        Block(grid, 5, 1);
        // Only (2,2) crosses the wall at x = 2: (6,1)→(6,2)→…→(2,2) is 5 steps, and
        // (2,2)→(1,2)→(1,1)→(1,0)→(0,0) is 4 more, so 9 steps give 10 points, listed end first.
        List<Vector3> path = Find(grid, new float3(6, 0, 1), new float3(0, 0, 0));
        Assert.Equal(10, path.Count);
        Assert.Equal(new Vector3(0, 0, 0), path[0]);
        Assert.Equal(new Vector3(6, 0, 1), path[9]);
        Assert.DoesNotContain(new Vector3(2, 0, 1), path);
        Assert.DoesNotContain(new Vector3(5, 0, 1), path);
    }

    [Fact]
    public void NoPathToAnUnreachableEndOrFromWithinStopDistance()
    {
        WorldGrid grid = NewGrid(5, 3);
        for (int z = 0; z < 3; z++) Block(grid, 2, z);
        // The blocked column x = 2 cuts the grid in two.
        Assert.Empty(Find(grid, new float3(0, 0, 1), new float3(4, 0, 1)));
        Block(grid, 0, 1);
        Block(grid, 1, 0);
        // With (0,1) and (1,0) blocked, the end cell (0,0) has no open neighbour.
        Assert.Empty(Find(grid, new float3(1, 0, 2), new float3(0, 0, 0)));
        // Start and end are exactly 2 apart, so a stop distance of 2 already holds at the start;
        // with 1.5 it does not, and the full 3-cell column comes back.
        Assert.Empty(Find(grid, new float3(4, 0, 0), new float3(4, 0, 2), 2));
        Assert.Equal(3, Find(grid, new float3(4, 0, 0), new float3(4, 0, 2), 1.5f).Count);
        // x = 9 lies outside the 5-wide grid, so the end cell does not exist.
        Assert.Empty(Find(grid, new float3(4, 0, 0), new float3(9, 0, 2)));
    }

    [Fact]
    public void MoveTowardsStopsBeforeABlockedCellOnEitherSide()
    {
        WorldGrid grid = NewGrid(5, 1);
        Block(grid, 1, 0);
        Block(grid, 3, 0);
        // The target lies in the start's own open cell, so the position moves by the full step of
        // 0.2.
        Assert.True(grid.MoveTowards(new float3(4, 0, 0), new float3(4.5f, 0, 0), 0.2f, out float3 pos));
        Assert.Equal(new float3(4.2f, 0, 0), pos);
        // The target lies in blocked cell 3, so the call fails and the position stays at 2, even
        // though 2.2 would still be in cell 2; the next call checks the same toward blocked cell
        // 1.
        Assert.False(grid.MoveTowards(new float3(2, 0, 0), new float3(3, 0, 0), 0.2f, out pos));
        Assert.Equal(new float3(2, 0, 0), pos);
        Assert.False(grid.MoveTowards(new float3(2, 0, 0), new float3(1, 0, 0), 0.2f, out pos));
    }

    [Fact]
    public void AUnitWalksItsPathPastTheMidpointOfACellBeforeAWall()
    {
        // A wall at x = 2, z 0..1: the path from (0,0) to (4,0) goes round it, and its first step
        // ends at (1,0), next to the wall.
        WorldGrid grid = NewGrid(5, 3);
        Block(grid, 2, 0);
        Block(grid, 2, 1);
        List<Vector3> path = Find(grid, float3.zero, new float3(4, 0, 0));
        float3 pos = float3.zero;
        // The path is stored end first, so it is walked from the last index down to 0. Each
        // waypoint is approached in steps of 0.25 until MoveTowards fails or stops moving. Steps
        // of 0.25 are exact in binary, so the sums land exactly on whole-number waypoints and
        // Equals can end the inner loop.
        for (int i = path.Count - 1; i >= 0; i--)
            while (grid.MoveTowards(pos, path[i], 0.25f, out float3 next) && !next.Equals(pos)) pos = next;
        // Reaching (4,0,0) shows that no leg stopped short, including the leg that ends at (1,0)
        // next to the wall.
        Assert.Equal(new float3(4, 0, 0), pos);
    }
}
