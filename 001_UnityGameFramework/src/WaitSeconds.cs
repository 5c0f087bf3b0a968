/*
 * Two IWait commands for Smp. Each Tick lowers a counter, by scaled frame time or by one frame,
 * and returns true once it reaches zero, which lets the waiting Smp advance.
 */
using UnityEngine;
/// <summary>
/// 等待秒
/// </summary>

public sealed class WaitSeconds : IWait
{
    public float waitTime;
    public WaitSeconds(float time)
    {
        waitTime = time;
    }

    bool IWait.Tick()
    {
        waitTime -= Time.deltaTime;
        return waitTime <= 0;
    }
}

/// <summary>
/// 等待帧
/// </summary>
public sealed class WaitFrame : IWait
{
    public int waitFrame;
    public WaitFrame(int frame)
    {
        waitFrame = frame;
    }

    bool IWait.Tick()
    {
        waitFrame--;
        return waitFrame <= 0;
    }
}
