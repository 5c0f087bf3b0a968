/*
 * Contract for synchronous Addressables loading by asset key: a Preload step reported by
 * IsPreloadSuccessed, a generic Acquire, and Sprite and TextAsset shortcuts.
 */
namespace INFCore
{
    /// <summary>
    /// Addressable资源辅助接口
    /// </summary>
    public interface IAddressableAssistant
    {
        bool IsPreloadSuccessed { get; }

        void Preload();

        T Acquire<T>(string assetName) where T : UnityEngine.Object;

        UnityEngine.Sprite GetSprite(string assetName);

        UnityEngine.TextAsset GetTextAsset(string assetName);
    }
}

namespace GameFramework.Resource
{
}
