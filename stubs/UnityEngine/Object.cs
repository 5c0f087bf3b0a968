// Stand-in for UnityEngine.Object (Unity engine): the base of every engine object. A destroyed
// object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Ids count up from 1 in creation order, while Unity's runtime-created objects get
        /// negative instance ids.
        /// </summary>
        private static int s_NextId = 1;
        [NonSerialized] private readonly int m_InstanceId = s_NextId++;
        [NonSerialized] internal bool m_Destroyed;

        private string m_Name = string.Empty;

        public virtual string name { get => m_Name; set => m_Name = value; }


        public static implicit operator bool(Object o) => !IsDead(o);

        private static bool IsDead(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsDead(a) && IsDead(b)) return true;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() => m_InstanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays);

        public static void Destroy(Object obj) => PlayerLoop.Destroy(obj);

        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);


        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list.ToArray();
        }
    }

}
