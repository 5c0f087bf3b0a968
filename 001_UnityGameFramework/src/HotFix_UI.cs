//=============================================
//用途：热更UI
//=============================================
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using UnityEngine.Serialization;

/// <summary>
/// Drives a UI form from an ILRuntime script type. One script instance is created per form and
/// receives this form through SetHotFix_UI. The Unity callbacks and the form's OnInit, OnOpen and
/// OnClose are forwarded to the script's methods of the same name.
/// </summary>
public class HotFix_UI : DefaultUIForm
{
    /// <summary>
    /// Short type name inside the script assembly. FormerlySerializedAs keeps values saved under
    /// the older field name, and SupplementInitialize may overwrite this at run time.
    /// </summary>
    [SerializeField][FormerlySerializedAs("HotFixTypeName")] private string hotFixTypeName;
    public string HotFixTypeName => hotFixTypeName;
    /// <summary>
    /// Joins the hot-fix DLL name and the type name with a dot, so a DLL name Game and a type name
    /// LoginUI give Game.LoginUI; every lookup and by-name call here uses this string.
    /// </summary>
    public string HotFixTypeFullName => string.Format("{0}.{1}", Framework.HotFix.hotFixDLLName, HotFixTypeName);

    public bool IsCreated { get; private set; }
    public ILRuntime.CLR.TypeSystem.IType TargetType { get; private set; }
    public ILRuntime.Runtime.Intepreter.ILTypeInstance TargetILTypeInstance { get; private set; }
    /// <summary>
    /// The script object's CLR-side instance, or null while nothing is bound.
    /// </summary>
    public object TargetInstance => TargetILTypeInstance != null ? TargetILTypeInstance.CLRInstance : null;

    /// <summary>
    /// Stays null when the form has no HotFix_UIElement children; it is filled once in Initialize
    /// and searched by GetHotFix_UIElement.
    /// </summary>
    List<HotFix_UIElement> elements;

    #region 热更载入
    //支持附加载入热更
    public void SupplementInitialize(string hotFixTypeName)
    {
        // Once a type is bound, later calls return at once, so a form already bound in Awake or by
        // an earlier call is never rebound.
        if (TargetType != null) return;

        this.hotFixTypeName = hotFixTypeName;

        if (!InitializeHotFix()) return;

        InitializeTargetHotFix();

        string fullName = string.Format("{0}.{1}", Framework.HotFix.hotFixDLLName, HotFixTypeName);

        // Awake and Start are called by name here because TargetType was null until now, so the
        // engine's Awake had no AwakeMethod to run.
        Framework.HotFix.Appdomain.Invoke(fullName, "Awake", TargetILTypeInstance);
        Framework.HotFix.Appdomain.Invoke(fullName, "Start", TargetILTypeInstance);

        InitializeTargetMethod();
        // Start has already run, so the engine's Start must not run it again.
        StartMethod = null;
    }
    #endregion

    #region 初始化热更部分
    protected void Initialize()
    {
        // Passing true also collects elements on inactive children.
        HotFix_UIElement[] hotFix_UIElements = GetComponentsInChildren<HotFix_UIElement>(true);
        if (hotFix_UIElements != null && hotFix_UIElements.Length > 0)
        {
            elements = new List<HotFix_UIElement>();
            for (int i = 0; i < hotFix_UIElements.Length; i++)
            {
                elements.Add(hotFix_UIElements[i]);
            }
        }

        // Nothing more is bound when binding failed.
        if (!InitializeHotFix()) return;
        InitializeTargetHotFix();
        InitializeTargetMethod();
    }

    protected virtual bool InitializeHotFix()
    {
        // A form with no type name returns false here without logging, which leaves TargetType
        // null and every cached lifecycle method null.
        if (HotFixTypeName.IsNullOrEmpty()) return false;

        string fullName = HotFixTypeFullName;
        TargetType = Framework.HotFix.Appdomain.GetType(fullName);
        // The instance is created before the type is checked. Either failure logs an error and
        // returns false, so callers skip the SetHotFix_UI call and the method lookup.
        TargetILTypeInstance = Framework.HotFix.Appdomain.Instantiate(fullName);

        if (TargetType == null)
        {
            Debug.LogError("get hot fix type error");
            return false;
        }

        if (TargetILTypeInstance == null)
        {
            Debug.LogError("instantiate hot fix type error");
            return false;
        }

        return true;
    }

