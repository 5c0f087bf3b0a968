// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime
// listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> m_Listeners = new List<UnityAction>();

        private List<UnityAction> Listeners => m_Listeners ?? (m_Listeners = new List<UnityAction>());

        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveListener(UnityAction call) => Listeners.Remove(call);
        public void RemoveAllListeners() => Listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction a in Listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        private List<UnityAction<T0>> Listeners => m_Listeners ?? (m_Listeners = new List<UnityAction<T0>>());

        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);
        public void RemoveAllListeners() => Listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Listeners.ToArray()) a(arg0);
        }
    }
}
