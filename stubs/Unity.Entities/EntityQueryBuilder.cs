// Stand-in for Unity.Entities: Entities.ForEach of a ComponentSystem.
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    /// <summary>
    /// ForEach visits, in order of creation, every enabled entity that has all the lambda's
    /// components; each ref value is written back after the lambda returns.
    /// </summary>
    public struct EntityQueryBuilder
    {
        public delegate void F_CDD<T0, T1, T2>(T0 c0, ref T1 d1, ref T2 d2);
        public delegate void F_EDD<T0, T1>(Entity entity, ref T0 d0, ref T1 d1);
        public delegate void F_EBDDD<T0, T1, T2, T3>(Entity entity, DynamicBuffer<T0> b0, ref T1 d1, ref T2 d2, ref T3 d3) where T0 : struct;

        private readonly EntityManager m_Manager;

        internal EntityQueryBuilder(EntityManager manager) { m_Manager = manager; }

        public void ForEach<T0, T1, T2>(F_CDD<T0, T1, T2> action) where T0 : class where T1 : struct, IComponentData where T2 : struct, IComponentData
        {
            foreach (var e in Query(typeof(T0), typeof(T1), typeof(T2)))
            {
                var d1 = m_Manager.GetComponentData<T1>(e);
                var d2 = m_Manager.GetComponentData<T2>(e);
                action(m_Manager.GetComponentObject<T0>(e), ref d1, ref d2);
                WriteBack(e, d1);
                WriteBack(e, d2);
            }
        }

        public void ForEach<T0, T1>(F_EDD<T0, T1> action) where T0 : struct, IComponentData where T1 : struct, IComponentData
        {
            foreach (var e in Query(typeof(T0), typeof(T1)))
            {
                var d0 = m_Manager.GetComponentData<T0>(e);
                var d1 = m_Manager.GetComponentData<T1>(e);
                action(e, ref d0, ref d1);
                WriteBack(e, d0);
                WriteBack(e, d1);
            }
        }

        public void ForEach<T0, T1, T2, T3>(F_EBDDD<T0, T1, T2, T3> action) where T0 : struct, IBufferElementData
            where T1 : struct, IComponentData where T2 : struct, IComponentData where T3 : struct, IComponentData
        {
            foreach (var e in Query(typeof(T0), typeof(T1), typeof(T2), typeof(T3)))
            {
                var d1 = m_Manager.GetComponentData<T1>(e);
                var d2 = m_Manager.GetComponentData<T2>(e);
                var d3 = m_Manager.GetComponentData<T3>(e);
                action(e, m_Manager.GetBuffer<T0>(e), ref d1, ref d2, ref d3);
                WriteBack(e, d1);
                WriteBack(e, d2);
                WriteBack(e, d3);
            }
        }

        /// <summary>Skipped when the lambda removed the component or destroyed the entity.</summary>
        private void WriteBack<T>(Entity e, T value) where T : struct, IComponentData
        {
            if (m_Manager.HasComponent<T>(e))
            {
                m_Manager.SetComponentData(e, value);
            }
        }

        private List<Entity> Query(params Type[] types)
        {
            var result = new List<Entity>();
            foreach (var e in m_Manager.GetAllEntities())
            {
                // Only Disabled is excluded in this stub. Unity's queries, by default, also skip
                // entities tagged Prefab.
                bool match = !m_Manager.HasComponent<Disabled>(e);
                for (int i = 0; match && i < types.Length; i++)
                {
                    match = m_Manager.HasComponent(e, types[i]);
                }
                if (match)
                {
                    result.Add(e);
                }
            }
            return result;
        }
    }
}
