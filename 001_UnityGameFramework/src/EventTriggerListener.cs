/*
 * Turns UGUI pointer callbacks on a GameObject into assignable delegates and builds a double click
 * out of two clicks that are close in unscaled time. Get attaches the component only when it is
 * missing, so handlers set through any Get call land on the same instance.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 指针事件监听：点击、按下、抬起、移出、双击
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// 两次点击算作双击的最长间隔（秒）
    /// </summary>
    private const float DoubleClickInterval = 0.3f;

    public Action<PointerEventData> onClick;
    public Action<PointerEventData> onDown;
    public Action<PointerEventData> onUp;
    public Action<PointerEventData> onExit;
    public Action<PointerEventData> onDoubleClick;

    /// <summary>
    /// Starts at negative infinity so the very first click can never count as the second half of a
    /// double click.
    /// </summary>
    private float m_LastClickTime = float.NegativeInfinity;

    /// <summary>
    /// 获取物体上的监听，没有则添加
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    /// <summary>
    /// 获取组件所在物体上的监听，没有则添加
    /// </summary>
    public static EventTriggerListener Get(Component component)
    {
        return Get(component.gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(eventData);
        // Trace: clicks at 1.0 and 1.2 s are 0.2 apart, which is within 0.3, so the second click
        // fires onClick and then onDoubleClick. The timestamp then resets, so a third click at 1.4
        // starts a new pair. Unscaled time keeps this working while Time.timeScale is 0.
        if (Time.unscaledTime - m_LastClickTime <= DoubleClickInterval)
        {
            m_LastClickTime = float.NegativeInfinity;
            onDoubleClick?.Invoke(eventData);
        }
        else
        {
            m_LastClickTime = Time.unscaledTime;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onDown?.Invoke(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onUp?.Invoke(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onExit?.Invoke(eventData);
    }
}
