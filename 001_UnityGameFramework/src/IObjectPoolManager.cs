/// <summary>
/// 对象池管理器接口
/// </summary>
public interface IObjectPoolManager
{
    /// <summary>
    /// 对象池信息
    /// </summary>
    string GetInfomation();

    /// <summary>
    /// In ObjectPoolManager this also renames obj and ignores a repeated add.
    /// </summary>
    void AddObject(string objectName, IObject obj);

    /// <summary>
    /// 获取一个可复用的对象，没有返回null
    /// </summary>
    IObject Acquire(string objectName, AcquireObjectType acquireObjectType);

    void Recycle(string objectName);

    void Recycle(IObject obj);

    /// <summary>
    /// Destroys every object under the name and forgets the name.
    /// </summary>
    void DestroyObject(string objectName);

    void DestroyObject(IObject obj);
}
