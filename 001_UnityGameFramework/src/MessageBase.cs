/// <summary>
/// 消息基类
/// </summary>
public class MessageBase
{
    /// <summary>
    /// 消息ID
    /// </summary>
    public ushort MsgID { get; private set; }

    /// <summary>
    /// 消息内容
    /// </summary>
    public object value;

    public MessageBase(ushort msgID)
    {
        MsgID = msgID;
    }
}

/// <summary>
/// 消息处理接口
/// </summary>
public interface IMessageHandler
{
    void HandleMessage(MessageBase msg);
}

/// <summary>
/// 消息管理器接口
/// </summary>
public interface IMessageManager
{
    void RegisMsg(IMessageHandler msgHandler, params ushort[] msgs);

    void UnRegisMsg(IMessageHandler msgHandler, params ushort[] msgs);

    void SendToMsg(MessageBase msg);
}
