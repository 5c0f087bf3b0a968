/*
 * Pooled wrapper around a plain GameObject: opening activates it, closing moves it under the
 * pool's transform (or to the scene root when no pool exists) and deactivates it, and IsDormant
 * reads that active flag.
 */
using UnityEngine;

/// <summary>
/// 默认的缓存物体
/// </summary>
public sealed class DefaultObject : MonoBehaviour, IObject
{
    private string m_Name;

    public string Name { get { return m_Name; } }
    public bool IsDormant { get { return !gameObject.activeSelf; } }
    public object Target { get { return this; } }

    public void OnInit()
    {

    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        gameObject.transform.SetParent(Framework.ObjectPool ? Framework.ObjectPool.transform : null);
        gameObject.SetActive(false);
    }

    public void OnDes()
    {
        Destroy(gameObject);
    }

    public void SetName(string objectName)
    {
        m_Name = objectName;
    }
}
