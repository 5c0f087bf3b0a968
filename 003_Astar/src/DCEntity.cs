/*
 * Wraps one ECS Entity as a class component, so game code can reach its position, rotation, names,
 * labels and component objects through a single object. The entity field must be set, by
 * Initialize or directly, before the other members are used. Awake and Start dispatch to the
 * IAwake and IStart objects on the entity, each call guarded so one failure does not stop the
 * rest. Component objects found by type are cached in componentDictionary. AddComponentObject
 * attaches a new object through the default EntityManager and runs its Awake and Start at once.
 * quickTranslation and quickRotation are snapshots refreshed by DCEntityCommand, while translation
 * and rotation go to the entity directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Utility;

/// <summary>
/// 玩家实体的统一入口<br/>
/// 这个类用于将Entity中的物体组件抽出来。由于Dots没有class组件，目前DCEntity中实现的是简单游戏物体的功能，假如有需要，可以在这里添加对应的功能。<br/>
/// </summary>
[GenerateAuthoringComponent]
public class DCEntity : IComponentData
{
    /// <summary>
    /// 唯一标识
    /// </summary>
    public int Id
    {
        // Stays 0 until SetId is called.
        get;
        private set;
    }
    public void SetId(int id)
    {
        Id = id;
    }

    [HideInInspector]public Entity entity;
    /// <summary>
    /// Copied from Translation and Rotation by DCEntityCommand.OnUpdate, so they lag behind writes
    /// through translation or rotation until that system runs.
    /// </summary>
    [HideInInspector]public float3 quickTranslation;
    [HideInInspector]public quaternion quickRotation;
    /// <summary>
    /// 名字们
    /// </summary>
    [HideInInspector]
    public NameCollection nameCollection = new NameCollection();
    /// <summary>
    /// 这个字典用于在DCEntity的范围内存储IComponentData类型对象<br/>
    /// 减少Entity类型数据访问次数。
    /// </summary>
    private readonly Dictionary<Type, object> componentDictionary = new Dictionary<Type, object>();

    /// <summary>
    /// Every read and write goes straight to the entity, unlike the quick snapshots.
    /// </summary>
    public float3 translation 
    { 
        get => entity.GetPosition(); 
        set => entity.SetTranslation(value); 
    }

    public quaternion rotation 
    { 
        get=>entity.GetRotation(); 
        set => entity.SetRotation(value); 
    }
    /// <summary>
    /// unit的初始化方法
    /// </summary>
    public void Initialize(Entity entity, string assetName,string personalName)
    {
        // A null or empty name is logged but still stored, so the entity stays usable with missing
        // names.
        this.entity = entity;
        this.nameCollection.AssetName = assetName;
        this.nameCollection.PersonalName = personalName;
        if (assetName.IsNullOrEmpty())
            Debug.LogError("DCEntity name is null");
        if (personalName.IsNullOrEmpty())
            Debug.LogError("DCEntity name is null");
    }
    /// <summary>
    /// 这个方法不暴露给外界，要访问实体的Awake时机的功能，可以用IAwake
    /// </summary>
    public void Awake()
    {
        // Only objects present at this call receive Awake; objects added later get it from
        // AddComponentObject instead.
        List<IAwake> awakeList = entity.GetComponentObjectsLoose<IAwake>();
        for (int i = 0; i < awakeList.Count; i++)
        {
            try
            {
                awakeList[i].Awake(this);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
    public void Start()
    {
        List<IStart> startList = entity.GetComponentObjectsLoose<IStart>();
        for (int i = 0; i < startList.Count; i++)
        {
            try
            {
                startList[i].Start(this);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
    /// <summary>
    /// labelFail records a failed lookup, so the getter stops querying the entity and
    /// LabelComponent stays null from then on.
    /// </summary>
    bool labelFail = false;
    LabelComponent _labelComponent;
    /// <summary>
    /// LabelComponent是每个DC必须存在的组件，所以就直接用变量保存了。
    /// </summary>
    /// <value></value>
    public LabelComponent LabelComponent
    {
        get
        {
            // Looked up once and cached; a failed lookup is never retried.
            if(!labelFail&&_labelComponent == null)
            {
                if(!entity.TryGetComponentObject(out _labelComponent))
                {
                    labelFail = true;
                }
            }
            return _labelComponent;
        }
    }
    /// <summary>
    /// 组件对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public bool TryGetComponentData<T>(out T result)where T : struct , IComponentData
    {
        result = default(T);
        // Struct data is read from the entity on every call and returned as a copy; it is not
        // cached.
        if(entity.TryGetComponentData<T>(out var data))
        {
            result = data;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 组件对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetComponentObject<T>()where T :class,IComponentData
    {
        // The first object found for T is kept, so later calls skip the entity lookup; a miss is
        // not cached, so it is looked up and logged again on the next call.
        if(componentDictionary.TryGetValue(typeof(T), out var cached))
        {
            return (T)cached;
        }
        else
        {
            if(entity.TryGetComponentObject(out T component))
            {
                componentDictionary.Add(typeof(T),component);
                return component;
            }
        }
        Debug.Log("cant get componentobject:"+this.nameCollection.AssetName+"--"+typeof(T));
        return null;
    }
    /// <summary>
    /// 这种情况是指这个泛型类不止有从IComponentData继承下来的，可能还有其他继承来源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetComponentObjectLoose<T>()where T :class
    {
        // Shares componentDictionary with GetComponentObject, keyed by typeof(T).
        if (componentDictionary.TryGetValue(typeof(T), out var cached))
        {
            return (T)cached;
        }
        else
        {
            if (entity.TryGetComponentObjectLoose(out T component))
            {
                componentDictionary.Add(typeof(T), component);
                return component;
            }
        }
        Debug.Log("cant get componentobject:" + this.nameCollection.AssetName + "--" + typeof(T));
        return null;
    }
    /// <summary>
    /// 查看是否包含某个label。label是预设的，它设置过之后没争议，label不再有其他有意义的情况。
    /// 
    /// 在查询实体时，Label被用于决策，比如Select<T>（GameEnum.Label label）;Enemy label = Player label = Unit | Team 
    /// 若label是运行时确定的，那么label的值就是变动的，label就失去了运作的基础(不知道现在的label是啥了)。所以使用label会在一定程度上的程序硬编码。
    /// </summary>
    /// <param name="label"></param>
    public bool ContainsLabel(GameEnum.Label label)
    {
        // Goes through the cached LabelComponent property.
        return LabelComponent.Contains(label);
    }
    /// <summary>
    /// 添加组件对象
    /// </summary>
    /// <param name="componentObject"></param>
    public void AddComponentObject(object componentObject)
    {
        // The object is added before Awake and Start, so those hooks can already find it on the
        // entity. Both hooks share one try block, so if Awake throws, Start is skipped and the
        // error is logged.
        EntityExtension.DefaultEntityManager.AddComponentObject(entity, componentObject);
        try
        {
            if(componentObject is IAwake awake)
            {
                awake.Awake(this);
            }
            if (componentObject is IStart start)
            {
                start.Start(this);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// 添加组件对象
    /// </summary>
    public void AddComponentObject<T>()where T :class,IComponentData
    {
        // Activator.CreateInstance needs T to have a public parameterless constructor.
        var componentObject = Activator.CreateInstance<T>();
        EntityExtension.DefaultEntityManager.AddComponentObject(entity, componentObject);
        try
        {
            if (componentObject is IAwake awake)
            {
                awake.Awake(this);
            }
            if (componentObject is IStart start)
            {
                start.Start(this);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    public void AddComponentObject(Type type)
    {
        // A null type adds nothing.
        if(type != null)
        {
            var componentObject = Activator.CreateInstance(type);
            EntityExtension.DefaultEntityManager.AddComponentObject(entity, componentObject);
            try
            {
                if (componentObject is IAwake awake)
                {
                    awake.Awake(this);
                }
                if (componentObject is IStart start)
                {
                    start.Start(this);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
    public void AddComponentObject(string typeName)
    {
        // Type.GetType resolves a bare name only from the calling assembly or mscorlib; a name it
        // cannot resolve adds nothing and logs nothing.
        var type = Type.GetType(typeName);
        if(type!= null)
        {
            var componentObject = Activator.CreateInstance(type);
            EntityExtension.DefaultEntityManager.AddComponentObject(entity, componentObject);
            try
            {
                if (componentObject is IAwake awake)
                {
                    awake.Awake(this);
                }
                if (componentObject is IStart start)
                {
                    start.Start(this);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
public static class DCEntityExtension
{
    /// <summary>
    /// Returns false when the IsNull check reports the wrapper as missing; otherwise the wrapped
    /// entity's IsHas decides.
    /// </summary>
    public static bool IsHas(this DCEntity dCEntity)
    {
        if (dCEntity.IsNull()) return false;
        return dCEntity.entity.IsHas();
    }
}
