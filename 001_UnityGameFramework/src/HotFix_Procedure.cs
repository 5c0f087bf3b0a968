/*
 * Procedure state that hands its lifecycle to an instance of a class in the hot-fix assembly. The
 * constructor resolves and instantiates that class, passes this wrapper to it through
 * SetHotFix_Procedure and caches its parameterless OnInit, OnEnter, OnUpdate, OnLeave and
 * OnDestroy. Each override runs the base behaviour first and then the cached interpreted method on
 * the instance. The procedure owner is stored in OnInit for the interpreted code to read, but the
 * elapsed times given to OnUpdate are not passed on.
 */
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;

public class HotFix_Procedure : ProcedureBase
{
    /// <summary>
    /// 热更绑定的类型名称
    /// </summary>
    public string HotFixTypeName { get; private set; }

    /// <summary>
    /// 当前是否绑定了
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
    /// 持有流程
    /// </summary>
    public IFsm<IProcedureManager> ProcedureOwner { get; private set; }

    /// <summary>
    /// Throws on an empty name; IsCreated is false when the hot-fix DLL holds no such type.
    /// </summary>
    public HotFix_Procedure(string hotFixTypeName)
    {
        // An empty name throws, so no wrapper exists without a type name.
        if (hotFixTypeName.IsNullOrEmpty())
        {
            IsCreated = false;
            throw new System.Exception("hot fix type name is nullorempty");
        }

        // IsCreated is set to true before the lookup and is cleared only when the type cannot be
        // found.
        IsCreated = true;
        HotFixTypeName = hotFixTypeName;
        Initialize();
    }
    /// <summary>
    /// Returns the bound class name; for example, new HotFix_Procedure("Login") reports "Login".
    /// </summary>
    public override string GetCustomType()
    {
        return HotFixTypeName;
    }

    protected void Initialize()
    {
        // Example: a name "Login" with the default DLL name resolves
        // "TotalOfNineShut_HotFix_Project.Login".
        string fullName = string.Format("{0}.{1}", Framework.HotFix.hotFixDLLName, HotFixTypeName);
        TargetType = Framework.HotFix.Appdomain.GetType(fullName);
        TargetILTypeInstance = Framework.HotFix.Appdomain.Instantiate(fullName, new object[] { });
        // A missing type returns before any method is cached, so every lifecycle override then
        // runs only the base behaviour.
        if (TargetType == null)
        {
            UnityEngine.Debug.LogError("get hot fix type error");
            IsCreated = false;
            return;
        }

        // The interpreted class must define SetHotFix_Procedure, which receives this wrapper.
        Framework.HotFix.Appdomain.Invoke(fullName, "SetHotFix_Procedure", TargetILTypeInstance, this);
        onInitMethod = TargetType.GetMethod("OnInit", 0, true);
        onEnterMethod = TargetType.GetMethod("OnEnter", 0, true);
        onUpdateMethod = TargetType.GetMethod("OnUpdate", 0, true);
        onLeaveMethod = TargetType.GetMethod("OnLeave", 0, true);
        onDestroyMethod = TargetType.GetMethod("OnDestroy", 0, true);

        // A null instance is only logged, and IsCreated stays true.
        if (TargetILTypeInstance == null)
        {
            UnityEngine.Debug.LogError("instantiate hot fix type error");
        }
    }

    private IMethod onEnterMethod;
    private IMethod onInitMethod;
    private IMethod onUpdateMethod;
    private IMethod onLeaveMethod;
    private IMethod onDestroyMethod;

    protected internal override void OnInit(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnInit(procedureOwner);
        // The owner is stored before the interpreted OnInit runs, so that code can already read
        // ProcedureOwner through the wrapper it was given.
        ProcedureOwner = procedureOwner;
        if (onInitMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(onInitMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected internal override void OnEnter(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnEnter(procedureOwner);
        if (onEnterMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(onEnterMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected internal override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
        // The interpreted OnUpdate takes no parameters, so elapseSeconds and realElapseSeconds do
        // not reach it.
        if (onUpdateMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(onUpdateMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected internal override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
    {
        base.OnLeave(procedureOwner, isShutdown);
        // isShutdown is not passed on either; the interpreted OnLeave cannot tell a shutdown from
        // a normal state change.
        if (onLeaveMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(onLeaveMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
    protected internal override void OnDestroy(IFsm<IProcedureManager> procedureOwner)
    {
        base.OnDestroy(procedureOwner);
        if (onDestroyMethod != null)
        {
            using (var ctx = Framework.HotFix.Appdomain.BeginInvoke(onDestroyMethod))
            {
                ctx.PushObject(TargetILTypeInstance);
                ctx.Invoke();
            }
        }
    }
}
