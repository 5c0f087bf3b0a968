/*
 * Exposes the framework's message module as a Unity component. Awake fetches the IMessageManager
 * from FrameworkEntry, and registering, unregistering and broadcasting are passed straight to it.
 * A null handler is rejected with an exception before registration or removal.
 */
using System;
using UnityEngine;

/// <summary>
/// 消息组件。
/// </summary>
[DisallowMultipleComponent]
public sealed class MessageComponent : UnityFrameworkComponent
{
    private IMessageManager m_MessageManager;

    protected override void Awake()
    {
        base.Awake();

        m_MessageManager = FrameworkEntry.GetModule<IMessageManager>();
        if (m_MessageManager == null)
        {
            Debug.LogError("Message Manager is invalid");
            return;
        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    public void RegisMsg(IMessageHandler msgHandler, params ushort[] msgs)
    {
        if (msgHandler.IsNull())
        {
            throw new Exception("regis msg handler is invalid");
        }

        m_MessageManager.RegisMsg(msgHandler, msgs);
    }

    /// <summary>
    /// 取消注册
    /// </summary>
    public void UnRegisMsg(IMessageHandler msgHandler, params ushort[] msgs)
    {
        if (msgHandler.IsNull())
        {
            throw new Exception("unregis msg handler is invalid");
        }

        m_MessageManager.UnRegisMsg(msgHandler, msgs);
    }

    /// <summary>
    /// 消息广播
    /// </summary>
    public void SendToMsg(MessageBase msg)
    {
        // Unlike registration, broadcasting hands msg to the manager without any check.
        m_MessageManager.SendToMsg(msg);
    }
}
