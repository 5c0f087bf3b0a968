/*
 * Generic finite-state machine over an owner type T. Fsm<T> copies its states into a list and
 * calls OnInit on each in the constructor. There is no current state until Start, which enters a
 * state without leaving any. ChangeState leaves the current state before entering the next one,
 * and Update forwards frame times to the current state only. Shutdown leaves that state with
 * isShutdown true, calls OnDestroy on every state and empties the list.
 */
namespace GameFramework.Fsm
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 有限状态机管理器接口
    /// </summary>
    public interface IFsmManager
    {
        Fsm<T> CreateFsm<T>(string name, params FsmState<T>[] states) where T : class;

        void DestroyFsm<T>(string name) where T : class;
    }

    /// <summary>
    /// 有限状态机状态基类
    /// </summary>
    public abstract class FsmState<T> where T : class
    {
        /// <summary>
        /// 状态机切换状态时用的名字
        /// </summary>
        internal virtual string StateName => GetType().Name;

        protected internal virtual void OnInit(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        /// <summary>
        /// isShutdown is true only when Fsm.Shutdown causes the leave; ChangeState passes false.
        /// </summary>
        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
        {
        }

        protected internal virtual void OnDestroy(IFsm<T> fsm)
        {
        }
    }

    /// <summary>
    /// 有限状态机
    /// </summary>
    public sealed class Fsm<T> : IFsm<T> where T : class
    {
        private readonly List<FsmState<T>> m_States;

        public Fsm(string name, FsmState<T>[] states)
        {
            Name = name;
            // Duplicates are kept. Both lookups use Find, so the earliest matching state in
            // constructor order wins.
            m_States = new List<FsmState<T>>(states);
            foreach (FsmState<T> state in m_States)
            {
                state.OnInit(this);
            }
        }

        public string Name { get; private set; }

        /// <summary>
        /// 当前状态
        /// </summary>
        public FsmState<T> CurrentState { get; private set; }

        public bool HasState(Type stateType)
        {
            return GetState(stateType) != null;
        }

        public FsmState<T> GetState(Type stateType)
        {
            // IsInstanceOfType also matches subclasses, so asking for a base state type returns
            // the first derived state in the list.
            return m_States.Find(s => stateType.IsInstanceOfType(s));
        }

        public FsmState<T> GetState(string stateName)
        {
            return m_States.Find(s => s.StateName == stateName);
        }

        public void Start(Type stateType)
        {
            Start(GetState(stateType));
        }

        public void Start(string stateName)
        {
            Start(GetState(stateName));
        }

        /// <summary>
        /// The state must exist: with an unknown type or name the lookup yields null, and the
        /// OnEnter call throws NullReferenceException.
        /// </summary>
        private void Start(FsmState<T> state)
        {
            CurrentState = state;
            CurrentState.OnEnter(this);
        }

        /// <summary>
        /// 切换状态：离开当前状态，进入新状态（切到当前状态时离开后重新进入）
        /// </summary>
        public void ChangeState<TState>() where TState : FsmState<T>
        {
            ChangeState(GetState(typeof(TState)), typeof(TState).FullName);
        }

        public void ChangeState(string stateName)
        {
            ChangeState(GetState(stateName), stateName);
        }

        private void ChangeState(FsmState<T> state, string stateName)
        {
            if (state == null)
            {
                throw new Exception("There is no state '" + stateName + "' to change to.");
            }
            // Start must have run first; before it CurrentState is null and this call throws
            // NullReferenceException.
            CurrentState.OnLeave(this, false);
            CurrentState = state;
            CurrentState.OnEnter(this);
        }

        internal void Update(float elapseSeconds, float realElapseSeconds)
        {
            // Does nothing before Start and after Shutdown, when CurrentState is null.
            CurrentState?.OnUpdate(this, elapseSeconds, realElapseSeconds);
        }

        internal void Shutdown()
        {
            if (CurrentState != null)
            {
                CurrentState.OnLeave(this, true);
                CurrentState = null;
            }
            foreach (FsmState<T> state in m_States)
            {
                state.OnDestroy(this);
            }
            // Once the list is cleared every lookup returns null, so this machine cannot be
            // started again.
            m_States.Clear();
        }
    }
}
