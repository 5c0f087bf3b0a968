/*
 * These tests drive BehaviorTreeComponent lane by lane. Behaviour states are put into named lanes,
 * and the tests check which entries are refused, which displace, pause or replace others, and how
 * timers, time points and callbacks advance under RunTimeline. States are built through one
 * helper, whose integer arguments are passed positionally under the names the helper gives them.
 * Each test asserts the resulting lane counts, timers and callback order.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class BehaviorTreeTests
{
    /// <summary>
    /// Each state goes into exactly one lane (aisle). The trailing nulls leave every other list
    /// argument empty; passed names the states this one lets in.
    /// </summary>
    private static BehaviorState State(string name, float duration, int enter, int now, int keep, int exclusion, int run, int disable,
        string aisle, BehaviorComponent component = null, List<string> passed = null)
        => new BehaviorState(name, component, duration, enter, now, keep, exclusion, run, disable, new List<string> { aisle },
            null, null, passed, null, null, null, null, null, null, null, null, null);

    private static BehaviorTreeComponent Tree(params string[] lanes)
    {
        BehaviorTreeComponent tree = new BehaviorTreeComponent();
        tree.Initialize(lanes.ToList());
        return tree;
    }

    [Fact]
    public void ABehaviourRunsThroughItsTimePointsAndEnds()
    {
        BehaviorTreeComponent tree = Tree("move", "skill");
        BehaviorComponent component = new BehaviorComponent();
        BehaviorState attack = State("attack", 1f, 1, 1, 1, 0, 1, 0, "skill", component);
        component.behaviorStates.Add(attack);
        // qyh is a fixedVal point at 0.25 carrying 5; sfh is a ratioVal point at 0.75 carrying -1.
        attack.InitializeTimePoints(new List<BehaviorTimePoint>
        {
            new BehaviorTimePoint(null, "qyh", 0.25f, 5, BehaviorTimePoint.TimepointModeType.fixedVal),
            new BehaviorTimePoint(null, "sfh", 0.75f, -1, BehaviorTimePoint.TimepointModeType.ratioVal),
        });
        attack.InitializeMotionStates(new List<MotionState> { new MotionState(null, "hit", "main", "Hit", 0.1f, 0, 2) });
        BehaviorState walk = State("walk", -1, 1, 1, 1, 0, 1, 0, "move");
        walk.InitializeMotionStates(new List<MotionState> { new MotionState(null, "walk", "main", "Walk", 0.1f, 0, 1) });
        List<string> log = new List<string>();
        // The log records the timer and NowPriority when each point fires; priority 5 is still
        // shown at sfh, whose own value is -1.
        attack.onPassedTimePoint = (i, p) => log.Add($"{i} {p.TimePointName} at {attack.Timer.x} priority {attack.NowPriority}");
        attack.onEnterEndFrame = () => log.Add("entered");
        attack.onExitEndFrame = () => log.Add("exited");
        component.onEnter += s => log.Add("component enters " + s.BehaviorName);

        // These queries are answered from the component's behaviorStates, so attack must already
        // be added and its time points set.
        Assert.Equal(0.5f, component.ReleaseTime());
        Assert.Equal(0.25f, component.HitTimePoint());
        Assert.True(tree.EnterBehavior(walk));
        Assert.True(tree.EnterBehavior(attack));
        // walk and attack sit in different lanes, and the tree's current motion is attack's Hit
        // rather than walk's Walk.
        Assert.Equal("Hit", tree.CurrentMotionState.AnimationName);
        Assert.True(component.IsEntered);
        // The component's onEnter is logged before the state's onEnterEndFrame.
        tree.CallbackOnEnters();
        // The timer reaches 0.25, 0.5, 0.75 and 1.0: qyh fires at 0.25, sfh at 0.75, and at 1.0
        // the one-second attack ends, with its exit logged by CallbackOnExits.
        for (int i = 0; i < 4; i++) tree.RunTimeline(0.25f);
        tree.CallbackOnExits();
        Assert.Equal(new[] { "component enters attack", "entered", "0 qyh at 0.25 priority 5", "1 sfh at 0.75 priority 5", "exited" }, log);
        Assert.False(tree.ContainsBehavior("attack"));
        Assert.Null(tree.CurrentMotionState);
        Assert.False(component.IsEntered);
        // Once attack leaves, the current motion stays null until MatchOptimalMotion picks walk's.
        Assert.True(tree.MatchOptimalMotion());
        Assert.Equal("Walk", tree.CurrentMotionState.AnimationName);
        // walk has duration -1, so it never ends, and its timer ran through all four steps.
        Assert.Equal(1f, walk.Timer.x);
        Assert.True(tree.Equals(tree) && tree.GetHashCode() == tree.GetHashCode());

        // A cleared state keeps none of its callbacks when it runs again.
        bool exitedLater = false;
        attack.onExitLater = () => exitedLater = true;
        // After Clear, removing attack does not fire the onExitLater that was set before it.
        attack.Clear();
        Assert.True(tree.EnterBehavior(attack));
        tree.RemoveBehavior("attack");
        Assert.False(exitedLater);
    }

    [Fact]
    public void LanesRefuseDisplacePauseAndReplaceByPriority()
    {
        BehaviorTreeComponent tree = Tree("move", "skill");
        BehaviorState guard = State("guard", -1, 1, 5, 5, 0, 1, 0, "move", passed: new List<string> { "dodge" });
        Assert.True(tree.EnterBehavior(guard));
        // weak (3 in its first slot) is refused while guard holds the lane. dodge gets in with
        // only 1 because guard's passed list names it. strong, with 6 in both its first and
        // exclusion slots, removes guard.
        Assert.False(tree.EnterBehavior(State("weak", -1, 3, 0, 0, 0, 1, 0, "move")));
        Assert.True(tree.EnterBehavior(State("dodge", -1, 1, 0, 9, 0, 1, 0, "move")));
        Assert.True(tree.EnterBehavior(State("strong", -1, 6, 0, 9, 6, 1, 0, "move")));
        Assert.False(tree.ContainsBehavior("guard"));
        Assert.Equal(2, tree.GetCount("move"));

        BehaviorState stun = State("stun", 1, 1, 0, 9, 0, 1, 9, "skill");
        BehaviorState cast = State("cast", 1, 1, 0, 9, 0, 1, 0, "skill");
        int pauses = 0;
        cast.onPause = () => pauses++;
        Assert.True(tree.EnterBehavior(cast));
        // stun carries 9 in its disable slot, and entering it pauses cast in the same lane and
        // fires cast's onPause once.
        Assert.True(tree.EnterBehavior(stun));
        Assert.True(cast.IsPaused);
        tree.RunTimeline(0.5f);
        tree.RunTimeline(0.25f);
        // The paused cast's timer stays at 0 while stun's timer reaches 0.5 + 0.25.
        Assert.Equal((0f, 0.75f, 1), (cast.Timer.x, stun.Timer.x, pauses));

        BehaviorState stun2 = State("stun", 1, 1, 0, 9, 0, 1, 0, "skill");
        bool oldExited = false;
        stun.onExit = () => oldExited = true;
        // A state of the same name replaces stun: stun's onExit fires and, since stun2's disable
        // is 0, cast runs again.
        Assert.True(tree.EnterBehavior(stun2));
        Assert.True(oldExited);
        Assert.False(cast.IsPaused);
        BehaviorState stun3 = State("stun", 1, 1, 0, 9, 0, 1, 0, "skill");
        stun3.disSameNameAutoReplace = true;
        bool bunted = false;
        stun2.onSameNameBehaviorBunt = () => bunted = true;
        // With disSameNameAutoReplace set, the newcomer is still accepted but does not take the
        // lane: stun2 stays and its onSameNameBehaviorBunt fires.
        Assert.True(tree.EnterBehavior(stun3));
        Assert.True(bunted);
        Assert.True(tree.TryGetBehavior("stun", out BehaviorState kept) && kept == stun2);

        // Two behaviours that end in the same step both leave.
        tree.RunTimeline(1f);
        // cast and stun2 both started from 0 with duration 1, so the single step of 1 ends both.
        Assert.Equal(0, tree.GetCount("skill"));
        // The lane name all puts the state into every lane, which raises move from 2 to 3 and
        // skill from 0 to 1.
        Assert.True(tree.EnterBehavior(State("everywhere", -1, 9, 0, 9, 0, 1, 0, "all")));
        Assert.Equal((3, 1), (tree.GetCount("move"), tree.GetCount("skill")));
    }

    [Fact]
    public void APausedBehaviourRunsAgainOnceThePausingOneLeaves()
    {
        BehaviorTreeComponent tree = Tree("move");
        BehaviorState walk = State("walk", -1, 1, 0, 1, 0, 1, 0, "move");
        Assert.True(tree.EnterBehavior(walk));
        Assert.True(tree.EnterBehavior(State("stun", 0.5f, 1, 0, 9, 0, 1, 9, "move")));
        // The first step ends the half-second stun with walk still at 0; the second step adds 0.25
        // to walk.
        tree.RunTimeline(0.5f);
        tree.RunTimeline(0.25f);
        Assert.Equal(0.25f, walk.Timer.x);
        Assert.True(tree.EnterBehavior(State("stun", 0.5f, 1, 0, 9, 0, 1, 9, "move")));
        // Removing the pausing state by name frees walk as well, so the next step adds another
        // 0.25.
        tree.RemoveBehavior("stun");
        tree.RunTimeline(0.25f);
        Assert.Equal(0.5f, walk.Timer.x);
    }
}
