/*
 * Checks FrameworkEntry's module registry: one instance per module type, Update in descending
 * priority, Shutdown in the reverse order, and GetModule refusing types that are not modules. The
 * modules log to a shared static list, so the test shuts the framework down and clears the list
 * first. The assembly-wide attribute turns off parallel runs because these tests share that static
 * state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkEntryTests
{
    private static readonly List<string> s_Calls = new List<string>();

    internal abstract class RecordingModule : FrameworkModule
    {
        internal override void Update(float elapseSeconds, float realElapseSeconds) => s_Calls.Add("update " + GetType().Name);
        internal override void Shutdown() => s_Calls.Add("shutdown " + GetType().Name);
    }

    internal sealed class Low : RecordingModule { internal override int Priority => -5; }
    internal sealed class High : RecordingModule { internal override int Priority => 10; }
    internal sealed class Middle : RecordingModule { internal override int Priority => 5; }

    /// <summary>
    /// GetOrCreateModule is non-public, so the test reaches it by reflection.
    /// </summary>
    private static FrameworkModule GetOrCreate(Type type) =>
        (FrameworkModule)typeof(FrameworkEntry).GetMethod("GetOrCreateModule", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { type });

    [Fact]
    public void OneModulePerTypeUpdatedByPriorityAndShutDownFromTheLowest()
    {
        FrameworkEntry.Shutdown();
        s_Calls.Clear();
        FrameworkModule low = GetOrCreate(typeof(Low));
        GetOrCreate(typeof(High));
        GetOrCreate(typeof(Middle));
        Assert.Same(low, GetOrCreate(typeof(Low)));

        FrameworkEntry.Update(0.1f, 0.1f);
        FrameworkEntry.Shutdown();

        // Priorities 10, 5 and -5 give the update order High, Middle, Low; shutdown runs from Low
        // upward.
        Assert.Equal(new[] { "update High", "update Middle", "update Low", "shutdown Low", "shutdown Middle", "shutdown High" }, s_Calls);
    }

    [Fact]
    public void GetModuleRejectsAClassAndAnInterfaceWithoutModule()
    {
        // Both a plain class and an interface that is not a module throw.
        Assert.Throws<Exception>(() => FrameworkEntry.GetModule<string>());
        Assert.Throws<Exception>(() => FrameworkEntry.GetModule<IDisposable>());
    }
}
