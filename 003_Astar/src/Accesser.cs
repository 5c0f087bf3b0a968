/*
 * Saves and restores per-component state of an ECS entity or of a GameObject hierarchy as one
 * indented JSON document. For an entity, each component type is matched by name to a class named
 * after it plus "Accesser", which is created by reflection and asked for a string. On a
 * GameObject, every IAccesser component under it supplies its own string. The strings are wrapped
 * in ComponentDataHolder entries, sorted by descending priority, and the Accesser instance holding
 * the list is serialized. Reading parses that JSON and hands each entry's string back to the
 * matching accesser in list order, so higher-priority data is applied first.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using Debug = UnityEngine.Debug;

public sealed class Accesser
{
    /// <summary>
    /// Null until a save fills it; a parsed document whose list is missing makes both readers log
    /// an error and stop.
    /// </summary>
    public List<ComponentDataHolder> componentDatas;

    /// <summary>
    /// One saved entry: the accesser's priority, the name used to find its reader again, and the
    /// opaque string the accesser produced.
    /// </summary>
    public class ComponentDataHolder : IComparable<ComponentDataHolder>
    {
        public int priority;
        public string typeName;
        public string data;
        /// <summary>
        /// Parameter names match the field names, which lets Json.NET build entries through this
        /// constructor when reading.
        /// </summary>
        public ComponentDataHolder(int priority, string typeName,string data)
        {
            this.priority = priority;
            this.typeName = typeName;
            this.data = data;
        }

        public int CompareTo(ComponentDataHolder other)
        {
            // Negated so List.Sort orders from highest to lowest priority: priorities 5, 20, 10
            // sort to 20, 10, 5. List.Sort is not stable, so equal priorities keep no guaranteed
            // order.
            return -priority.CompareTo(other.priority);
        }
    }
    private Accesser() { }

    public static string SaveAllData(Entity entity)
    {
        var saveData = new Accesser();
        // Temp allocation; the array is disposed after the loop.
        var types = EntityExtension.DefaultEntityManager.GetComponentTypes(entity, Allocator.Temp);
        // When no array is created, the result serializes with componentDatas left null.
        if (!types.IsCreated)
        {
            return saveData.Serializable();
        }
        saveData.componentDatas = new List<ComponentDataHolder>();
        for (int i = 0; i < types.Length; i++)
        {
            var type = types[i];
            var mType = type.GetManagedType();
            var typeName = mType.Name;
            // The lookup key is the component's type name plus "Accesser", so a component named
            // Health needs a class HealthAccesser that Type.GetType can find; component types
            // without one are skipped without a log.
            var accesserType = Type.GetType($"{typeName}Accesser");
            if (accesserType!=null)
            {
                IAccesser accesser = (IAccesser)Activator.CreateInstance(accesserType);
                if (accesser==null)
                {
                    Debug.LogError($"{typeName} Accesser convert faild");
                    continue;
                }
                var data = accesser.SaveData(entity);
                // The stored name is the component's name, not the accesser's, so ReadAllData can
                // rebuild the same lookup key.
                saveData.componentDatas.Add(new ComponentDataHolder(accesser.Priority, typeName,data));
            }
        }
        saveData.componentDatas.Sort();
        types.Dispose();
        return saveData.Serializable();
    }
    public static void ReadAllData(Entity entity, string data)
    {
        // Returns null when the JSON cannot be parsed; that error is already logged inside
        // Deserializable.
        var saveData= Deserializable<Accesser>(data);
        if (saveData?.componentDatas == null) 
        {
            Debug.LogError("read data faild, Deserializable error:"+data); 
            return; 
        };
        // Entries are applied in stored order, which is descending priority when SaveAllData wrote
        // them.
        foreach (var entry in saveData.componentDatas)
        {
            var accesserType = Type.GetType($"{entry.typeName}Accesser");
            if (accesserType == null)
            {
                Debug.LogError($"{entry.typeName} Accesser is invalid");
                continue; 
            }
            IAccesser accesser = (IAccesser)Activator.CreateInstance(accesserType);
            if (accesser == null)
            {
                Debug.LogError($"{entry.typeName} Accesser convert faild");
                continue;
            }
            // A failing accesser is logged and skipped, so the remaining entries are still read.
            try
            {
                accesser.ReadData(entity, entry.data);
            }
            catch(Exception e)
            {
                Debug.LogError($"{entry.typeName}---{e}");
            }
        }
    }
    public static string SaveAllData(GameObject gameObject)
    {
        var saveData = new Accesser();
        // Includes the object itself as well as its children.
        var components = gameObject.GetComponentsInChildren<IAccesser>();
        saveData.componentDatas = new List<ComponentDataHolder>();
        for (int i = 0; i < components.Length; i++)
        {
            var component = components[i];
            var data = component.SaveData();
            // Here the stored name is the component's own class name, which ReadAllData compares
            // against directly.
            saveData.componentDatas.Add(new ComponentDataHolder(component.Priority, component.TypeName, data));
        }
        saveData.componentDatas.Sort();
        return saveData.Serializable();
    }
    public static void ReadAllData(GameObject gameObject, string data)
    {
        var saveData = Deserializable<Accesser>(data);
        if (saveData?.componentDatas == null) { Debug.LogError("read data faild, Deserializable error:" + data); return; };
        var components= gameObject.GetComponentsInChildren<IAccesser>();

        foreach (var entry in saveData.componentDatas)
        {
            // Every component with the matching name receives the entry, so two components of the
            // same class both get the same string; entries with no match are ignored.
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i].TypeName == entry.typeName)
                {
                    try
                    {
                        components[i].ReadData(entry.data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError($"{entry.typeName}---{e}");
                    }
                }
            }
        }
    }
    private string Serializable()
    {
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }
    /// <summary>
    /// Both helpers log and return null instead of throwing when parsing fails.
    /// </summary>
    public static object Deserializable(string content,Type type)
    {
        object obj = null;
        try
        {
            obj = JsonConvert.DeserializeObject(content, type);
        }
        catch (Exception e)
        {
            Debug.LogError($"{e}---{content}");
        }
        return obj;
    }
    public static T Deserializable<T>(string content) where T : class
    {
        T t = default(T);
        try
        {
            t = JsonConvert.DeserializeObject<T>(content);
        }
        catch (Exception e)
        {
            Debug.LogError($"{e}---{content}");
        }
        return t;
    }
}
/// <summary>
/// Base for entity accessers: only the Entity overloads must be written, and the string-only ones
/// do nothing. Priority defaults to 10.
/// </summary>
public abstract class AccesserEntity : IAccesser
{
    public Type Type => this.GetType();
    public string TypeName => Type.Name;

    public virtual int Priority { get; } = 10;

    public virtual string SaveData() { return string.Empty; }
    public virtual void ReadData(string data) { }
    public abstract string SaveData(Entity entity);
    public abstract void ReadData(Entity entity, string data);
}
/// <summary>
/// Base for MonoBehaviour accessers, the mirror of AccesserEntity: the string-only overloads are
/// required, and the Entity ones do nothing.
/// </summary>
public abstract class AccesserMono : MonoBehaviour,IAccesser
{
    public Type Type => this.GetType();
    public string TypeName => Type.Name;

    public virtual int Priority { get; } = 10;
    public virtual string SaveData(Entity entity) { return string.Empty; }
    public virtual void ReadData(Entity entity, string data) {  }
    public abstract string SaveData();
    public abstract void ReadData(string data);
}
