/*
 * Serializable int and float pair. isCreated is true only when the two-argument constructor built
 * the value, and false for default(IntFloat).
 */
using System;
using UnityEngine;

[Serializable]
public struct IntFloat
{
    public bool isCreated;
    public int  iv;
    public float fv;
    public IntFloat(int iv, float fv)
    {
        this.iv = iv;
        this.fv = fv;
        isCreated = true;
    }
    public override string ToString()
    {
        return string.Format("({0},{1})", iv, fv);
    }
}
