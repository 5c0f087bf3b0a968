/*
 * Keeps UI groups and UI form descriptions in two name-keyed dictionaries, and opens and closes
 * form instances through the object pool module. Initialize must be called first with the two
 * loader helpers. LoadUIGroupInfo and LoadUIFormInfo pass CreateUIGroup and CreateUIFormInfo to
 * those helpers as callbacks, so the helpers parse their input and fill the dictionaries.
 * OpenUIForm needs a form description already registered under the form's name; it then reuses a
 * pooled instance or builds one through the caller's loader. Closing hands an instance back to the
 * pool, removing destroys it, and Shutdown forgets groups and descriptions but not pooled
 * instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理辅助类
/// </summary>
internal sealed class UIAssistant : FrameworkModule, IUIAssistant
{
    /// <summary>
    /// Maps a group name to its group and its normal-open flag; a later group with the same name
    /// overwrites the entry.
    /// </summary>
    private readonly Dictionary<string, UIGroup> m_UIGroupDictionary;
    private readonly Dictionary<string, UIFormInfo> m_UIFormInfoDictionary;
    private readonly IObjectPoolManager m_ObjectPoolManager;

    /// <summary>
    /// These stay null until Initialize is called, and the two Load methods throw
    /// NullReferenceException while they are null.
    /// </summary>
    private ILoadUIFormInfoHelper m_LoadUIFormInfoHelper;
    private ILoadUIGroupInfoHelper m_LoadUIGroupInfoHelper;

    public UIAssistant()
    {
        m_UIGroupDictionary = new Dictionary<string, UIGroup>();
        m_UIFormInfoDictionary = new Dictionary<string, UIFormInfo>();
        // 界面实例由对象池按界面名缓存
        m_ObjectPoolManager = FrameworkEntry.GetModule<IObjectPoolManager>();
    }

    public void Initialize(ILoadUIFormInfoHelper loadUIFormInfoHelper, ILoadUIGroupInfoHelper loadUIGroupInfoHelper)
    {
        m_LoadUIFormInfoHelper = loadUIFormInfoHelper;
        m_LoadUIGroupInfoHelper = loadUIGroupInfoHelper;
    }

    public void LoadUIGroupInfo(object o)
    {
        if (m_LoadUIGroupInfoHelper == null)
        {
            throw new NullReferenceException(" LoadUIGroupInfoHelper is null ");
        }
        // The helper reads o and calls CreateUIGroup once for each group it finds.
        m_LoadUIGroupInfoHelper.LoadUIGroupInfo(o, CreateUIGroup);
    }

    public void LoadUIFormInfo(object o)
    {
        if (m_LoadUIFormInfoHelper == null)
        {
            throw new NullReferenceException(" LoadUIFormInfoHelper is null ");
        }
        m_LoadUIFormInfoHelper.LoadUIFormInfo(o, CreateUIFormInfo);
    }

    /// <summary>
    /// 创建UI组：初始化、设置深度并打开，同名的组被替换
    /// </summary>
    public void CreateUIGroup(string uiGroupName, string addressKey, int depth, bool isNormalOpen, bool isSortGroup, IUIGroup uiGroup)
    {
        if (uiGroupName.IsNullOrEmpty() || uiGroup == null)
        {
            throw new Exception("ui group is invalid");
        }
        // The steps run in a fixed order: name and sorting flag, then depth, then OnInit and
        // OnOpen, and only after that is the group stored, so an exception in any step leaves the
        // dictionary unchanged.
        uiGroup.Initialize(uiGroupName, isSortGroup);
        uiGroup.SetDepth(depth);
        uiGroup.OnInit();
        uiGroup.OnOpen();
        m_UIGroupDictionary[uiGroupName] = new UIGroup(uiGroup, isNormalOpen);
    }

    public void CreateUIFormInfo(string uiFormName, string addressKey, string uiGroupName, int depth)
    {
        if (uiFormName.IsNullOrEmpty())
        {
            throw new Exception("ui form name is invalid");
        }
        // Only the name is checked; uiGroupName is stored as given and is not looked up among the
        // groups.
        m_UIFormInfoDictionary[uiFormName] = new UIFormInfo(uiFormName, uiGroupName, depth);
    }

    public IUIFormInfo GetUIFormInfo(string uiFormName)
    {
        // An unknown name gives null. A null name throws ArgumentNullException from the
        // dictionary, unlike GetUIGroup, which returns null.
        m_UIFormInfoDictionary.TryGetValue(uiFormName, out UIFormInfo info);
        return info;
    }

    public void OpenUIGroup(string uiGroupName)
    {
        if (m_UIGroupDictionary.TryGetValue(uiGroupName, out UIGroup group))
        {
            group.Group.OnOpen();
        }
    }

    public void CloseUIGroup(string uiGroupName)
    {
        if (m_UIGroupDictionary.TryGetValue(uiGroupName, out UIGroup group))
        {
            group.Group.OnClose();
        }
    }

    /// <summary>
    /// 关闭所有UI组，常开的组只在includeNormalOpen时关闭
    /// </summary>
    public void CloseAllUIGroup(bool includeNormalOpen)
    {
        // Example: with groups A (normal-open) and B, CloseAllUIGroup(false) closes only B, and
        // CloseAllUIGroup(true) closes both.
        foreach (UIGroup group in m_UIGroupDictionary.Values)
        {
            if (includeNormalOpen || !group.IsNormalOpen)
            {
                group.Group.OnClose();
            }
        }
    }

    public List<IUIGroup> GetAllGroup()
    {
        // A new list is built on each call, in dictionary enumeration order, so changing it does
        // not touch the stored groups.
        List<IUIGroup> groups = new List<IUIGroup>();
        foreach (UIGroup group in m_UIGroupDictionary.Values)
        {
            groups.Add(group.Group);
        }
        return groups;
    }

    public IUIGroup GetUIGroup(string uiGroupName)
    {
        if (uiGroupName != null && m_UIGroupDictionary.TryGetValue(uiGroupName, out UIGroup group))
        {
            return group.Group;
        }
        return null;
    }

    /// <summary>
    /// 打开界面：先从对象池复用，否则由loadUIForm新建并初始化
    /// </summary>
    public IUIForm OpenUIForm(string uiFormName, Func<string, IUIForm> loadUIForm, AcquireObjectType openUIType)
    {
        UIFormInfo info;
        // The description is required even when a pooled instance exists, so an unregistered name
        // never reaches the pool.
        if (!m_UIFormInfoDictionary.TryGetValue(uiFormName, out info))
        {
            Debug.LogError("not ui form info " + uiFormName);
            return null;
        }
        IUIForm uiForm;
        IObject iobj = m_ObjectPoolManager.Acquire(uiFormName, openUIType);
        if (iobj != null)
        {
            // A pooled instance skips Initialize and OnInit; it only gets the OnOpen below.
            uiForm = iobj.Target as IUIForm;
        }
        else
        {
            // Only new instances are built by the caller's loader; they are bound to the
            // description and initialised once, before their first open.
            uiForm = loadUIForm.Invoke(uiFormName);
            if (uiForm == null)
            {
                return null;
            }
            iobj = uiForm.IObject;
            uiForm.Initialize(info);
            iobj.OnInit();
        }
        // Both paths end here, so every form that is returned has had OnOpen called.
        iobj.OnOpen();
        return uiForm;
    }

    public void CloseUIForm(string uiFormName)
    {
        // Recycles by form name, the same key that Acquire uses in OpenUIForm; the overload below
        // recycles a given instance instead.
        m_ObjectPoolManager.Recycle(uiFormName);
    }

    public void CloseUIForm(IUIForm uiForm)
    {
        if (uiForm == null)
        {
            return;
        }
        m_ObjectPoolManager.Recycle(uiForm.IObject);
    }

    public void RemoveUIForm(string uiFormName)
    {
        m_ObjectPoolManager.DestroyObject(uiFormName);
    }

    public void RemoveUIForm(IUIForm uiForm)
    {
        if (uiForm == null)
        {
            return;
        }
        m_ObjectPoolManager.DestroyObject(uiForm.IObject);
    }

    internal override void Shutdown()
    {
        // Only the two dictionaries are emptied. Groups are not closed, pooled instances stay in
        // the pool, and the helpers stay set, so the Load methods work again without another
        // Initialize.
        m_UIGroupDictionary.Clear();
        m_UIFormInfoDictionary.Clear();
    }

    internal override void Update(float elapseSeconds, float realElapseSeconds)
    {
    }

    /// <summary>
    /// UI组
    /// </summary>
    private sealed class UIGroup
    {
        /// <summary>
        /// Pairs a group with the flag that decides whether CloseAllUIGroup(false) leaves it open.
        /// </summary>
        public UIGroup(IUIGroup group, bool isNormalOpen)
        {
            Group = group;
            IsNormalOpen = isNormalOpen;
        }

        public IUIGroup Group { get; private set; }

        /// <summary>
        /// 常开的组
        /// </summary>
        public bool IsNormalOpen { get; private set; }
    }

    /// <summary>
    /// UI界面信息
    /// </summary>
    private sealed class UIFormInfo : IUIFormInfo
    {
        /// <summary>
        /// The properties have private setters and only this constructor sets them, so the values
        /// never change afterwards.
        /// </summary>
        public UIFormInfo(string name, string groupName, int depth)
        {
            Name = name;
            GroupName = groupName;
            Depth = depth;
        }

        public string Name { get; private set; }

        public string GroupName { get; private set; }

        public int Depth { get; private set; }
    }
}
