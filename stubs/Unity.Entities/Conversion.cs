// Stand-in for Unity.Entities: conversion of a GameObject hierarchy into entities.
using System;
using System.Collections.Generic;
using UnityEngine;
using Unity.Transforms;

namespace Unity.Entities
{
    public interface IConvertGameObjectToEntity
    {
        void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem);
    }

    /// <summary>Holds the blob assets made during conversion; none are made here.</summary>
    public class BlobAssetStore : IDisposable
    {
        public void Dispose() { }
    }

    public class GameObjectConversionSettings
    {
        public World DestinationWorld;
        public GameObjectConversionUtility.ConversionFlags ConversionFlags;
        public BlobAssetStore BlobAssetStore;

        public GameObjectConversionSettings(World destinationWorld, GameObjectConversionUtility.ConversionFlags conversionFlags, BlobAssetStore blobAssetStore = null)
        {
            DestinationWorld = destinationWorld;
            ConversionFlags = conversionFlags;
            BlobAssetStore = blobAssetStore;
        }
    }

    /// <summary>Knows the entity made for each GameObject of the hierarchy being converted.</summary>
    public class GameObjectConversionSystem
    {
        internal readonly Dictionary<GameObject, Entity> m_Primary = new Dictionary<GameObject, Entity>();
    }

    public static class GameObjectConversionUtility
    {
        [Flags]
        public enum ConversionFlags : uint
        {
            AssignName = 1 << 2,
        }

        /// <summary>
        /// One entity per GameObject of the hierarchy, with its world Translation, Rotation and
        /// LocalToWorld; then every IConvertGameObjectToEntity component converts onto its object's
        /// entity, parents before children. Returns the root's entity.
        /// </summary>
        public static Entity ConvertGameObjectHierarchy(GameObject root, GameObjectConversionSettings settings)
        {
            var manager = settings.DestinationWorld.EntityManager;
            var system = new GameObjectConversionSystem();
            var objects = new List<GameObject>();
            Collect(root.transform, objects);
            foreach (var go in objects)
            {
                var entity = manager.CreateEntity();
                manager.AddComponentData(entity, new Translation { Value = go.transform.position });
                manager.AddComponentData(entity, new Rotation { Value = go.transform.rotation });
                manager.AddComponentData(entity, new LocalToWorld { Value = go.transform.localToWorldMatrix });
                system.m_Primary.Add(go, entity);
            }
            foreach (var go in objects)
            {
                foreach (var convert in go.GetComponents<IConvertGameObjectToEntity>())
                {
                    convert.Convert(system.m_Primary[go], manager, system);
                }
            }
            return system.m_Primary[root];
        }

        private static void Collect(Transform t, List<GameObject> objects)
        {
            objects.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), objects);
            }
        }
    }

    /// <summary>On Awake converts its hierarchy into the default world, then destroys the GameObject.</summary>
    [DisallowMultipleComponent]
    public class ConvertToEntity : MonoBehaviour
    {
        private void Awake()
        {
            var settings = new GameObjectConversionSettings(World.DefaultGameObjectInjectionWorld, GameObjectConversionUtility.ConversionFlags.AssignName);
            GameObjectConversionUtility.ConvertGameObjectHierarchy(gameObject, settings);
            Destroy(gameObject);
        }
    }
}
