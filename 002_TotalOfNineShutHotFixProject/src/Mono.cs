/*
 * Base class for hot-fix behaviours. It keeps the HotFix_Monobehavior it is bound to in Target,
 * which is set through SetHotFix_Monobehavior, and it offers empty virtual lifecycle hooks for
 * subclasses to override.
 */
using UnityEngine;


namespace TotalOfNineShut_HotFix_Project
{
    public class Mono
    {
        public HotFix_Monobehavior Target { get; protected set; }

        public void SetHotFix_Monobehavior(HotFix_Monobehavior hotFix_Monobehavior)
        {
            Target = hotFix_Monobehavior;
        }



        protected virtual void Awake() { }

        protected virtual void Start() { }

        protected virtual void Update() { }

        protected virtual void LateUpdate() { }

        protected virtual void FixedUpdate() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnApplicationQuit() { }
    }
}
