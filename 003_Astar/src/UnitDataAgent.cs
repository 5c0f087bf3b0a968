/*
 * Agent that saves a whole entity by asking the agent of each of its component types for a string.
 * It collects the results, sorted by descending priority, in its own serialized form. Loading
 * parses that form and hands each string to a freshly created agent for the named component.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
/// <summary>
/// 单位
/// </summary>
public abstract class UnitDataAgent : AgentBase
{
    /// <summary>
    /// Adds nothing to the entity.
    /// </summary>
    public override void AddAuthoringDataToEntity(Entity entity)
    {
    }

    /// <summary>
    /// Rebuilt by each GetSerializableData call and serialized along with the agent.
    /// </summary>
    public List<ComponentDataHolder> componentDatas;
    public class ComponentDataHolder : IComparable<ComponentDataHolder>
    {
        public int agentPriority;
        public string typeName;
        public string data;
        public ComponentDataHolder(int priority, string typeName, string data)
        {
            agentPriority = priority;
            this.typeName = typeName;
            this.data = data;
        }

        public int CompareTo(ComponentDataHolder other)
        {
            // Negated for descending order, so an entry with priority 20 comes before one with 10.
            return -agentPriority.CompareTo(other.agentPriority);
        }
    }
    public override void AddDeserializableDataToEntity(Entity entity, string content)
    {
        // Parsed as this agent's own type (UnitDataAgent is abstract) only to read componentDatas;
        // other members of the result are not used.
        var unitData = (UnitDataAgent)Deserializable(content, GetType());
        if (unitData?.componentDatas == null) { return; }
        // Entries are loaded in stored order. A missing agent class or a throwing agent is logged,
        // and the rest continue.
        foreach (var data in unitData.componentDatas)
        {
            // The lookup key is the saved component name plus "Agent".
            var type = Type.GetType($"{data.typeName}Agent");
            if (type == null)
            {
                Debug.LogError($"{data.typeName} Agent is invalid");
                continue;
            }
            AgentBase agent = (AgentBase)Activator.CreateInstance(type);
            if (agent == null)
            {
                Debug.LogError($"{data.typeName} Agent convert faild");
                continue;
            }
            try
            {
                agent.AddDeserializableDataToEntity(entity, data.data);
            }
            catch (Exception e)
            {
                Debug.LogError($"{data.typeName}---{e}");
            }
        }
    }

    public override string GetSerializableData(Entity entity)
    {
        var types = EntityExtension.DefaultEntityManager.GetComponentTypes(entity, Allocator.Temp);
        if (!types.IsCreated)
        {
            return Serializable();
        }
        // An entity with no components serializes with componentDatas unchanged from any earlier
        // call.
        if (types.Length <= 0)
        {
            types.Dispose();
            return Serializable();
        }
        componentDatas = new List<ComponentDataHolder>();
        for (int i = 0; i < types.Length; i++)
        {
            var type = types[i];
            var mType = type.GetManagedType();
            var typeName = mType.Name;
            //搜索组件Agent
            var agentType = Type.GetType($"{typeName}Agent");
            if (agentType == null)
            {
                Debug.LogError($"{typeName} Agent is invalid!");
                continue;
            }
            //如果是自己
            if (agentType == this.GetType()) { continue; }
            AgentBase agent = (AgentBase)Activator.CreateInstance(agentType);
            if (agent == null)
            {
                Debug.LogError($"{typeName} Agent convert faild");
                continue;
            }
            // Each component's agent writes its own string. Skipping this agent's own type above
            // stops this call from creating another unit agent and recursing into itself.
            var agentData=agent.GetSerializableData(entity);
            componentDatas.Add(new ComponentDataHolder(agent.Priority, typeName, agentData));
        }
        // Sorted by descending priority so that higher-priority components are restored first.
        componentDatas.Sort();
        types.Dispose();
        return Serializable();
    }
}
