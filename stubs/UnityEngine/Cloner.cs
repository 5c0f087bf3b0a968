// Instantiate in the stand-in for the Unity engine: copies a GameObject hierarchy with its
// components and serialized fields, pointing references inside the hierarchy at the copies, then
// wakes the copy's scripts as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly s_StandIns = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                // An Object that is neither a GameObject nor a Component goes through CopyPlain,
                // so its private fields without [SerializeField] are copied too, unlike Unity's
                // Instantiate, which copies only serialized fields.
                Object copy = (Object)CopyPlain(original, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool wasLoading = PlayerLoop.LoadingAsset;
            PlayerLoop.LoadingAsset = false;
            GameObject root;
            try
            {
                root = CopyHierarchy(sourceRoot, map);
            }
            finally
            {
                PlayerLoop.LoadingAsset = wasLoading;
            }
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            Wake(root);
            return original is GameObject ? root : (Object)map[original];
        }

        /// <summary>Lets a hierarchy built while suspended take part in the scene: its active scripts wake.</summary>
        internal static void Wake(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            root.transform.CollectSubtree(all);
            foreach (GameObject go in all) go.m_Suspended = false;
            foreach (GameObject go in all)
            {
                if (go.IsLive && go.activeInHierarchy) go.Activated();
            }
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component cc;
                if (c is Transform)
                {
                    cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_GameObject = copy;
                    copy.m_Components[0] = cc;
                }
                else
                {
                    cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_GameObject = copy;
                    copy.m_Components.Add(cc);
                }
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
                PlayerLoop.HierarchyChanged(childCopy.transform, false);
            }
            return copy;
        }

        /// <summary>Copies what Unity would serialize: public fields and [SerializeField] ones; all fields of the engine's own types.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == s_StandIns) return true;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsValueType) return value;
            if ((type.Attributes & TypeAttributes.Serializable) != 0 || type.Assembly == s_StandIns) return CopyPlain(value, map);
            return value;
        }

        /// <summary>
        /// Copies every instance field not marked [NonSerialized], private ones included, where
        /// Unity serializes only public and [SerializeField] fields of a [Serializable] class. The
        /// map also hands back the same copy for an object met twice, so shared references and
        /// cycles survive, where Unity copies such a class by value at each field.
        /// </summary>
        private static object CopyPlain(object source, Dictionary<object, object> map)
        {
            if (map.TryGetValue(source, out object done)) return done;
            Type type = source.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            map[source] = copy;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
            return copy;
        }
    }
}
