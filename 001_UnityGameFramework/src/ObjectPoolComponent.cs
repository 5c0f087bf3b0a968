/*
 * Fetches the object pool module from FrameworkEntry in Awake. While updateInfomation is set, it
 * copies the manager's GetInfomation text into the public infomation field every frame, so the
 * text can be read in the inspector.
 */
using UnityEngine;

[DisallowMultipleComponent]
public sealed class ObjectPoolComponent : UnityFrameworkComponent
{
    private IObjectPoolManager m_ObjectPoolManager;
    public bool updateInfomation;
    public string infomation;

    protected override void Awake()
    {
        base.Awake();

        m_ObjectPoolManager = FrameworkEntry.GetModule<IObjectPoolManager>();
        if (m_ObjectPoolManager == null)
        {
            Debug.LogError("ObjectPool manager is invalid.");
            return;
        }
    }

    private void Update()
    {
        if(updateInfomation)
        {
            infomation = m_ObjectPoolManager.GetInfomation();
        }
    }
}
