/*
 * An attribute derived from PropertyAttribute that carries no data.
 */
using System.Timers;
using UnityEngine;

public class ReadOnlyOnHierarchyAttribute : PropertyAttribute
{
    public ReadOnlyOnHierarchyAttribute()
    {
    }
}
