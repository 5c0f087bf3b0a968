/*
 * Owns state machines and drives them. CreateFsm builds an Fsm<T> and stores its Update and
 * Shutdown delegates under a key made from the owner type and the machine name. Update calls every
 * stored Update each frame. DestroyFsm or Shutdown runs the machines' Shutdown and forgets them.
 */
namespace GameFramework.Fsm
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 有限状态机管理器，每帧轮询状态机的当前状态
    /// </summary>
    internal sealed class FsmManager : FrameworkModule, IFsmManager
    {
        private readonly Dictionary<string, Action<float, float>> m_Updates = new Dictionary<string, Action<float, float>>();
        private readonly Dictionary<string, Action> m_Shutdowns = new Dictionary<string, Action>();

        internal override int Priority => 60;

        private static string Key<T>(string name)
        {
            // Example: T = IProcedureManager with name "" gives the key "IProcedureManager.".
            // Machines of different owner types may therefore share a name.
            return typeof(T).FullName + "." + name;
        }

        public Fsm<T> CreateFsm<T>(string name, params FsmState<T>[] states) where T : class
        {
            string key = Key<T>(name);
            Fsm<T> fsm = new Fsm<T>(name, states);
            // Dictionary.Add throws ArgumentException for an existing key, so a second machine
            // with the same owner type and name cannot be registered.
            m_Updates.Add(key, fsm.Update);
            m_Shutdowns.Add(key, fsm.Shutdown);
            return fsm;
        }

        public void DestroyFsm<T>(string name) where T : class
        {
            string key = Key<T>(name);
            if (m_Shutdowns.TryGetValue(key, out Action shutdown))
            {
                shutdown();
                m_Updates.Remove(key);
                m_Shutdowns.Remove(key);
            }
        }

        internal override void Update(float elapseSeconds, float realElapseSeconds)
        {
            // Iterates a copy so a state's OnUpdate can create or destroy machines without
            // breaking the enumeration.
            foreach (Action<float, float> update in new List<Action<float, float>>(m_Updates.Values))
            {
                update(elapseSeconds, realElapseSeconds);
            }
        }

        internal override void Shutdown()
        {
            foreach (Action shutdown in new List<Action>(m_Shutdowns.Values))
            {
                shutdown();
            }
            m_Updates.Clear();
            m_Shutdowns.Clear();
        }
    }
}
