/*
 * Converts its own GameObject hierarchy into an entity in the default world when Convert is
 * called, then initializes the resulting DCEntity and runs its Awake and Start. After a
 * conversion, the GameObject destroys itself on the next Update in play mode. In edit mode it
 * stays.
 */
using Unity.Entities;
using UnityEngine;

[ExecuteInEditMode]
[DisallowMultipleComponent]
public class EntityConverter : MonoBehaviour
{
    public string assetName;

    private bool converted;

    public DCEntity Convert()
    {
        var blobAssetStore = new BlobAssetStore();
        var settings = new GameObjectConversionSettings(World.DefaultGameObjectInjectionWorld,
            GameObjectConversionUtility.ConversionFlags.AssignName
            , blobAssetStore);

        var entity = GameObjectConversionUtility.ConvertGameObjectHierarchy(gameObject, settings);
        blobAssetStore.Dispose();
        // Something in the hierarchy must add a DCEntity during conversion, for example
        // AgentConvertToEntityDataFile; otherwise this lookup throws and converted is never set.
        var dcEntity = entity.GetComponentObject<DCEntity>();

        dcEntity.Initialize(entity, assetName, assetName);
        dcEntity.Awake();
        dcEntity.Start();
        
        converted = true;
        return dcEntity;
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            if (converted)
            {
                // Entity prefab担当/Destory prefab;
                Destroy(gameObject);
            }
        }
    }
}
