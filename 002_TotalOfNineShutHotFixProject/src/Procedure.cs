/*
 * Base for the game's flow states: each instance is bound to a HotFix_Procedure through
 * SetHotFix_Procedure and then gets the virtual OnInit, OnEnter, OnUpdate, OnLeave and OnDestroy
 * calls. OnEnter records the instance in the static CurrentProcedure, so overrides must call
 * base.OnEnter for it to track the active state. The ChangeState overloads reduce a type or name
 * to the short class name and pass it, with Target.ProcedureOwner, to
 * Framework.Procedure.ChangeState.
 */
using System.Linq;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure 
    {
        public HotFix_Procedure Target { get; private set; }
        /// <summary>
        /// Shared by all procedures and only written in OnEnter; leaving a state does not clear it.
        /// </summary>
        public static Procedure CurrentProcedure { get; private set; }

        public void SetHotFix_Procedure(HotFix_Procedure hotFix_Procedure)
        {
            Target = hotFix_Procedure;
        }

        public virtual void OnInit()
        {

        }

        public virtual void OnEnter()
        {
            CurrentProcedure = this;
        }

        public virtual void OnUpdate()
        {


        }


        public virtual void OnLeave()
        {

        }

        public virtual void OnDestroy()
        {

        }

        /// <summary>
        /// 改变流程状态
        /// </summary>
        public void ChangeState<T>()
        {
            // Without a bound Target there is no owner to switch, so the call does nothing.
            if (Target == null) return;
            var name = typeof(T).ToString();
            // Type.ToString gives the namespace-qualified name, e.g.
            // TotalOfNineShut_HotFix_Project.Procedure_Level2, and the part after the last dot,
            // Procedure_Level2, is what gets passed on.
            if (name.Contains('.'))
            {
                int index = name.LastIndexOf('.') + 1;
                // A trailing dot would leave an empty name, so it is logged and the change is
                // abandoned.
                if (index == name.Length)
                {
                    Debug.LogError("type to string is error" + name);
                    return;
                }
                int length = name.Length - index;
                name = name.Substring(index, length);
            }
            Framework.Procedure.ChangeState(Target.ProcedureOwner, name);
        }

        /// <summary>
        /// 改变流程状态
        /// </summary>
        public void ChangeState(System.Type stateType)
        {
            if (Target == null) return;
            if (stateType == null)
            {
                Debug.Log("change state is error, statetype is cant null");
                return;
            }
            // Same stripping as the generic overload; only dots are split on, so a nested type
            // keeps its '+' separator.
            var name = stateType.ToString();
            if (name.Contains('.'))
            {
                int index = name.LastIndexOf('.') + 1;
                if (index == name.Length)
                {
                    Debug.LogError("type to string is error" + name);
                    return;
                }
                int length = name.Length - index;
                name = name.Substring(index, length);
            }
            Framework.Procedure.ChangeState(Target.ProcedureOwner, name);
        }

        /// <summary>
        /// 改变流程状态
        /// </summary>
        public void ChangeState(string stateTypeName)
        {
            // The name is passed unchanged, so it must already be the short class name.
            if (string.IsNullOrEmpty(stateTypeName)) return;
            Framework.Procedure.ChangeState(Target.ProcedureOwner, stateTypeName);
        }
    }

}