    protected virtual void InitializeTargetHotFix()
    {
        // Hands this component to the script instance; HotFix_UIElement overrides this to call
        // SetHotFix_Procedure instead.
        Framework.HotFix.Appdomain.Invoke(HotFixTypeFullName, "SetHotFix_UI", TargetILTypeInstance, this);
    }

    protected virtual void InitializeTargetMethod()
    {
        if (TargetType != null)
        {
            // Each lookup asks for a zero-argument method. If the script does not define one, the
            // field stays null and the matching Unity callback does nothing.
            AwakeMethod = TargetType.GetMethod("Awake", 0, true);
            OnEnableMethod = TargetType.GetMethod("OnEnable", 0, true);
            StartMethod = TargetType.GetMethod("Start", 0, true);

            UpdateMethod = TargetType.GetMethod("Update", 0, true);
            LateUpdateMethod = TargetType.GetMethod("LateUpdate", 0, true);
            FixedUpdateMethod = TargetType.GetMethod("FixedUpdate", 0, true);

            OnDisableMethod = TargetType.GetMethod("OnDisable", 0, true);
            OnDestroyMethod = TargetType.GetMethod("OnDestroy", 0, true);
            OnApplicationQuitMethod = TargetType.GetMethod("OnApplicationQuit", 0, true);
        }
    }


    #region Prpcedure绑定的方法
    /// <summary>
    /// Cached script methods, filled by InitializeTargetMethod and invoked from the Unity callbacks
    /// below; SupplementInitialize clears StartMethod after calling Start itself.
    /// </summary>
    private IMethod AwakeMethod;
    private IMethod OnEnableMethod;
    private IMethod StartMethod;

    private IMethod UpdateMethod;
    private IMethod LateUpdateMethod;
    private IMethod FixedUpdateMethod;

    private IMethod OnDisableMethod;
    private IMethod OnDestroyMethod;
    private IMethod OnApplicationQuitMethod;

    protected virtual void Awake()
    {
        // Initialize must come first because it binds the script and fills AwakeMethod, which is
        // still null before it runs.
        Initialize();
        if (AwakeMethod != null)
        {
            // The script instance is pushed as the receiver before Invoke, and the using block
            // disposes the invocation context even if the script throws.
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(AwakeMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }

    protected virtual void OnEnable()
    {
        if (OnEnableMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(OnEnableMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }


    protected virtual void Start()
    {
        if (StartMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(StartMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }


    /// <summary>
    /// Runs every frame through the cached method, so no lookup by name happens per frame.
    /// </summary>
    protected virtual void Update()
    {
        if (UpdateMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(UpdateMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }

    protected virtual void LateUpdate()
    {
        if (LateUpdateMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(LateUpdateMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }

    protected virtual void FixedUpdate()
    {
        if (FixedUpdateMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(FixedUpdateMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }

    protected virtual void OnDisable()
    {
        if (OnDisableMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(OnDisableMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }

    protected virtual void OnDestroy()
    {
        if (OnDestroyMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(OnDestroyMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }

    protected virtual void OnApplicationQuit()
    {
        if (OnApplicationQuitMethod != null)
        {
            using (var context = Framework.HotFix.Appdomain.BeginInvoke(OnApplicationQuitMethod))
            {
                context.PushObject(TargetILTypeInstance);
                context.Invoke();
            }
        }
    }
    #endregion
    #endregion


    public override void OnInit()
    {
        base.OnInit();

        // The base form logic runs before the script's OnInit, and this call goes by name through
        // the full type name rather than through a cached method.
        Framework.HotFix.Appdomain.Invoke(HotFixTypeFullName, "OnInit", TargetILTypeInstance);
    }



    public override void OnOpen()
    {
        base.OnOpen();

        Framework.HotFix.Appdomain.Invoke(HotFixTypeFullName, "OnOpen", TargetILTypeInstance);
    }

    public override void OnClose()
    {
        base.OnClose();

        // Base closing runs first, then the script's OnClose.
        Framework.HotFix.Appdomain.Invoke(HotFixTypeFullName, "OnClose", TargetILTypeInstance);
    }

    /// <summary>
    /// Linear scan that returns the first element whose elementName equals name; it returns null
    /// for an empty name or when the form has no elements.
    /// </summary>
    public HotFix_UIElement GetHotFix_UIElement(string name)
    {
        if (name.IsNullOrEmpty()) return null;
        if (elements == null || elements.Count == 0) return null;
        for (int i = 0; i < elements.Count; i++)
        {
            HotFix_UIElement item = elements[i];
            if (item.elementName == name) return item;
        }
        return null;
    }
}
