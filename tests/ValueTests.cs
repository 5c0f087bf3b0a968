/*
 * Checks value wrappers. Change types notify subscribers only when a set really changes the value.
 * PriorityBool takes its value from named claims with priorities, and OriginFloat computes a
 * result from a base and named modifiers. Quadrant names where a point lies.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ValueTests
{
    [Fact]
    public void ChangeValuesNotifyOnRealChangesOnly()
    {
        List<object> got = new List<object>();
        ChangeFloat f = 1f;
        f.Event += v => got.Add(v);
        f.Value = 1f;
        // Setting 1 again raises nothing; only the change to 2 is recorded.
        f.Value = 2f;
        ChangeBool b = false;
        b.Subscribe(v => got.Add(v));
        b.Value = true;
        b.ClearDelegate();
        // After ClearDelegate the change to false is not recorded.
        b.Value = false;
        ChangeString s = new ChangeString("a");
        OnVariableChanged<string> onString = v => got.Add(v);
        s.Subscribe(onString);
        s.Value = "a";
        s.Value = "b";
        s.Unsubscribe(onString);
        s.Value = "c";
        Assert.Equal(new object[] { 2f, true, "b" }, got);
    }

    [Fact]
    public void ClaimsOriginsAndQuadrantsGiveTheirResults()
    {
        PriorityBool p = false;
        p.SetValue(true, 1, "a");
        p.SetValue(false, 2, "b");
        p.Value = true;
        // The priority-2 false claim outweighs the priority-1 true claim and the direct Value set.
        Assert.False(p.Value);
        p.Remove("b");
        // Removing "b" leaves "a"'s true.
        Assert.True(p.Value);

        OriginFloat o = new OriginFloat("hp", 100);
        OriginFloat.OriginAdd add = new OriginFloat.OriginAdd { title = "x", label = "x", val = 10 };
        o.AddOrOverlap(add);
        o.AddOrOverlap(new OriginFloat.OriginMultiply { title = "m", label = "m", val = 0.5f });
        o.AddOrOverlap(new OriginFloat.OriginResultMultiply { title = "r", label = "r", val = 0.1f });
        o.UpdateResult();
        Assert.Equal(176f, o.Result, 3);
        o.UpdateStart();
        o.AddOrOverlap(add);
        // Between UpdateStart and UpdateEnd only the re-added add is applied, so the result
        // becomes 100 + 10 = 110.
        o.UpdateEnd();
        o.UpdateResult();
        Assert.Equal(110f, o.Result, 3);
        o.RemoveOriginAdd("x");
        o.UpdateResult();
        // With the add removed by "x", only the base 100 remains.
        Assert.Equal(100f, o.Result, 3);

        // Points on an axis get a single direction, the origin gets the center, and other points
        // get a corner.
        Assert.Equal(new[] { Quadrant.QuadrantName.右下, Quadrant.QuadrantName.上, Quadrant.QuadrantName.左, Quadrant.QuadrantName.中心, Quadrant.QuadrantName.左上 },
            new[] { new Quadrant(3, -7), new Quadrant(0, 5), new Quadrant(-2, 0), new Quadrant(0, 0), new Quadrant(-1, 1) }.Select(q => q.quadrantName));
    }

    [Fact]
    public void APriorityBoolNotifiesWhenItsClaimsChangeTheValue()
    {
        List<bool> got = new List<bool>();
        PriorityBool p = true;
        p.Subscribe(got.Add);
        p.SetValue(false, 2, "stun");
        p.SetValue(true, 1, "walk");
        p.Remove("stun");
        // Stun flips true to false; walk at lower priority changes nothing; removing stun lets
        // walk's true through. That gives exactly two notifications.
        Assert.Equal(new[] { false, true }, got);
    }

    [Fact]
    public void AnOriginModifierCountsOnceOnEveryUpdate()
    {
        OriginFloat o = new OriginFloat("hp", 100);
        o.AddOrOverlap(new OriginFloat.OriginAdd { title = "x", label = "x", val = 10, isModifyOrigin = true });
        o.UpdateResult();
        o.UpdateResult();
        // With isModifyOrigin the add counts once even over two UpdateResult calls, so the result
        // stays 110 rather than 120.
        Assert.Equal("(100,10,110)", $"{o}");
    }
}
