/*
 * Runs one grid A* search over its own node array and turns the cell chain it finds into
 * waypoints. Execute rejects trivial or impossible requests, then expands cells through face
 * neighbours using costs from GetAstarDistance. It writes updated costs back into
 * worldGridNodeArray so later reads see them, and calls RetrievePath on reaching the end cell.
 * RetrievePath follows parentNodeIndex links from the end back to the start and converts them into
 * resultPath with the standard or line conversion chosen by astarFindPathType. It then puts the
 * exact end point first. The FindNode, SetNode, neighbour and index helpers all share the same
 * row, column and vertical layout of the flat node array.
 */
using System;
using static Framework;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Astar
{
    //  执行新建路径的job
    public struct AstarFindPathJob : IJob
    {
        /// <summary>
        /// Grid dimensions, origin and cell size used by every coordinate conversion below.
        /// </summary>
        public WorldGrid.WorldGridInfo worldGridInfo;
        /// <summary>
        /// Released automatically when the job completes. Writes made during the search stay in
        /// this array only.
        /// </summary>
        [DeallocateOnJobCompletion] public NativeArray<WorldGridNode> worldGridNodeArray;

        // 起始、结束与的寻路停止距离
        public float3 origin;
        public float3 endPoint;
        public float stopDistance;
        /// <summary>
        /// When true, an unwalkable end cell ends the job with no path. When false, the search
        /// still tries to reach it.
        /// </summary>
        public bool disEndWalkable;

        // 寻路结果类型
        public AstarFindPathType astarFindPathType;


        /// <summary>
        /// Filled from the end toward the start. It stays empty when the request is rejected or no
        /// route exists. The creator of the job allocates and disposes it.
        /// </summary>
        public NativeList<AstarPathBuffer> resultPath;


        /// <summary>
        /// Resolved from origin and endPoint at the start of Execute.
        /// </summary>
        WorldGridNode startNode;
        WorldGridNode endNode;
        /// <summary>
        /// Extra clearance that CalculateAccuracyPath adds when pushing a waypoint away from an
        /// obstacle.
        /// </summary>
        float hustleRadius;

        public void Execute()
        {
            // Example: with stopDistance 1, an origin 1.005 away from endPoint already counts as
            // arrived and leaves resultPath empty.
            if (Vector3.Distance(origin, endPoint) < stopDistance + 0.01f)
            {
                return;
            }
            if (!worldGridNodeArray.IsCreated)
            {
                return;
            }
            // Both ends must fall inside the grid; FindNode rounds each position to the nearest
            // cell.
            if (!FindNode(origin, out startNode))
            {
                return;
            }

            if (!FindNode(endPoint, out endNode))
            {
                return;
            }
            if (!endNode.Walkable && disEndWalkable)
            {
                return;
            }
            // The cleared hasOccupied flag is written back through the index overload into
            // worldGridNodeArray, the job's own array. Any grid shared with other jobs keeps its
            // marks.
            if (!endNode.Walkable && endNode.hasOccupied)
            {
                endNode.hasOccupied = false;
                SetNode(endNode.index, endNode);
            }

            // 周围的节点都不可行，trackEntity不再执行寻路任务
            bool hasAllUnwalkable = true;
            // Checks up to six face-adjacent cells of the end. If none of them is walkable, the
            // end cannot be entered, so the job stops before searching.
            var endNeighbors = GetNeighborsFour(endNode);
            for (int i = 0; i < endNeighbors.Length; i++)
            {
                if (endNeighbors[i].Walkable)
                {
                    hasAllUnwalkable = false;
                }
            }

            if (hasAllUnwalkable)
            {
                return;
            }

            // Both lists hold indices into worldGridNodeArray, so node data is reread from the
            // array, which carries the latest costs.
            NativeList<int> openList = new NativeList<int>(Allocator.Temp);
            NativeList<int> closeList = new NativeList<int>(Allocator.Temp);
            openList.Add(startNode.index);

            while (openList.Length > 0)
            {
                var currentNode = worldGridNodeArray[openList[0]];
                int currentNodeIndex = 0;
                // The node with the lowest F cost is picked, the lower H cost on a tie. With equal
                // F and H, the first item in the list wins.
                for (int i = 1; i < openList.Length; i++)
                {
                    var node = worldGridNodeArray[openList[i]];
                    if (node.FCost < currentNode.FCost || node.FCost == currentNode.FCost && node.hCost < currentNode.hCost)
                    {
                        currentNode = node;
                        currentNodeIndex = i;
                    }
                }
                // RemoveAtSwapBack moves the last open entry into the chosen slot. The list order,
                // and with it the tie-break between equal entries, therefore changes as the search
                // runs.
                openList.RemoveAtSwapBack(currentNodeIndex);
                closeList.Add(currentNode.index);
                // == compares grid coordinates only, so the end matches whatever costs it holds.
                if (currentNode == endNode)
                {
                    RetrievePath(currentNode, startNode, resultPath);
                    OnCompleted();
                    return;
                }

                // Only face neighbours are expanded. GetAstarDistance gives each such step a cost
                // of 10: exactly one coordinate differs by 1, so the 14 term is 0 and the 10 term
                // is 1.
                var neighbors = GetNeighborsFour(currentNode);
                for (int i = 0; i < neighbors.Length; i++)
                {
                    var neighborNode = neighbors[i];
                    // Unwalkable and already closed cells are skipped; Contains scans the list
                    // linearly.
                    if (!neighborNode.Walkable || closeList.Contains(neighborNode.index))
                    {
                        continue;
                    }

                    int gcost = currentNode.gCost + GetAstarDistance(currentNode, neighborNode);
                    bool isInOpenList = openList.Contains(neighborNode.index);
                    // A cell not yet open is accepted whatever gCost it carries from the copied
                    // grid. A cell already open is updated only when this route is cheaper.
                    if (gcost < neighborNode.gCost || !isInOpenList)
                    {
                        // 因为gcost和hcost和结构体中的成员变量fcost有关系，所以修改完这两个变量后需要把结构重新更新
                        neighborNode.gCost = gcost;
                        neighborNode.hCost = GetAstarDistance(neighborNode, endNode);
                        neighborNode.parentNodeIndex = currentNode.index;

                        // List内无法直接修改值，使用数组修改
                        worldGridNodeArray[neighborNode.index] = neighborNode;
                        // 加入到openList中去等着被check
                        if (!isInOpenList)
                        {
                            openList.Add(neighborNode.index);
                        }
                    }
                }
                neighbors.Dispose();
            }

            // Reached when the open list runs dry; no route exists and resultPath stays empty.
            openList.Dispose();
            closeList.Dispose();

        }


        private void OnCompleted()
        {
        }

        // 重构路径，最开始是目标在头，终点在尾部
        void RetrievePath(WorldGridNode targetNode, WorldGridNode startNode,
            NativeList<AstarPathBuffer> pathNodeBuffer)
        {
            NativeList<WorldGridNode> sourcePath = new NativeList<WorldGridNode>(Allocator.Temp);
            // Walks parentNodeIndex links from the end toward the start. It also stops at a cell
            // whose parent is -1, and the cell where it stops is appended after the loop. Example:
            // the chain end, B, start gives [end, B, start].
            while (targetNode != startNode)
            {
                sourcePath.Add(targetNode);
                if (targetNode.parentNodeIndex == -1)
                {
                    break;
                }
                targetNode = worldGridNodeArray[targetNode.parentNodeIndex];
            }
            sourcePath.Add(targetNode);

            // Both handled types add at least one point, so index 0 exists when ReplaceEndPath
            // runs.
            switch (astarFindPathType)
            {
                case AstarFindPathType.StandardPath:
                    CalculateStandardPath(sourcePath, resultPath);
                    break;
                case AstarFindPathType.LinePath:
                    CalculateLinePath(sourcePath, resultPath);
                    break;
            }

            sourcePath.Dispose();
            // Runs after the conversion, so the end cell's position at index 0 becomes the exact
            // requested endPoint.
            ReplaceEndPath();
        }
        // 将距离目标点较近的几个点剔除
        void RemoveDistancePath()
        {
            // From the first point within stopDistance + 0.707 of endPoint, each later point
            // shifts one place left and the last slot is removed; then the method starts over. The
            // net effect is to drop every point in that range and keep the others in order.
            // Example: [A in, B out, C in] becomes [B,B,C], then [B,C,C], then [B,C]; the rerun
            // drops C and leaves [B].
            bool isStart = false;
            for (int i = 0; i < resultPath.Length; i++)
            {
                if (!isStart && Vector3.Distance(resultPath[i].position, endPoint) < (stopDistance + 0.707f))
                {
                    isStart = true;
                }

                if (isStart)
                {
                    if (i == resultPath.Length - 1)
                    {
                        resultPath.RemoveAtSwapBack(i);
                        RemoveDistancePath();
                    }
                    else
                    {
                        resultPath[i] = resultPath[i + 1];
                    }
                }
            }
        }

        // 把路径直接替换成终点的位置  可能覆盖路径
        void ReplaceEndPath()
        {
            // Only position is set, so index 0 loses any occlusion data it had. The list must hold
            // at least one element.
            resultPath[0] = new AstarPathBuffer
            {
                position = endPoint
            };
        }

        // 使路径的终点完全贴近目标点
        void ReplaceEndPathToStopPoint()
        {
            if (resultPath.Length <= 0)
            {
                return;
            }
            // The reference is the next waypoint, or origin when the path has one point. Example:
            // endPoint (0,0,0), reference (3,0,4) and stopDistance 2 give direction (0.6,0,0.8)
            // and position (1.2,0,1.6).
            float3 dir = Vector3.Normalize((resultPath.Length >= 2 ? resultPath[1].position : origin) - endPoint);
            float3 position = endPoint + dir * stopDistance;
            resultPath[0] = new AstarPathBuffer
            {
                position = position
            };
        }

        // 使路径添加一个终点，是该点和终点贴近
        void AddEndPath()
        {
            // The new point lies stopDistance from endPoint toward the current first waypoint, or
            // toward origin if the list is empty. The loop shifts every element one slot right, so
            // [P0,P1] becomes [new,P0,P1].
            float3 dir = Vector3.Normalize((resultPath.Length <= 0 ? origin : resultPath[0].position) - endPoint);
            float3 position = endPoint + dir * stopDistance;
            resultPath.Add(new AstarPathBuffer());
            for (int i = resultPath.Length - 1; i > 0; i--)
            {
                resultPath[i] = resultPath[i - 1];
            }
            resultPath[0] = new AstarPathBuffer
            {
                position = position
            };
        }

        /// <summary>
        /// 计算寻路1.0，
        /// </summary>
        void CalculateAccuracyPath()
        {
            for (int i = 0; i < resultPath.Length; i++)
            {
                AstarPathBuffer item = resultPath[i];
                if (item.hasOcclusion)
                {
                    // A waypoint flagged with an occlusion is rebuilt from the obstacle cell. It
                    // starts at UnwalkCenter and moves against occlusionDir, which points from the
                    // waypoint toward the obstacle, by hustleRadius plus offset. Example:
                    // UnwalkSize x 1 and z 1 give offset 1.414 * 2 * 0.25 = 0.707. With
                    // hustleRadius 0.5, the point sits 1.207 from the centre on the waypoint's
                    // side.
                    var unwalkSize = item.occlusionWorldGrid.UnwalkSize;
                    var offset = 1.414f * (unwalkSize.x + unwalkSize.z) * 0.5f * 0.5f;
                    float3 dir = Vector3.Normalize(item.occlusionDir);
                    item.position = item.occlusionWorldGrid.UnwalkCenter + (-dir) * (hustleRadius + offset);
                    resultPath[i] = item;
                }
            }
        }


        /// <summary>
        /// Copies every cell position in order, so the result keeps the end-to-start order of
        /// sourcePath.
        /// </summary>
        void CalculateStandardPath(NativeList<WorldGridNode> sourcePath, NativeList<AstarPathBuffer> resultPath)
        {
            WorldGridNode node = new WorldGridNode();
            for (int i = 0; i < sourcePath.Length; i++)
            {
                node = sourcePath[i];
                AstarPathBuffer pathData = new AstarPathBuffer
                {
                    position = node.position
                };
                resultPath.Add(pathData);
            }

        }
        /// <summary>
        /// 计算寻路2.0，剔除掉共线的点
        /// </summary>
        void CalculateLinePath(NativeList<WorldGridNode> sourcePath, NativeList<AstarPathBuffer> resultPath)
        {

            // 特殊情况，只有一个点，直接添加，不需要判断
            if (sourcePath.Length == 1)
            {
                resultPath.Add(new AstarPathBuffer
                {
                    position = sourcePath[0].position
                });
                return;
            }

            // 起始检测index
            int startIndex = 0;
            WorldGridNode checkNode = new WorldGridNode();
            WorldGridNode occlusionNode = new WorldGridNode();


            // startIndex is the last kept cell and checkNode holds it. Index 0 is kept without
            // occlusion, and the cell right after the anchor is skipped. Each later cell is tested
            // against checkNode; on a hit, the previous cell becomes the new anchor and is kept
            // with the obstacle and the direction to it. Example: for [c0,c1,c2,c3], c0 is kept
            // and c1 skipped. If c2 hits against c0, c1 is kept and c3 is next tested against c1.
            // A cell is added only on a hit.
            for (int i = 0; i < sourcePath.Length; i++)
            {
                // 先判断是否是邻居点，三个坐标只能有一个是变化的，否则即为不连续，可以省略第一个节点没有occlusion信息的判断
                if (i - startIndex != 1)
                {
                    // 检测点的下一个点是否有boundary，起始点直接添加即可
                    if (i == 0 || CheckBorderUponOcclusion(sourcePath[i], checkNode, out occlusionNode))
                    {
                        // 下一次的判断起始点
                        if (i == 0)
                        {
                            startIndex = i;
                        }
                        else
                        {
                            startIndex = i - 1;
                        }
                        checkNode = sourcePath[startIndex];
                        AstarPathBuffer pathData = new AstarPathBuffer()
                        {
                            position = checkNode.position,
                            hasOcclusion = (i != 0),
                            occlusionWorldGrid = i == 0 ? new WorldGridNode() : occlusionNode,
                            occlusionDir = i == 0 ? 0 : occlusionNode.position - checkNode.position
                        };
                        resultPath.Add(pathData);
                    }
                }
            }
        }
        #region 第二种根据grid划分区域的方式
        /// <summary>
        /// Cells that share two or more coordinates lie on one axis line or coincide, so no turn is
        /// recorded. Otherwise dir points from node1 to node2, and the nearest blocked cell beside
        /// node1 on that side is searched.
        /// </summary>
        bool CheckBorderUponOcclusion(WorldGridNode node1, WorldGridNode node2, out WorldGridNode occlusion)
        {
            occlusion = new WorldGridNode();
            int checkIndex = 0;
            if (node1.x == node2.x)
            {
                checkIndex++;
            }
            if (node1.y == node2.y)
            {
                checkIndex++;
            }
            if (node1.z == node2.z)
            {
                checkIndex++;
            }
            if (checkIndex >= 2)
            {
                return false;
            }
            bool hasCheckBorder = false;
            // 是邻居..两个xyz值中有一个0找同理
            int3 dir = new int3(node2.x, node2.y, node2.z) - new int3(node1.x, node1.y, node1.z);

            WorldGridNode obstacleNode;
            if (GetSpecifyQuadrantObstacleNode(node1, dir, out obstacleNode))
            {
                hasCheckBorder = true;
                occlusion = obstacleNode;
            }
            return hasCheckBorder;
        }

        /// <summary>
        /// 获得指定方向的障碍物最近点
        /// </summary>
        /// <param name="centerNode">获取的中心点</param>
        /// <param name="dir">获取的方向</param>
        /// <param name="result">返回检测到的障碍点对应的节点</param>
        /// <returns>是否找到障碍点</returns>
        bool GetSpecifyQuadrantObstacleNode(WorldGridNode centerNode, int3 dir, out WorldGridNode result, bool ignoreSide = true)
        {
            result = new WorldGridNode();
            // 先转换成一个单位值
            int3 direction = new int3(math.clamp(dir.x, -1, 1), math.clamp(dir.y, -1, 1), math.clamp(dir.z, -1, 1));

            // 偏移量
            int3 offset;
            // 偏移后的定位位置
            int3 newPos;
            // 最后的数据会存在finalNode中
            WorldGridNode finalNode;
            // 先放在偏移中心节点上做修改
            offset = new int3(centerNode.x, centerNode.y, centerNode.z);

            // 检测到的偏移x方向
            int dirOffsetX;
            int dirOffsetY;
            int dirOffsetZ;
            // 是否有找到阻挡点
            bool hasFound = false;

            #region 根据阶梯方向设置检测方向
            // Each axis runs from its clamped value back toward 0 and stops before the opposite
            // sign, so a non-zero part d yields d then 0 and a zero part yields only 0. The centre
            // is skipped. With ignoreSide, offsets with two or more non-zero parts are skipped
            // too, leaving single-axis steps toward dir. Example: dir (-1,0,-1) from (1,0,1)
            // checks (0,0,1), then (1,0,0). The first unwalkable cell inside the grid wins.
            dirOffsetZ = (direction.z == 0 ? -1 : -direction.z);
                int stepZ = (direction.z == 0 ? 1 : direction.z);
                dirOffsetX = (direction.x == 0 ? -1 : -direction.x);
                int stepX = (direction.x == 0 ? 1 : direction.x);
                dirOffsetY = (direction.y == 0 ? -1 : -direction.y);
                int stepY = (direction.y == 0 ? 1 : direction.y);
            #endregion

            for (int y = direction.y; y != dirOffsetY; y -= stepY)
            {
                for (int x = direction.x; x != dirOffsetX; x -= stepX)
                {
                    for (int z = direction.z; z != dirOffsetZ; z -= stepZ)
                    {
                        if (y == 0 && x == 0 && z == 0)
                        {
                            continue;
                        }
                        if (ignoreSide && (math.abs(y) + math.abs(x) + math.abs(z)) >= 2)
                        {
                            continue;
                        }
                        newPos = new int3(x, y, z);
                        newPos = offset + newPos;
                        if (FindNode(newPos, out finalNode) && !finalNode.Walkable)
                        {
                            result = finalNode;
                            hasFound = true;
                            break;
                        }
                    }
                    if (hasFound)
                    {
                        break;
                    }
                }

                if (hasFound)
                {
                    break;
                }
            }

            return hasFound;
        }
        #endregion
        int GetAstarDistance(WorldGridNode n1, WorldGridNode n2)
        {
            int offsetX = math.abs(n1.x - n2.x);
            int offsetY = math.abs(n1.y - n2.y);
            int offsetZ = math.abs(n1.z - n2.z);
            // 通过x和z的偏移量判断处于哪种阶梯中， 而14和10表示斜直接所最短，这样计算通用
            int offsetMin = math.abs(offsetX - offsetY - offsetZ);
            // Example: from (0,0,0) to (3,0,2), min(3,2)=2 gives 28 and |3-0-2|=1 gives 10, a
            // total of 38. To (3,1,2) the 10 term is |3-1-2|=0, so the total is 28.
            return 14 * math.min(offsetX, offsetZ) + 10 * offsetMin;
        }

        /// <summary>
        /// Returns the smallest of three values; for example, Min3(4,2,3) is 2.
        /// </summary>
        int Min3(int i1, int i2, int i3)
        {
            if (i1 > i2)
            {
                return i2 <= i3 ? i2 : i3;
            }
            else
            {
                return i1 <= i3 ? i1 : i3;
            }
        }

        #region SetNode FindNode
        // SetNode  获取 根据世界坐标  根据三维坐标
        /// <summary>
        /// 修改一个网格节点的信息
        /// </summary>
        /// <param name="position">目标修改节点的坐标</param>
        /// <param name="node">修改后的节点信息，可能包括高度与bool值</param>
        public void SetNode(float3 position, WorldGridNode node)
        {
            // A world position maps to a cell by subtracting the grid origin, dividing per axis by
            // gridSize and rounding to the nearest integer. Example: origin (0,0,0), gridSize
            // (1,1,1) and position (2.4,0,3.6) give cell (2,0,4). Positions outside the grid are
            // ignored without notice.
            var gridPos = (position - worldGridInfo.origin) / worldGridInfo.gridSize;
            int yPos = Mathf.RoundToInt(gridPos.y);
            int xPos = Mathf.RoundToInt(gridPos.x);
            int zPos = Mathf.RoundToInt(gridPos.z);
            if (xPos >= worldGridInfo.numOfRows || xPos < 0 || yPos < 0 || yPos >= worldGridInfo.numOfVertical ||
                zPos >= worldGridInfo.numOfColumns || zPos < 0)
            {
                return;
            }
            int index = ConvertToIndex(xPos, yPos, zPos, worldGridInfo);
            // The index check also covers an array shorter than the dimensions imply. Any
            // exception from the write is logged and not rethrown.
            try
            {
                if (index >= worldGridNodeArray.Length)
                {
                    return;
                }
                worldGridNodeArray[index] = node;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }

        }
        // 修改一个网格节点的信息
        public void SetNode(int x, int y, int z, WorldGridNode node)
        {
            if (x >= worldGridInfo.numOfRows || x < 0 || y < 0 || y >= worldGridInfo.numOfVertical || z >= worldGridInfo.numOfColumns || z < 0)
            {
                return;
            }
            int index = ConvertToIndex(x, y, z, worldGridInfo);
            try
            {
                if (index >= worldGridNodeArray.Length)
                {
                    return;
                }
                worldGridNodeArray[index] = node;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
        }
        /// <summary>
        /// 修改一个网格节点的信息
        /// </summary>
        /// <param name="index">目标节点的索引</param>
        /// <param name="node">修改后的节点信息，可能包括高度与bool值</param>
        public void SetNode(int index, WorldGridNode node)
        {
            try
            {
                if (index >= worldGridNodeArray.Length)
                {
                    return;
                }
                worldGridNodeArray[index] = node;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
        }

        /// <summary>
        /// 获取一个节点的信息
        /// </summary>
        /// <param name="position">目标世界坐标</param>
        /// <param name="node">返回的节点</param>
        /// <returns></returns>
        public bool FindNode(float3 position, out WorldGridNode node)
        {
            // On any rejection, node stays a default WorldGridNode and false is returned, so
            // callers must test the result before using node.
            node = new WorldGridNode();
            var gridPos = (position - worldGridInfo.origin) / worldGridInfo.gridSize;
            int yPos = Mathf.RoundToInt(gridPos.y);
            int xPos = Mathf.RoundToInt(gridPos.x);
            int zPos = Mathf.RoundToInt(gridPos.z);

            if (xPos >= worldGridInfo.numOfRows || xPos < 0 || yPos < 0 || yPos >= worldGridInfo.numOfVertical ||
                zPos >= worldGridInfo.numOfColumns || zPos < 0)
            {
                return false;
            }
            int index = ConvertToIndex(xPos, yPos, zPos, worldGridInfo);
            if (index >= worldGridNodeArray.Length)
            {
                return false;
            }
            node = worldGridNodeArray[index];
            return true;
        }

        /// <summary>
        /// 获取一个节点的信息
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool FindNode(int x, int y, int z, out WorldGridNode node)
        {
            node = new WorldGridNode();
            if (x >= worldGridInfo.numOfRows || x < 0 || y >= worldGridInfo.numOfVertical || y < 0 || z >= worldGridInfo.numOfColumns || z < 0)
            {
                return false;
            }
            int index = ConvertToIndex(x, y, z, worldGridInfo);
            if (index >= worldGridNodeArray.Length)
            {
                return false;
            }
            node = worldGridNodeArray[index];
            return true;
        }
        /// <summary>
        /// 获取一个节点的信息
        /// </summary>
        /// <param name="i3"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool FindNode(int3 i3, out WorldGridNode node)
        {
            node = new WorldGridNode();
            if (i3.x >= worldGridInfo.numOfRows || i3.x < 0 || i3.y >= worldGridInfo.numOfVertical || i3.y < 0 || i3.z >= worldGridInfo.numOfColumns || i3.z < 0)
            {
                return false;
            }
            int index = ConvertToIndex(i3.x, i3.y, i3.z, worldGridInfo);
            if (index >= worldGridNodeArray.Length)
            {
                return false;
            }
            node = worldGridNodeArray[index];
            return true;
        }
        #endregion

        #region CheckPos

        /// <summary>
        /// 检测一个坐标是否在网格节点上
        /// </summary>
        /// <param name="pos">要检查的坐标</param>
        /// <param name="node">检查是否匹配的节点</param>
        /// <returns></returns>
        public bool CheckPosInGrid(float3 pos, WorldGridNode node)
        {
            WorldGridNode foundNode;
            if (FindNode(pos, out foundNode))
            {
                // True only when the position maps to a cell that == treats as equal to node.
                if (foundNode == node)
                {
                    return true;
                }
            }
            // 获取不到节点或者不匹配
            return false;
        }
        #endregion

        #region 获取周围邻居


        /// <summary>
        /// 获取上下左右节点，不包括自身
        /// </summary>
        /// <param name="node">中心节点</param>
        /// <returns></returns>
        public NativeList<WorldGridNode> GetNeighborsFour(WorldGridNode node)
        {
            // Keeps only offsets with exactly one non-zero part, so it returns up to six cells (x,
            // y and z each ±1), fewer at the grid edge. Here i moves y, j moves z and k moves x.
            // The list is allocated with Allocator.Temp and belongs to the caller.
            NativeList<WorldGridNode> nodes = new NativeList<WorldGridNode>(Allocator.Temp);

            int x = node.x;
            int y = node.y;
            int z = node.z;
            // 检测y-1, y, y+1
            for (int i = -1; i <= 1; i++)
            {
                // 检测z-1, z, z+1
                for (int j = -1; j <= 1; j++)
                {
                    for (int k = -1; k <= 1; k++)
                    {
                        // 对角线的值不添加
                        if (math.abs(k) + math.abs(i) + math.abs(j) != 1)
                        {
                            continue;
                        }
                        if (x + k < 0 || x + k >= worldGridInfo.numOfRows || y + i < 0 || y + i >= worldGridInfo.numOfVertical || z + j < 0 || z + j >= worldGridInfo.numOfColumns)
                        {
                            continue;
                        }
                        int index = ConvertToIndex(x + k, y + i, z + j, worldGridInfo);
                        if (index < worldGridNodeArray.Length)
                        {
                            nodes.Add(worldGridNodeArray[index]);
                        }
                    }

                }
            }
            return nodes;
        }

        /// <summary>
        /// 获取邻近一圈的节点
        /// </summary>
        /// <param name="node">中心节点</param>
        /// <returns></returns>
        public NativeList<WorldGridNode> GetNeighborsEight(WorldGridNode node)
        {
            // Returns every cell of the surrounding 3x3x3 block except the centre, up to 26,
            // clipped at the grid edges.
            NativeList<WorldGridNode> nodes = new NativeList<WorldGridNode>(Allocator.Temp);
            int x = node.x;
            int y = node.y;
            int z = node.z;
            // 检测y-1, y, y+1
            for (int i = -1; i <= 1; i++)
            {
                // 检测z-1, z, z+1
                for (int j = -1; j <= 1; j++)
                {
                    // 检测x-1, x, x+1
                    for (int k = -1; k <= 1; k++)
                    {
                        if (k == 0 && i == 0 && j == 0)
                        {
                            continue;
                        }
                        if (x + k < 0 || x + k >= worldGridInfo.numOfRows || y + i < 0 || y + i >= worldGridInfo.numOfVertical || z + j < 0 || z + j >= worldGridInfo.numOfColumns)
                        {
                            continue;
                        }
                        int index = ConvertToIndex(x + k, y + i, z + j, worldGridInfo);
                        if (index < worldGridNodeArray.Length)
                        {
                            nodes.Add(worldGridNodeArray[index]);
                        }
                    }
                }
            }
            return nodes;
        }

        #endregion

        #region 检测是否是邻居节点
        /// <summary>
        /// 检测两坐标对应的两节点节点是否是邻居
        /// </summary>
        /// <param name="pos1">坐标1</param>
        /// <param name="pos2">坐标2</param>
        /// <returns>是否是邻居</returns>
        public bool CheckNeighborsFour(float3 pos1, float3 pos2)
        {
            WorldGridNode node1;
            bool f1 = FindNode(pos1, out node1);
            WorldGridNode node2;
            bool f2 = FindNode(pos2, out node2);
            // False when either position lies outside the grid.
            if (f1 && f2 && CheckNeighborsFour(node1, node2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检测两节点是否是邻居
        /// </summary>
        /// <param name="node1">节点1</param>
        /// <param name="node2">节点2</param>
        /// <returns>是否是邻居</returns>
        public bool CheckNeighborsFour(WorldGridNode node1, WorldGridNode node2)
        {
            // Uses the sum of the axis differences, so the same cell (sum 0) also counts. Example:
            // (1,0,1) and (1,0,2) sum to 1, giving true; (1,0,1) and (2,0,2) sum to 2, giving
            // false.
            if (math.abs(node1.x - node2.x) + math.abs(node1.y - node2.y) + math.abs(node1.z - node2.z) <= 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检测两坐标对应的两节点节点是否是邻居
        /// </summary>
        /// <param name="pos1">坐标1</param>
        /// <param name="pos2">坐标2</param>
        /// <returns>是否是邻居</returns>
        public bool CheckNeighborsEight(float3 pos1, float3 pos2)
        {
            WorldGridNode node1;
            bool f1 = FindNode(pos1, out node1);
            WorldGridNode node2;
            bool f2 = FindNode(pos2, out node2);
            if (f1 && f2 && CheckNeighborsEight(node1, node2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 检测两节点是否是邻居
        /// </summary>
        /// <param name="node1">节点1</param>
        /// <param name="node2">节点2</param>
        /// <returns>是否是邻居</returns>
        public bool CheckNeighborsEight(WorldGridNode node1, WorldGridNode node2)
        {
            // The same cell is excluded here. Any cell within 1 on every axis, diagonals included,
            // counts as a neighbour.
            if (node1.x == node2.x && node1.y == node2.y && node1.z == node2.z)
            {
                return false;
            }
            if (math.abs(node1.x - node2.x) <= 1 && math.abs(node1.y - node2.y) <= 1 && math.abs(node1.z - node2.z) <= 1)
            {
                return true;
            }
            return false;
        }

        #endregion

        // 索引对应
        public int ConvertToIndex(int x, int y, int z, WorldGrid.WorldGridInfo worldGrid)
        {
            // x varies fastest, then z in steps of numOfRows, then y in whole layers of numOfRows
            // * numOfColumns. Example: with 10 rows and 8 columns, (3,2,5) is at 3 + 5*10 + 2*80 =
            // 213.
            return x + z * worldGrid.numOfRows + y * worldGrid.numOfColumns * worldGrid.numOfRows;
        }
        public int ConvertToIndex(WorldGridNode node, WorldGrid.WorldGridInfo worldGrid)
        {
            // Same layout as the coordinate overload, reading x, y and z from the node.
            return node.x + node.z * worldGrid.numOfRows + node.y * worldGrid.numOfColumns * worldGrid.numOfRows;
        }

    }
}
