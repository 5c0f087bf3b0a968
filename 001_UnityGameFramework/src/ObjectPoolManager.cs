/*
 * Keeps pooled IObject instances grouped by name. Every lookup goes through Alive, which first
 * prunes entries that IsNull flags and then returns a copy, so callbacks may change the pool
 * during a loop. Nothing is created here: Acquire returns an existing match or null, and the
 * caller registers new objects with AddObject.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 对象池管理器，按名字缓存对象
/// </summary>
internal sealed class ObjectPoolManager : FrameworkModule, IObjectPoolManager
{
    private readonly Dictionary<string, List<IObject>> m_Objects = new Dictionary<string, List<IObject>>();

    public string GetInfomation()
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<string, List<IObject>> pair in m_Objects)
        {
            int dormant = 0;
            foreach (IObject obj in Alive(pair.Key))
            {
                if (obj.IsDormant)
                {
                    dormant++;
                }
            }
            // Example line: "Hero: 3 (dormant 1)". The count is read after Alive has pruned the
            // list.
            builder.AppendFormat("{0}: {1} (dormant {2})\n", pair.Key, pair.Value.Count, dormant);
        }
        return builder.ToString();
    }

    public void AddObject(string objectName, IObject obj)
    {
        // The name is set even when obj is already listed, so an object added under two names
        // carries the last one.
        obj.SetName(objectName);
        if (!m_Objects.TryGetValue(objectName, out List<IObject> list))
        {
            list = new List<IObject>();
            m_Objects.Add(objectName, list);
        }
        if (!list.Contains(obj))
        {
            list.Add(obj);
        }
    }

    /// <summary>
    /// Single/Normal/Build复用已有的唯一对象（无论是否在用），Multi/UI复用休眠的对象；没有返回null
    /// </summary>
    public IObject Acquire(string objectName, AcquireObjectType acquireObjectType)
    {
        foreach (IObject obj in Alive(objectName))
        {
            // Trace with live objects [A in use, B dormant]: Multi or UI returns B; Single, Normal
            // or Build return A, the first live object.
            bool onlyDormant = acquireObjectType == AcquireObjectType.Multi || acquireObjectType == AcquireObjectType.UI;
            if (!onlyDormant || obj.IsDormant)
            {
                return obj;
            }
        }
        return null;
    }

    public void Recycle(string objectName)
    {
        foreach (IObject obj in Alive(objectName))
        {
            if (!obj.IsDormant)
            {
                obj.OnClose();
            }
        }
    }

    public void Recycle(IObject obj)
    {
        // Closes the object whether or not it is dormant and whether or not the pool holds it.
        if (!obj.IsNull())
        {
            obj.OnClose();
        }
    }

    public void DestroyObject(string objectName)
    {
        foreach (IObject obj in Alive(objectName))
        {
            obj.OnDes();
        }
        m_Objects.Remove(objectName);
    }

    public void DestroyObject(IObject obj)
    {
        if (obj.IsNull())
        {
            return;
        }
        // Removes obj from every name's list, not only its own, before calling OnDes.
        foreach (List<IObject> list in m_Objects.Values)
        {
            list.Remove(obj);
        }
        obj.OnDes();
    }

    /// <summary>
    /// 该名字下还存在的对象（已销毁的被移除）
    /// </summary>
    private List<IObject> Alive(string objectName)
    {
        if (!m_Objects.TryGetValue(objectName, out List<IObject> list))
        {
            return new List<IObject>();
        }
        list.RemoveAll(o => o.IsNull());
        return new List<IObject>(list);
    }

    internal override void Shutdown()
    {
        // Drops all references without calling OnDes on any object.
        m_Objects.Clear();
    }

    internal override void Update(float elapseSeconds, float realElapseSeconds)
    {
    }
}
