/*
 * Turns pending path requests on entities into A* jobs and copies the finished paths back into
 * each entity's path buffer. Each update first gathers every AstarFindPathOccupied entity at its
 * current Translation. Then, for each requesting entity, it rebuilds the shared grid's blocked
 * cells without the requester and its target, snapshots the grid into a new NativeArray and
 * schedules one AstarFindPathJob. All jobs are completed together before any buffer is written.
 * The request component is removed through PostUpdateCommands, so each request runs once.
 * FindPaths runs the same search synchronously for callers outside the system.
 */
using System.Collections.Generic;
using static Framework;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace Astar
{
    /// <summary>
    /// DisableAutoCreation keeps the world from creating this system by itself, so it only updates
    /// once something adds it to a world.
    /// </summary>
    [DisableAutoCreation]
    public class AstarFindPathCommand : ComponentSystem
    {
        private ComponentDataFromEntity<AstarFindPathHustle> astarFindPathHustleFromEntity;

        /// <summary>
        /// Pairs a scheduled job with the buffer of the entity that asked for it. The copied job
        /// struct still refers to the same resultPath native list the job writes, so results can be
        /// read from it after completion.
        /// </summary>
        public struct FindPathJobHolder
        {
            public AstarFindPathJob findPathJob;
            public DynamicBuffer<AstarPathBuffer> astarPathBuffer;
        }

        protected override void OnUpdate()
        {
            NativeList<JobHandle> jobHandles = new NativeList<JobHandle>(Allocator.Temp);
            List<FindPathJobHolder> findPathJobHolderList = new List<FindPathJobHolder>();


            var worldGrid = WorldGridCommon.MainWorldGrid;

            if (worldGrid == null)
            {
                return;
            }

            // 把一开始的障碍信息全部收集起来
            var astarFindPathOccupieds = new NativeList<AstarFindPathOccupied>(Allocator.Temp);
            // The component is copied and its position overwritten with the entity's Translation,
            // so the list holds each obstacle at its current world position.
            Entities.ForEach((Entity entity, ref AstarFindPathOccupied astarFindPathOccupied, ref Translation translation) =>
            {
                AstarFindPathOccupied findPathOccupied = astarFindPathOccupied;
                findPathOccupied.position = translation.Value;
                astarFindPathOccupieds.Add(findPathOccupied);
            });


            Entities.ForEach((Entity entity, DynamicBuffer<AstarPathBuffer> astarPathBuffer, ref AstarPathData astarPathData,
            ref AstarFindPathParams astarFindPathParams, ref Translation translation) =>
            {
                var commandBuffer = PostUpdateCommands;
                // 一开始就删除该组件 以免jobhandle没有过长时间阻塞的现象
                commandBuffer.RemoveComponent<AstarFindPathParams>(entity);

                // 获取该实体在occupied的信息
                AstarFindPathOccupied selfAstarFindPathOccupied = new AstarFindPathOccupied();
                AstarFindPathOccupied anotherAstarFindPathOccupied = new AstarFindPathOccupied();
                // Takes the requester's own entry out of the list, and also the target's entry
                // when the request names an end entity. RemoveAtSwapBack moves the last element
                // into slot i, so i is decremented to examine that element as well. Example: in
                // [A,B,C] with B the requester, B is removed, C moves to index 1 and is checked
                // next.
                for (int i = 0; i < astarFindPathOccupieds.Length; i++)
                {
                    // 先将自身的astarfindpathoccupied存起来
                    if (astarFindPathOccupieds[i].owner.Equals(entity))
                    {
                        selfAstarFindPathOccupied = astarFindPathOccupieds[i];
                        astarFindPathOccupieds.RemoveAtSwapBack(i);
                        i--;
                    }

                    // 如果有另一个目标entity，也将将目标entity存起来
                    else if (astarFindPathParams.endEntity.IsHas())
                    {
                        AstarFindPathOccupied afpo = astarFindPathOccupieds[i];
                        if (afpo.owner.Equals(astarFindPathParams.endEntity))
                        {
                            anotherAstarFindPathOccupied = astarFindPathOccupieds[i];
                            astarFindPathOccupieds.RemoveAtSwapBack(i);
                            i--;
                        }
                    }
                }
                // Rebuilds the blocked cells of the shared grid from every other obstacle, so
                // neither the requester nor its target blocks its own search. This runs once per
                // requesting entity and overwrites the marks each time.
                worldGrid.CalculateUnwalkArea(astarFindPathOccupieds);
                // 再把这两个实体的占位信息还原
                if (selfAstarFindPathOccupied.owner.IsHas())
                {
                    // Putting both entries back lets later requesters in the same pass treat these
                    // entities as obstacles. The list order differs from before.
                    astarFindPathOccupieds.Add(selfAstarFindPathOccupied);
                }
                if (anotherAstarFindPathOccupied.owner.IsHas())
                {
                    astarFindPathOccupieds.Add(anotherAstarFindPathOccupied);
                }


                // Each job copies the grid nodes right after the recalculation above, so later
                // recalculations for other entities leave an already scheduled search untouched.
                // astarFindPathType is not set, so the enum's default value chooses the path
                // conversion.
                AstarFindPathJob findPathJob = new AstarFindPathJob
                {
                    worldGridInfo = worldGrid.worldGridInfo,
                    worldGridNodeArray = new NativeArray<WorldGridNode>(worldGrid.worldGridNodes, Allocator.TempJob),
                    origin = astarFindPathParams.startPoint,
                    endPoint = astarFindPathParams.endPoint,
                    stopDistance = astarFindPathParams.stopDistance,
                    disEndWalkable = false,
                    resultPath = new NativeList<AstarPathBuffer>(Allocator.TempJob)
                };
                FindPathJobHolder findPathJobHolder = new FindPathJobHolder
                {
                    findPathJob = findPathJob,
                    astarPathBuffer = astarPathBuffer
                };
                findPathJobHolderList.Add(findPathJobHolder);

                jobHandles.Add(findPathJob.Schedule());
            });

            JobHandle.CompleteAll(jobHandles);
            jobHandles.Dispose();
            astarFindPathOccupieds.Dispose();
            foreach (var findPathJobHolder in findPathJobHolderList)
            {
                DynamicBuffer<AstarPathBuffer> astarPathBuffer = findPathJobHolder.astarPathBuffer;
                // Trims the buffer from the end down to the result length. Example: a buffer of 5
                // with a result of 3 removes index 4, then index 3.
                for (int i = astarPathBuffer.Length - 1; i > findPathJobHolder.findPathJob.resultPath.Length - 1; i--)
                {
                    astarPathBuffer.RemoveAt(i);
                }
                // An existing element is overwritten only when its position differs, so matching
                // elements keep their other fields; extra points are appended. Example: a buffer
                // of 2 with a result of 4 compares indices 0 and 1, then adds 2 and 3.
                for (int i = 0; i < findPathJobHolder.findPathJob.resultPath.Length; i++)
                {
                    AstarPathBuffer data = findPathJobHolder.findPathJob.resultPath[i];

                    if (i < astarPathBuffer.Length)
                    {
                        var existing = astarPathBuffer[i];
                        if (!existing.position.Equals(data.position))
                        {
                            astarPathBuffer[i] = data;
                        }

                    }
                    else
                    {
                        astarPathBuffer.Add(data);
                    }
                }
                findPathJobHolder.findPathJob.resultPath.Dispose();
            }
        }

        /// <summary>
        /// Runs the same search on the calling thread and returns the waypoints as Vector3, end
        /// point first. It does not recalculate blocked cells, so it searches the grid as the last
        /// CalculateUnwalkArea left it.
        /// </summary>
        public static List<Vector3> FindPaths(WorldGrid worldGrid, AstarFindPathParams astarFindPathParams)
        {
            AstarFindPathJob findPathJob = new AstarFindPathJob
            {
                worldGridInfo = worldGrid.worldGridInfo,
                worldGridNodeArray = new NativeArray<WorldGridNode>(worldGrid.worldGridNodes, Allocator.TempJob),
                origin = astarFindPathParams.startPoint,
                endPoint = astarFindPathParams.endPoint,
                stopDistance = astarFindPathParams.stopDistance,
                disEndWalkable = false,
                resultPath = new NativeList<AstarPathBuffer>(Allocator.TempJob)
            };

            var jobHandle = findPathJob.Schedule();
            jobHandle.Complete();
            List<Vector3> paths = new List<Vector3>();
            for (int i = 0; i < findPathJob.resultPath.Length; i++)
            {
                paths.Add(findPathJob.resultPath[i].position);
            }
            findPathJob.resultPath.Dispose();
            return paths;
        }
    }
}
