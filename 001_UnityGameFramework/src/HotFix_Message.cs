/// <summary>
/// Message handler that forwards each received MessageBase to the Action given at construction. It
/// registers with the framework's message module for the ids set through SetMsgs.
/// </summary>
public class HotFix_Message : IMessageHandler
{
    private System.Action<MessageBase> m_HandleMessageAction;
    private ushort[] m_Msgs = new ushort[0];
    public HotFix_Message(System.Action<MessageBase> handleMessageAction)
    {
        m_HandleMessageAction = handleMessageAction;
    }
    public void Regis()
    {
        if (Framework.Message)
        {
            // Registration uses the ids held at this moment, and Unregis also uses whatever ids
            // are current. Calling SetMsgs between the two therefore unregisters different ids.
            Framework.Message.RegisMsg(this, m_Msgs);
        }
    }

    public void Unregis()
    {
        if (Framework.Message)
        {
            Framework.Message.UnRegisMsg(this, m_Msgs);
        }
    }

    public ushort[] GetMsgs()
    {
        return m_Msgs;
    }

    public void SetMsgs(ushort[] msgs)
    {
        m_Msgs = msgs;
    }

    public void HandleMessage(MessageBase msg)
    {
        m_HandleMessageAction?.Invoke(msg);
    }
}
