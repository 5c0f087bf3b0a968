using UnityEngine;
using Xunit;

public class WaitTests
{
    private static bool Tick(IWait wait) => wait.Tick();

    [Fact]
    public void WaitFrameEndsOnTheNthTick()
    {
        IWait wait = new WaitFrame(3);
        Assert.False(Tick(wait));
        Assert.False(Tick(wait));
        Assert.True(Tick(wait));
    }

    [Fact]
    public void WaitSecondsCountsScaledFrameTime()
    {
        PlayerLoop.Reset();
        IWait wait = new WaitSeconds(Time.captureDeltaTime * 2.5f);
        Assert.False(Tick(wait));
        Assert.False(Tick(wait));
        Assert.True(Tick(wait));
    }

    [Fact]
    public void WaitForFrameMovesOnCountTimes()
    {
        WaitForFrame wait = new WaitForFrame(2);
        Assert.True(wait.MoveNext());
        Assert.True(wait.MoveNext());
        Assert.False(wait.MoveNext());
    }
}
