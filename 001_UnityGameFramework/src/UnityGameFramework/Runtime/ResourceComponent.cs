/*
 * Wraps the addressable asset assistant and the object pool manager as a scene component. Awake
 * fetches both modules and starts preloading. After that, assets can be loaded directly, loaded as
 * copies, or loaded as copies registered in the object pool under their asset name.
 */
namespace UnityGameFramework.Runtime
{
    using UnityEngine;
    using UnityEngine.ResourceManagement.ResourceProviders;
    using UnityEngine.ResourceManagement.AsyncOperations;
    using INFCore;

    [DisallowMultipleComponent]
    public sealed class ResourceComponent : UnityFrameworkComponent
    {
        private IAddressableAssistant m_AddressableAssistant = null;
        private IObjectPoolManager m_ObjectPoolManager = null;

        /// <summary>
        /// 确保启动预加载成功
        /// </summary>
        public bool IsPreloadSuccessed => m_AddressableAssistant.IsPreloadSuccessed;

        protected override void Awake()
        {
            base.Awake();

            m_AddressableAssistant = FrameworkEntry.GetModule<IAddressableAssistant>();
            if (m_AddressableAssistant == null)
            {
                Debug.LogError("Addressable Assistant is invalid.");
                return;
            }

            m_ObjectPoolManager = FrameworkEntry.GetModule<IObjectPoolManager>();
            if (m_ObjectPoolManager == null)
            {
                Debug.LogError("ObjectPool manager is invalid.");
                return;
            }
            // Preloading begins only when both modules were found, since each failed lookup
            // returns early.
            m_AddressableAssistant.Preload();
        }

        /// <summary>
        /// 加载并实例化Component
        /// </summary>
        public T AcquireInstantiate<T>(string assetName) where T : Component
        {
            T obj = m_AddressableAssistant.Acquire<T>(assetName);
            // Unity's bool conversion treats a missing or destroyed asset as false, in which case
            // null is returned.
            if (obj)
            {
                // The caller owns the returned copy; the loaded asset itself is not placed in the
                // scene.
                return Instantiate(obj);

            }
            return null;
        }


        internal T InternalAcquireInstantiate<T>(string assetName) where T : Component
        {
            T obj = m_AddressableAssistant.Acquire<T>(assetName);
            if (obj)
            {
                T instance = Instantiate(obj);
                // Only copies with an IObject component are registered, using the asset name as
                // the key; other copies are still returned but are not pooled.
                IObject pooledObject = instance.GetComponent<IObject>();
                if (pooledObject != null)
                {
                    m_ObjectPoolManager.AddObject(assetName, pooledObject);
                }
                return instance;
            }
            return null;
        }

        /// <summary>
        /// 加载T
        /// </summary>
        public T Acquire<T>(string assetName) where T : UnityEngine.Object
        {
            // Returns the asset as loaded, without instantiating or pooling it.
            return m_AddressableAssistant.Acquire<T>(assetName);
        }
        /// <summary>
        /// 加载Sprite
        /// </summary>
        public Sprite GetSprite(string assetName)
        {
            return m_AddressableAssistant.GetSprite(assetName);
        }
        /// <summary>
        /// 加载文本资产
        /// </summary>
        public TextAsset GetTextAsset(string assetName)
        {
            return m_AddressableAssistant.GetTextAsset(assetName);
        }
        /// <summary>
        /// 释放引用
        /// </summary>
        public void Release(object o)
        {
        }

    }
}
