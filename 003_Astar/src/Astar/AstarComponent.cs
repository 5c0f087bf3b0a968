/*
 * Declares the ECS data used for pathfinding: a per-entity waypoint buffer with arrival and
 * occlusion details, components for a path index, a radius, an occupied-or-obstacle marker with
 * its owner, and path request parameters, plus enums naming marker and path kinds.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace Astar
{
    /// <summary>
    /// Up to 12 waypoints are stored inline in the entity's chunk; a longer path moves the buffer
    /// to heap memory.
    /// </summary>
    [InternalBufferCapacity(12)]
    public struct AstarPathBuffer : IBufferElementData
    {
        public float3 position;

        public bool isArrived;

        public bool hasOcclusion;
        public WorldGridNode occlusionWorldGrid;
        public float3 occlusionDir;
    }

    public struct AstarPathData : IComponentData
    {
        public int pathIndex;
    }
    public struct AstarFindPathHustle : IComponentData
    {
        public float behustleRadius;
    }
    public struct AstarFindPathOccupied : IComponentData
    {
        public AstarFindPathOccupiedType astarFindPathOccupiedType;

        public float3 position;

        public float radius;

        public Entity owner;
    }
    public enum AstarFindPathOccupiedType
    {
        Occupied,
        Obstacles
    }
    public enum AstarFindPathType
    {
        StandardPath,
        LinePath,
    }
    public struct AstarFindPathParams : IComponentData
    {
        public float3 startPoint;

        public float3 endPoint;

        public Entity endEntity;

        public float stopDistance;

        /// <summary>
        /// A fixed-size string keeps this component unmanaged, so the grid name has a hard length
        /// limit.
        /// </summary>
        public Unity.Collections.NativeString32 worldGridName;
    }
}
