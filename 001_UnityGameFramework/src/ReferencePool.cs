using System;
using System.Collections.Generic;

/// <summary>
/// 引用池。
/// </summary>
public static class ReferencePool
{
    private static readonly Dictionary<Type, Queue<object>> s_ReferenceCollections = new Dictionary<Type, Queue<object>>();

    /// <summary>
    /// 清除所有引用池。
    /// </summary>
    public static void ClearAll()
    {
        lock (s_ReferenceCollections)
        {
            s_ReferenceCollections.Clear();
        }
    }
}
