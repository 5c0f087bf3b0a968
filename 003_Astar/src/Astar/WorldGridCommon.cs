/*
 * Keeps a process-wide registry of grids keyed by name, builds grids cell by cell, and marks cells
 * walkable by casting rays down onto colliders. CreateWorldGrid fills a WorldGrid and stores it
 * under its name, replacing any earlier grid with that name. GetWorldGrid and MainWorldGrid read
 * from the same static dictionary, and ClearWorldGrid drops an entry. UpdateWorldGridFixedOccupied
 * looks the grid up by name and probes physics once per cell, so it does nothing until the grid
 * exists and only sees colliders already in the scene.
 */
using System.Collections.Generic;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace Astar
{
    /// <summary>
    /// The attribute keeps the ECS world from creating this system on its own, and OnUpdate is
    /// empty, so all use goes through the static members.
    /// </summary>
    [DisableAutoCreation]
    public class WorldGridCommon : ComponentSystem
    {
        /// <summary>
        /// Static, so every caller shares one set of grids; an entry lives until ClearWorldGrid
        /// removes it or a new grid is created under the same name.
        /// </summary>
        static Dictionary<string, WorldGrid> worldGridDictionary = new Dictionary<string, WorldGrid>();

        public static WorldGrid MainWorldGrid
        {
            get
            {
                // Null until a grid has been created under the name main.
                return GetWorldGrid("main");
            }
        }

        protected override void OnUpdate()
        {

        }


        public static WorldGrid CreateWorldGrid(int numOfRows, int numOfVertical, int numOfColumns, float3 gridSize, float3 origin, string worldGridName = "main")
        {
            WorldGrid result = new WorldGrid();
            result.worldGridInfo.isCreated = true;
            result.worldGridInfo.numOfRows = numOfRows;
            result.worldGridInfo.numOfColumns = numOfColumns;
            result.worldGridInfo.numOfVertical = numOfVertical;
            result.worldGridInfo.gridSize = gridSize;
            result.worldGridInfo.origin = origin;
            // One node per cell; for example, 4 rows, 2 layers and 3 columns give 24 nodes.
            result.worldGridNodes = new WorldGridNode[numOfRows * numOfVertical * numOfColumns];
            int count = 0;
            // Layer is the outer loop, column the middle and row the inner, matching
            // ConvertToIndex (x + z*rows + y*rows*columns), so count equals the index stored on
            // each node. With 4 rows and 3 columns, cell (1,1,2) is written at 1 + 2*4 + 1*12 =
            // 21.
            for (int i = 0; i < numOfVertical; i++)
            {
                for (int j = 0; j < numOfColumns; j++)
                {
                    for (int k = 0; k < numOfRows; k++)
                    {
                        // Positions step by gridSize from origin, so origin is the position of
                        // cell (0,0,0).
                        float3 newPos = new float3(origin.x + gridSize.x * k, origin.y + gridSize.y * i, origin.z + gridSize.z * j);
                        WorldGridNode node = new WorldGridNode
                        {
                            x = k,
                            y = i,
                            z = j,
                            position = newPos,
                            index = result.ConvertToIndex(k, i, j),
                            parentNodeIndex = -1,
                            size = gridSize
                        };
                        result.worldGridNodes[count++] = node;
                    }
                }
            }
            if (worldGridDictionary.ContainsKey(worldGridName))
            {
                worldGridDictionary[worldGridName] = result;
            }
            else
            {
                worldGridDictionary.Add(worldGridName, result);
            }
            return result;
        }

        public static WorldGrid GetWorldGrid(string worldGridName)
        {
            if (worldGridName.IsNullOrEmpty())
            {
                return null;
            }
            WorldGrid result;
            // A missing name leaves result at its default, null.
            worldGridDictionary.TryGetValue(worldGridName, out result);
            return result;
        }

        /// <summary>
        /// 销毁网格对象（资源释放）
        /// </summary>
        public static void ClearWorldGrid(string worldGridName)
        {
            if (worldGridDictionary.ContainsKey(worldGridName))
            {
                worldGridDictionary.Remove(worldGridName);
            }
        }

        /// <summary>
        /// 更新主WorldGrid的状态（静态障碍物地点不能移动，否则WorldGrid该位置状态不会被更新）
        /// </summary>
        /// <param name="worldGridName"></param>
        public static void UpdateWorldGridFixedOccupied(string worldGridName = "main")
        {
            WorldGrid worldGrid = GetWorldGrid(worldGridName);
            if (worldGrid != null)
            {
                for (int i = 0; i < worldGrid.worldGridNodes.Length; i++)
                {
                    WorldGridNode node = worldGrid.worldGridNodes[i];
                    float3 nodePos = node.position;
                    // Each ray starts at height 10 above the cell's x and z and reaches 4096 units
                    // down, so only colliders below that height are found.
                    nodePos.y = 10;
                    RaycastHit hit;
                    if (UnityEngine.Physics.Raycast(nodePos, Vector3.down, out hit, 4096))
                    {
                        node.walkable = true;
                        // WorldGridNode is a struct, so the changed copy must be written back or
                        // the array keeps the old value.
                        worldGrid.worldGridNodes[i] = node;
                    }
                }
            }
        }
    }
}
