/*
 * Keeps one static list of framework modules, ordered from highest Priority down. GetModule takes
 * an interface type, drops the first letter of its name to find the class, and returns the
 * existing instance or creates and inserts one. Update polls the modules front to back. Shutdown
 * closes them back to front, then empties the list and the reference pool, so a later GetModule
 * starts from scratch.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 启动框架入口模块。
/// </summary>
public static class FrameworkEntry
{
    /// <summary>
    /// Sorted by descending Priority. The order is set only when CreateModule inserts a module.
    /// </summary>
    private static readonly LinkedList<FrameworkModule> s_FrameworkModules = new LinkedList<FrameworkModule>();

    /// <summary>
    /// 框架入口模块轮询。
    /// </summary>
    /// <param name="elapseSeconds"></param>
    /// <param name="realElapseSeconds"></param>
    public static void Update(float elapseSeconds, float realElapseSeconds)
    {
        foreach (FrameworkModule module in s_FrameworkModules)
        {
            module.Update(elapseSeconds, realElapseSeconds);
        }
    }

    /// <summary>
    /// 关闭并清理框架模块
    /// </summary>
    public static void Shutdown()
    {
        // Walking from the tail shuts the highest-priority modules down last, the reverse of the
        // polling order.
        for (LinkedListNode<FrameworkModule> current = s_FrameworkModules.Last; current != null; current = current.Previous)
        {
            current.Value.Shutdown();
        }

        s_FrameworkModules.Clear();
        ReferencePool.ClearAll();
    }

    /// <summary>
    /// 获取游戏框架模块。
    /// </summary>
    /// <typeparam name="T">要获取的游戏框架模块类型。</typeparam>
    /// <returns>要获取的游戏框架模块。</returns>
    public static T GetModule<T>() where T : class
    {
        Type interfaceType = typeof(T);
        // The class name is derived by removing the first character of the interface name, so only
        // interface types are accepted.
        if (!interfaceType.IsInterface )
        {
            throw new Exception(Utility.Text.Format("Get Module 必须是接口。{0}", interfaceType.FullName));
        }

        // For example, interface Game.IEventManager maps to class name Game.EventManager.
        string moduleName = Utility.Text.Format("{0}.{1}", interfaceType.Namespace, interfaceType.Name.Substring(1));
        // Type.GetType with a name that is not assembly-qualified searches only the calling
        // assembly and the core library.
        Type moduleType = Type.GetType(moduleName);
        if (moduleType == null)
        {
            throw new Exception(Utility.Text.Format("找不到 Framework module type '{0}'.", moduleName));
        }

        // If the module class does not implement T, the as cast returns null instead of throwing.
        return GetOrCreateModule(moduleType) as T;
    }

    /// <summary>
    /// 获取或创建游戏框架模块。
    /// </summary>
    /// <param name="moduleType">要获取或创建的游戏框架模块类型。</param>
    /// <returns>要获取或创建的游戏框架模块。</returns>
    private static FrameworkModule GetOrCreateModule(Type moduleType)
    {
        // This is a linear search on the exact runtime type, so each class gets at most one
        // instance.
        foreach (FrameworkModule module in s_FrameworkModules)
        {
            if (module.GetType() == moduleType)
            {
                return module;
            }
        }

        return CreateModule(moduleType);
    }

    /// <summary>
    /// 创建游戏框架模块。
    /// </summary>
    /// <param name="moduleType">要创建的游戏框架模块类型。</param>
    /// <returns>创建的游戏框架模块。</returns>
    private static FrameworkModule CreateModule(Type moduleType)
    {
        // Activator.CreateInstance needs a public parameterless constructor. The cast throws if
        // the type does not derive from FrameworkModule.
        FrameworkModule module = (FrameworkModule)Activator.CreateInstance(moduleType);
        if (module == null)
        {
            throw new Exception(Utility.Text.Format("不能创建 module '{0}'.", moduleType.FullName));
        }

        // The new module is placed before the first module with a strictly lower priority, so
        // equal priorities keep creation order. With priorities [5, 0, 0], a new 0 goes last and a
        // new 3 gives [5, 3, 0, 0].
        LinkedListNode<FrameworkModule> current = s_FrameworkModules.First;
        while (current != null)
        {
            if (module.Priority > current.Value.Priority)
            {
                break;
            }

            current = current.Next;
        }

        if (current != null)
        {
            s_FrameworkModules.AddBefore(current, module);
        }
        else
        {
            s_FrameworkModules.AddLast(module);
        }

        return module;
    }
}
