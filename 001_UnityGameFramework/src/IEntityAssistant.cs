/*
 * Contracts for entity management: an assistant that fills entity and group tables through
 * pluggable loader helpers, creates groups, and opens, closes or removes entities by name or by
 * instance. The file also declares the interfaces that entities, groups and loaded entity info
 * implement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实例管理辅助接口
/// </summary>
public interface IEntityAssistant
{
    void Initialize(ILoadEntityInfoHelper loadEntityInfoHelper, ILoadEntityGroupHelper loadEntityGroupHelper);

    void LoadEntityInfo(object o);

    void LoadEntityGroupInfo(object o);

    void CreateEntityGroup(string groupName, string addresskey, IEntityGroup entityGroup);

    IEntityGroup GetEntityGroup(string entityGroupName);

    void OpenEntityGroup(string entityGroupName);

    void CloseEntityGroup(string entityGroupName);

    List<IEntityGroup> GetAllGroup();

    IEntityInfo GetEntityInfo(string entityName);

    /// <summary>
    /// The factory receives the entity name and returns the IEntity. acquireObjectType defaults to
    /// Single.
    /// </summary>
    IEntity OpenEntity(string entityName, Func<string, IEntity> func, AcquireObjectType acquireObjectType = AcquireObjectType.Single);

    void CloseEntity(string entityName);

    void CloseEntity(IEntity entity);

    void RemoveEntity(string entityName);

    void RemoveEntity(IEntity entity);
}

/// <summary>
/// 实例接口，由使用者的实例脚本实现
/// </summary>
public interface IEntity
{
    string Name { get; }

    MonoBehaviour Target { get; }

    /// <summary>
    /// Links the entity to its pooled IObject.
    /// </summary>
    IObject IObject { get; }

    void OnAddToGroup(IEntityGroup entityGroup);
}

/// <summary>
/// 实例组接口
/// </summary>
public interface IEntityGroup
{
    void Initialize(string entityGroupName);

    void OnInit();

    void OnOpen();

    void OnClose();
}

/// <summary>
/// 实例信息
/// </summary>
public interface IEntityInfo
{
    string Name { get; }

    string GroupName { get; }
}

/// <summary>
/// 读取实例信息
/// </summary>
public interface ILoadEntityInfoHelper
{
    void LoadEntityInfo(object o, Action<string, string, string> loadContent);
}

/// <summary>
/// 读取实例组信息
/// </summary>
public interface ILoadEntityGroupHelper
{
    /// <summary>
    /// The callback's parameters match CreateEntityGroup's (string, string, IEntityGroup), so that
    /// method can be passed as loadContent directly.
    /// </summary>
    void LoadEntityGroupInfo(object o, Action<string, string, IEntityGroup> loadContent);
}
