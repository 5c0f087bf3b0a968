/*
 * Loads scenes from an XML configuration that groups them, through an ISceneAssistant module.
 * Awake creates the two parsing helpers from their serialized type names and hands them to the
 * assistant, and Start reads the assigned config once the first frame ends. LoadSceneAsync looks a
 * scene up by name and runs a coroutine that may first unload scenes of its group, then loads the
 * scene through Addressables or SceneManager. The _isLoading flag lets only one load run at a
 * time.
 */
using GameFramework.Scene;
using GameFramework.Tool;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.AddressableAssets;
using UnityGameFramework.Runtime;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityGameFramework.Runtime
{
    [DisallowMultipleComponent]
    public sealed class SceneComponent : UnityFrameworkComponent
    {
        private ISceneAssistant m_SceneAssistant = null;
        [SerializeField] string loadSceneInfoHelperName = "DefaultLoadSceneInfoHelper";
        [SerializeField] string loadSceneGroupInfoHelperName = "DefaultLoadSceneGroupHelper";

        public TextAsset textAsset;
        public bool useAddressableLoadScene = false;

        private bool _isLoading;
        /// <summary>
        /// 正在加载场景中
        /// </summary>
        public bool IsLoading => _isLoading;

        protected override void Awake()
        {
            base.Awake();

            m_SceneAssistant = FrameworkEntry.GetModule<ISceneAssistant>();
            if (m_SceneAssistant == null)
            {
                Debug.LogError("SceneAssistant is invalid.");
                return;
            }
            // Type.GetType with a bare name searches only the executing assembly and the core
            // library, so a helper in another assembly needs an assembly-qualified name.
            var infoHelperType = Type.GetType(loadSceneInfoHelperName);
            var groupHelperType = Type.GetType(loadSceneGroupInfoHelperName);
            ILoadSceneInfoHelper sceneInfoHelper = null;
            ILoadSceneGroupInfoHelper sceneGroupHelper = null;
            if (infoHelperType != null)
            {
                sceneInfoHelper = Activator.CreateInstance(infoHelperType) as ILoadSceneInfoHelper;
            }
            if (groupHelperType != null)
            {
                sceneGroupHelper = Activator.CreateInstance(groupHelperType) as ILoadSceneGroupInfoHelper;
            }
            // A name that does not resolve, or a type lacking the expected interface, leaves its
            // helper null, and the assistant is then never initialized.
            if (sceneGroupHelper == null || sceneInfoHelper == null)
            {
                Debug.LogError("helper is invalid");
                return;
            }
            m_SceneAssistant.Initialize(sceneInfoHelper,sceneGroupHelper);
        }

        IEnumerator Start()
        {
            // Waiting until the end of the first frame lets other components finish Awake and
            // Start before the config is read.
            yield return new WaitForEndOfFrame();
            if (textAsset)
            {
                LoadSceneConfig(textAsset);
            }
        }
        /// <summary>
        /// 加载场景配置并更新
        /// </summary>
        /// <param name="o"></param>
        public void LoadSceneConfig(object o)
        {
            // Group entries are read before scene entries from the same asset; each scene entry
            // carries the name of its group.
            m_SceneAssistant.LoadSceneGroupInfo(o);//读取场景组信息
            m_SceneAssistant.LoadSceneInfo(o);//读取场景信息
        }
        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="sceneName"></param>
        /// <param name="onCompleted"></param>
        public void LoadSceneAsync(string sceneName, Action<SceneInstance> onCompleted)
        {
            // A call made while another load is running is ignored, and its onCompleted is never
            // invoked.
            if (IsLoading)
            {
                return;
            }
            _isLoading = true;
            var sceneInfo = m_SceneAssistant.GetSceneInfo(sceneName);
            if (sceneInfo!=null)
            {
                StartCoroutine(IE_LoadScene(sceneInfo, onCompleted));
            }
            else
            {
                // The flag is cleared before throwing, so a later call with a valid name can still
                // load.
                _isLoading = false;
                throw new Exception($"{sceneName} is no in config:");
            }
        }

        IEnumerator IE_LoadScene(ISceneInfo sceneInfo, Action<SceneInstance> onCompleted)
        {
            if (sceneInfo.Group != null)
            {
                List<AsyncOperation> unloadOperations = new List<AsyncOperation>();
                switch (sceneInfo.Group.GroupType)
                {
                    // Group type 0 unloads every valid scene in the target's group, including the
                    // target itself if it is already loaded; other group types unload nothing.
                    case 0://单场景加载
                        for (int i = 0; i < sceneInfo.Group.SceneInfos.Count; i++)
                        {
                            if (sceneInfo.Group.SceneInfos[i].Scene.IsValid())
                            {
                                unloadOperations.Add(SceneManager.UnloadSceneAsync(sceneInfo.Group.SceneInfos[i].Name));
                            }                         
                        }
                        break;
                }
                // Waits for the unload operations one at a time, newest first, so loading starts
                // only after all of them have finished.
                while (unloadOperations.Count > 0)
                {
                    yield return unloadOperations[unloadOperations.Count - 1];
                    unloadOperations.RemoveAt(unloadOperations.Count - 1);
                }            
            }
            // The stored integer maps onto Unity's enum, where 0 is Single and 1 is Additive, so
            // LoadSceneMode="1" loads additively.
            var loadSceneMode = (LoadSceneMode)sceneInfo.LoadSceneMode;
            // In both branches, the config's SetActive is applied only to additive loads, since a
            // Single load already makes the new scene active.
            if (useAddressableLoadScene)
            {
                Addressables.LoadSceneAsync(sceneInfo.Name, loadSceneMode, true).Completed += (aoh) =>
                {
                    // The flag is cleared inside the completion callback, so IsLoading stays true
                    // until the scene has finished loading.
                    _isLoading = false;
                    sceneInfo.Scene = aoh.Result.Scene;
                    if (loadSceneMode == LoadSceneMode.Additive && sceneInfo.SetActive)//非深度加载场景并存在激活
                    {
                        sceneInfo.Scene.SetActive();
                    }
                    onCompleted?.Invoke(aoh.Result);
                };
            }
            else
            {
                SceneManager.LoadSceneAsync(sceneInfo.Name, loadSceneMode);
                UnityEngine.Events.UnityAction<Scene, LoadSceneMode> action = null;
                // The handler recognizes its scene by name and removes itself once matched. It
                // passes a default SceneInstance because no Addressables handle exists on this
                // path.
                action = (Scene scene, LoadSceneMode loadmode) =>
                {
                    if (scene.name == sceneInfo.Name)
                    {
                        sceneInfo.Scene = scene;
                        if (loadSceneMode == LoadSceneMode.Additive && sceneInfo.SetActive)//非深度加载场景
                        {
                            sceneInfo.Scene.SetActive();
                        }
                        _isLoading = false;
                        SceneManager.sceneLoaded -= action;
                        onCompleted?.Invoke(default);
                    }
                    else
                    {
                        // A different scene that finishes loading first is unloaded, and the
                        // handler waits on for the requested one.
                        SceneManager.UnloadSceneAsync(scene); 
                    }
                };
                SceneManager.sceneLoaded += action;
            }
        }
    }
}
