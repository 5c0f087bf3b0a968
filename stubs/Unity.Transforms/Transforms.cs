// Stand-in for Unity.Transforms: the transform components of an entity.
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Transforms
{
    public struct Translation : IComponentData
    {
        public float3 Value;
    }

    public struct Rotation : IComponentData
    {
        public quaternion Value;
    }

    public struct LocalToWorld : IComponentData
    {
        public float4x4 Value;
    }
}
