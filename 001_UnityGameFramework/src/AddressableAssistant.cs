/*
 * Loads Addressable assets synchronously by key. It blocks on each async handle with
 * WaitForCompletion instead of yielding. Preload initializes the Addressables system and raises
 * IsPreloadSuccessed, which Shutdown lowers again; Acquire does not consult that flag. GetSprite
 * and GetTextAsset are typed shortcuts over Acquire.
 */
namespace INFCore
{
    using UnityEngine;
    using UnityEngine.AddressableAssets;

    /// <summary>
    /// Addressable资源辅助类，按key同步加载资源
    /// </summary>
    internal sealed class AddressableAssistant : FrameworkModule, IAddressableAssistant
    {
        public bool IsPreloadSuccessed { get; private set; }

        /// <summary>
        /// 预加载：初始化Addressables
        /// </summary>
        public void Preload()
        {
            // Blocks the caller until initialization finishes, so the flag below is set only after
            // Addressables is ready.
            Addressables.InitializeAsync().WaitForCompletion();
            IsPreloadSuccessed = true;
        }

        public T Acquire<T>(string assetName) where T : Object
        {
            var handle = Addressables.LoadAssetAsync<T>(assetName);
            handle.WaitForCompletion();
            // Any status other than Succeeded is logged and becomes a null return, so every caller
            // of Acquire, GetSprite or GetTextAsset must handle null.
            if (handle.Status != UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                Debug.LogError("load asset faild: " + assetName);
                return null;
            }
            return handle.Result;
        }

        public Sprite GetSprite(string assetName)
        {
            return Acquire<Sprite>(assetName);
        }

        public TextAsset GetTextAsset(string assetName)
        {
            return Acquire<TextAsset>(assetName);
        }

        internal override void Shutdown()
        {
            IsPreloadSuccessed = false;
        }

        internal override void Update(float elapseSeconds, float realElapseSeconds)
        {
        }
    }
}
