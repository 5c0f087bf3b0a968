/*
 * Scene configuration contracts: loader helpers report scene rows and scene-group rows through
 * callbacks. The assistant keeps them as ISceneInfo and ISceneGroup lookups, and SceneExtension
 * wraps making a loaded scene active.
 */
using System;

/// <summary>
/// 读取场景信息
/// </summary>
public interface ILoadSceneInfoHelper
{
    /// <summary>
    /// In SceneAssistant the arguments arrive as scene name, Addressable key, group name, load mode
    /// and set-active flag.
    /// </summary>
    void LoadSceneInfo(object o, Action<string, string, string, int, bool> loadCallback);
}

/// <summary>
/// 读取场景组信息
/// </summary>
public interface ILoadSceneGroupInfoHelper
{
    /// <summary>
    /// The arguments are the group name and its group type.
    /// </summary>
    void LoadSceneGroup(object o, Action<string, int> loadCallback);
}

namespace GameFramework.Scene
{
    using System.Collections.Generic;

    /// <summary>
    /// 场景管理辅助接口
    /// </summary>
    public interface ISceneAssistant
    {
        void Initialize(ILoadSceneInfoHelper loadSceneInfoHelper, ILoadSceneGroupInfoHelper loadSceneGroupInfoHelper);

        void LoadSceneGroupInfo(object o);

        void LoadSceneInfo(object o);

        ISceneInfo GetSceneInfo(string sceneName);
    }

    /// <summary>
    /// 场景信息
    /// </summary>
    public interface ISceneInfo
    {
        string Name { get; }

        int LoadSceneMode { get; }

        bool SetActive { get; }

        /// <summary>
        /// This is the only member that can be written after construction.
        /// </summary>
        UnityEngine.SceneManagement.Scene Scene { get; set; }

        ISceneGroup Group { get; }
    }

    /// <summary>
    /// 场景组信息
    /// </summary>
    public interface ISceneGroup
    {
        string Name { get; }

        /// <summary>
        /// 0 单场景加载：加载前卸载组内已加载的场景
        /// </summary>
        int GroupType { get; }

        List<ISceneInfo> SceneInfos { get; }
    }
}

namespace GameFramework.Tool
{
    using UnityEngine.SceneManagement;

    public static class SceneExtension
    {
        /// <summary>
        /// 设为激活场景
        /// </summary>
        public static bool SetActive(this Scene scene)
        {
            // Returns SceneManager's result, which is false when the scene cannot be made active,
            // for example when it is not loaded yet.
            return SceneManager.SetActiveScene(scene);
        }
    }
}
