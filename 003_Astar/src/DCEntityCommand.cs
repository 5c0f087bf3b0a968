/*
 * Offers static ways to spawn a DCEntity from an EntityConverter asset, from a text asset or from
 * a serialized string, plus a system that copies each DCEntity's Translation and Rotation into its
 * quick fields. DisableAutoCreation keeps the world from creating the system by itself, so the
 * system must be created and updated explicitly for the quick fields to refresh.
 */
using System;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Serialization;
using static Framework;

/// <summary>
/// DCEntity开放给外界使用的入口
/// </summary>
[DisableAutoCreation]
public class DCEntityCommand:ComponentSystem
{
    protected override void OnUpdate()
    {
        // Only entities that have DCEntity, Translation and Rotation are visited.
        Entities.ForEach((DCEntity dCEntity,ref Translation translation,ref Rotation rotation) =>
        {
            dCEntity.quickTranslation = translation.Value;
            dCEntity.quickRotation = rotation.Value;
        });
    }
    /// <summary>
    /// 实例化一个带有脚本的GameObject
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public static DCEntity SpawnEntityOfConvert(string assetName, bool useFast = false)
    {
        if (useFast)
        {
            // The fast path reads the converter asset without instantiating it and builds the
            // entity by hand; the converter's assetName is used for both names, and each mapped
            // component goes through DCEntity.AddComponentObject, so its Awake and Start run.
            EntityConverter entityConverter = Resource.Acquire<EntityConverter>(assetName);
            var entity = EntityExtension.NewEntity(assetName);
            var dCEntity = new DCEntity();
            dCEntity.Initialize(entity, entityConverter.assetName, entityConverter.assetName);
            entity.AddComponentObject(dCEntity);
            foreach (var component in entityConverter.GetComponents<Component>())
            {
                // Maps each component type "XAuthoring" to the type "X". Only types that resolve
                // and implement IComponentData are added; the DCEntity made above is kept.
                var type = Type.GetType($"{component.GetType().Name.Replace("Authoring", "")}");
                if(type!=null&&type!=typeof(DCEntity)&&Utility.Assembly.DetectDerivedInterface(type,typeof(IComponentData)))
                dCEntity.AddComponentObject(type);
            }
            return dCEntity;
        }
        else
        {
            // The default path instantiates the converter and lets Convert build the DCEntity; a
            // missing converter is logged and gives null.
            EntityConverter entityConverter = Resource.AcquireInstantiate<EntityConverter>(assetName);
            if (entityConverter != null)
            {
                return entityConverter.Convert();
            }

            Debug.LogError($"spawn entity is error :{assetName}");
            return null;
        }

    }
    public static DCEntity SpawnEntityOfTextAsset(string assetName)
    {
        TextAsset textAsset = Resource.GetTextAsset(assetName);
        if (textAsset)
        {
            var entity = EntityExtension.NewEntity(assetName);
            // The DCEntity is read back from the entity after DCEntityAgent has loaded the text
            // into it.
            DCEntityAgent entityAgent = new DCEntityAgent();
            entityAgent.LoadData(entity, textAsset.text);
            return entity.GetComponentObject<DCEntity>();
        }
        Debug.LogErrorFormat("spawn entity faild, {0} is not find", assetName);
        return null;
    }
    public static DCEntity SpawnEntityOfData(string data)
    {
        // Works like SpawnEntityOfTextAsset, but the serialized content is passed in directly and
        // the new entity gets no name.
        var entity = EntityExtension.NewEntity();
        DCEntityAgent entityAgent = new DCEntityAgent();
        entityAgent.LoadData(entity,data);
        return entity.GetComponentObject<DCEntity>();
    }
}
