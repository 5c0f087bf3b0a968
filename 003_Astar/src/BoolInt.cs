/*
 * A serializable pairing of a flag with an integer value.
 */
using System;

[Serializable]
public struct BoolInt
{
    public bool Bool;
    public int Int;
}
