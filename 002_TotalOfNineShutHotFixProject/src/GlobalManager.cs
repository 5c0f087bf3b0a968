/*
 * Calls GameManager.Instance.SaveData when the application quits, so data is saved at shutdown.
 */
using static Framework;
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class GlobalManager : Mono
    {
        protected override void OnApplicationQuit()
        {
            GameManager.Instance.SaveData();
        }
    }
}
