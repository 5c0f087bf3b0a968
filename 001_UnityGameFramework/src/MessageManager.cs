/*
 * Publish-subscribe by message ID: handlers register for one or more ushort IDs. SendToMsg calls
 * each handler of the message's ID in registration order, synchronously on the caller.
 */
using System.Collections.Generic;

/// <summary>
/// 消息管理器，按消息ID分发给注册的处理者
/// </summary>
internal sealed class MessageManager : FrameworkModule, IMessageManager
{
    private readonly Dictionary<ushort, List<IMessageHandler>> m_Handlers = new Dictionary<ushort, List<IMessageHandler>>();

    public void RegisMsg(IMessageHandler msgHandler, params ushort[] msgs)
    {
        foreach (ushort id in msgs)
        {
            // A list is created on the first registration for an ID. UnRegisMsg leaves emptied
            // lists in place.
            if (!m_Handlers.TryGetValue(id, out List<IMessageHandler> list))
            {
                list = new List<IMessageHandler>();
                m_Handlers.Add(id, list);
            }
            // A repeated registration is ignored, so a handler runs once per message even if it
            // was registered twice.
            if (!list.Contains(msgHandler))
            {
                list.Add(msgHandler);
            }
        }
    }

    public void UnRegisMsg(IMessageHandler msgHandler, params ushort[] msgs)
    {
        foreach (ushort id in msgs)
        {
            if (m_Handlers.TryGetValue(id, out List<IMessageHandler> list))
            {
                list.Remove(msgHandler);
            }
        }
    }

    public void SendToMsg(MessageBase msg)
    {
        // A message whose ID has no list is dropped without notice.
        if (m_Handlers.TryGetValue(msg.MsgID, out List<IMessageHandler> list))
        {
            // 处理者可能在处理时注销自己，所以遍历副本
            foreach (IMessageHandler handler in list.ToArray())
            {
                handler.HandleMessage(msg);
            }
        }
    }

    internal override void Shutdown()
    {
        m_Handlers.Clear();
    }

    internal override void Update(float elapseSeconds, float realElapseSeconds)
    {
    }
}
