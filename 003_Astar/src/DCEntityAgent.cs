using System;
using Unity.Entities;
using Object = UnityEngine.Object;
using UnityEngine;
/// <summary>
/// 代理器：用于为基础实体类型，添加、移除组件属性<br/>
/// 主要用来开发自定义功能，有时候也可以帮助我们省略一些功能代码<br/>
/// 所有的代理器在OperationEntity中添加
/// </summary>
[Serializable]
public class DCEntityAgent : UnitDataAgent
{
	
    /// <summary>
    /// Empty override: an agent adds no authoring data of its own.
    /// </summary>
    public override void AddAuthoringDataToEntity(Entity entity)
	{
    }
    
    /// <summary>
    /// Adds the DCEntity of the entity, then the components that the unit data lists.
    /// </summary>
    public override void AddDeserializableDataToEntity(Entity entity, string content)
	{
		entity.AddComponentObject(new DCEntity { entity = entity });
		base.AddDeserializableDataToEntity(entity, content);
	}
    
    public override string GetSerializableData(Entity entity)
	{
		return base.GetSerializableData(entity);
    }
}
