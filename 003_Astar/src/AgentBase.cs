/*
 * Base for agents that move one kind of entity data between an ECS entity and a JSON string.
 * Subclasses write the data out, add it back from a parsed string, or add it from authoring
 * values.
 */
using Newtonsoft.Json;
using System;
using Unity.Entities;
using UnityEngine;

public abstract class AgentBase
{
    public virtual int Priority { get; } = 10;

    protected AgentBase() { }

    /// <summary>
    /// Entry point for loading. Any exception from the subclass is logged together with the agent
    /// and the content instead of escaping.
    /// </summary>
    public void LoadData(Entity newEntity, string content)
    {
        try
        {
            AddDeserializableDataToEntity(newEntity, content);
        }
        catch(Exception e)
        {
            Debug.LogError($"{this}---{e}---{content}"); 
        }
    }

    /// <summary>
    /// 任何一个Agent应至少实现一个
    /// </summary>
    public abstract void AddDeserializableDataToEntity(Entity entity, string content);
    /// <summary>
    /// 任何一个Agent应至少实现一个
    /// </summary>
    public abstract void AddAuthoringDataToEntity(Entity entity);

    public abstract string GetSerializableData(Entity entity);

    /// <summary>
    /// Serializes the agent's own public members, including Priority.
    /// </summary>
    public virtual string Serializable()
    {
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }
    public virtual object Deserializable(string content, Type type)
    {
        object obj = null;
        try
        {
            obj = JsonConvert.DeserializeObject(content, type);
        }
        catch (Exception e)
        {
            Debug.LogError($"{this}---{e}---{content}");
        }
        return obj;
    }
    /// <summary>
    /// Logs the error and returns null when parsing fails.
    /// </summary>
    public virtual T Deserializable<T>(string content) where T:class
    {
        T t = default(T);
        try
        {
            t = JsonConvert.DeserializeObject<T>(content);
        }
        catch (Exception e)
        {
            Debug.LogError($"{this}---{e}---{content}");
        }
        return t;
    }
}
