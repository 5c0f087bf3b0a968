/// <summary>
/// 可缓存对象接口
/// </summary>
public interface IObject
{
    string Name { get; }

    /// <summary>
    /// 是否休眠（可复用）
    /// </summary>
    bool IsDormant { get; }

    object Target { get; }

    void OnInit();

    void OnOpen();

    void OnClose();

    void OnDes();

    void SetName(string objectName);
}
