/*
 * Scene-side entity group: Initialize stores the group name, OnInit resets the local scale to one,
 * and OnOpen and OnClose activate or deactivate the whole GameObject with its children.
 */
using UnityEngine;

/// <summary>
/// 默认实体组
/// </summary>
public sealed class DefaultEntityGroup : MonoBehaviour, IEntityGroup
{
    private string m_Name;

    /// <summary>
    /// 实体组名称
    /// </summary>
    public string Name => m_Name;

    public void Initialize(string entityGroupName)
    {
        m_Name = entityGroupName;
    }

    public void OnInit()
    {
        transform.localScale = Vector3.one;
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
