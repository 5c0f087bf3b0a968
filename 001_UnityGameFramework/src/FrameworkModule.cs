/// <summary>
/// 框架模块基类。
/// </summary>
internal abstract class FrameworkModule
{
    /// <summary>
    /// 初始化游戏框架模块的新实例。
    /// </summary>
    protected FrameworkModule()
    {

    }

    /// <summary>
    /// 轮询游戏框架模块。
    /// </summary>
    /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
    /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
    internal abstract void Update(float elapseSeconds, float realElapseSeconds);

    /// <summary>
    /// 关闭并清理游戏框架模块。
    /// </summary>
    internal abstract void Shutdown();

    /// <summary>
    /// 获取游戏框架模块优先级。
    /// </summary>
    /// <remarks>优先级较高的模块会优先轮询，并且关闭操作会后进行。</remarks>
    internal virtual int Priority => 0;
}
