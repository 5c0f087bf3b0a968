// Stand-in for Unity's Addressables package: an asset's key is its file name without extension
// under the project's Assets folder. A .prefab file is a view file (see ViewFile) and becomes a
// prefab GameObject; .png/.jpg images become Sprites; any other file a TextAsset. Assets load at
// once; scenes are the stand-in's empty scenes and load at the start of the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static Dictionary<string, string> s_Files;

        static Addressables()
        {
            ViewFile.AssetResolver = (key, type) => Load(key, type);
        }

        /// <summary>Looks the Assets folder over again (after files were added).</summary>
        public static void Refresh()
        {
            s_Files = null;
            s_Loaded.Clear();
        }

        private static string FindFile(string key, Type type)
        {
            if (s_Files == null)
            {
                s_Files = new Dictionary<string, string>();
                if (Directory.Exists(Application.dataPath))
                {
                    foreach (string f in Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories))
                    {
                        if (f.Replace('\\', '/').Contains("/StreamingAssets/")) continue;
                        s_Files[Path.GetFileNameWithoutExtension(f) + Path.GetExtension(f).ToLowerInvariant()] = f;
                    }
                }
            }
            string[] extensions = typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type) ? new[] { ".png", ".jpg" }
                : typeof(TextAsset).IsAssignableFrom(type) ? new[] { ".txt", ".json", ".xml", ".bytes", ".csv" }
                : typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) ? new[] { ".prefab" }
                : new[] { ".prefab", ".png", ".jpg", ".txt", ".json", ".xml", ".bytes", ".csv" };
            foreach (string e in extensions)
            {
                if (s_Files.TryGetValue(key + e, out string path)) return path;
            }
            return null;
        }

        /// <summary>The asset of that key as the type asked for, or null when there is none.</summary>
        internal static Object Load(string key, Type type)
        {
            string path = FindFile(key, type);
            if (path == null) return null;
            if (!s_Loaded.TryGetValue(path, out Object asset))
            {
                string ext = Path.GetExtension(path).ToLowerInvariant();
                if (ext == ".prefab") asset = ViewFile.Load(File.ReadAllText(path), key);
                else if (ext == ".png" || ext == ".jpg") asset = LoadSprite(path, key);
                else asset = new TextAsset(File.ReadAllBytes(path), key);
                s_Loaded[path] = asset;
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (asset is Sprite sprite && typeof(Texture2D).IsAssignableFrom(type)) return sprite.texture;
            return null;
        }

        private static Sprite LoadSprite(string path, string key)
        {
            byte[] b = File.ReadAllBytes(path);
            int w = 1, h = 1;
            if (b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            }
            Texture2D texture = new Texture2D(w, h) { name = key };
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            sprite.name = key;
            return sprite;
        }

        /// <summary>
        /// Unity's Addressables returns a handle whose result is an IResourceLocator; this one
        /// completes at once with true.
        /// </summary>
        public static AsyncOperationHandle<bool> InitializeAsync()
        {
            AsyncOperationHandle<bool> handle = new AsyncOperationHandle<bool>(new AsyncOperationHandle<bool>.Operation());
            handle.m_Op.Succeed(true);
            return handle;
        }

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            Object asset = Load(key.ToString(), typeof(T));
            AsyncOperationHandle<T> handle = new AsyncOperationHandle<T>(new AsyncOperationHandle<T>.Operation());
            // A missing key only fails the handle here, whereas Addressables also sets an
            // OperationException and logs an error.
            if (asset == null) handle.m_Op.Fail();
            else handle.m_Op.Succeed((T)(object)asset);
            return handle;
        }

        /// <summary>
        /// activateOnLoad and priority are ignored: the scene is always made at the next frame as
        /// if activateOnLoad were true.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            AsyncOperationHandle<SceneInstance> handle = new AsyncOperationHandle<SceneInstance>(new AsyncOperationHandle<SceneInstance>.Operation());
            PlayerLoop.Later(() => handle.m_Op.Succeed(new SceneInstance { Scene = SceneManager.Finish(key.ToString(), loadMode) }));
            return handle;
        }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public SceneManagement.Scene Scene { get; internal set; }

    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed,
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly Operation m_Op;

        internal AsyncOperationHandle(Operation op)
        {
            m_Op = op;
        }

        public TObject Result => m_Op.m_Result;
        public bool IsDone => m_Op.m_Status != AsyncOperationStatus.None;
        public AsyncOperationStatus Status => m_Op.m_Status;

        /// <summary>Raised when the load ends; at once when it has already ended.</summary>
        public event System.Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                // Addressables defers this call to a later update for a handle that is already
                // done; here it runs during the add.
                if (IsDone) value(this);
                else m_Op.m_Completed += value;
            }
            remove => m_Op.m_Completed -= value;
        }

        public TObject WaitForCompletion()
        {
            while (!IsDone) PlayerLoop.Frame();
            return Result;
        }

        internal sealed class Operation
        {
            internal TObject m_Result;
            internal AsyncOperationStatus m_Status;
            internal System.Action<AsyncOperationHandle<TObject>> m_Completed;

            internal void Succeed(TObject result)
            {
                m_Result = result;
                m_Status = AsyncOperationStatus.Succeeded;
                m_Completed?.Invoke(new AsyncOperationHandle<TObject>(this));
            }

            internal void Fail()
            {
                m_Status = AsyncOperationStatus.Failed;
                m_Completed?.Invoke(new AsyncOperationHandle<TObject>(this));
            }
        }
    }
}
