/*
 * Builds the game's procedure list from serialized type names and starts the entrance procedure on
 * the procedure manager. Awake fetches the manager module. The Start coroutine creates one
 * procedure per name, either by reflection or through HotFix_Procedure wrappers once hot-fix
 * loading is done. It then initializes the manager with the FSM module and that array, waits, and
 * starts the entrance procedure. The other members forward queries to the manager or switch a
 * procedure FSM's state.
 */
namespace UnityGameFramework.Runtime
{
    using System.Collections;
    using UnityEngine;
    using GameFramework;
    using GameFramework.Fsm;
    using GameFramework.Procedure;
    using System;

    [DisallowMultipleComponent]
    public sealed class ProcedureComponent : UnityFrameworkComponent
    {
        public enum ProcedureMode
        {
            DefaultMode,
            HotFixProcedureMode,
        }
        private IProcedureManager m_ProcedureManager = null;
        private ProcedureBase m_EntranceProcedure = null;

        [SerializeField] private string[] m_AvailableProcedureTypeNames = null;
        [SerializeField] private string m_EntranceProcedureTypeName = null;

        public ProcedureMode procedureMode;
        public ProcedureBase CurrentProcedure
        {
            get
            {
                return m_ProcedureManager.CurrentProcedure;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Every later member dereferences this field, so it must be set here.
            m_ProcedureManager = FrameworkEntry.GetModule<IProcedureManager>();
            if (m_ProcedureManager == null)
            {
                Debug.LogError("Procedure manager is invalid.");
                return;
            }
        }

        private IEnumerator Start()
        {
            // The array keeps the serialized order, one slot per name.
            var procedures = new ProcedureBase[m_AvailableProcedureTypeNames.Length];
            switch (procedureMode)
            {
                case ProcedureMode.DefaultMode:
                    for (int i = 0; i < m_AvailableProcedureTypeNames.Length; i++)
                    {
                        // Any name that cannot be resolved or instantiated stops the whole
                        // coroutine, so the manager is never initialized and no procedure starts.
                        var procedureType = Utility.Assembly.GetType(m_AvailableProcedureTypeNames[i]);//类型
                        if (procedureType == null)
                        {
                            Debug.LogErrorFormat("Can not find procedure type '{0}'.", m_AvailableProcedureTypeNames[i]);
                            yield break;
                        }

                        // CreateInstance needs a public parameterless constructor on each
                        // procedure type.
                        procedures[i] = (ProcedureBase)Activator.CreateInstance(procedureType);//实例
                        if (procedures[i] == null)
                        {
                            Debug.LogErrorFormat("Can not create procedure instance '{0}'.", m_AvailableProcedureTypeNames[i]);
                            yield break;
                        }

                        // The entrance is matched by exact, case-sensitive string equality; if a
                        // name appears twice, the later instance becomes the entrance.
                        if (m_EntranceProcedureTypeName == m_AvailableProcedureTypeNames[i])
                        {
                            m_EntranceProcedure = procedures[i];
                        }
                    }
                    break;
                case ProcedureMode.HotFixProcedureMode:
                    // Polls once per frame until Framework.HotFix exists and, when hot fix is
                    // enabled, reports IsDone; with hot fix disabled it proceeds as soon as the
                    // object exists.
                    while (Framework.HotFix == null || (Framework.HotFix.enableHotFix && !Framework.HotFix.IsDone))
                    {
                        yield return null;
                    }
                    for (int i = 0; i < m_AvailableProcedureTypeNames.Length; i++)
                    {
                        var procedure = new HotFix_Procedure(m_AvailableProcedureTypeNames[i]);
                        if (!procedure.IsCreated)
                        {
                            // A wrapper that fails to create ends startup silently, without the
                            // error logs that the default mode writes.
                            yield break;
                        }
                        procedures[i] = procedure;
                        if (m_EntranceProcedureTypeName == m_AvailableProcedureTypeNames[i])
                        {
                            m_EntranceProcedure = procedure;
                        }
                    }
                    break;
            }

            // This check also catches an entrance name that matches none of the available names.
            if (m_EntranceProcedure == null)
            {
                Debug.LogError("Entrance procedure is invalid.");
                yield break;
            }

            m_ProcedureManager.Initialize(FrameworkEntry.GetModule<IFsmManager>(), procedures);
            // The entrance procedure starts only after WaitForFrame(2) completes, not in the frame
            // the manager is initialized.
            yield return new WaitForFrame(2);
            switch (procedureMode)
            {
                case ProcedureMode.DefaultMode:

                    m_ProcedureManager.StartProcedure(m_EntranceProcedure.GetType());
                    break;
                case ProcedureMode.HotFixProcedureMode:
                    // Hot-fix procedures are started by the type that GetCustomType returns rather
                    // than by the wrapper's own runtime type.
                    m_ProcedureManager.StartProcedure(m_EntranceProcedure.GetCustomType());
                    break;
            }
        }

        public bool HasProcedure<T>() where T : ProcedureBase
        {
            return m_ProcedureManager.HasProcedure<T>();
        }

        public ProcedureBase GetProcedure<T>() where T : ProcedureBase
        {
            return m_ProcedureManager.GetProcedure<T>();
        }

        public void ChangeState<TState>(IFsm<IProcedureManager> fsm) where TState : FsmState<IProcedureManager>
        {
             // Both ChangeState overloads require the concrete Fsm<IProcedureManager>; any other
             // implementation, or a null fsm, throws.
             var _fsm = fsm as Fsm<IProcedureManager>;
            if (_fsm == null)
            {
                throw new Exception("FSM is invalid.");
            }

            _fsm.ChangeState<TState>();
        }

        public void ChangeState(IFsm<IProcedureManager> fsm, string procedureTypeName)
        {
            var _fsm = fsm as Fsm<IProcedureManager>;
            if (_fsm == null)
            {
                throw new Exception("FSM is invalid.");
            }

            _fsm.ChangeState(procedureTypeName);
        }
    }
}
