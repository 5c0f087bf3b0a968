using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI事件监听：挂在物体上，把点击转给委托。
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public Action<PointerEventData> onClick;

    /// <summary>
    /// 获取物体上的监听，没有则添加
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        return go.GetOrAddComponent<EventTriggerListener>();
    }

    public static EventTriggerListener Get(Component component)
    {
        return Get(component.gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(eventData);
    }
}
