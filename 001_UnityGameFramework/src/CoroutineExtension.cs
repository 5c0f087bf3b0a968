/*
 * Provides an enumerator a coroutine can yield to wait a set number of frames. CoroutineExtension
 * is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CoroutineExtension
{
}

public sealed class WaitForFrame : IEnumerator
{
    public int WaitFrame { get; private set; }
    public int CurFrame { get; private set; }

    public object Current { get { return CurFrame; } }

    public WaitForFrame(int count)
    {
        WaitFrame = count;
    }

    public bool MoveNext()
    {
        // The frame is counted even after waiting ends. With count 2, MoveNext returns true, true,
        // then false.
        bool hasFrameLeft = CurFrame < WaitFrame;
        CurFrame++;
        return hasFrameLeft;
    }

    public void Reset()
    {
        CurFrame = 0;
    }
}
