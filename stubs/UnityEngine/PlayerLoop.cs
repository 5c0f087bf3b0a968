// The engine's player loop, in the stand-in for the Unity engine: it wakes, starts and updates the
// scripts, runs their coroutines and destroys objects at the end of each frame. Time advances by a
// fixed step per frame, so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Object> s_ToDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Actions the host runs at the start of a frame (input, the event system).</summary>
        public static event Action BeforeUpdate;

        private static readonly List<Action> s_Later = new List<Action>();

        /// <summary>Runs an action at the start of the next frame (asynchronous loads complete so).</summary>
        public static void Later(Action action) => s_Later.Add(action);

        /// <summary>Set while prefab assets are built: their objects stay outside the scene.</summary>
        public static bool LoadingAsset { get; set; }

        public static bool Quitting { get; private set; }

        internal static void Register(GameObject go)
        {
            s_Roots.Add(go);
        }

        internal static void Track(Behaviour b)
        {
            s_Behaviours.Add(b);
        }

        internal static int RootIndex(Transform t) => s_Roots.IndexOf(t.gameObject);

        /// <summary>Keeps the root list and activation in step after a parent change.</summary>
        internal static void HierarchyChanged(Transform t, bool wasActive)
        {
            GameObject go = t.gameObject;
            if (go.m_IsAsset) return;
            s_Roots.Remove(go);
            if (t.parent == null && !go.m_Destroyed) s_Roots.Add(go);
            if (!go.IsLive) return;
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive) return;
            List<GameObject> subtree = new List<GameObject>();
            t.CollectSubtree(subtree);
            foreach (GameObject g in subtree)
            {
                if (!g.m_ActiveSelf) continue;
                if (isActive) g.Activated();
                else
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is Behaviour b) b.Sleep();
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>Every live object, roots first, each followed by its children.</summary>
        public static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.m_Destroyed && !root.m_Suspended) root.transform.CollectSubtree(list);
            }
            return list;
        }

        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>Calls a script message by name (private ones too, as Unity does), if the script has it.</summary>
        public static object Call(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && method != "StartCoroutine")
                {
                    if (method == "Start" || method == "Awake" || method == "OnEnable" || method.StartsWith("On", StringComparison.Ordinal))
                    {
                        mb.StartCoroutine(routine);
                        return null;
                    }
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string method, int argCount)
        {
            if (s_Methods.TryGetValue((type, method + argCount), out MethodInfo found)) return found;
            MethodInfo result = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && result == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method && (m.GetParameters().Length == argCount || m.GetParameters().Length == 0) && !m.IsGenericMethodDefinition)
                    {
                        result = m;
                        if (m.GetParameters().Length == argCount) break;
                    }
                }
            }
            s_Methods[(type, method + argCount)] = result;
            return result;
        }

        /// <summary>Runs frames until the given number have passed.</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until the given number of seconds of game time have passed.</summary>
        public static void RunSeconds(float seconds)
        {
            double end = Time.timeAsDouble + seconds;
            while (Time.timeAsDouble < end - 1e-6) Frame();
        }

        /// <summary>One frame: start, update, coroutines, late update, end of frame, destruction.</summary>
        public static void Frame()
        {
            Time.Advance();
            Action[] later = s_Later.ToArray();
            s_Later.Clear();
            foreach (Action a in later) a();
            BeforeUpdate?.Invoke();
            Behaviour[] live = Alive();
            foreach (Behaviour b in live)
            {
                if (b.m_Started || !Runs(b)) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
            live = Alive();
            foreach (Behaviour b in live)
            {
                if (b.m_Started && Runs(b)) Call(b, "FixedUpdate");
            }
            foreach (Behaviour b in live)
            {
                if (b.m_Started && Runs(b)) Call(b, "Update");
            }
            RunCoroutines(false);
            foreach (Behaviour b in Alive())
            {
                if (b.m_Started && Runs(b)) Call(b, "LateUpdate");
            }
            RunCoroutines(true);
            DestroyDue();
        }

        private static bool Runs(Behaviour b) => !b.m_Destroyed && b.enabled && b.gameObject != null && b.gameObject.IsLive && b.gameObject.activeInHierarchy;

        private static Behaviour[] Alive()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            return s_Behaviours.ToArray();
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Behaviour b in Alive())
            {
                if (!(b is MonoBehaviour mb) || mb.m_Coroutines.Count == 0) continue;
                foreach (Coroutine c in mb.m_Coroutines.ToArray())
                {
                    if (c.Ready(endOfFrame)) c.Step();
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            s_ToDestroy.Add(obj);
        }

        private static void DestroyDue()
        {
            Object[] due = s_ToDestroy.ToArray();
            s_ToDestroy.Clear();
            foreach (Object obj in due) DestroyNow(obj);
        }

        /// <summary>OnDisable and OnDestroy on every script of the object, then it counts as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> subtree = new List<GameObject>();
                go.transform.CollectSubtree(subtree);
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
                    g.m_Destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
                s_Roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Behaviour b)
            {
                b.Sleep();
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                if (b.m_Awoken) Call(b, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        /// <summary>Quits as the application would: OnApplicationQuit reaches every script, then all is destroyed.</summary>
        public static void Quit()
        {
            if (Quitting) return;
            Quitting = true;
            foreach (Behaviour b in Alive())
            {
                if (!b.m_Destroyed && b.gameObject.IsLive) Call(b, "OnApplicationQuit");
            }
            Application.RaiseQuitting();
            PlayerPrefs.Save();
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
        }

        /// <summary>Empties the scene and restarts time, so that a host can start again from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_ToDestroy.Clear();
            s_Later.Clear();
            Quitting = false;
            Time.Restart();
        }
    }
}
