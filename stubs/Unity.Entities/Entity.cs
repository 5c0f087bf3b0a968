// Stand-in for Unity.Entities: the entity handle, the component kinds and their attributes.
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    /// <summary>An index into its world's entities and the version the index had when created.</summary>
    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => new Entity();

        public static bool operator ==(Entity a, Entity b) => a.Equals(b);
        public static bool operator !=(Entity a, Entity b) => !a.Equals(b);
        public bool Equals(Entity other) => Index == other.Index && Version == other.Version;
        public override bool Equals(object obj) => obj is Entity e && Equals(e);
        public override int GetHashCode() => Index;
        public override string ToString() => Equals(Null) ? "Entity.Null" : string.Format("Entity({0}:{1})", Index, Version);
    }

    public interface IComponentData { }

    public interface IBufferElementData { }

    /// <summary>Added by SetEnabled(false); queries skip entities that have it.</summary>
    public struct Disabled : IComponentData { }

    /// <summary>A component type: data, buffer element or managed class.</summary>
    public struct ComponentType : IEquatable<ComponentType>
    {
        private Type m_Type;

        public ComponentType(Type type) { m_Type = type; }

        public bool IsManagedComponent => m_Type != null && m_Type.IsClass;

        public Type GetManagedType() => m_Type;

        public static implicit operator ComponentType(Type type) => new ComponentType(type);
        public bool Equals(ComponentType other) => m_Type == other.m_Type;
        public override bool Equals(object obj) => obj is ComponentType c && Equals(c);
        public override int GetHashCode() => m_Type == null ? 0 : m_Type.GetHashCode();
        public override string ToString() => m_Type == null ? "None" : m_Type.Name;
    }

    /// <summary>The elements of one entity's buffer; copies of the struct share the storage.</summary>
    public struct DynamicBuffer<T> where T : struct
    {
        internal List<T> m_Items;

        internal DynamicBuffer(List<T> items) { m_Items = items; }

        public int Length => m_Items.Count;
        public bool IsCreated => m_Items != null;

        public T this[int index]
        {
            get => m_Items[index];
            set => m_Items[index] = value;
        }

        public int Add(T elem) { m_Items.Add(elem); return m_Items.Count - 1; }
        public void RemoveAt(int index) => m_Items.RemoveAt(index);
        public void Clear() => m_Items.Clear();
    }

    /// <summary>Only a field type here: read access to one component type by entity.</summary>
    public struct ComponentDataFromEntity<T> where T : struct, IComponentData
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisableAutoCreationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class GenerateAuthoringComponentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Struct)]
    public sealed class InternalBufferCapacityAttribute : Attribute
    {
        public readonly int Capacity;

        public InternalBufferCapacityAttribute(int capacity) { Capacity = capacity; }
    }
}
