/*
 * Checks the timed calls of MonoComponent, the Smp coroutine runner and TripSystem. Each callback
 * is logged as a name tagged with Time.frameCount, and the whole log is compared to one expected
 * string. Every test rebuilds the framework object through StartMono and then drives frames with
 * PlayerLoop, so the frame numbers come from how far the loop has run. A 0.5 s wait landing on
 * frame 30 shows sixty frames per second. xUnit makes a new instance for every test, so each test
 * starts with an empty log.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

public class CoroutineTests
{
    private readonly List<string> m_Got = new List<string>();

    /// <summary>
    /// Tagging each entry with the frame checks order and timing in one assertion: "wait@30" means
    /// the wait callback ran on frame 30.
    /// </summary>
    private void Add(string what) => m_Got.Add(what + "@" + Time.frameCount);

    private static MonoComponent StartMono()
    {
        // NewAssets resets the player loop and shuts the framework down before the build, so no
        // modules or frames carry over from an earlier test.
        FrameworkScene.NewAssets();
        return FrameworkScene.Build(null, typeof(MonoComponent)).GetComponent<MonoComponent>();
    }

    private IEnumerator AfterCondition(MonoComponent mono, System.Func<bool> condition)
    {
        // The condition is yielded inside the routine, so "condition" is logged only after the 0.1
        // s WaitTodo (frame 6) sets the flag; the expectation puts it at frame 8.
        yield return mono.Condition(condition);
        Add("condition");
    }

    [Fact]
    public void MonoComponentRunsItsTimedCalls()
    {
        MonoComponent mono = StartMono();
        bool flag = false;
        mono.WaitTodo(0.5f, () => Add("wait"));
        // Calls at once and then every 0.5 s up to 1 s, with the last call one frame after the
        // final one: every@0, every@30, every@60, last@61.
        mono.WaitEveryTodo(1f, 0.5f, () => Add("every"), () => Add("last"));
        // Three indexed calls 0.25 s apart, starting at once (frames 0, 15, 30), then the done
        // call at frame 45.
        mono.IntervalTodo(3, 0.25f, i => Add("interval" + i), () => Add("interval done"));
        // Delay counts frames, not seconds; the expectation logs it at frame 3.
        mono.Delay(2, () => Add("delay"));
        mono.StartCor(AfterCondition(mono, () => flag));
        mono.WaitTodo(0.1f, () => flag = true);
        Coroutine killed = mono.WaitTodo(0.2f, () => Add("killed"));
        // KillCoroutine takes the handle by ref and sets it to null, and "killed" never appears in
        // the log.
        mono.KillCoroutine(ref killed);
        Assert.Null(killed);
        // KillFromFrameMono stops the call through the returned Coroutine itself, so this one
        // never logs either.
        mono.WaitTodo(0.2f, () => Add("killed from frame")).KillFromFrameMono();
        PlayerLoop.RunSeconds(2);
        Assert.Equal("every@0, interval0@0, delay@3, condition@8, interval1@15, wait@30, every@30, interval2@30, interval done@45, every@60, last@61",
            string.Join(", ", m_Got));
    }

    [Fact]
    public void EveryTodoStopsAtItsTimerWhenTheIntervalDoesNotDivideIt()
    {
        MonoComponent mono = StartMono();
        // With a 2.5 s timer and a 1 s interval, calls come at 0, 1 and 2 s (frames 0, 60, 120);
        // the next would overrun the timer, so last runs at 2.5 s, frame 150.
        mono.WaitEveryTodo(2.5f, 1f, () => Add("every"), () => Add("last"));
        PlayerLoop.RunSeconds(4);
        Assert.Equal("every@0, every@60, every@120, last@150", string.Join(", ", m_Got));
    }

    private IEnumerator Child(string name, int frames)
    {
        Add(name);
        yield return new WaitFrame(frames);
        Add(name + " end");
    }

    /// <summary>
    /// Yields each kind of wait in turn. Nested IEnumerators run to their end before the next step,
    /// and Smp handles hold the routine until they finish.
    /// </summary>
    private IEnumerator Routine(Smp first, Smp second)
    {
        yield return new WaitFrame(2);
        Add("frames");
        yield return new WaitSeconds(0.1f);
        Add("seconds");
        yield return Child("a", 2);
        yield return Child("b", 2);
        yield return first;
        yield return second;
        Add("done");
    }

    [Fact]
    public void SmpRoutinesWaitForTheirWaitsAndNestedRoutinesUntilStopped()
    {
        StartMono();
        Smp stopped = SmpManager.Start(Child("stopped", 3));
        // c and d start together with the outer routine, so by the time it yields them c has
        // already ended (frame 21); d ends at frame 31, and done follows in the same frame.
        Smp routine = SmpManager.Start(Routine(SmpManager.Start(Child("c", 20)), SmpManager.Start(Child("d", 30))));
        PlayerLoop.RunFrames(2);
        // Stopping after two frames ends the three-frame child before its end entry, so "stopped
        // end" never appears.
        SmpManager.Instance.Stop(stopped);
        PlayerLoop.RunSeconds(1);
        Assert.Equal("stopped@1, c@1, d@1, frames@3, seconds@10, a@12, a end@14, b@17, b end@19, c end@21, d end@31, done@31",
            string.Join(", ", m_Got));
        Assert.False(routine.IsValid);
    }

    [Fact]
    public void AFailedConditionEndsACallAndAnSmpMayNotWaitOnItself()
    {
        MonoComponent mono = StartMono();
        bool alive = true;
        // The last argument keeps the call alive. Once alive turns false at 0.3 s, the wait due at
        // 0.5 s, the third interval call and the done call never run, leaving interval0@0 and
        // interval1@15.
        mono.WaitTodo(0.5f, () => Add("wait"), false, () => alive);
        mono.IntervalTodo(3, 0.25f, i => Add("interval" + i), () => Add("interval done"), () => alive);
        Smp self = null;
        IEnumerator WaitOnSelf()
        {
            yield return self;
        }
        // An Smp that yields itself is refused: an error is logged and the Smp ends up invalid.
        self = SmpManager.Start(WaitOnSelf());
        List<string> errors = ModuleTests.Logged(() =>
        {
            PlayerLoop.RunSeconds(0.3f);
            alive = false;
            PlayerLoop.RunSeconds(1);
        });
        Assert.Equal("interval0@0, interval1@15", string.Join(", ", m_Got));
        Assert.Contains(errors, e => e.Contains("发生协程嵌套"));
        Assert.False(self.IsValid);
    }

    [Fact]
    public void TripsRunEveryIntervalThenTheirLastCallOnce()
    {
        StartMono();
        TripSystem trips = new TripSystem();
        // Unlike WaitEveryTodo, a trip first calls after one interval (frame 15). It then calls
        // every 0.25 s up to 1 s and runs last in the same frame as the final call (frame 60).
        Trip trip = trips.AddTrip(1f, 0.25f, () => Add("every"), () => Add("last"));
        PlayerLoop.RunSeconds(2);
        Assert.Equal("every@15, every@30, every@45, every@60, last@60", string.Join(", ", m_Got));
        // A trip can be found again by its hash code.
        Assert.Same(trip, trips.GetTrip(trip.GetHashCode()));
    }
}
