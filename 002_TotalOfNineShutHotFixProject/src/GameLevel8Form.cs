using DG.Tweening;
using static Framework;
using UnityEngine;
using UnityEngine.UI;

namespace TotalOfNineShut_HotFix_Project
{
    /// <summary>
    /// Adds nothing beyond the base level form.
    /// </summary>
    public class GameLevel8Form : GameLevelForm
    {
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
