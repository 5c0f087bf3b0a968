/*
 * Extension methods that turn world positions into cell coordinates, read and write cells of a
 * WorldGrid, list neighbours, test adjacency, and step a moving unit while refusing moves toward
 * blocked cells. Coordinate lookups go through ConvertToIndex, which flattens (x, y, z) as x +
 * z*rows + y*rows*columns, the same order CreateWorldGrid fills the array in. Position-based calls
 * round to the nearest cell, so a point maps to the node whose position lies within about half a
 * cell on each axis. MoveTowards builds on FindNode and GetSpecifyQuadrantObstacleNode, and the
 * list-returning methods hand back NativeLists that the caller must dispose.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace Astar
{
    public static class WorldGridHelper
    {
        /// <summary>
        /// 设置目标节点的状态(把任意世界坐标转换成网格坐标)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="position">三维坐标</param>
        /// <param name="node">要设置的节点</param>
        public static void SetNode(this WorldGrid worldGrid, float3 position, WorldGridNode node)
        {
            // Divides the offset from origin by cell size per axis; with origin 0 and size 2, x =
            // 5.2 gives 2.6, which rounds to cell 3.
            float3 gridPosition = new float3((position.x - worldGrid.worldGridInfo.origin.x) / worldGrid.worldGridInfo.gridSize.x, (position.y - worldGrid.worldGridInfo.origin.y) / worldGrid.worldGridInfo.gridSize.y, (position.z - worldGrid.worldGridInfo.origin.z) / worldGrid.worldGridInfo.gridSize.z);
            int x = Mathf.RoundToInt(gridPosition.x);
            int y = Mathf.RoundToInt(gridPosition.y);
            int z = Mathf.RoundToInt(gridPosition.z);
            // Points outside the grid are ignored without error.
            if (x < 0 || x >= worldGrid.worldGridInfo.numOfRows
                || y < 0 || y >= worldGrid.worldGridInfo.numOfVertical
                || z < 0 || z >= worldGrid.worldGridInfo.numOfColumns)
            {
                return;
            }
            // The node is stored as given; its x, y, z and index fields are not rewritten, so the
            // caller should pass a node that already carries this cell's coordinates.
            worldGrid.worldGridNodes[worldGrid.ConvertToIndex(x, y, z)] = node;
        }

        /// <summary>
        /// 设置目标节点的状态(设置指定的网格坐标)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="x">列索引</param>
        /// <param name="y">层索引</param>
        /// <param name="z">行索引</param>
        /// <param name="node">要设置的节点</param>
        public static void SetNode(this WorldGrid worldGrid, int x, int y, int z, WorldGridNode node)
        {
            // Out-of-range coordinates are ignored without error.
            if (x < 0 || x >= worldGrid.worldGridInfo.numOfRows
                || y < 0 || y >= worldGrid.worldGridInfo.numOfVertical
                || z < 0 || z >= worldGrid.worldGridInfo.numOfColumns)
            {
                return;
            }
            worldGrid.worldGridNodes[worldGrid.ConvertToIndex(x, y, z)] = node;
        }

        /// <summary>
        /// 设置目标节点的状态(获取指定的网格节点)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="index">目标节点的索引</param>
        /// <param name="node">要设置的节点</param>
        public static void SetNode(this WorldGrid worldGrid, int index, WorldGridNode node)
        {
            // Only the flat array bounds are checked, so any index inside the array is accepted.
            if (index >= worldGrid.worldGridNodes.Length || index < 0)
            {
                return;
            }
            worldGrid.worldGridNodes[index] = node;
        }


        /// <summary>
        /// 获取目标节点的状态(获取指定的网格节点)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="index">目标节点的索引</param>
        /// <param name="node">目标节点的状态</param>
        /// <returns>
        /// true:目标节点有效 false:目标节点无效
        /// </returns>
        public static bool GetNode(this WorldGrid worldGrid, int index, out WorldGridNode node)
        {
            // The out parameter is given a default first so it holds a value even when the index
            // is rejected.
            node = new WorldGridNode();
            if (index >= worldGrid.worldGridNodes.Length || index < 0)
            {
                return false;
            }
            node = worldGrid.worldGridNodes[index];
            return true;
        }

        /// <summary>
        /// 数据寻找节点的状态(把任意世界坐标转换成网格坐标，并寻找节点)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="position">三维坐标</param>
        /// <param name="node">目标节点的状态</param>
        /// <returns>
        /// true:目标节点有效 false:目标节点无效
        /// </returns>
        public static bool FindNode(this WorldGrid worldGrid, float3 position, out WorldGridNode node)
        {
            // Same world-to-cell rounding as SetNode; Mathf.RoundToInt rounds halves to even, so
            // 2.5 gives cell 2 and 3.5 gives cell 4.
            float3 gridPosition = new float3((position.x - worldGrid.worldGridInfo.origin.x) / worldGrid.worldGridInfo.gridSize.x, (position.y - worldGrid.worldGridInfo.origin.y) / worldGrid.worldGridInfo.gridSize.y, (position.z - worldGrid.worldGridInfo.origin.z) / worldGrid.worldGridInfo.gridSize.z);
            int x = Mathf.RoundToInt(gridPosition.x);
            int y = Mathf.RoundToInt(gridPosition.y);
            int z = Mathf.RoundToInt(gridPosition.z);
            if (x < 0 || x >= worldGrid.worldGridInfo.numOfRows
                || y < 0 || y >= worldGrid.worldGridInfo.numOfVertical
                || z < 0 || z >= worldGrid.worldGridInfo.numOfColumns)
            {
                // A default node has x, y and z of 0, so callers must check the return value
                // rather than the node.
                node = new WorldGridNode();
                return false;
            }
            node = worldGrid.worldGridNodes[worldGrid.ConvertToIndex(x, y, z)];
            return true;
        }

        /// <summary>
        /// 根据数据寻找节点的状态(寻找指定的网格坐标)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="x">列索引</param>
        /// <param name="y">层索引</param>
        /// <param name="z">行索引</param>
        /// <param name="node">目标节点的状态</param>
        /// <returns>
        /// true:目标节点有效 false:目标节点无效
        /// </returns>
        public static bool FindNode(this WorldGrid worldGrid, int x, int y, int z, out WorldGridNode node)
        {
            if (x < 0 || x >= worldGrid.worldGridInfo.numOfRows
               || y < 0 || y >= worldGrid.worldGridInfo.numOfVertical
               || z < 0 || z >= worldGrid.worldGridInfo.numOfColumns)
            {
                node = new WorldGridNode();
                return false;
            }
            node = worldGrid.worldGridNodes[worldGrid.ConvertToIndex(x, y, z)];
            return true;
        }

        /// <summary>
        /// 根据数据寻找节点的状态(寻找指定的网格坐标)
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="i3">指定的网格坐标</param>
        /// <param name="node">目标节点的状态</param>
        /// <returns>
        /// true:目标节点有效 false:目标节点无效
        /// </returns>
        public static bool FindNode(this WorldGrid worldGrid,int3 i3, out WorldGridNode node)
        {
            // Same bounds check as the x, y, z overload, with the int3 components taken in the
            // same x, y, z order.
            if (i3.x < 0 || i3.x >= worldGrid.worldGridInfo.numOfRows
                || i3.y < 0 || i3.y >= worldGrid.worldGridInfo.numOfVertical
                || i3.z < 0 || i3.z >= worldGrid.worldGridInfo.numOfColumns)
            {
                node = new WorldGridNode();
                return false;
            }
            node = worldGrid.worldGridNodes[worldGrid.ConvertToIndex(i3.x, i3.y, i3.z)];
            return true;
        }

        /// <summary>
        /// 获取目标节点周围的前后左右四个邻居节点
        /// </summary>
        /// <param name="worldGrid">网格对象</param>
        /// <param name="node">目标节点</param>
        /// <returns>节点列表</returns>
        public static NativeList<WorldGridNode> GetNeighborsFour(this WorldGrid worldGrid, WorldGridNode node)
        {
            // TempJob allocation: the caller owns the list and must dispose it.
            NativeList<WorldGridNode> list = new NativeList<WorldGridNode>(Allocator.TempJob);
            int x = node.x;
            int y = node.y;
            int z = node.z;
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    for (int k = -1; k <= 1; k++)
                    {
                        // Keeps only offsets that change exactly one axis by one, the face
                        // neighbours, so an interior cell yields six nodes, two per axis, and
                        // cells on the grid's edge yield fewer.
                        if (math.abs(k) + math.abs(i) + math.abs(j) != 1)
                        {
                            continue;
                        }
                        // Neighbours that would fall outside any grid dimension are skipped.
                        if (x + k >= 0 && x + k < worldGrid.worldGridInfo.numOfRows && y + i >= 0 && y + i < worldGrid.worldGridInfo.numOfVertical && z + j >= 0 && z + j < worldGrid.worldGridInfo.numOfColumns)
                        {
                            list.Add(worldGrid.worldGridNodes[worldGrid.ConvertToIndex(x + k, y + i, z + j)]);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 获取目标节点周围的上下左右前后左上右前左下右后8个邻居节点
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="node">目标节点</param>
        /// <returns>节点列表</returns>
        public static NativeList<WorldGridNode> GetNeighborsEight(this WorldGrid worldGrid, WorldGridNode node)
        {
            // Also a TempJob list that the caller must dispose.
            NativeList<WorldGridNode> list = new NativeList<WorldGridNode>(Allocator.TempJob);
            int x = node.x;
            int y = node.y;
            int z = node.z;
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    for (int k = -1; k <= 1; k++)
                    {
                        // Every offset but the centre is kept, so an interior cell yields all 26
                        // other cells of its 3x3x3 block; a grid with one layer gives at most 8.
                        if (k == 0 && i == 0 && j == 0)
                        {
                            continue;
                        }
                        if (x + k >= 0 && x + k < worldGrid.worldGridInfo.numOfRows && y + i >= 0 && y + i < worldGrid.worldGridInfo.numOfVertical && z + j >= 0 && z + j < worldGrid.worldGridInfo.numOfColumns)
                        {
                            list.Add(worldGrid.worldGridNodes[worldGrid.ConvertToIndex(x + k, y + i, z + j)]);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 判断两个节点是否是相邻的前后左右节点（有有效值为true，无效值为false）
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="pos1">三维坐标pos1</param>
        /// <param name="pos2">三维坐标pos2</param>
        /// <returns>true:两个节点是相邻的前后左右节点，false:两个节点不是相邻的前后左右节点</returns>
        public static bool CheckNeighborsFour(this WorldGrid worldGrid, float3 pos1, float3 pos2)
        {
            WorldGridNode node1;
            bool checkNode1 = worldGrid.FindNode(pos1, out node1);

            WorldGridNode node2;
            bool checkNode2 = worldGrid.FindNode(pos2, out node2);
            // False if either position falls outside the grid; otherwise the node overload
            // decides.
            return checkNode1 && checkNode2 ? node1.CheckNeighborsFour(node2) : false;
        }

        /// <summary>
        /// 判断两个节点是否是相邻的前后左右节点（有有效值为true，无效值为false）
        /// </summary>
        /// <param name="node1">目标节点node1</param>
        /// <param name="node2">目标节点node2</param>
        /// <returns>true:两个节点是相邻的前后左右节点，false:两个节点不是相邻的前后左右节点</returns>
        public static bool CheckNeighborsFour(this WorldGridNode node1, WorldGridNode node2)
        {
            // Manhattan distance of exactly 1: (2,0,3) and (2,0,4) pass, while (2,0,3) and (3,0,4)
            // do not.
            return math.abs(node1.x - node2.x) + math.abs(node1.y - node2.y) + math.abs(node1.z - node2.z) == 1 ? true : false;
        }

        /// <summary>
        /// 判断两个节点是否是相邻的上下左右前后左上右前左下右后邻居节点（有效值为true，无效为false）
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="pos1">三维坐标</param>
        /// <param name="pos2">三维坐标</param>
        /// <returns>true:两个节点是相邻的上下左右前后左上右前左下右后邻居节点，false:两个节点不是相邻的上下左右前后左上右前左下右后邻居节点</returns>
        public static bool CheckNeighborsEight(this WorldGrid worldGrid, float3 pos1, float3 pos2)
        {
            WorldGridNode node1;
            bool checkNode1 = worldGrid.FindNode(pos1, out node1);

            WorldGridNode node2;
            bool checkNode2 = worldGrid.FindNode(pos2, out node2);
            return checkNode1 && checkNode2 ? node1.CheckNeighborsEight(node2) : false;
        }

        /// <summary>
        /// 判断两个节点是否是相邻的8个邻居节点（有有效值为true，无效值为false）
        /// </summary>
        /// <param name="node1">目标节点node1</param>
        /// <param name="node2">目标节点node2</param>
        /// <returns>true:两个节点是相邻的邻居节点，false:两个节点不是相邻的邻居节点</returns>
        public static bool CheckNeighborsEight(this WorldGridNode node1, WorldGridNode node2)
        {
            // A cell is not its own neighbour.
            if (node1.x == node2.x && node1.y == node2.y && node1.z == node2.z)
            {
                return false;
            }
            // Each axis may differ by at most one, so diagonal cells such as (2,0,3) and (3,1,4)
            // pass.
            if (math.abs(node1.x - node2.x) <= 1 && math.abs(node1.y - node2.y) <= 1 && math.abs(node1.z - node2.z) <= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 三维坐标系转一维数组
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="x">网格列索引</param>
        /// <param name="y">网格层索引</param>
        /// <param name="z">网格行索引</param>
        /// <returns>一维数组</returns>
        public static int ConvertToIndex(this WorldGrid worldGrid, int x, int y, int z)
        {
            // With 4 rows and 3 columns, (1,1,2) gives 1 + 2*4 + 1*12 = 21. Coordinates are not
            // range-checked here, so out-of-range values can land on another cell's index or
            // outside the array.
            return x + z * worldGrid.worldGridInfo.numOfRows + y * (worldGrid.worldGridInfo.numOfColumns * worldGrid.worldGridInfo.numOfRows);
        }

        /// <summary>
        /// 三维坐标系转一维数组
        /// </summary>
        /// <param name="node">目标节点</param>
        /// <returns>一维数组</returns>
        public static int ConvertToIndex(this WorldGrid worldGrid, WorldGridNode node)
        {
            // Uses the node's own coordinates, not its stored index field.
            return node.x + node.z * worldGrid.worldGridInfo.numOfRows + node.y * (worldGrid.worldGridInfo.numOfColumns * worldGrid.worldGridInfo.numOfRows);
        }

        /// <summary>
        /// 玩家的真实位置和目标位置之间的距离
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="current">当前位置</param>
        /// <param name="target">目标位置</param>
        /// <param name="maxDistanceDelta">步长</param>
        /// <param name="resultPos">检测到不予通过时，回退那一步的准确位置</param>
        /// <returns>true:行走正常无障碍，false:行走碰到障碍前的最后一步</returns>
        public static bool MoveTowards(this WorldGrid worldGrid,float3 current, float3 target, float maxDistanceDelta, out float3 resultPos)
        {
            // resultPos keeps the current position on every false return.
            resultPos = current;
            if (worldGrid == null)
            {
                return false;
            }
            WorldGridNode node;
            // A unit standing outside the grid does not move.
            if (!worldGrid.FindNode(current, out node))
            {
                return false;
            }
            // The direction runs from the centre of the cell the unit rounds into, not from its
            // raw position, so a unit past a cell's midpoint does not probe the cell beyond its
            // target. Each axis becomes the sign (1, -1 or 0), and the faces on the sides moved
            // toward are probed for obstacles.
            float3 realDir = target - node.position;
            // For example, target (5,0,3) with cell centre (5,0,2) gives dir (0,0,1).
            int3 dir = new int3(realDir.x > 0 ? 1 : realDir.x < 0 ? -1 : 0, realDir.y > 0 ? 1 : realDir.y < 0 ? -1 : 0, realDir.z > 0 ? 1 : realDir.z < 0 ? -1 : 0);
            // Any blocked face neighbour on the sides moved toward stops the move for this step.
            if (worldGrid.GetSpecifyQuadrantObstacleNode(node, dir, out WorldGridNode node2))
            {
                return false;
            }
            // Vector3.MoveTowards advances at most maxDistanceDelta and never passes target;
            // float3 and Vector3 convert implicitly both ways.
            resultPos = Vector3.MoveTowards(current, target, maxDistanceDelta);
            return true;
        }

        /// <summary>
        /// 判断网格的中心节点，在指定方向的某象限是否有障碍节点
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="centerNode">中心节点</param>
        /// <param name="dir">方向（(-1|1)或(0|1)所有数的组合方式一共8个）</param>
        /// <param name="result">返回值：如果有则有障碍节点，否则据是无障碍节点</param>
        /// <returns>true:中心节点，在指定方向的某象限有障碍节点，false:中心节点，在指定方向的某象限没有障碍节点</returns>
        public static bool GetSpecifyQuadrantObstacleNode(this WorldGrid worldGrid, WorldGridNode centerNode, int3 dir, out WorldGridNode result)
        {
            result = new WorldGridNode();
            bool found = false;
            // Each axis is cut to -1, 0 or 1, so larger inputs probe the same cells as their sign.
            int3 clampedDir = new int3(math.clamp(dir.x, -1, 1), math.clamp(dir.y, -1, 1), math.clamp(dir.z, -1, 1));
            int3 centerPos = new int3(centerNode.x, centerNode.y, centerNode.z);
            // Each loop runs from the direction value to 0 inclusive: for 1 it visits 1 then 0,
            // for -1 it visits -1 then 0, and for 0 only 0.
            int endY = clampedDir.y == 0 ? -1 : -clampedDir.y;
            int stepY = clampedDir.y == 0 ? 1 : clampedDir.y;
            int endX = clampedDir.x == 0 ? -1 : -clampedDir.x;
            int stepX = clampedDir.x == 0 ? 1 : clampedDir.x;
            int endZ = clampedDir.z == 0 ? -1 : -clampedDir.z;
            int stepZ = clampedDir.z == 0 ? 1 : clampedDir.z;
            for (int i = clampedDir.y; i != endY; i -= stepY)
            {
                for (int j = clampedDir.x; j != endX; j -= stepX)
                {
                    for (int k = clampedDir.z; k != endZ; k -= stepZ)
                    {
                        // Drops the centre and any offset on two or more axes, so only face
                        // neighbours remain. For dir (1,0,-1) the cells checked are x+1 and then
                        // z-1; with dir all zero nothing is checked and the result is false.
                        if ((i == 0 && j == 0 && k == 0) || math.abs(i) + math.abs(j) + math.abs(k) >= 2)
                        {
                            continue;
                        }
                        int3 offset = new int3(j, i, k);
                        // Offsets outside the grid fail FindNode and are passed over, so a grid
                        // edge never counts as an obstacle; Walkable needs walkable set and
                        // hasOccupied clear.
                        if (worldGrid.FindNode(centerPos + offset, out WorldGridNode node) && !node.Walkable)
                        {
                            // Returns on the first blocked cell found, searching y, then x, then
                            // z.
                            result=node;
                            found = true;
                            return found;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// 获取世界网格指定范围内的网格节点
        /// </summary>
        /// <param name="worldGrid">世界网格</param>
        /// <param name="range">范围</param>
        /// <returns>网格节点列表</returns>
        public static NativeList<WorldGridNode> GetRangeWorldGrid(this WorldGrid worldGrid, float4 range)
        {
            // Allocator.Temp: the caller must dispose the list within the same frame.
            NativeList<WorldGridNode> listNodes = new NativeList<WorldGridNode>(Allocator.Temp);
            // range holds world bounds as (min x, max x, min z, max z), each turned into a cell
            // index the same way as FindNode.
            float4 f4range = new float4((range.x - worldGrid.worldGridInfo.origin.x) / worldGrid.worldGridInfo.gridSize.x,
                                        (range.y - worldGrid.worldGridInfo.origin.x) / worldGrid.worldGridInfo.gridSize.x,
                                        (range.z - worldGrid.worldGridInfo.origin.z) / worldGrid.worldGridInfo.gridSize.z,
                                        (range.w - worldGrid.worldGridInfo.origin.z) / worldGrid.worldGridInfo.gridSize.z);

            int leftIndex = Mathf.RoundToInt(f4range.x);
            int rightIndex = Mathf.RoundToInt(f4range.y);
            int startIndex = Mathf.RoundToInt(f4range.z);
            int endIndex = Mathf.RoundToInt(f4range.w);
            // Bounds are inclusive; if a minimum rounds above its maximum, the list is empty.
            for (int i = startIndex; i <= endIndex; i++)
            {
                for (int j = leftIndex; j <= rightIndex; j++)
                {
                    // Cells outside the grid are skipped, so a range partly off the grid returns
                    // only the part inside.
                    if (j >= 0 && j < worldGrid.worldGridInfo.numOfRows && i >= 0 && i < worldGrid.worldGridInfo.numOfColumns)
                    {
                        // Only layer y = 0 is read; nodes come out z by z, with x varying fastest.
                        WorldGridNode node = worldGrid.worldGridNodes[worldGrid.ConvertToIndex(j, 0, i)];
                        listNodes.Add(node);
                    }
                }
            }
            return listNodes;
        }
    }
}
