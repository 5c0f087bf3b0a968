using System;
using System.Text;
using Astar;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// A 7×5 grid on a ground box, a wall across x = 3 with a gap at z = 0, and a unit at (0,0,4)
/// that asks the ECS command for a path to (6,0,4). Prints the map and the path, start first.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The scene's framework object: its MonoComponent receives the grid's debug boxes.
        new GameObject("Framework").AddComponent<MonoComponent>();
        GameObject ground = new GameObject("Ground");
        ground.transform.position = new Vector3(3, -0.5f, 2);
        ground.AddComponent<BoxCollider>().size = new Vector3(7, 1, 5);

        WorldGrid grid = WorldGridCommon.CreateWorldGrid(7, 1, 5, new float3(1, 1, 1), float3.zero);
        WorldGridCommon.UpdateWorldGridFixedOccupied();
        for (int z = 1; z < 5; z++)
        {
            grid.FindNode(3, 0, z, out WorldGridNode wall);
            wall.walkable = false;
            grid.SetNode(3, 0, z, wall);
        }

        // The command is not created automatically: its caller adds it to a world and updates it.
        World world = World.DefaultGameObjectInjectionWorld;
        EntityManager manager = world.EntityManager;
        Entity unit = manager.CreateEntity();
        manager.AddComponentData(unit, new Translation { Value = new float3(0, 0, 4) });
        manager.AddComponentData(unit, new AstarPathData());
        manager.AddBuffer<AstarPathBuffer>(unit);
        manager.AddComponentData(unit, new AstarFindPathParams { startPoint = new float3(0, 0, 4), endPoint = new float3(6, 0, 4) });
        world.GetOrCreateSystem<AstarFindPathCommand>().Update();

        // The buffer holds the path end first.
        DynamicBuffer<AstarPathBuffer> path = manager.GetBuffer<AstarPathBuffer>(unit);
        char[,] map = new char[7, 5];
        for (int x = 0; x < 7; x++)
            for (int z = 0; z < 5; z++)
                map[x, z] = grid.FindNode(x, 0, z, out WorldGridNode node) && node.Walkable ? '.' : '#';
        StringBuilder steps = new StringBuilder();
        for (int i = path.Length - 1; i >= 0; i--)
        {
            float3 p = path[i].position;
            map[(int)p.x, (int)p.z] = '*';
            steps.Append(string.Format("({0},{1})", p.x, p.z)).Append(i > 0 ? " " : "");
        }
        for (int z = 4; z >= 0; z--)
        {
            StringBuilder row = new StringBuilder();
            for (int x = 0; x < 7; x++) row.Append(map[x, z]);
            Console.WriteLine(row);
        }
        Console.WriteLine("path ({0} points): {1}", path.Length, steps);
    }
}
