/*
 * Forwards Unity's 2D trigger and collision messages for this GameObject to public delegates, so
 * other code can react without writing its own MonoBehaviour. Get returns the instance on a
 * GameObject.
 */
using System;
using UnityEngine;

public class PhysicListener : MonoBehaviour
{
    /// <summary>
    /// These are plain delegate fields, so assigning with = replaces earlier subscribers; use += to
    /// add a handler alongside them.
    /// </summary>
    public Action<Collision2D> onCollisionEnter2D;
    public Action<Collision2D> onCollisionExit2D;
    public Action<Collision2D> onCollisionStay2D;
    public Action<Collider2D> onTriggerEnter2D;
    public Action<Collider2D> onTriggerExit2D;
    public Action<Collider2D> onTriggerStay2D;

    public static PhysicListener Get(GameObject g)
    {
        return g.GetOrAddComponent<PhysicListener>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        onTriggerEnter2D?.Invoke(collision);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        onTriggerExit2D?.Invoke(collision);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        onTriggerStay2D?.Invoke(collision);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        onCollisionEnter2D?.Invoke(collision);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        onCollisionExit2D?.Invoke(collision);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        onCollisionStay2D?.Invoke(collision);
    }
}
