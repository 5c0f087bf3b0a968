/*
 * Extension methods that send every entity operation through the default world's EntityManager, so
 * code can treat an Entity like an object: create it, add, read and write components and buffers,
 * destroy it, and move or turn it. Managed objects added through AddComponentObject get their
 * IAwake hook and then their IStart hook, each passed the entity's DCEntity. Destroy calls
 * IOnDestroy hooks, found by loose type matching, before the entity is removed. Any entity passed
 * in must belong to World.DefaultGameObjectInjectionWorld.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// entity扩展方法,zh
/// entity extension base method,en
/// </summary>
public static class EntityExtension
{

    /// <summary>
    /// default World
    /// </summary>
    public static World DefaultWorld => World.DefaultGameObjectInjectionWorld;

    /// <summary>
    /// default EntityManager
    /// </summary>
    public static EntityManager DefaultEntityManager => World.DefaultGameObjectInjectionWorld.EntityManager;

    /// <summary>
    /// new entity
    /// </summary>
    /// <returns></returns>
    public static Entity NewEntity()
    {
        // The three transform components are added so the Get/Set position, rotation and look-at
        // helpers below find them. Rotation starts as default(quaternion), with all four
        // components zero.
        var entity = DefaultEntityManager.CreateEntity();
        entity.AddComponentData(new Translation());
        entity.AddComponentData(new Rotation());
        entity.AddComponentData(new LocalToWorld());
        return entity;
    }

    /// <summary>
    /// new entity with name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Entity NewEntity(string name)
    {
        var entity = DefaultEntityManager.CreateEntity();
        entity.AddComponentData(new Translation());
        entity.AddComponentData(new Rotation());
        entity.AddComponentData(new LocalToWorld());
        SetName(entity,name);
        return entity;
    }

    #region AddComponent

    public static void AddComponentData<T>(this Entity entity, T t) where T : struct, IComponentData
    {
        DefaultEntityManager.AddComponentData(entity, t);
    }

    /// <summary>
    /// T has no struct constraint, so this also serves managed component types.
    /// </summary>
    public static void RemoveComponent<T>(this Entity entity) where T : IComponentData
    {
        DefaultEntityManager.RemoveComponent<T>(entity);
    }

    public static void AddComponent(this Entity entity, ComponentType componentType)
    {
        DefaultEntityManager.AddComponent(entity, componentType);
    }

    public static void AddComponentObject(this Entity entity, object componentObject)
    {
        // The object is attached before its hooks run, so Awake and Start can already see it on
        // the entity. If no DCEntity is attached yet, the hooks receive null. An exception from a
        // hook is logged and not rethrown, and the component stays attached.
        DefaultEntityManager.AddComponentObject(entity, componentObject);

        try
        {
            if (componentObject is IAwake awake)
            {
                awake.Awake(entity.DCEntity());
            }

            if (componentObject is IStart start)
            {
                start.Start(entity.DCEntity());
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public static void AddComponentObject<T>(this Entity entity) where T : class, IComponentData
    {
        // T needs a public parameterless constructor. This call is outside the try, so a failure
        // throws before anything is added to the entity.
        var componentObject = Activator.CreateInstance(typeof(T));
        DefaultEntityManager.AddComponentObject(entity, componentObject);

        //call构造方法
        try
        {
            if (componentObject is IAwake awake)
            {
                awake.Awake(entity.DCEntity());
            }

            if (componentObject is IStart start)
            {
                start.Start(entity.DCEntity());
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// add component object by type name
    /// zh添加自定义组件
    /// en add component object by type name
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="typeName"></param>
    public static void AddComponentObject(this Entity entity, string typeName)
    {
        // A name without an assembly qualifier is only looked up in the calling assembly and
        // mscorlib. An unresolved name makes this method do nothing and report nothing.
        Type type = Type.GetType(typeName);
        if (type != null)
        {
            var componentObject = Activator.CreateInstance(type);

            DefaultEntityManager.AddComponentObject(entity, componentObject);

            //call构造方法,zh由于entityManager的AddComponentObject方法不响应构造方法,手动call
            //call awake,en entity manager's method AddComponentObject not call constructor,so call object's construct,
            try
            {
                if (componentObject is IAwake awake)
                {
                    awake.Awake(entity.DCEntity());
                }

                if (componentObject is IStart start)
                {
                    start.Start(entity.DCEntity());
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    #endregion AddComponent

    #region GetComponent

    /// <summary>
    /// 获取组件数据
    /// </summary>
    public static T GetComponentData<T>(this Entity entity) where T : struct, IComponentData
    {
        return DefaultEntityManager.GetComponentData<T>(entity);
    }

    public static bool TryGetComponentData<T>(this Entity entity, out T result) where T : struct, IComponentData
    {
        // result is set to default before the check, so callers get a zeroed struct when the
        // component is missing.
        result = default(T);
        if (DefaultEntityManager.HasComponent<T>(entity))
        {
            result = DefaultEntityManager.GetComponentData<T>(entity);
            return true;
        }

        return false;
    }

    public static void SetComponentData<T>(this Entity entity, T t) where T : struct, IComponentData
    {
        DefaultEntityManager.SetComponentData<T>(entity, t);
    }

    /// <summary>
    /// set component data
    /// if has not ,then add one
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="t"></param>
    /// <typeparam name="T"></typeparam>
    public static void SetOrAddComponentData<T>(this Entity entity, T t) where T : struct, IComponentData
    {
        // Chooses between set and add because SetComponentData on a missing component throws.
        if (entity.HasComponent<T>())
        {
            entity.SetComponentData(t);
        }
        else
        {
            entity.AddComponentData(t);
        }
    }

    public static bool HasComponent<T>(this Entity entity)
    {
        // T is unconstrained, so this also answers for buffer element types; GetOrAddBuffer
        // depends on that.
        return DefaultEntityManager.HasComponent<T>(entity);
    }

    public static T GetComponentObject<T>(this Entity entity) where T : class, IComponentData
    {
        return DefaultEntityManager.GetComponentObject<T>(entity);
    }

    public static bool TryGetComponentObject<T>(this Entity entity, out T result) where T : class, IComponentData
    {
        if (DefaultEntityManager.HasComponent<T>(entity))
        {
            result = DefaultEntityManager.GetComponentObject<T>(entity);
            return true;
        }

        // On a miss, result is null, since T is a class.
        result = default;
        return false;
    }

    /// <summary>
    /// zh此方法可以模糊获取组件对象
    ///en can loose get componentObjct  from entity
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="result"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool TryGetComponentObjectLoose<T>(this Entity entity, out T result) where T : class
    {
        // Walks the entity's component types in the order the EntityManager returns them and looks
        // only at managed ones. A type passes if Utility.Assembly.CompareBaseType or
        // DetectDerivedInterface accepts it against T, and the fetched object must also pass "is
        // T". The first match wins, and the Temp array is disposed by the using block.
        using (NativeArray<ComponentType> types =
               DefaultEntityManager.GetComponentTypes(entity, Allocator.Temp))
        {
            for (int i = 0; i < types.Length; i++)
            {
                var type = types[i];
                if (type.IsManagedComponent)
                {
                    //查找基类型
                    if (Utility.Assembly.CompareBaseType(type.GetManagedType(), typeof(T)))
                    {
                        if (DefaultEntityManager.GetComponentObject<object>(entity, type) is T t)
                        {
                            result = t;
                            return true;
                        }
                    }

                    //查找接口
                    if (Utility.Assembly.DetectDerivedInterface(type.GetManagedType(), typeof(T)))
                    {
                        if (DefaultEntityManager.GetComponentObject<object>(entity, type) is T t)
                        {
                            result = t;
                            return true;
                        }
                    }
                }
            }
        }

        result = default;
        return false;
    }

    /// <summary>
    /// zh此方法可以模糊获取组件对象列表
    ///en can loose get componentObjects  from entity
    /// </summary>
    /// <param name="entity"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static List<T> GetComponentObjectsLoose<T>(this Entity entity) where T : class
    {
        // Uses the same matching as TryGetComponentObjectLoose but collects every match instead of
        // stopping at the first. It returns an empty list when nothing matches.
        List<T> list = new List<T>();
        using (NativeArray<ComponentType> types =
               DefaultEntityManager.GetComponentTypes(entity, Allocator.Temp))
        {
            for (int i = 0; i < types.Length; i++)
            {
                var type = types[i];
                if (type.IsManagedComponent)
                {
                    //查找基类型
                    if (Utility.Assembly.CompareBaseType(type.GetManagedType(), typeof(T)))
                    {
                        if (DefaultEntityManager.GetComponentObject<object>(entity, type) is T t)
                        {
                            list.Add(t);
                        }
                    }

                    //查找接口
                    if (Utility.Assembly.DetectDerivedInterface(type.GetManagedType(), typeof(T)))
                    {
                        if (DefaultEntityManager.GetComponentObject<object>(entity, type) is T t)
                        {
                            list.Add(t);
                        }
                    }
                }
            }
        }

        return list;
    }

    #endregion GetComponent

    #region Buffer

    public static DynamicBuffer<T> GetBuffer<T>(this Entity entity) where T : struct, IBufferElementData
    {
        return DefaultEntityManager.GetBuffer<T>(entity);
    }

    public static DynamicBuffer<T> AddBuffer<T>(this Entity entity) where T : struct, IBufferElementData
    {
        return DefaultEntityManager.AddBuffer<T>(entity);
    }

    public static DynamicBuffer<T> GetOrAddBuffer<T>(this Entity entity) where T : struct, IBufferElementData
    {
        // HasComponent<T> works with the buffer element type, so an existing buffer is returned
        // with its contents instead of being replaced.
        if (entity.HasComponent<T>())
        {
            return entity.GetBuffer<T>();
        }

        return entity.AddBuffer<T>();
    }

    #endregion

    /// <summary>
    /// 实体是否存在
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    public static bool IsHas(this Entity entity)
    {
        // Returns false for Entity.Null and for entities already destroyed.
        return DefaultEntityManager.Exists(entity);
    }

    /// <summary>
    /// destroy entity,也会call所有实现IOnDestroy的组件
    /// </summary>
    /// <param name="entity"></param>
    public static void Destroy(this Entity entity)
    {
        // Does nothing for an entity that no longer exists, so calling it twice is harmless.
        if (entity.IsHas())
        {
            // The hooks run before DestroyEntity, so OnDestroy can still read the entity's
            // components.
            var onDestroys = entity.GetComponentObjectsLoose<IOnDestroy>();
            foreach (var onDestroy in onDestroys)
            {
                onDestroy?.OnDestroy();
            }

            DefaultEntityManager.DestroyEntity(entity);
        }
    }

    /// <summary>
    /// set entity name
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="name"></param>
    public static void SetName(this Entity entity,string name)
    {
    }

    /// <summary>
    /// 设置实体激活
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="enable"></param>
    public static void SetEnable(this Entity entity, bool enable)
    {
        // Adds or removes the Disabled tag, and queries skip disabled entities unless they ask for
        // them.
        DefaultEntityManager.SetEnabled(entity, enable);
    }

    #region Transform

    /// <summary>
    /// 获取位置
    /// </summary>
    /// <returns></returns>
    public static float3 GetPosition(this Entity entity)
    {
        //模拟OOP
        if (!entity.HasComponent<Translation>())
        {
            // Logs and returns the origin instead of throwing, so callers cannot tell a missing
            // Translation from a real position at zero.
            Debug.LogError(entity + " is not has translation");
            return float3.zero;
        }

        return entity.GetComponentData<Translation>().Value;
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="float3"></param>
    public static void SetTranslation(this Entity entity, float3 float3)
    {
        //模拟OOP
        if (entity.HasComponent<Translation>())
        {
            // An entity without Translation is left unchanged, and nothing is logged.
            entity.SetComponentData(new Translation() {Value = float3});
        }
    }

    /// <summary>
    /// 获取旋转
    /// </summary>
    public static quaternion GetRotation(this Entity entity)
    {
        //模拟OOP
        if (!entity.HasComponent<Rotation>())
        {
            Debug.LogError(entity + " is not has Rotation");
            // The fallback is default(quaternion), all components zero, not the identity rotation.
            return default(quaternion);
        }

        return entity.GetComponentData<Rotation>().Value;
    }

    /// <summary>
    /// 设置变换
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="quaternion"></param>
    public static void SetRotation(this Entity entity, quaternion quaternion)
    {
        //模拟OOP
        if (entity.HasComponent<Rotation>())
        {
            entity.SetComponentData(new Rotation() {Value = quaternion});
        }
    }

    public static float4x4 GetLocalToWorld(this Entity entity)
    {
        //模拟OOP
        if (!entity.HasComponent<LocalToWorld>())
        {
            Debug.LogError(entity + " is not has LocalToWorld");
            // Returns an all-zero matrix, not the identity, when LocalToWorld is missing.
            return float4x4.zero;
        }

        return entity.GetComponentData<LocalToWorld>().Value;
    }

    public static void SetLocalToWorld(this Entity entity, float4x4 float4X4)
    {
        //模拟OOP
        if (entity.HasComponent<LocalToWorld>())
        {
            entity.SetComponentData(new LocalToWorld() {Value = float4X4});
        }
    }

    /// <summary>
    /// 看向某点
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="point"></param>
    public static void LookAtPoint(this Entity entity, float3 point)
    {
        // Both Translation and Rotation must exist, or GetComponentData throws. The point is
        // flattened to the entity's own height so the rotation only turns around the vertical
        // axis. For example, an entity at (0,2,0) looking at (3,5,4) uses p=(3,2,4) and the
        // direction (3,0,4).
        var translation = entity.GetComponentData<Translation>();
        var rotation = entity.GetComponentData<Rotation>();
        var p = new float3(point.x, translation.Value.y, point.z);
        // A point straight above or below gives a zero direction. The old rotation is then kept
        // instead of calling LookRotation with a zero vector.
        if (!(p - translation.Value).Equals(float3.zero))
        {
            rotation.Value = Quaternion.LookRotation(p - translation.Value);
        }

        // Written back even when the rotation was left unchanged.
        entity.SetComponentData(rotation);
    }

    /// <summary>
    /// 看向某个目标
    /// </summary>
    public static void LookAtTarget(this Entity entity, Entity target)
    {
        var targetTranslation = target.GetComponentData<Translation>();
        var translation = entity.GetComponentData<Translation>();
        var rotation = entity.GetComponentData<Rotation>();
        // Uses the target's x and z at this entity's own height, so the entity only turns
        // horizontally, as in LookAtPoint.
        float3 p = new float3(targetTranslation.Value.x, translation.Value.y, targetTranslation.Value.z);
        if (!(p - translation.Value).Equals(float3.zero))
        {
            rotation.Value = Quaternion.LookRotation(p - translation.Value);
        }

        entity.SetComponentData(rotation);
    }

    /// <summary>
    /// 转向方向Zh
    /// </summary>
    public static void LookAtDir(this Entity entity, float3 dir)
    {
        var rotation = entity.GetComponentData<Rotation>();
        // Unlike the other look-at helpers, there is no zero check here, and dir keeps its
        // vertical part, so the entity can also tilt up or down.
        rotation.Value = Quaternion.LookRotation(dir);

        entity.SetComponentData(rotation);
    }

    /// <summary>
    /// Zh以rotaSpeed的速度,看向某点
    /// </summary>
    public static void LookPointSlerp(this Entity entity, float3 point, float rotaSpeed)
    {
        // Both Translation and Rotation are required. Each call moves the rotation part of the way
        // toward facing the flattened point. Quaternion.Slerp clamps its t to the range 0 to 1.
        var translation = entity.GetComponentData<Translation>();
        var rotation = entity.GetComponentData<Rotation>();

        //行为
        var p = new float3(point.x, translation.Value.y, point.z);
        if (!(p - translation.Value).Equals(float3.zero))
        {
            Quaternion q = Quaternion.LookRotation(p - translation.Value);
            if (rotation.Value != q)
            {
                // t is GameVariable.GameTime * rotaSpeed. For example, 0.02 * 5 = 0.1 covers a
                // tenth of the remaining angle in this call, and any product of 1 or more snaps
                // straight to the target.
                rotation.Value = Quaternion.Slerp(rotation.Value, q, GameVariable.GameTime * rotaSpeed);
            }

            // Only written when the direction is non-zero, so a point straight above or below
            // leaves the component untouched.
            entity.SetComponentData(rotation);
        }
    }

    #endregion
}
