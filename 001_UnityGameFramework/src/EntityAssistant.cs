/*
 * Keeps two name-keyed registries, one of entity descriptions and one of entity groups, and opens
 * and closes entities through the object pool manager. Initialize must supply both loader helpers
 * before LoadEntityInfo or LoadEntityGroupInfo is called. Each loader passes its input to a
 * helper, with CreateEntityInfo or CreateEntityGroup as the callback that fills a registry.
 * OpenEntity reuses a pooled object when the pool returns one and otherwise builds one with a
 * caller-supplied factory. CloseEntity and RemoveEntity forward to the pool's recycle and destroy
 * calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实例化管理辅助类
/// </summary>
internal sealed class EntityAssistant : FrameworkModule, IEntityAssistant
{
    /// <summary>
    /// Group name to wrapper; only CreateEntityGroup writes entries, so every stored wrapper holds
    /// a non-null group.
    /// </summary>
    private readonly Dictionary<string, EntityGroup> m_EntityGroupDictionary;

    /// <summary>
    /// Entity name to its description; registering the same name again replaces the earlier entry.
    /// </summary>
    private readonly Dictionary<string, EntityInfo> m_EntityInfoDictionary;

    private IObjectPoolManager m_ObjectPoolManager;

    private ILoadEntityInfoHelper m_LoadEntityInfoHelper;
    private ILoadEntityGroupHelper m_LoadEntityGroupHelper;

    public EntityAssistant()
    {
        m_EntityGroupDictionary = new Dictionary<string, EntityGroup>();
        m_EntityInfoDictionary = new Dictionary<string, EntityInfo>();

        m_LoadEntityInfoHelper = null;
        m_LoadEntityGroupHelper = null;
        // The pool manager is resolved once here and shared by every open, close and remove call,
        // while both helpers stay null until Initialize runs.
        m_ObjectPoolManager = FrameworkEntry.GetModule<IObjectPoolManager>();
    }

    public void Initialize(ILoadEntityInfoHelper loadEntityInfoHelper, ILoadEntityGroupHelper loadEntityGroupHelper)
    {
        m_LoadEntityInfoHelper = loadEntityInfoHelper;
        m_LoadEntityGroupHelper = loadEntityGroupHelper;
    }

    public void LoadEntityInfo(object o)
    {
        // Calling this before Initialize has supplied an info helper throws here rather than
        // inside the helper call.
        if (m_LoadEntityInfoHelper == null)
        {
            throw new NullReferenceException(" LoadEntityInfoHelper is null ");
        }

        m_LoadEntityInfoHelper.LoadEntityInfo(o, CreateEntityInfo);
    }

    public void CreateEntityInfo(string entityName, string addresskey, string defaultGroupName)
    {
        // Building the info first means an empty entity name or default group name throws before
        // the dictionary is touched; the address key is stored unchecked.
        EntityInfo entityInfo = new EntityInfo(entityName, addresskey, defaultGroupName);
        if (m_EntityInfoDictionary.ContainsKey(entityName))
        {
            m_EntityInfoDictionary[entityName] = entityInfo;
        }
        else
        {
            m_EntityInfoDictionary.Add(entityName, entityInfo);
        }
    }

    /// <summary>
    /// 数据表(用于加载实例)实体组名字
    /// </summary>
    /// <param name="o"></param>
    /// <exception cref="NullReferenceException"></exception>
    public void LoadEntityGroupInfo(object o)
    {
        if (m_LoadEntityGroupHelper == null)
        {
            throw new NullReferenceException(" LoadUIGroupInfoHelper is null ");
        }

        m_LoadEntityGroupHelper.LoadEntityGroupInfo(o, CreateEntityGroup);
    }

    /// <summary>
    /// 创建实例管理组
    /// </summary>
    /// <param name="groupName"></param>
    /// <param name="addresskey"></param>
    /// <param name="entityGroup"></param>
    public void CreateEntityGroup(string groupName, string addresskey, IEntityGroup entityGroup)
    {
        EntityGroup group = new EntityGroup(groupName, addresskey, entityGroup);
        // The group is named, initialized and opened before it is registered, so a group reached
        // through GetEntityGroup has already had OnOpen called once; if the wrapper constructor
        // throws, none of these steps run.
        group.Group.Initialize(groupName);
        group.Group.OnInit();
        group.Group.OnOpen();

        // A repeated group name replaces the stored wrapper with the newly opened one.
        if (m_EntityGroupDictionary.ContainsKey(groupName))
        {
            m_EntityGroupDictionary[groupName] = group;
        }
        else
        {
            m_EntityGroupDictionary.Add(groupName, group);
        }
    }

    /// <summary>
    /// 获取实例管理组
    /// </summary>
    /// <param name="entityGroupName"></param>
    /// <returns></returns>
    public IEntityGroup GetEntityGroup(string entityGroupName)
    {
        EntityGroup group;
        if (m_EntityGroupDictionary.TryGetValue(entityGroupName, out group))
        {
            return group.Group;
        }

        // A missing name logs an error and yields null, so callers must check the result.
        Debug.LogError("not group " + entityGroupName);
        return null;
    }

    /// <summary>
    /// 打开管理组
    /// </summary>
    /// <param name="entityGroupName"></param>
    public void OpenEntityGroup(string entityGroupName)
    {
        EntityGroup group;
        // Unlike GetEntityGroup, an unknown name is ignored silently: TryGetValue leaves group
        // null and nothing is opened.
        m_EntityGroupDictionary.TryGetValue(entityGroupName, out group);
        if (group != null)
        {
            group.Group.OnOpen();
        }
    }

    /// <summary>
    /// 关闭管理组
    /// </summary>
    /// <param name="entityGroupName"></param>
    public void CloseEntityGroup(string entityGroupName)
    {
        EntityGroup group;
        // Same silent lookup as OpenEntityGroup, so a registered group can be closed and later
        // reopened by name without being recreated.
        m_EntityGroupDictionary.TryGetValue(entityGroupName, out group);
        if (group != null)
        {
            group.Group.OnClose();
        }
    }

    /// <summary>
    /// 获取所有管理组
    /// </summary>
    /// <returns></returns>
    public List<IEntityGroup> GetAllGroup()
    {
        // A fresh list is built on each call, so changing it does not affect the registry; its
        // order follows the dictionary's enumeration.
        List<IEntityGroup> groups = new List<IEntityGroup>();
        foreach (var item in m_EntityGroupDictionary.Values)
        {
            groups.Add(item.Group);
        }

        return groups;
    }

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <param name="entityName"></param>
    /// <returns></returns>
    public IEntityInfo GetEntityInfo(string entityName)
    {
        EntityInfo info;
        // An unknown name leaves info null, which is returned as is.
        m_EntityInfoDictionary.TryGetValue(entityName, out info);
        return info;
    }

    /// <summary>
    /// 打开实例
    /// </summary>
    /// <param name="entityName"></param>
    /// <param name="func"></param>
    /// <param name="acquireObjectType"></param>
    /// <returns></returns>
    public IEntity OpenEntity(string entityName, Func<string, IEntity> func, AcquireObjectType acquireObjectType = AcquireObjectType.Single)
    {
        IEntity entity = null;
        {
            // The pool is asked first, by entity name, with the acquire type (Single by default)
            // passed through unchanged.
            IObject iobj = m_ObjectPoolManager.Acquire(entityName, acquireObjectType);
            if (iobj != null)//说明可以复用
            {
                // Reused objects skip OnInit, which runs only for objects created through the
                // factory below.
                entity = iobj.Target as IEntity;
            }
            else
            {
                // The factory builds a new entity for the name; a null result ends the call with
                // null before any lifecycle call is made.
                entity = func.Invoke(entityName);
                if (entity == null)
                {
                    return null;
                }

                iobj = entity.IObject;
                iobj.OnInit();
            }

            // OnOpen runs on both paths, so a new object sees OnInit then OnOpen, while a reused
            // one sees only OnOpen.
            iobj.OnOpen();
        }

        return entity;
    }

    /// <summary>
    /// 关闭实例
    /// </summary>
    /// <param name="entityName"></param>
    public void CloseEntity(string entityName)
    {
        // Closing goes through the pool's Recycle by name, whereas RemoveEntity goes through
        // DestroyObject.
        m_ObjectPoolManager.Recycle(entityName);
    }

    /// <summary>
    /// 关闭实例
    /// </summary>
    /// <param name="entity"></param>
    public void CloseEntity(IEntity entity)
    {
        // A null entity returns at once, before entity.IObject would be read.
        if (entity == null)
        {
            return;
        }

        m_ObjectPoolManager.Recycle(entity.IObject);
    }

    /// <summary>
    /// 移除实例
    /// </summary>
    /// <param name="entityName"></param>
    public void RemoveEntity(string entityName)
    {
        m_ObjectPoolManager.DestroyObject(entityName);
    }

    /// <summary>
    /// 移除实例
    /// </summary>
    /// <param name="entity"></param>
    public void RemoveEntity(IEntity entity)
    {
        // Null is ignored here too, so no pool call is made.
        if (entity == null)
        {
            return;
        }

        m_ObjectPoolManager.DestroyObject(entity.IObject);
    }

    internal override void Shutdown()
    {
        
    }

    internal override void Update(float elapseSeconds, float realElapseSeconds)
    {
        
    }

    /// <summary>
    /// 实体组
    /// </summary>
    private sealed class EntityGroup
    {
        private readonly string m_EntityGroupName;

        private readonly string m_EntityGroupAddressKey;
        
        private readonly IEntityGroup m_EntityGroup;
        public EntityGroup(string groupName, string addresskey, IEntityGroup entityGroup)
        {
            // These checks ensure every registered wrapper holds a named, non-null group; the
            // address key may be null.
            if (groupName.IsNullOrEmpty())
            {
                throw new Exception("group name is invalid");
            }

            if (entityGroup == null)
            {
                throw new Exception("entity group is invalid");
            }

            m_EntityGroup = entityGroup;
            m_EntityGroupName = groupName;
            m_EntityGroupAddressKey = addresskey;

        }

        public string Name
        {
            get
            {
                return m_EntityGroupName;
            }
        }

        public string Addresskey
        {
            get
            {
                return m_EntityGroupAddressKey;
            }
        }

        public IEntityGroup Group
        {
            get
            {
                return m_EntityGroup;
            }
        }
    }

    /// <summary>
    /// 实例配置类
    /// </summary>
    private sealed class EntityInfo : IEntityInfo
    {
        private readonly string m_EntityName;
        private readonly string m_EntityAddressKey;
        private readonly string m_DefaultGroupName;

        public EntityInfo(string entityName, string addresskey, string defaultGroupName)
        {
            // Only the entity name and the default group name are required; the address key may be
            // null or empty.
            if (string.IsNullOrEmpty(entityName))
            {
                throw new Exception("entity name is invalid");
            }

            if (string.IsNullOrEmpty(defaultGroupName))
            {
                throw new Exception("groupName is invalid");
            }

            m_EntityName = entityName;
            m_EntityAddressKey = addresskey;
            m_DefaultGroupName = defaultGroupName;
        }

        public string Name
        {
            get
            {
                return m_EntityName;
            }
        }

        public string Addresskey {
        
            get
            {
                return m_EntityAddressKey;
            }
        }

        public string GroupName
        {
            get
            {
                return m_DefaultGroupName;
            }
        }
    }
}
