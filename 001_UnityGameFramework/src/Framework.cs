/*
 * Static registry of framework components: each component passes itself to Register, and the
 * matching property then points at it. A property stays null until its component has registered,
 * so reading it earlier yields null.
 */
using UnityGameFramework.Runtime;

/// <summary>
/// 框架组件入口，每个组件唤醒时登记自己。
/// </summary>
public static class Framework
{
    public static HotFixComponent HotFix { get; private set; }
    public static UIComponent UI { get; private set; }
    public static MessageComponent Message { get; private set; }
    public static MonoComponent Mono { get; private set; }
    public static ResourceComponent Resource { get; private set; }
    public static ProcedureComponent Procedure { get; private set; }
    public static ObjectPoolComponent ObjectPool { get; private set; }
    public static EntityComponent Entity { get; private set; }
    public static SceneComponent Scene { get; private set; }

    /// <summary>
    /// 登记组件
    /// </summary>
    internal static void Register(UnityFrameworkComponent component)
    {
        // The first case that matches the runtime type wins. A later component of the same type
        // overwrites the earlier one, and a component of none of these types is ignored.
        switch (component)
        {
            case HotFixComponent c: HotFix = c; break;
            case UIComponent c: UI = c; break;
            case MessageComponent c: Message = c; break;
            case MonoComponent c: Mono = c; break;
            case ResourceComponent c: Resource = c; break;
            case ProcedureComponent c: Procedure = c; break;
            case ObjectPoolComponent c: ObjectPool = c; break;
            case EntityComponent c: Entity = c; break;
            case SceneComponent c: Scene = c; break;
        }
    }
}
