/*
 * Builds scene tables from loader helpers: LoadSceneGroupInfo fills the group map, and
 * LoadSceneInfo creates SceneInfo records and attaches each one to its group. The group is looked
 * up when a scene is created, so group data must be loaded first. A scene whose group name is
 * unknown at that moment keeps a null Group and is not attached later. Both load methods throw if
 * Initialize has not supplied the matching helper.
 */
namespace GameFramework.Scene
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 场景管理辅助类
    /// </summary>
    internal sealed class SceneAssistant : FrameworkModule, ISceneAssistant
    {
        private readonly Dictionary<string, SceneGroup> m_SceneGroups = new Dictionary<string, SceneGroup>();
        private readonly Dictionary<string, SceneInfo> m_SceneInfos = new Dictionary<string, SceneInfo>();
        private ILoadSceneInfoHelper m_LoadSceneInfoHelper;
        private ILoadSceneGroupInfoHelper m_LoadSceneGroupInfoHelper;

        public void Initialize(ILoadSceneInfoHelper loadSceneInfoHelper, ILoadSceneGroupInfoHelper loadSceneGroupInfoHelper)
        {
            m_LoadSceneInfoHelper = loadSceneInfoHelper;
            m_LoadSceneGroupInfoHelper = loadSceneGroupInfoHelper;
        }

        public void LoadSceneGroupInfo(object o)
        {
            if (m_LoadSceneGroupInfoHelper == null)
            {
                throw new NullReferenceException(" LoadSceneGroupInfoHelper is null ");
            }
            // Loading a group name again replaces it with a new, empty SceneGroup. SceneInfo
            // objects created earlier still refer to the old group.
            m_LoadSceneGroupInfoHelper.LoadSceneGroup(o, (groupName, groupType) => m_SceneGroups[groupName] = new SceneGroup(groupName, groupType));
        }

        public void LoadSceneInfo(object o)
        {
            if (m_LoadSceneInfoHelper == null)
            {
                throw new NullReferenceException(" LoadSceneInfoHelper is null ");
            }
            m_LoadSceneInfoHelper.LoadSceneInfo(o, CreateSceneInfo);
        }

        private void CreateSceneInfo(string sceneName, string addressableKey, string groupName, int loadSceneMode, bool setActive)
        {
            // For an unknown name TryGetValue leaves group null, which the null-conditional add
            // below tolerates.
            m_SceneGroups.TryGetValue(groupName, out SceneGroup group);
            SceneInfo info = new SceneInfo(sceneName, loadSceneMode, setActive, group);
            // Reloading a scene name detaches the previous record from its group before replacing
            // it. Example: "Battle" loaded twice under group "Main" leaves only the newer
            // SceneInfo in Main.SceneInfos.
            if (m_SceneInfos.TryGetValue(sceneName, out SceneInfo old) && old.Group != null)
            {
                old.Group.SceneInfos.Remove(old);
            }
            m_SceneInfos[sceneName] = info;
            group?.SceneInfos.Add(info);
        }

        public ISceneInfo GetSceneInfo(string sceneName)
        {
            // Returns null for an unknown name.
            m_SceneInfos.TryGetValue(sceneName, out SceneInfo info);
            return info;
        }

        internal override void Shutdown()
        {
            // The helpers from Initialize are kept, so the tables can be loaded again after
            // Shutdown.
            m_SceneGroups.Clear();
            m_SceneInfos.Clear();
        }

        internal override void Update(float elapseSeconds, float realElapseSeconds)
        {
        }

        private sealed class SceneGroup : ISceneGroup
        {
            public SceneGroup(string name, int groupType)
            {
                Name = name;
                GroupType = groupType;
            }

            public string Name { get; private set; }

            public int GroupType { get; private set; }

            public List<ISceneInfo> SceneInfos { get; } = new List<ISceneInfo>();
        }

        private sealed class SceneInfo : ISceneInfo
        {
            public SceneInfo(string name, int loadSceneMode, bool setActive, ISceneGroup group)
            {
                Name = name;
                LoadSceneMode = loadSceneMode;
                SetActive = setActive;
                Group = group;
            }

            public string Name { get; private set; }

            public int LoadSceneMode { get; private set; }

            public bool SetActive { get; private set; }

            public UnityEngine.SceneManagement.Scene Scene { get; set; }

            public ISceneGroup Group { get; private set; }
        }
    }
}
