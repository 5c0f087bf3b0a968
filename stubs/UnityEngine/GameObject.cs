// Stand-in for UnityEngine.GameObject, Component and Behaviour (Unity engine): a GameObject holds
// components, the first of them its Transform; activation runs Awake/OnEnable/OnDisable as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        /// <summary>Prefab assets live outside the scene: nothing of theirs wakes or updates.</summary>
        [NonSerialized] internal bool m_IsAsset;
        /// <summary>Set while a copy or a view file is being built, so its scripts wake only once it is whole.</summary>
        [NonSerialized] internal bool m_Suspended;

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and reports
        /// an error for any other value.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool suspended)
        {
            this.name = name;
            m_IsAsset = PlayerLoop.LoadingAsset;
            m_Suspended = suspended;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            if (!m_IsAsset) PlayerLoop.Register(this);
        }

        public Transform transform => (Transform)m_Components[0];

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        internal bool IsLive => !m_IsAsset && !m_Suspended && !m_Destroyed;

        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            List<GameObject> subtree = new List<GameObject>();
            transform.CollectSubtree(subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
            m_ActiveSelf = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                if (before[i] == go.activeInHierarchy || !go.IsLive) continue;
                if (go.activeInHierarchy) go.Activated();
                else go.Deactivated();
            }
        }

        internal void Activated()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!activeInHierarchy) return;
                if (c is Behaviour b) b.Wake();
            }
        }

        private void Deactivated()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is Behaviour b) b.Sleep();
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transform)) return transform;
                Transform old = transform;
                Transform t = (Transform)Activator.CreateInstance(componentType, true);
                t.m_GameObject = this;
                t.TakeOver(old);
                m_Components[0] = t;
                return t;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && typeof(Component).IsAssignableFrom(needed) && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (IsLive && activeInHierarchy && c is Behaviour b) b.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<GameObject> subtree = new List<GameObject>();
            transform.CollectSubtree(subtree);
            List<T> list = new List<T>();
            foreach (GameObject go in subtree)
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // This walk also checks inactive parents, unlike Unity's GetComponentInParent without
            // includeInactive, which looks only at active GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public override string ToString() => (m_GameObject != null ? m_GameObject.name : "") + " (" + GetType().FullName + ")";
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnabledCalled;
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject == null || !gameObject.IsLive || !gameObject.activeInHierarchy || !m_Awoken) return;
                if (value) Wake();
                else Sleep();
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        /// <summary>Awake once, then OnEnable when enabled, as Unity does on activation.</summary>
        internal void Wake()
        {
            if (m_Destroyed) return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                PlayerLoop.Call(this, "Awake");
                PlayerLoop.Track(this);
            }
            if (m_Enabled && !m_EnabledCalled && gameObject.activeInHierarchy)
            {
                m_EnabledCalled = true;
                PlayerLoop.Call(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!m_EnabledCalled) return;
            m_EnabledCalled = false;
            PlayerLoop.Call(this, "OnDisable");
        }
    }
}
