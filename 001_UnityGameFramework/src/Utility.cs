/*
 * Groups static helpers as nested classes: wrappers for string formatting, type lookup and
 * type-relation tests for reflection, and GameObject helpers that create a component on a new
 * object or set how many child objects are shown.
 */
namespace Utility
{
    using System;

    /// <summary>
    /// 字符相关的实用函数。
    /// </summary>
    public static class Text
    {
        public static string Format(string format, object arg0)
        {
            return string.Format(format, arg0);
        }

        public static string Format(string format, object arg0, object arg1)
        {
            return string.Format(format, arg0, arg1);
        }
    }

    /// <summary>
    /// 程序集相关的实用函数。
    /// </summary>
    public static class Assembly
    {
        /// <summary>
        /// 在已加载的程序集中按全名获取类型。
        /// </summary>
        public static Type GetType(string typeName)
        {
            // For a name without an assembly, Type.GetType looks only in the calling assembly and
            // the core library, so every loaded assembly is searched next; the first match wins,
            // and null means no assembly had the type.
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// 类型是否实现了某接口（接口自身不算）。
        /// </summary>
        public static bool DetectDerivedInterface(Type type, Type interfaceType)
        {
            // Example: a class that implements IDisposable, checked against IDisposable, gives
            // true; IDisposable checked against itself, or any class passed as interfaceType,
            // gives false.
            return interfaceType.IsInterface && type != interfaceType && interfaceType.IsAssignableFrom(type);
        }

        /// <summary>
        /// 类型是否就是某类型或派生自某类型。
        /// </summary>
        public static bool CompareBaseType(Type type, Type baseType)
        {
            // IsSubclassOf ignores interfaces, so a class checked against an interface it
            // implements gives false.
            return type == baseType || type.IsSubclassOf(baseType);
        }
    }

    /// <summary>
    /// Unity相关的实用函数。
    /// </summary>
    public static class Unity
    {
        /// <summary>
        /// 新建带T组件的物体
        /// </summary>
        /// <param name="name">物体名称</param>
        /// <param name="parent">父物体</param>
        /// <param name="resetTransform">是否重置本地位置、旋转和缩放</param>
        public static T NewT<T>(string name, UnityEngine.Transform parent = null, bool resetTransform = false) where T : UnityEngine.Component
        {
            UnityEngine.GameObject go = new UnityEngine.GameObject(name);
            T t = go.AddComponent<T>();
            if (parent != null)
            {
                // worldPositionStays is the opposite of resetTransform. Without a reset the object
                // keeps its world pose; with a reset, the local values are overwritten just below
                // anyway.
                go.transform.SetParent(parent, !resetTransform);
            }
            if (resetTransform)
            {
                go.transform.localPosition = UnityEngine.Vector3.zero;
                go.transform.localRotation = UnityEngine.Quaternion.identity;
                go.transform.localScale = UnityEngine.Vector3.one;
            }
            return t;
        }

        /// <summary>
        /// 使holder下前count个子物体激活：不足时在holder下复制template补齐，多余的隐藏。
        /// </summary>
        public static void ReorganizeChildCount(UnityEngine.Transform holder, UnityEngine.Transform template, int count)
        {
            // Example: with 2 children and count 5, three copies are made and all 5 children are
            // active; with 7 children and count 5, the last 2 are hidden; a count of 0 or less
            // hides them all.
            for (int i = holder.childCount; i < count; i++)
            {
                UnityEngine.Object.Instantiate(template.gameObject, holder, false);
            }
            for (int i = 0; i < holder.childCount; i++)
            {
                holder.GetChild(i).gameObject.SetActive(i < count);
            }
        }
    }
}
