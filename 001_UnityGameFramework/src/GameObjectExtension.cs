/*
 * Returns the T component already on the GameObject and adds one only when GetComponent finds
 * none, so repeated calls yield the same component.
 */
using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// 获取组件，没有则添加
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }
}
