/// <summary>
/// 获取对象的方式
/// </summary>
public enum AcquireObjectType
{
    /// <summary>
    /// 单个实例，重复打开复用同一个
    /// </summary>
    Single,
    /// <summary>
    /// 多个实例，复用休眠的对象，没有则新建
    /// </summary>
    Multi,
    /// <summary>
    /// 复用已有的对象（在用或休眠都复用），没有则新建
    /// </summary>
    Build,
    /// <summary>
    /// 普通界面
    /// </summary>
    Normal,
    /// <summary>
    /// 弹出界面
    /// </summary>
    UI,
}
