/*
 * Runs the game's procedures as states of one state machine obtained from the FSM manager, which
 * also drives their per-frame updates; this module's own Update does nothing. Initialize must come
 * first, because until it runs every member except Shutdown dereferences a null machine.
 */
using System;
using GameFramework.Fsm;

/// <summary>
/// 流程管理器，流程是状态机的状态
/// </summary>
internal sealed class ProcedureManager : FrameworkModule, IProcedureManager
{
    private IFsmManager m_FsmManager;
    private Fsm<IProcedureManager> m_ProcedureFsm;

    internal override int Priority => -10;

    public ProcedureBase CurrentProcedure
    {
        get
        {
            return (ProcedureBase)m_ProcedureFsm.CurrentState;
        }
    }

    public void Initialize(IFsmManager fsmManager, params ProcedureBase[] procedures)
    {
        m_FsmManager = fsmManager;
        // The empty name gives the key "IProcedureManager.", so a second Initialize without
        // Shutdown throws from FsmManager's Dictionary.Add.
        m_ProcedureFsm = m_FsmManager.CreateFsm<IProcedureManager>(string.Empty, procedures);
    }

    public void StartProcedure(Type procedureType)
    {
        m_ProcedureFsm.Start(procedureType);
    }

    public void StartProcedure(string procedureTypeName)
    {
        m_ProcedureFsm.Start(procedureTypeName);
    }

    public bool HasProcedure<T>() where T : ProcedureBase
    {
        return m_ProcedureFsm.HasState(typeof(T));
    }

    public ProcedureBase GetProcedure<T>() where T : ProcedureBase
    {
        return (ProcedureBase)m_ProcedureFsm.GetState(typeof(T));
    }

    internal override void Shutdown()
    {
        if (m_FsmManager != null && m_ProcedureFsm != null)
        {
            // Destroying through the manager calls OnLeave with isShutdown true on the current
            // procedure, then OnDestroy on each procedure.
            m_FsmManager.DestroyFsm<IProcedureManager>(m_ProcedureFsm.Name);
        }
        m_ProcedureFsm = null;
        m_FsmManager = null;
    }

    internal override void Update(float elapseSeconds, float realElapseSeconds)
    {
    }
}
