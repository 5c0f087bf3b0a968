/*
 * Unity component that, on Awake, registers each child of the root canvas as a UI group with the
 * framework's UI assistant module. It then creates the two info-loading helpers from configured
 * type names and initialises the assistant with them. After the end of the first frame it loads UI
 * config from an optional text asset. The public methods forward open, close and remove requests
 * to the assistant, and some then place the opened form into a group. Awake must finish without an
 * early return, because every public method dereferences the assistant it stores.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityGameFramework.Runtime;

[DisallowMultipleComponent]
public sealed class UIComponent : UnityFrameworkComponent
{
    /// <summary>
    /// Type.GetType resolves this name in Awake, so a name without an assembly qualifier only
    /// resolves to types in the calling assembly or mscorlib.
    /// </summary>
    [SerializeField]
    private string loadUIFormInfoHelperName = "DefaultLoadUIFormInfoHelper";
    [SerializeField]
    private string loadUIGroupInfoHelperName = "DefaultLoadUIGroupInfoHelper";

    /// <summary>
    /// Stays null if Awake returns before the module lookup, and any later public call then throws
    /// a NullReferenceException.
    /// </summary>
    private IUIAssistant m_UIAssistant = null;

    public Camera uiCamera;

    public Canvas uiRoot;

    public TextAsset textAsset;

    protected override void Awake()
    {
        base.Awake();

        if (uiRoot == null)
        {
            Debug.LogError("not ui root ");
            return;
        }
        // Reached only when a root canvas is assigned; otherwise the assistant and helpers are
        // never set up.
        m_UIAssistant = FrameworkEntry.GetModule<IUIAssistant>();
        if (m_UIAssistant == null)
        {
            Debug.LogError("ui assistant is invalid");
            return;
        }
        // Each direct child of the root must carry DefaultUIGroup. Its object name is passed as
        // both name arguments, and its own Canvas sortingOrder is passed as the ordering value. A
        // child without DefaultUIGroup throws and aborts the rest of Awake, including helper
        // creation.
        for (int i = 0; i < uiRoot.transform.childCount; i++)
        {
            var group = uiRoot.transform.GetChild(i).GetComponent<DefaultUIGroup>();
            if (group)
            {
                m_UIAssistant.CreateUIGroup(group.name, group.name, group.GetComponent<Canvas>().sortingOrder, false, false, group);
            }
            else
            {
                throw new Exception("UIGroup script is not find in group !" + uiRoot.transform.GetChild(i).name);
            }
        }
        // Type.GetType returns null for an unknown name, which leaves that helper null.
        var loadUIFormInfoHelperType = Type.GetType(loadUIFormInfoHelperName);
        var loadUIGroupInfoHelperType = Type.GetType(loadUIGroupInfoHelperName);

        ILoadUIFormInfoHelper loadUIFormInfoHelper = null;
        ILoadUIGroupInfoHelper loadUIGroupInfoHelper = null;
        if (loadUIFormInfoHelperType != null)
        {
            // The as cast yields null if the created type does not implement the interface, and
            // the null check below catches that case.
            loadUIFormInfoHelper = Activator.CreateInstance(loadUIFormInfoHelperType) as ILoadUIFormInfoHelper;
        }
        if (loadUIGroupInfoHelperType != null)
        {
            loadUIGroupInfoHelper = Activator.CreateInstance(loadUIGroupInfoHelperType) as ILoadUIGroupInfoHelper;
        }
        // If either helper is missing, Initialize is skipped entirely.
        if (loadUIFormInfoHelper == null || loadUIGroupInfoHelper == null)
        {
            Debug.LogError("helper is invalid");
            return;
        }
        m_UIAssistant.Initialize(loadUIFormInfoHelper, loadUIGroupInfoHelper);
    }

    IEnumerator Start()
    {
        // Start runs as a coroutine, so config loading waits until the end of the first frame,
        // after Awake has initialised the assistant.
        yield return new WaitForEndOfFrame();
        if (textAsset)
        {
            LoadUIConfig(textAsset);
        }
    }

    /// <summary>
    /// 加载UI 配置文件
    /// </summary>
    public void LoadUIConfig(object o)
    {
        // The same config object goes to both loaders, with group info loaded before form info.
        m_UIAssistant.LoadUIGroupInfo(o);
        m_UIAssistant.LoadUIFormInfo(o);
    }

    public IUIFormInfo GetUIFormInfo(string uiFormName)
    {
        return m_UIAssistant.GetUIFormInfo(uiFormName);
    }

    /// <summary>
    /// 打开一个UI组
    /// </summary>
    public void OpenUIGroup(string uiGroupName)
    {
        m_UIAssistant.OpenUIGroup(uiGroupName);
    }

    /// <summary>
    /// 关闭一个UI组
    /// </summary>
    public void CloseUIGroup(string uiGroupName)
    {
        m_UIAssistant.CloseUIGroup(uiGroupName);
    }

    /// <summary>
    /// 关闭所有UI组,
    /// </summary>
    /// <param name="includeNormalOpen">是否关闭曾经用OpenNormalUIGroup 打开的界面</param>
    public void CloseAllUIGroup(bool includeNormalOpen = false)
    {
        m_UIAssistant.CloseAllUIGroup(includeNormalOpen);
    }

    /// <summary>
    /// 获取所以UI组
    /// </summary>
    public List<IUIGroup> GetAllGroup()
    {
        return m_UIAssistant.GetAllGroup();
    }

    /// <summary>
    /// 打开一个界面
    /// </summary>
    /// <typeparam name="T">泛型Type</typeparam>
    /// <param name="uiFormName">Type或者配置表里的名字(尽量不要用这个参数)</param>
    /// <param name="openUIType">界面打开方式</param>
    public T OpenUIForm<T>(string uiFormName = null, AcquireObjectType openUIType = AcquireObjectType.Single) where T : UnityEngine.Object
    {
        // IsNullOrEmpty is called as an extension method on a possibly null string. For example,
        // OpenUIForm<LoginForm>() with no name opens the form named "LoginForm".
        if (uiFormName.IsNullOrEmpty())
        {
            uiFormName = typeof(T).Name;
        }
        var f = InternalOpenUIForm(uiFormName, openUIType);
        if (f != null)
        {
            // Returns null if the opened form's target object lacks a T component; no error is
            // logged for that case.
            return f.Target.GetComponent<T>();
        }

        Debug.LogError("load ui form faild: " + uiFormName);
        // T is constrained to UnityEngine.Object, so default(T) is null.
        return default(T);
    }

    /// <summary>
    /// 打开一个界面
    /// </summary>
    /// <typeparam name="T">泛型Type</typeparam>
    /// <param name="uiFormName">Type或者配置表里的名字(尽量不要用这个参数)</param>
    /// <param name="openUIType">界面打开方式</param>
    public T OpenUIFormInDefaultGroup<T>(string uiFormName = null, AcquireObjectType openUIType = AcquireObjectType.Single) where T : UnityEngine.Object
    {
        if (uiFormName.IsNullOrEmpty())
        {
            uiFormName = typeof(T).Name;
        }
        var f = InternalOpenUIForm(uiFormName, openUIType);

        if (f != null)
        {
            // The form is placed into the group named in its config entry before the component is
            // returned.
            MoveUIFormToDefaultGroup(f);
            return f.Target.GetComponent<T>();
        }

        Debug.LogError("load ui form faild: " + uiFormName);
        return default(T);
    }

    /// <summary>
    /// 打开一个界面
    /// </summary>
    /// <param name="uiFormName">配置表里的名字</param>
    /// <param name="openUIType">界面打开方式</param>
    public void OpenUIForm(string uiFormName, AcquireObjectType openUIType = AcquireObjectType.Single)
    {
        // The inline loader matches OnLoadUIForm except that it skips the missing-component log.
        // The opened form is discarded, so it is not moved into any group.
        m_UIAssistant.OpenUIForm(uiFormName, (x) =>
        {
            var formTransform = Framework.Resource.InternalAcquireInstantiate<Transform>(x);
            if (formTransform)
            {
                return formTransform.GetComponent<IUIForm>();
            }
            Debug.LogError("load ui form faild: " + x);
            return null;
        }, openUIType);
    }

    public void OpenUIFormInDefaultGroup(string uiFormName, AcquireObjectType openUIType = AcquireObjectType.Single)
    {
        // Failure here is silent: nothing is returned and nothing is logged.
        var f = InternalOpenUIForm(uiFormName, openUIType);
        if (f != null)
        {
            MoveUIFormToDefaultGroup(f);
          
        }
    }

    public void OpenUIFormInGroup(string uiFormName, string groupName, AcquireObjectType openUIType = AcquireObjectType.Single)
    {
        var f = InternalOpenUIForm(uiFormName, openUIType);
        if (f != null)
        {
            MoveUIFormToGroup(f, groupName);
         
        }
    }

    /// <summary>
    /// 打开一个界面
    /// </summary>
    /// <typeparam name="T">泛型Type</typeparam>
    /// <param name="uiFormName">配置表里的名字</param>
    /// <param name="openUIType">界面打开方式</param>
    public T OpenUIFormInGroup<T>(string uiFormName, string groupName, AcquireObjectType openUIType = AcquireObjectType.Single) where T : UnityEngine.Object
    {
        var f = InternalOpenUIForm(uiFormName, openUIType);
        if (f != null)
        {
            MoveUIFormToGroup(f, groupName);

            return f.Target.GetComponent<T>();
        }

        Debug.LogError("load ui form faild: " + uiFormName);
        return default(T);
    }

    /// <summary>
    /// 将其移动到默认的组
    /// </summary>
    public void MoveUIFormToDefaultGroup(IUIForm uIForm)
    {
        if (uIForm == null)
        {
            Debug.LogError("uiForm is invalid");
            return;
        }
        // Uses the form's Name to find its config entry. If the entry or its group is missing, the
        // method returns without a log.
        var formInfo = GetUIFormInfo(uIForm.Name);
        if (formInfo != null)
        {
            var g = GetUIGroup(formInfo.GroupName);
            if (g != null)
            {
                MoveUIFormToGroup(uIForm, g);
            }
        }
    }

    /// <summary>
    /// 移动UI到指定的组
    /// </summary>
    public void MoveUIFormToGroup(IUIForm uIForm, IUIGroup uIGroup)
    {
        if (uIForm == null)
        {
            Debug.LogError("uiForm is invalid");
            return;
        }
        if (uIGroup == null)
        {
            Debug.LogError("uIGroup is invalid");
            return;
        }
        // Captured before either hook runs. OnFormFirstAddGroup therefore fires only when the
        // form's current group differs from the target, while re-adding to the same group triggers
        // only the two general hooks.
        bool isFirst = uIForm.UIGroup != uIGroup;
        uIForm.OnAddToGroup(uIGroup);
        uIGroup.OnFormAddGroup(uIForm);
        if (isFirst)
        {
            uIGroup.OnFormFirstAddGroup(uIForm);
        }
    }

    /// <summary>
    /// 移动UI到指定的组
    /// </summary>
    public void MoveUIFormToGroup(IUIForm uIForm, string groupName)
    {
        // An unknown group name makes this a no-op with no log.
        var g = GetUIGroup(groupName);
        if (g != null)
            MoveUIFormToGroup(uIForm, g);
    }

    /// <summary>
    /// 获取一个Group(不在GetAllgroup交互 里面)
    /// </summary>
    public IUIGroup GetUIGroup(string groupName)
    {
        return m_UIAssistant.GetUIGroup(groupName);
    }

    /// <summary>
    /// 关闭一个UIForm
    /// </summary>
    public void CloseUIForm(string uiFormName)
    {
        m_UIAssistant.CloseUIForm(uiFormName);
    }

    /// <summary>
    /// 关闭一个UIForm
    /// </summary>
    public void CloseUIForm(IUIForm uIForm)
    {
        m_UIAssistant.CloseUIForm(uIForm);
    }

    /// <summary>
    /// 移除界面
    /// </summary>
    public void RemoveUIForm(string uiFormName)
    {
        m_UIAssistant.RemoveUIForm(uiFormName);
    }

    /// <summary>
    /// 移除界面
    /// </summary>
    public void RemoveUIForm(IUIForm uIForm)
    {
        m_UIAssistant.RemoveUIForm(uIForm);
    }


    /// <summary>
    /// Every open path that places the form into a group, and every generic open, goes through here
    /// with OnLoadUIForm as the loader callback.
    /// </summary>
    IUIForm InternalOpenUIForm(string uiFormName, AcquireObjectType openUIType = AcquireObjectType.Single)
    {
        return m_UIAssistant.OpenUIForm(uiFormName, OnLoadUIForm, openUIType);
    }

    IUIForm OnLoadUIForm(string uiFormName)
    {
        // The resource module instantiates an object by the form name. The returned value is that
        // instance's IUIForm component, or null if the instance or the component is missing.
        var formTransform = Framework.Resource.InternalAcquireInstantiate<Transform>(uiFormName);
        if (formTransform)
        {
            var uiForm = formTransform.GetComponent<IUIForm>();
            if (uiForm == null)
                Debug.LogError("load ui form faild, check form inherited or not from DefaulUIForm --" + uiFormName);
            return uiForm;
        }
        Debug.LogError("load ui form faild: " + uiFormName);
        return null;
    }
}
