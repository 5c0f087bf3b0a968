/// <summary>
/// 框架关闭时由 FrameworkEntry 调用；本项目没有放进池里的引用，所以无事可做
/// </summary>
public static class ReferencePool
{
    public static void ClearAll()
    {
    }
}
