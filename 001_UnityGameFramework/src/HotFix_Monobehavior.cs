/*
 * MonoBehaviour that binds to a class in the hot-fix assembly by type name and relays Unity
 * lifecycle messages to an interpreted instance of it. Awake resolves and instantiates the type,
 * passes this component to it through SetHotFix_Monobehavior and caches its parameterless
 * lifecycle methods. Each lifecycle method then invokes its cached counterpart when one exists.
 * SupplementInitialize binds a component whose Awake ran while it had no type name: it calls Awake
 * and Start directly and drops the cached Start. Everything goes through
 * Framework.HotFix.Appdomain, which must already hold the loaded assembly.
 */
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// 热更MonoBehavior绑定脚本
/// </summary>
public class HotFix_Monobehavior : MonoBehaviour
{
    /// <summary>
    /// 控制MonoBehavior的Awake/Update等方法
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("HotFixTypeName")]
    private string hotFixTypeName;

    /// <summary>
    /// 热更绑定的类型名称
    /// </summary>
    public string HotFixTypeName { get { return hotFixTypeName; } }
    /// <summary>
    /// 热更绑定的类型全称
    /// 命名空间.类名
    /// </summary>
    public string HotFixTypeFullName { get { return string.Format("{0}.{1}", Framework.HotFix.hotFixDLLName, HotFixTypeName); } }
    /// <summary>
    /// 是否绑定成功
    /// </summary>
    public bool IsCreated { get; private set; }
    /// <summary>
    /// 绑定热更的类型
    /// </summary>
    public ILRuntime.CLR.TypeSystem.IType TargetType { get; private set; }
    /// <summary>
    /// 绑定热更的类型对象实例
    /// </summary>
    public ILTypeInstance TargetILTypeInstance { get; private set; }
    /// <summary>
    /// 绑定热更的DLL中的类型对象
    /// </summary>
    public object TargetInstance { get { if (TargetILTypeInstance != null) { return TargetILTypeInstance.CLRInstance; } return null; } }


    /// <summary>
    /// 补充初始化
    /// </summary>
    /// <param name="hotFixTypeName"></param>
    public void SupplementInitialize(string hotFixTypeName)
    {
        // TargetType is set by any earlier bind attempt in which the type was resolved, so later
        // calls return here.
        if (TargetType != null)//禁止多次进行初始化
        {
            return;
        }
        // This overwrites the serialized name; InitializeHotFix reads the new value through
        // HotFixTypeName.
        this.hotFixTypeName = hotFixTypeName;
        if (InitializeHotFix() == false)//如果初始化热更没有成功，取消绑定
        {
            return;
        }
        //热更方法绑定
        InitializeTargetHotFix();
        //所有的热更Monobehavior都会热更类似Start的初始化方法
        string fullName = string.Format("{0}.{1}", Framework.HotFix.hotFixDLLName, HotFixTypeName);
        // Awake and Start are called by name because InitializeTargetMethod has not cached them
        // yet. Unity's own Awake has already passed and will not run again.
        Framework.HotFix.Appdomain.Invoke(fullName, "Awake", TargetILTypeInstance, null);
        Framework.HotFix.Appdomain.Invoke(fullName, "Start", TargetILTypeInstance, null);
        // From here on, Unity's Update, OnDisable and the other messages reach the interpreted
        // instance through the cached methods.
        InitializeTargetMethod();
        StartMethod = null;//Start已执行过，引擎的Start不再重复执行
    }

    /// <summary>
    /// On an unbound component InitializeHotFix fails and nothing more is bound.
    /// </summary>
    protected void Initialize()
    {
        if (InitializeHotFix() == false)
        {
            return;
        }
        //热更方法绑定
        InitializeTargetHotFix();
        // Awake calls this first, so the cached methods exist before the Awake message is relayed.
        InitializeTargetMethod();
    }
    protected virtual bool InitializeHotFix()
    {
        // An empty type name fails without logging, so an unbound component simply does nothing.
        if (HotFixTypeName.IsNullOrEmpty())
        {
            return false;
        }

        // Example: with the default hotFixDLLName and type name "Player", the lookup is
        // "TotalOfNineShut_HotFix_Project.Player"; the DLL name is used as the namespace.
        string fullName = HotFixTypeFullName;
        TargetType = Framework.HotFix.Appdomain.GetType(fullName);
        TargetILTypeInstance = Framework.HotFix.Appdomain.Instantiate(fullName, new object[] { });


        // Both the type and the instance must be non-null for binding to succeed; otherwise the
        // later steps are skipped.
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

    /// <summary>
    /// 初始化热更脚本
    /// </summary>
    protected virtual void InitializeTargetHotFix()
    {
        // The interpreted class must define SetHotFix_Monobehavior, which receives this component
        // so the class can reach its GameObject.
        Framework.HotFix.Appdomain.Invoke(HotFixTypeFullName, "SetHotFix_Monobehavior", TargetILTypeInstance, this);
    }

    /// <summary>
    /// 初始化热更目标的方法
    /// </summary>
    protected virtual void InitializeTargetMethod()
    {
        if (TargetType != null)
        {

            // Each lookup asks for a method with zero parameters. A method the class lacks leaves
            // its field null, and that Unity message is then skipped.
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

    /// <summary>
    /// These stay null until InitializeTargetMethod runs; each null one turns its Unity message
    /// into a no-op.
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

    /// <summary>
    /// 串联Monobehavior的方法，自动执行当前绑定的热更类型的方法
    /// </summary>
    protected virtual void Awake()
    {
        Initialize();
        if (AwakeMethod != null)
        {
            // The invocation context takes the instance pushed first as the method's `this`;
            // `using` disposes the context after the call.
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(AwakeMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void OnEnable()
    {
        if (OnEnableMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(OnEnableMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void Start()
    {
        // This is null after SupplementInitialize, because Start has already been invoked there.
        if (StartMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(StartMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void Update()
    {
        // This runs each frame, with one interpreted call per bound component.
        if (UpdateMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(UpdateMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void LateUpdate()
    {
        if (LateUpdateMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(LateUpdateMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void FixedUpdate()
    {
        if (FixedUpdateMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(FixedUpdateMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void OnDisable()
    {
        if (OnDisableMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(OnDisableMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void OnDestroy()
    {
        // This is relayed before Unity destroys the component, so the interpreted instance can
        // release what it holds.
        if (OnDestroyMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(OnDestroyMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected virtual void OnApplicationQuit()
    {
        if (OnApplicationQuitMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(OnApplicationQuitMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
}
