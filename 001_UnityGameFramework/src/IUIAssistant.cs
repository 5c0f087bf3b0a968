/*
 * UI contracts in the same shape as the entity ones: an assistant that builds UI groups and form
 * info through loader helpers, opens and closes groups, and opens, closes or removes forms. The
 * file also declares the interfaces that forms, groups and form info implement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理辅助接口
/// </summary>
public interface IUIAssistant
{
    void Initialize(ILoadUIFormInfoHelper loadUIFormInfoHelper, ILoadUIGroupInfoHelper loadUIGroupInfoHelper);

    void LoadUIGroupInfo(object o);

    void LoadUIFormInfo(object o);

    void CreateUIGroup(string uiGroupName, string addressKey, int depth, bool isNormalOpen, bool isSortGroup, IUIGroup uiGroup);

    IUIFormInfo GetUIFormInfo(string uiFormName);

    void OpenUIGroup(string uiGroupName);

    void CloseUIGroup(string uiGroupName);

    void CloseAllUIGroup(bool includeNormalOpen);

    List<IUIGroup> GetAllGroup();

    IUIGroup GetUIGroup(string uiGroupName);

    /// <summary>
    /// loadUIForm receives the form name and returns the IUIForm. openUIType selects the
    /// AcquireObjectType reuse rule.
    /// </summary>
    IUIForm OpenUIForm(string uiFormName, Func<string, IUIForm> loadUIForm, AcquireObjectType openUIType);

    void CloseUIForm(string uiFormName);

    void CloseUIForm(IUIForm uiForm);

    void RemoveUIForm(string uiFormName);

    void RemoveUIForm(IUIForm uiForm);
}

/// <summary>
/// UI界面接口
/// </summary>
public interface IUIForm
{
    string Name { get; }

    int Depth { get; }

    MonoBehaviour Target { get; }

    /// <summary>
    /// Links the form to its pooled IObject.
    /// </summary>
    IObject IObject { get; }

    IUIGroup UIGroup { get; }

    void Initialize(IUIFormInfo uiFormInfo);

    void OnAddToGroup(IUIGroup uiGroup);
}

/// <summary>
/// UI组接口
/// </summary>
public interface IUIGroup
{
    string Name { get; }

    MonoBehaviour Target { get; }

    void Initialize(string uiGroupName, bool isSortGroup);

    void SetDepth(int depth);

    void OnInit();

    void OnOpen();

    void OnClose();

    void OnDes();

    void OnFormAddGroup(IUIForm uiForm);

    void OnFormFirstAddGroup(IUIForm uiForm);
}

/// <summary>
/// UI界面信息
/// </summary>
public interface IUIFormInfo
{
    string Name { get; }

    string GroupName { get; }

    int Depth { get; }
}

/// <summary>
/// 读取UI界面信息
/// </summary>
public interface ILoadUIFormInfoHelper
{
    void LoadUIFormInfo(object o, Action<string, string, string, int> loadContent);
}

/// <summary>
/// 读取UI组信息
/// </summary>
public interface ILoadUIGroupInfoHelper
{
    /// <summary>
    /// The callback's parameter list matches CreateUIGroup's exactly, so that method can be passed
    /// as loadContent directly.
    /// </summary>
    void LoadUIGroupInfo(object o, Action<string, string, int, bool, bool, IUIGroup> loadContent);
}
