/*
 * Defines a single-per-GameObject framework component with no members; all its behavior comes from
 * UnityFrameworkComponent.
 */
namespace UnityGameFramework.Runtime
{
    using UnityEngine;

    [DisallowMultipleComponent]
    public sealed class ReferencePoolComponent : UnityFrameworkComponent
    {

    }
}
