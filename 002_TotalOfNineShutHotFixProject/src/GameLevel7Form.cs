using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// Adds nothing beyond the base level form.
    /// </summary>
    public class GameLevel7Form : GameLevelForm
    {
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
