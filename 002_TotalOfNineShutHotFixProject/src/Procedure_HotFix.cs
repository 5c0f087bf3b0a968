/*
 * Passes straight through: on entry it logs and switches to Procedure_BeforeGaming.
 */
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_HotFix : Procedure
    {
        public override void OnEnter()
        {
            base.OnEnter();
            Debug.Log("HotFix");
            ChangeState<Procedure_BeforeGaming>();
        }
    }

}
