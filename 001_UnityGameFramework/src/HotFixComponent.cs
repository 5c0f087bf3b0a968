/*
 * Loads a hot-fix assembly and its debug symbols from StreamingAssets into an ILRuntime AppDomain
 * and registers the delegate adapters interpreted code needs. Awake creates the AppDomain only
 * when enableHotFix is set. Start downloads the .dll and then the .pdb with WWW, loads both,
 * registers the delegates, fires OnCompleted and sets IsDone. The two memory streams are kept
 * until OnDestroy closes them. HotFix_Monobehavior and HotFix_Procedure reach the Appdomain and
 * hotFixDLLName through Framework.HotFix.
 */
using System;
using System.Collections;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Mono.Cecil.Cil;
using ILRuntime.Mono.Cecil.Pdb;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 热更组件
/// 热更方法绑定
/// 绑定MonoBehavior
/// 绑定Procedure
/// </summary>
[DisallowMultipleComponent]
public class HotFixComponent : UnityFrameworkComponent
{
    /// <summary>
    /// 热更dll名称
    /// </summary>
    public string hotFixDLLName = "TotalOfNineShut_HotFix_Project";

    /// <summary>
    /// ILRuntime环境
    /// </summary>
    public ILRuntime.Runtime.Enviorment.AppDomain Appdomain;

    /// <summary>
    /// 启用热更
    /// </summary>
    public bool enableHotFix;

    /// <summary>
    /// 热更资源的路径
    /// </summary>
    public string hotFixPath;

    /// <summary>
    /// 是否加载完热更dll
    /// </summary>
    public bool IsDone { get; private set; }
    protected override void Awake()
    {
        base.Awake();
        // This is reset before the enable check, so IsDone stays false for good when hot fix is
        // disabled.
        IsDone = false;
        if (enableHotFix == false)
        {
            return;
        }
        // When hot fix is disabled, Appdomain stays null.
        Appdomain = new ILRuntime.Runtime.Enviorment.AppDomain();
    }
    // Use this for initialization
    IEnumerator Start()
    {
        if (enableHotFix == false)
        {
            yield break;
        }

        // Example: with the default name this resolves to
        // "<streamingAssetsPath>/TotalOfNineShut_HotFix_Project.dll".
        string path = Application.streamingAssetsPath + "/" + hotFixDLLName + ".dll";
        WWW hotFixDLLAsset = new WWW(path);
        // The download is polled one frame at a time.
        while (hotFixDLLAsset.isDone == false)
        {
            yield return null;
        }
        // A download error is only logged and loading carries on with the bytes returned.
        if (string.IsNullOrEmpty(hotFixDLLAsset.error) == false)
        {
            Debug.LogError(hotFixDLLAsset.error);
        }
        byte[] dll = hotFixDLLAsset.bytes;
        hotFixDLLAsset.Dispose();
        path = Application.streamingAssetsPath + "/" + hotFixDLLName + ".pdb";
        hotFixDLLAsset = new WWW(path);
        while (hotFixDLLAsset.isDone == false)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(hotFixDLLAsset.error) == false)
        {
            Debug.LogError(hotFixDLLAsset.error);
        }
        byte[] pdb = hotFixDLLAsset.bytes;
        hotFixDLLAsset.Dispose();


        // The streams are stored in fields rather than disposed here and are closed in OnDestroy.
        dllStream = new System.IO.MemoryStream(dll);
        pdbStream = new System.IO.MemoryStream(pdb);
        try
        {
            // After a load failure nothing is registered, no callback runs and IsDone stays false.
            Appdomain.LoadAssembly(dllStream, pdbStream, new PdbReaderProvider());
        }
        catch
        {
            Debug.LogError("加载热更dll失败，检测dll是否存在或路径是否错误");
            yield break;
        }
        // Delegates are registered before OnCompleted listeners run, so those listeners can
        // already create the registered delegate types.
        InitializeILRuntime();
        OnLoaded();
        OnCompleted?.Invoke();
        // IsDone is set after OnCompleted has run, so a listener that checks IsDone during the
        // callback still sees false.
        IsDone = true;
    }
    /// <summary>
    /// 每次Resources读取dll文件后进行调用
    /// </summary>
    void InitializeILRuntime()
    {
        RegisDelegate();
    }
    /// <summary>
    /// 读取dll文件后运行
    /// </summary>
    void OnLoaded()
    {

    }
    /// <summary>
    /// 注册委托
    /// </summary>
    void RegisDelegate()
    {
        // Each RegisterMethodDelegate<T> lets interpreted code pass a method as an Action<T> to
        // native code; the RegisterFunctionDelegate calls below do the same for Func<T>.
        Appdomain.DelegateManager.RegisterMethodDelegate<MessageBase>();
        Appdomain.DelegateManager.RegisterMethodDelegate<PointerEventData>();
        Appdomain.DelegateManager.RegisterMethodDelegate<BaseEventData>();
        Appdomain.DelegateManager.RegisterMethodDelegate<AxisEventData>();
        Appdomain.DelegateManager.RegisterMethodDelegate<GameObject>();
        Appdomain.DelegateManager.RegisterMethodDelegate<int>();
        Appdomain.DelegateManager.RegisterMethodDelegate<float>();
        Appdomain.DelegateManager.RegisterMethodDelegate<bool>();
        Appdomain.DelegateManager.RegisterMethodDelegate<string>();
        Appdomain.DelegateManager.RegisterMethodDelegate<Unity.Mathematics.int3>();
        Appdomain.DelegateManager.RegisterMethodDelegate<Unity.Mathematics.float3>();

        Appdomain.DelegateManager.RegisterFunctionDelegate<int>();
        Appdomain.DelegateManager.RegisterFunctionDelegate<float>();

        Appdomain.DelegateManager.RegisterFunctionDelegate<bool>();

        Appdomain.DelegateManager.RegisterFunctionDelegate<string>();
        Appdomain.DelegateManager.RegisterFunctionDelegate<Unity.Mathematics.int3>();
        Appdomain.DelegateManager.RegisterFunctionDelegate<Unity.Mathematics.float3>();


        // DOTween methods take TweenCallback, not Action. This convertor wraps the interpreted
        // Action so it can be passed where a TweenCallback is expected.
        Appdomain.DelegateManager.RegisterDelegateConvertor<DG.Tweening.TweenCallback>((act) =>
        {
            return new DG.Tweening.TweenCallback(() =>
            {
                ((Action)act)();
            });
        });


        // Lets LitJson's JsonMapper map interpreted types from the hot-fix assembly.
        JsonMapper.RegisterILRuntimeCLRRedirection(Appdomain);
    }
    /// <summary>
    /// Invoked once after a successful load; it is not raised when loading fails or when hot fix is
    /// disabled.
    /// </summary>
    public System.Action OnCompleted;

    void OnDestroy()
    {
        if (dllStream != null)
            dllStream.Close();
        if (pdbStream != null)
            pdbStream.Close();
        dllStream = null;
        pdbStream = null;
    }
    System.IO.MemoryStream dllStream;
    System.IO.MemoryStream pdbStream;
}
