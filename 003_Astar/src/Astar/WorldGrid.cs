/*
 * Holds the shared grid nodes and marks which cells are blocked by obstacle entities.
 * CalculateUnwalkArea resets every node, then, for each obstacle, takes the cells under its square
 * footprint from WorldGridHelper, recomputes their blocked area and writes them back by index.
 * Finally it gathers the centre and size of every unwalkable node into Mono.drawPoints. The path
 * command copies worldGridNodes into its jobs right after calling it.
 */
using System.Collections.Generic;
using static Framework;
using Unity.Collections;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace Astar
{
    public class WorldGrid
    {
        // 需要使用的网格基本数据
        public WorldGridInfo worldGridInfo;
        // 临时数组
        public WorldGridNode[] worldGridNodes;

        public void CalculateUnwalkArea(NativeList<AstarFindPathOccupied> astarFindPathOccupieds)
        {
            // 先重设每个点所占用的区域标记
            for (int i = 0; i < worldGridNodes.Length; i++)
            {
                worldGridNodes[i].Reset();
            }
            for (int i = 0; i < astarFindPathOccupieds.Length; i++)
            {
                var astarFindPathOccupied = astarFindPathOccupieds[i];
                // The footprint is a square in x and z, position ± radius; y is not used. Example:
                // position (5,0,5) with radius 1 gives left 4, right 6, bottom 4, top 6.
                var left = astarFindPathOccupied.position.x - astarFindPathOccupied.radius;
                var right = astarFindPathOccupied.position.x + astarFindPathOccupied.radius;
                var bottom = astarFindPathOccupied.position.z - astarFindPathOccupied.radius;
                var top = astarFindPathOccupied.position.z + astarFindPathOccupied.radius;
                var worldGridNodes = WorldGridHelper.GetRangeWorldGrid(this, new float4(left, right, bottom, top));
                if (worldGridNodes.Length > 0)
                {
                    // Relies on the helper returning the cell with the smallest x and z first and
                    // the largest last. Cells on that outer ring get their blocked area clipped to
                    // the footprint; inner cells use the parameterless overload.
                    var minX = worldGridNodes[0].position.x;
                    var maxX = worldGridNodes[worldGridNodes.Length - 1].position.x;
                    var minZ = worldGridNodes[0].position.z;
                    var maxZ = worldGridNodes[worldGridNodes.Length - 1].position.z;

                    for (int j = 0; j < worldGridNodes.Length; j++)
                    {
                        WorldGridNode node = worldGridNodes[j];
                        if (node.position.x == minX || node.position.x == maxX || node.position.z == minZ || node.position.z == maxZ)
                        {
                            node.CalculateUnwalkArea(new float4(left, right, bottom, top));
                        }
                        else
                        {
                            node.CalculateUnwalkArea();
                        }
                        // The local list shadows the field, so the write goes through this to
                        // update the shared array. node.index must match the node's slot there.
                        this.worldGridNodes[node.index] = node;
                    }
                    worldGridNodes.Dispose();
                }
            }

            List<MonoComponent.DrawBoxInfo> infoList = new List<MonoComponent.DrawBoxInfo>();
            for (int i = 0; i < worldGridNodes.Length; i++)
            {
                var node = worldGridNodes[i];
                if (!node.Walkable)
                {
                    infoList.Add(new MonoComponent.DrawBoxInfo
                    {
                        position = node.unwalkCenter,
                        size = node.unwalkSize
                    });
                }
            }
            Mono.drawPoints = infoList;
        }

        public struct WorldGridInfo
        {
            public bool isCreated;
            /// <summary>
            /// In the job's index math, numOfRows bounds x, numOfColumns bounds z and numOfVertical
            /// bounds y.
            /// </summary>
            public int numOfRows;
            public int numOfColumns;
            public int numOfVertical;
            public float3 origin;
            public float3 gridSize;
        }
    }
}
