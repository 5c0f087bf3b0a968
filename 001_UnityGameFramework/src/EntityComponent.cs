/*
 * Unity component that fronts the entity assistant module taken from FrameworkEntry. Awake
 * registers each child's DefaultEntityGroup with the assistant, creates the two XML loader helpers
 * from type names by reflection and hands them to the assistant's Initialize. Start waits for the
 * end of the frame and then loads the assigned config asset, reading group data before entity
 * data. Every open call goes through InternalOpenEntity, which asks the assistant to open by name
 * and supplies a factory that instantiates through the resource module. The group variants then
 * attach the result with the entity's own OnAddToGroup, and most other members forward straight to
 * the assistant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实体组件
/// </summary>
[DisallowMultipleComponent]
public sealed class EntityComponent : UnityFrameworkComponent
{
    /// <summary>
    /// 实体辅助器
    /// </summary>
    IEntityAssistant m_EntityAssistant = null;
    /// <summary>
    /// 实体信息辅助器类名
    /// </summary>
    [SerializeField]
    private string m_LoadEntityInfoHelperName = "DefaultLoadEntityInfoHelper";

    /// <summary>
    /// 实体组辅助器类名
    /// </summary>
    [SerializeField]
    private string m_LoadEntityGroupHelperName = "DefaultLoadEntityGroupHelper";

    /// <summary>
    /// Loaded automatically in Start when set; if left empty, LoadEntityConfig has to be called by
    /// other code.
    /// </summary>
    public TextAsset textAsset;

    protected override void Awake()
    {
        base.Awake();

        // If the module is missing, Awake stops here and m_EntityAssistant stays null, yet every
        // public method below dereferences it.
        m_EntityAssistant = FrameworkEntry.GetModule<IEntityAssistant>();

        if (m_EntityAssistant == null)
        {
            Debug.LogError("entity assistant is invalid");
            return;
        }
        //调用实体辅助器的生成方法，生成默认实体组
        for (int i = 0; i < transform.childCount; i++)
        {
            // Each direct child must carry a DefaultEntityGroup, which is registered using the
            // child object's name for both name arguments. A child without one throws, which also
            // stops the helper setup below.
            DefaultEntityGroup entityGroup = transform.GetChild(i).GetComponent<DefaultEntityGroup>();
            if (entityGroup)
            {
                m_EntityAssistant.CreateEntityGroup(entityGroup.name, entityGroup.name, entityGroup);
            }
            else
            {
                throw new Exception("UIGroup script is not find in group !" + transform.GetChild(i).name);
            }
        }

        // Type.GetType with a name that is not assembly-qualified only finds types in the calling
        // assembly or the core library; a failed lookup returns null.
        var loadEntityInfoHelperType = Type.GetType(m_LoadEntityInfoHelperName);
        var loadEntityGroupHelperType = Type.GetType(m_LoadEntityGroupHelperName);

        ILoadEntityInfoHelper loadEntityInfoHelper = null;
        ILoadEntityGroupHelper loadEntityGroupHelper = null;

        if (loadEntityInfoHelperType != null)
        {
            // Activator needs a public parameterless constructor. A type that does not implement
            // the interface becomes null through `as` and is caught by the check below.
            loadEntityInfoHelper = Activator.CreateInstance(loadEntityInfoHelperType) as ILoadEntityInfoHelper;
        }

        if (loadEntityGroupHelperType != null)
        {
            loadEntityGroupHelper = Activator.CreateInstance(loadEntityGroupHelperType) as ILoadEntityGroupHelper;
        }

        if (loadEntityInfoHelper == null || loadEntityGroupHelper == null)
        {
            Debug.LogError("helper is invalid");
            return;
        }
        // This runs in Awake so the assistant has both helpers before Start loads the config
        // through them.
        m_EntityAssistant.Initialize(loadEntityInfoHelper, loadEntityGroupHelper);
    }
    // Use this for initialization
    IEnumerator Start()
    {
        // Loading is deferred to the end of the frame in which Start runs, after the other
        // components started in that frame.
        yield return new WaitForEndOfFrame();
        if (textAsset)
        {
            LoadEntityConfig(textAsset);
        }
    }
    /// <summary>
    /// 加载Entity配置信息
    /// </summary>
    /// <param name="o"></param>
    public void LoadEntityConfig(object o)
    {
        // Both calls receive the same object, so one XML file supplies both the group list and the
        // entity list. The groups are read first.
        m_EntityAssistant.LoadEntityGroupInfo(o);
        m_EntityAssistant.LoadEntityInfo(o);
    }
    /// <summary>
    /// 获取实体组
    /// </summary>
    /// <param name="entityGroupName">实体组名称</param>
    /// <returns></returns>
    public IEntityGroup GetEntityGroup(string entityGroupName)
    {
        return m_EntityAssistant.GetEntityGroup(entityGroupName);
    }
    /// <summary>
    /// 打开实体组
    /// </summary>
    /// <param name="entityGroupName">实体组名称</param>
    public void OpenEntityGroup(string entityGroupName)
    {
        m_EntityAssistant.OpenEntityGroup(entityGroupName);
    }
    /// <summary>
    /// 关闭实体组
    /// </summary>
    /// <param name="entityGroupName"></param>
    public void CloseEntityGroup(string entityGroupName)
    {
        m_EntityAssistant.CloseEntityGroup(entityGroupName);
    }
    /// <summary>
    /// Each group's OnClose is called directly instead of going through the assistant's
    /// CloseEntityGroup by name.
    /// </summary>
    public void CloseAllEntityGroup()
    {
        List<IEntityGroup> entityGroups = m_EntityAssistant.GetAllGroup();
        for (int i = 0; i < entityGroups.Count; i++)
        {
            entityGroups[i].OnClose();
        }
    }
    public List<IEntityGroup> GetAllGroup()
    {
        return m_EntityAssistant.GetAllGroup();
    }
    /// <summary>
    /// 获取实体配置
    /// </summary>
    /// <param name="entityName"></param>
    /// <returns></returns>
    public IEntityInfo GetEntityInfo(string entityName)
    {
        return m_EntityAssistant.GetEntityInfo(entityName);
    }
    /// <summary>
    /// 打开实体
    /// </summary>
    /// <param name="entityName"></param>
    public T OpenEntity<T>(string entityName, AcquireObjectType acquireEntityType = AcquireObjectType.Multi) where T : UnityEngine.Object
    {
        // A null or empty name returns null without logging, whereas a failed open below logs an
        // error.
        if (entityName.IsNullOrEmpty())
        {
            return null;
        }
        IEntity entity = InternalOpenEntity(entityName, acquireEntityType);
        if (entity != null)
        {
            // GetComponent returns null when the instantiated target lacks T, and no error is
            // logged in that case.
            return entity.Target.GetComponent<T>();
        }
        Debug.LogError("load entity faild: " + entityName);
        return null;
    }
    /// <summary>
    /// 打开实体到默认组
    /// </summary>
    /// <param name="entityName"></param>
    public T OpenEntityInDefaultGroup<T>(string entityName = "", AcquireObjectType acquireEntityType = AcquireObjectType.Multi) where T : UnityEngine.Object
    {
        //如果实例名称为空，则以泛型的名称当作名字使用
        if (entityName.IsNullOrEmpty())
        {
            // Example: OpenEntityInDefaultGroup<Player>() opens the entity whose configured name
            // is "Player".
            entityName = typeof(T).Name;
        }

        IEntity entity = InternalOpenEntity(entityName, acquireEntityType);
        if (entity != null)
        {
            // The default group is the one named by GroupName in the entity's loaded config, not
            // by the name used to open it.
            MoveEntityToDefaultGroup(entity);

            return entity.Target.GetComponent<T>();
        }

        Debug.LogError("load entity faild: " + entityName);
        return null;
    }

    /// <summary>
    /// 打开实体
    /// </summary>
    /// <param name="entityName"></param>
    public void OpenEntity(string entityName, AcquireObjectType acquireEntityType = AcquireObjectType.Multi)
    {
        // An empty name is ignored silently, and the opened entity is not returned to the caller.
        if (entityName.IsNullOrEmpty())
        {
            return;
        }
        InternalOpenEntity(entityName, acquireEntityType);
    }

    /// <summary>
    /// 打开实体到默认组
    /// </summary>
    /// <param name="entityName"></param>
    public void OpenEntityInDefaultGroup(string entityName, AcquireObjectType acquireEntityType = AcquireObjectType.Multi)
    {
        if (entityName.IsNullOrEmpty())
        {
            return;
        }
        IEntity entity = InternalOpenEntity(entityName, acquireEntityType);
        if (entity != null)
        {
            MoveEntityToDefaultGroup(entity);
        }
    }
    /// <summary>
    /// 打开实体到指定组
    /// </summary>
    /// <param name="entityName"></param>
    /// <param name="groupName"></param>
    public void OpenEntityInGroup(string entityName, string groupName, AcquireObjectType acquireEntityType = AcquireObjectType.Multi)
    {
        if (entityName.IsNullOrEmpty())
        {
            return;
        }
        IEntity entity = InternalOpenEntity(entityName, acquireEntityType);
        if (entity != null)
        {
            // An unknown group name logs "entityGroup is invalid" and leaves the entity open but
            // unmoved.
            MoveEntityToGroup(entity, groupName);
        }
    }
    /// <summary>
    /// 打开实体到指定组
    /// </summary>
    /// <param name="entityName"></param>
    /// <param name="groupName"></param>
    public T OpenEntityInGroup<T>(string entityName, string groupName, AcquireObjectType acquireEntityType = AcquireObjectType.Multi) where T : UnityEngine.Object
    {
        if (entityName.IsNullOrEmpty())
        {
            return null;
        }
        IEntity entity = InternalOpenEntity(entityName, acquireEntityType);
        if (entity != null)
        {
            MoveEntityToGroup(entity, groupName);

            return entity.Target.GetComponent<T>();
        }
        else
        {
            Debug.LogError("load entity faild: " + entityName);
            return null;
        }
    }

    /// <summary>
    /// 实体移动到默认组
    /// </summary>
    /// <param name="entity"></param>
    public void MoveEntityToDefaultGroup(IEntity entity)
    {
        if (entity == null)
        {
            Debug.LogError("entity is invalid");
            return;
        }
        // The entity's config is looked up by entity.Name. A missing config or an unknown group
        // name does nothing and logs nothing.
        var entityExtraInfo = GetEntityInfo(entity.Name);
        if (entityExtraInfo != null)
        {
            var entityGroup = GetEntityGroup(entityExtraInfo.GroupName);
            if (entityGroup != null)
            {
                MoveEntityToGroup(entity, entityGroup);
            }
        }
    }
    /// <summary>
    /// 实体移动到指定组
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="entityGroup"></param>
    public void MoveEntityToGroup(IEntity entity, IEntityGroup entityGroup)
    {
        if (entity == null)
        {
            Debug.LogError("entity is invalid");
            return;
        }
        if (entityGroup == null)
        {
            Debug.LogError("entityGroup is invalid");
            return;
        }
        // The entity performs the move itself; this method only validates both arguments.
        entity.OnAddToGroup(entityGroup);
    }

    /// <summary>
    /// 实体移动到指定组
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="groupName"></param>
    public void MoveEntityToGroup(IEntity entity, string groupName)
    {
        var entityGroup = GetEntityGroup(groupName);
        MoveEntityToGroup(entity, entityGroup);
    }

    /// <summary>
    /// 关闭实体
    /// </summary>
    /// <param name="entityName"></param>
    public void CloseEntity(string entityName)
    {
        m_EntityAssistant.CloseEntity(entityName);
    }

    /// <summary>
    /// 关闭实体
    /// </summary>
    /// <param name="entity"></param>
    public void CloseEntity(IEntity entity)
    {

        // A null entity is ignored here, while the name overload above passes its argument
        // straight to the assistant.
        if (entity == null)
        {
            return;
        }
        m_EntityAssistant.CloseEntity(entity);
    }
    /// <summary>
    /// 移除实体
    /// </summary>
    /// <param name="entityName"></param>
    public void RemoveEntity(string entityName)
    {
        m_EntityAssistant.RemoveEntity(entityName);
    }
    /// <summary>
    /// 移除实体
    /// </summary>
    /// <param name="entity"></param>
    public void RemoveEntity(IEntity entity)
    {
        // A null entity returns without logging, in the same way as CloseEntity.
        if (entity == null)
        {
            return;
        }

        m_EntityAssistant.RemoveEntity(entity);
    }
    /// <summary>
    /// 内部打开实体
    /// </summary>
    /// <param name="entityName"></param>
    /// <param name="acquireObjectType"></param>
    /// <returns></returns>
    private IEntity InternalOpenEntity(string entityName, AcquireObjectType acquireObjectType)
    {
        // The assistant decides when to call the factory and with which key x. The factory
        // instantiates a Transform through the resource module and returns its IEntity component,
        // or logs and returns null when instantiation fails.
        return m_EntityAssistant.OpenEntity(entityName, (x) =>
        {
            var entityTransform = Framework.Resource.InternalAcquireInstantiate<Transform>(x);
            if (entityTransform)
            {
                // This is null if the instantiated object has no component implementing IEntity.
                return entityTransform.GetComponent<IEntity>();
            }
            Debug.LogError("load entity faild: " + x);
            return null;

        }, acquireObjectType);
    }
}
