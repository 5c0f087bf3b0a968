/*
 * Procedure contracts: procedures are FsmState<IProcedureManager> states. ProcedureBase reports
 * GetCustomType as its StateName, so string lookups in the state machine match the custom type
 * name.
 */
using System;
using GameFramework.Fsm;

/// <summary>
/// 有限状态机接口
/// </summary>
public interface IFsm<T> where T : class
{
    string Name { get; }
}

/// <summary>
/// 流程管理器接口
/// </summary>
public interface IProcedureManager
{
    /// <summary>
    /// 当前流程
    /// </summary>
    ProcedureBase CurrentProcedure { get; }

    void Initialize(IFsmManager fsmManager, params ProcedureBase[] procedures);

    void StartProcedure(Type procedureType);

    /// <summary>
    /// 按自定义类型名开始流程（热更流程都是HotFix_Procedure）
    /// </summary>
    void StartProcedure(string procedureTypeName);

    bool HasProcedure<T>() where T : ProcedureBase;

    ProcedureBase GetProcedure<T>() where T : ProcedureBase;
}

/// <summary>
/// 流程基类
/// </summary>
public abstract class ProcedureBase : FsmState<IProcedureManager>
{
    /// <summary>
    /// 流程的类型名，状态机按它切换流程
    /// </summary>
    public virtual string GetCustomType()
    {
        // Overriding this changes the name that StartProcedure(string) must pass. By default it is
        // the class name without its namespace.
        return GetType().Name;
    }

    internal override string StateName => GetCustomType();
}

namespace GameFramework.Procedure
{
}
