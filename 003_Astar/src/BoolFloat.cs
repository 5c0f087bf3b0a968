/*
 * A serializable pairing of a flag with a float value.
 */
using System;

[Serializable]
public struct BoolFloat
{
    public bool Bool;
    public float Float;
}
