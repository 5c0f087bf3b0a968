/*
 * Keeps the entity and EntityManager from conversion so MonoBehaviour code can reach them, and
 * replaces the entity's Rotation with the Euler angles in the rotation field.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

public class ConvertedEntityHolder : MonoBehaviour,IConvertGameObjectToEntity
{
    public Entity Entity { get; private set; }
    public EntityManager EntityManager { get; private set; }
    public float3 rotation;
    
    public void Convert(Entity entity,EntityManager dstManager, GameObjectConversionSystem conversionSystem) 
    {
        Entity = entity;
        EntityManager = dstManager;
        // This local shadows the field. The entity must already have Rotation, and
        // quaternion.Euler reads this.rotation in radians.
        var rotation = EntityManager.GetComponentData<Rotation>(entity);
        rotation.Value = quaternion.Euler(this.rotation);
        EntityManager.SetComponentData(entity,rotation);
    }
}
