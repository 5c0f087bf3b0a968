/*
 * First state: creates the GlobalManager object, builds and initializes the GameManager, then
 * moves to Procedure_HotFix, so GameManager.Instance exists before any later state uses it.
 */
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Procedure_Launch : Procedure
    {
        public override void OnEnter()
        {
            base.OnEnter();
            Debug.Log("launch");
            HotFix_Monobehavior hotFix_Monobehavior = Utility.Unity.NewT<HotFix_Monobehavior>("GlobalManager");
            hotFix_Monobehavior.SupplementInitialize("GlobalManager");
            var gameManager = GameManager.CreateGameManager();
            gameManager.Initialize();

            ChangeState<Procedure_HotFix>();
        }

        public override void OnLeave()
        {
            base.OnLeave();
        }
    }

}
