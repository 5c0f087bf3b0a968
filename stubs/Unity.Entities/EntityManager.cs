// Stand-in for Unity.Entities: the EntityManager, which keeps each entity's components.
using System;
using System.Collections.Generic;
using Unity.Collections;

namespace Unity.Entities
{
    /// <summary>
    /// Keeps per entity its components in the order they were added: data as boxed structs, managed
    /// components as the objects themselves, buffers as lists under their element type.
    /// </summary>
    public sealed class EntityManager
    {
        private readonly List<int> m_Versions = new List<int> { 0 };
        private readonly Dictionary<int, List<KeyValuePair<Type, object>>> m_Components = new Dictionary<int, List<KeyValuePair<Type, object>>>();

        public World World { get; }

        internal EntityManager(World world) { World = world; }

        public Entity CreateEntity()
        {
            // Indices are never reused in this stub, so each new entity gets a fresh index with
            // version 1. Unity recycles the indices of destroyed entities under a raised version.
            var entity = new Entity { Index = m_Versions.Count, Version = 1 };
            m_Versions.Add(1);
            m_Components.Add(entity.Index, new List<KeyValuePair<Type, object>>());
            return entity;
        }

        public bool Exists(Entity entity) => entity.Index > 0 && entity.Index < m_Versions.Count
            && m_Versions[entity.Index] == entity.Version && m_Components.ContainsKey(entity.Index);

        public void DestroyEntity(Entity entity)
        {
            Check(entity);
            m_Components.Remove(entity.Index);
            m_Versions[entity.Index]++;
        }

        /// <summary>The living entities in order of creation.</summary>
        internal List<Entity> GetAllEntities()
        {
            var list = new List<Entity>();
            foreach (var index in m_Components.Keys)
            {
                list.Add(new Entity { Index = index, Version = m_Versions[index] });
            }
            list.Sort((a, b) => a.Index.CompareTo(b.Index));
            return list;
        }

        public bool HasComponent<T>(Entity entity) => HasComponent(entity, typeof(T));

        public bool HasComponent(Entity entity, ComponentType componentType) => IndexOf(entity, componentType.GetManagedType()) >= 0;

        public void AddComponent(Entity entity, ComponentType componentType)
        {
            Type type = componentType.GetManagedType();
            if (typeof(IBufferElementData).IsAssignableFrom(type))
            {
                Set(entity, type, Activator.CreateInstance(typeof(List<>).MakeGenericType(type)), false);
            }
            else
            {
                Set(entity, type, Activator.CreateInstance(type), false);
            }
        }

        public void AddComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData
        {
            Set(entity, typeof(T), componentData, false);
        }

        public T GetComponentData<T>(Entity entity) where T : struct, IComponentData => (T)Get(entity, typeof(T));

        public void SetComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData
        {
            Get(entity, typeof(T));
            Set(entity, typeof(T), componentData, true);
        }

        public void RemoveComponent<T>(Entity entity) => RemoveComponent(entity, typeof(T));

        public void RemoveComponent(Entity entity, ComponentType componentType)
        {
            Check(entity);
            int i = IndexOf(entity, componentType.GetManagedType());
            if (i >= 0)
            {
                m_Components[entity.Index].RemoveAt(i);
            }
        }

        /// <summary>The object is kept under its own type; one of that type already there is replaced.</summary>
        public void AddComponentObject(Entity entity, object componentData)
        {
            Set(entity, componentData.GetType(), componentData, true);
        }

        public T GetComponentObject<T>(Entity entity) => (T)Get(entity, typeof(T));

        public T GetComponentObject<T>(Entity entity, ComponentType componentType) => (T)Get(entity, componentType.GetManagedType());

        public NativeArray<ComponentType> GetComponentTypes(Entity entity, Allocator allocator = Allocator.Temp)
        {
            Check(entity);
            var components = m_Components[entity.Index];
            var types = new ComponentType[components.Count];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = new ComponentType(components[i].Key);
            }
            return new NativeArray<ComponentType>(types, allocator);
        }

        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : struct, IBufferElementData
        {
            var items = new List<T>();
            Set(entity, typeof(T), items, false);
            return new DynamicBuffer<T>(items);
        }

        public DynamicBuffer<T> GetBuffer<T>(Entity entity) where T : struct, IBufferElementData
        {
            return new DynamicBuffer<T>((List<T>)Get(entity, typeof(T)));
        }

        /// <summary>
        /// Only this entity gains or loses Disabled in this stub. Unity's SetEnabled also applies
        /// to every entity in the LinkedEntityGroup the entity has.
        /// </summary>
        public void SetEnabled(Entity entity, bool enabled)
        {
            if (enabled)
            {
                RemoveComponent<Disabled>(entity);
            }
            else if (!HasComponent<Disabled>(entity))
            {
                AddComponentData(entity, new Disabled());
            }
        }

        internal object Get(Entity entity, Type type)
        {
            Check(entity);
            int i = IndexOf(entity, type);
            if (i < 0)
            {
                throw new ArgumentException("The entity has no " + type.Name + " component.");
            }
            return m_Components[entity.Index][i].Value;
        }

        /// <summary>Adding a component the entity has already leaves it as it is, as Unity does.</summary>
        internal void Set(Entity entity, Type type, object value, bool replace)
        {
            Check(entity);
            var components = m_Components[entity.Index];
            int i = IndexOf(entity, type);
            if (i < 0)
            {
                components.Add(new KeyValuePair<Type, object>(type, value));
            }
            else if (replace)
            {
                components[i] = new KeyValuePair<Type, object>(type, value);
            }
        }

        private int IndexOf(Entity entity, Type type)
        {
            if (!Exists(entity))
            {
                return -1;
            }
            var components = m_Components[entity.Index];
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i].Key == type)
                {
                    return i;
                }
            }
            return -1;
        }

        private void Check(Entity entity)
        {
            if (!Exists(entity))
            {
                throw new ArgumentException("The entity does not exist: " + entity);
            }
        }
    }
}
