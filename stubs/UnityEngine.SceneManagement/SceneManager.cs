// Stand-in for UnityEngine.SceneManagement (Unity engine). Scenes are empty: loading one makes a
// scene of that name, completed at the start of the next frame, when sceneLoaded is raised.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        public string name => SceneManager.NameOf(m_Handle);

        public bool IsValid() => SceneManager.IsLoaded(m_Handle);

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, string> s_Loaded = new Dictionary<int, string> { { 1, "SampleScene" } };
        private static int s_NextHandle = 2;
        private static int s_Active = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static string NameOf(int handle) => s_Loaded.TryGetValue(handle, out string n) ? n : null;
        internal static bool IsLoaded(int handle) => s_Loaded.ContainsKey(handle);

        public static Scene GetActiveScene() => new Scene { m_Handle = s_Active };

        public static Scene GetSceneByName(string name)
        {
            foreach (KeyValuePair<int, string> p in s_Loaded)
            {
                if (p.Value == name) return new Scene { m_Handle = p.Key };
            }
            return default;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            s_Active = scene.m_Handle;
            return true;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            PlayerLoop.Later(() =>
            {
                Finish(sceneName, mode);
                op.Complete();
            });
            return op;
        }

        internal static Scene Finish(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int h in new List<int>(s_Loaded.Keys)) Unload(h);
            }
            Scene scene = new Scene { m_Handle = s_NextHandle++ };
            s_Loaded[scene.m_Handle] = sceneName;
            if (mode == LoadSceneMode.Single) s_Active = scene.m_Handle;
            sceneLoaded?.Invoke(scene, mode);
            return scene;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            AsyncOperation op = new AsyncOperation();
            PlayerLoop.Later(() =>
            {
                // The last loaded scene unloads too, unlike Unity, which refuses that. The active
                // handle is not moved, so after the active scene unloads, GetActiveScene gives a
                // scene whose IsValid is false.
                Unload(scene.m_Handle);
                op.Complete();
            });
            return op;
        }

        private static void Unload(int handle)
        {
            s_Loaded.Remove(handle);
        }
    }
}
