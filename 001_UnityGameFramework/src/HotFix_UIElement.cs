//=============================================
//用途：热更UI元素
//=============================================
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using UnityEngine.Serialization;

/// <summary>
/// ExecuteInEditMode lets Awake run in the editor, where it only copies the GameObject's name into
/// elementName, the key that HotFix_UI.GetHotFix_UIElement matches. In play mode it defers to the
/// base Awake.
/// </summary>
[ExecuteInEditMode]
public class HotFix_UIElement : HotFix_Monobehavior
{
    [FormerlySerializedAs("UIElementName")] public string elementName;

    [SerializeField]
    private List<Transform> childs = new List<Transform>();

    protected override void Awake()
    {
        if (Application.isPlaying)
        {
            base.Awake();
        }
        else
        {
            this.elementName = this.name;
        }
    }

    /// <summary>
    /// Searches only the serialized childs list, not the transform hierarchy, and returns the first
    /// entry whose name matches, or null.
    /// </summary>
    public Transform GetChild(string childName)
    {
        if (childName.IsNullOrEmpty()) return null;
        if (childs.Count == 0) return null;

        for (int i = 0; i < childs.Count; i++)
        {
            if (childs[i].name == childName)
            {
                return childs[i];
            }
        }

        return null;
    }


    protected override void InitializeTargetHotFix()
    {
        // Binds the script through SetHotFix_Procedure rather than the SetHotFix_UI call used by
        // HotFix_UI.
        Framework.HotFix.Appdomain.Invoke(HotFixTypeFullName, "SetHotFix_Procedure", TargetILTypeInstance, this);
    }
}
