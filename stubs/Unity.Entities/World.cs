// Stand-in for Unity.Entities: the world, its systems and the default world.
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    public class World : IDisposable
    {
        private static World s_Default;
        private readonly List<ComponentSystemBase> m_Systems = new List<ComponentSystemBase>();

        /// <summary>Made on first use, as the default world is made at start.</summary>
        public static World DefaultGameObjectInjectionWorld
        {
            get => s_Default ?? (s_Default = new World("Default World"));
            set => s_Default = value;
        }

        public string Name { get; }
        public EntityManager EntityManager { get; }

        public World(string name)
        {
            Name = name;
            EntityManager = new EntityManager(this);
        }

        public T GetOrCreateSystem<T>() where T : ComponentSystemBase, new()
        {
            foreach (var system in m_Systems)
            {
                if (system is T t)
                {
                    return t;
                }
            }
            var created = new T();
            created.World = this;
            m_Systems.Add(created);
            created.OnCreateInternal();
            return created;
        }

        /// <summary>Updates every system in the order they were created.</summary>
        public void Update()
        {
            foreach (var system in m_Systems.ToArray())
            {
                system.Update();
            }
        }

        /// <summary>
        /// This stub only drops the systems, with no OnDestroy call, and the entities stay in the
        /// EntityManager. Unity's Dispose destroys the systems and the world's entities.
        /// </summary>
        public void Dispose()
        {
            m_Systems.Clear();
            if (s_Default == this)
            {
                s_Default = null;
            }
        }
    }

    public abstract class ComponentSystemBase
    {
        public World World { get; internal set; }
        public EntityManager EntityManager => World.EntityManager;

        internal void OnCreateInternal() => OnCreate();

        protected virtual void OnCreate() { }

        public abstract void Update();
    }

    /// <summary>A main-thread system: OnUpdate runs, then the commands it queued are played back.</summary>
    public abstract class ComponentSystem : ComponentSystemBase
    {
        public EntityQueryBuilder Entities => new EntityQueryBuilder(EntityManager);

        public EntityCommandBuffer PostUpdateCommands { get; private set; }

        protected abstract void OnUpdate();

        /// <summary>
        /// OnUpdate runs on every call in this stub. Unity runs a system only when it is enabled
        /// and its queries match or it is marked to always update.
        /// </summary>
        public override void Update()
        {
            PostUpdateCommands = new EntityCommandBuffer();
            try
            {
                OnUpdate();
            }
            finally
            {
                var commands = PostUpdateCommands;
                PostUpdateCommands = null;
                commands.Playback(EntityManager);
            }
        }
    }

    /// <summary>Changes to entities kept until Playback applies them in order.</summary>
    public class EntityCommandBuffer
    {
        private readonly List<Action<EntityManager>> m_Commands = new List<Action<EntityManager>>();

        public void RemoveComponent<T>(Entity entity) => m_Commands.Add(m => m.RemoveComponent<T>(entity));

        public void AddComponent<T>(Entity entity, T component) where T : struct, IComponentData => m_Commands.Add(m => m.AddComponentData(entity, component));

        public void DestroyEntity(Entity entity) => m_Commands.Add(m => m.DestroyEntity(entity));

        public void Playback(EntityManager entityManager)
        {
            foreach (var command in m_Commands)
            {
                command(entityManager);
            }
            m_Commands.Clear();
        }
    }
}
