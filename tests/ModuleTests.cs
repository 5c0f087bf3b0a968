/*
 * Tests framework modules apart from the game: the UI component, the message dispatcher and the
 * procedure state machine. StartUI builds a scene with the object pool, message, resource and UI
 * components from an inline group config and a one-form prefab, runs two frames and returns the UI
 * component. Logged collects the errors and exceptions reported during an action so tests can
 * assert on them. Steps is a static list that the procedure classes append to; other test classes
 * clear and read it too.
 */
using System;
using System.Collections.Generic;
using GameFramework.Fsm;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

public class ModuleTests
{
    /// <summary>
    /// One group "Normal" of depth 3 holding TestForm at depth 1. Its address key matches the
    /// prefab name registered in StartUI.
    /// </summary>
    private const string Config = "<Root><UIGroup uiGroupName=\"Normal\" depth=\"3\" isSortGroup=\"true\"><UIForm uiFormName=\"TestForm\" uiFormAddressKey=\"TestForm\" depth=\"1\"/></UIGroup></Root>";
    private const string Form = "<GameObject name=\"TestForm\"><DefaultUIForm/><GameObject name=\"Title\"/></GameObject>";

    private static UIComponent StartUI()
    {
        // Registers the two texts as assets under these names; the config is later loaded by the
        // address "UIConfig".
        FrameworkScene.NewAssets(("UIConfig.xml", Config), ("TestForm.prefab", Form));
        GameObject root = new GameObject("UIRoot");
        Canvas canvas = root.AddComponent<Canvas>();
        GameObject go = FrameworkScene.Build(g =>
        {
            // The callback gives UIComponent its canvas and its config text. WaitForCompletion
            // makes the config load synchronously here.
            g.GetComponent<UIComponent>().uiRoot = canvas;
            g.GetComponent<UIComponent>().textAsset = UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<TextAsset>("UIConfig").WaitForCompletion();
        }, typeof(ObjectPoolComponent), typeof(MessageComponent), typeof(ResourceComponent), typeof(UIComponent));
        // Two frames run before the component is handed to the test.
        PlayerLoop.RunFrames(2);
        return go.GetComponent<UIComponent>();
    }

    [Fact]
    public void AFormOpensFromItsViewFileIntoItsGroup()
    {
        UIComponent ui = StartUI();
        DefaultUIForm form = ui.OpenUIFormInDefaultGroup<DefaultUIForm>("TestForm");
        Assert.NotNull(form);
        Assert.True(form.IsOpen);
        Assert.Equal("Normal", ((DefaultUIGroup)form.UIGroup).Name);
        // The form is parented under its group's object, takes depth 1 from the config, and a
        // second open of the same name in the default group returns the same instance.
        Assert.Same(ui.GetUIGroup("Normal").Target.transform, form.transform.parent);
        Assert.Equal(1, form.Depth);
        Assert.Same(form, ui.OpenUIFormInDefaultGroup<DefaultUIForm>("TestForm"));
    }

    [Fact]
    public void AClosedMultiFormIsTakenAgainFromThePool()
    {
        UIComponent ui = StartUI();
        // Multi gives a second instance while the first is still open.
        DefaultUIForm first = ui.OpenUIForm<DefaultUIForm>("TestForm", AcquireObjectType.Multi);
        DefaultUIForm second = ui.OpenUIForm<DefaultUIForm>("TestForm", AcquireObjectType.Multi);
        Assert.NotSame(first, second);
        ui.CloseUIForm(first);
        Assert.False(first.IsOpen);
        // Once the first is closed, the next Multi request hands that same closed instance back
        // and opens it again.
        Assert.Same(first, ui.OpenUIForm<DefaultUIForm>("TestForm", AcquireObjectType.Multi));
        Assert.True(first.IsOpen);
    }

    [Fact]
    public void AnUnknownFormGivesNullAndAnError()
    {
        UIComponent ui = StartUI();
        // The null check runs inside Logged, so the error the failed open reports is captured.
        List<string> errors = Logged(() => Assert.Null(ui.OpenUIFormInDefaultGroup<DefaultUIForm>("NoSuchForm")));
        Assert.Contains("load ui form faild: NoSuchForm", errors);
    }

    /// <summary>Errors and exceptions that Debug reports while the action runs.</summary>
    internal static List<string> Logged(Action action)
    {
        List<string> errors = new List<string>();
        // Only Error and Exception types are kept; warnings and plain logs are ignored.
        Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        Application.logMessageReceived += log;
        try
        {
            action();
        }
        finally
        {
            // Removed in finally, so the handler does not outlive the call even when the action
            // throws; an assertion failing inside the action still propagates.
            Application.logMessageReceived -= log;
        }
        return errors;
    }

    private sealed class Handler : IMessageHandler
    {
        public readonly List<object> Got = new List<object>();
        /// <summary>
        /// Records each delivered message's value, so the test can check which ones arrived and in
        /// what order.
        /// </summary>
        public void HandleMessage(MessageBase msg) => Got.Add(msg.value);
    }

    [Fact]
    public void AMessageReachesItsHandlerUntilUnregistered()
    {
        StartUI();
        Handler handler = new Handler();
        // Registered for ids 4 and 5. Id 6 has no handler, and once 4 is unregistered only id 5
        // still arrives, so only "a" and "c" are recorded.
        Framework.Message.RegisMsg(handler, 4, 5);
        Framework.Message.SendToMsg(new MessageBase(4) { value = "a" });
        Framework.Message.SendToMsg(new MessageBase(6) { value = "other" });
        Framework.Message.UnRegisMsg(handler, 4);
        Framework.Message.SendToMsg(new MessageBase(4) { value = "b" });
        Framework.Message.SendToMsg(new MessageBase(5) { value = "c" });
        Assert.Equal(new object[] { "a", "c" }, handler.Got);
    }

    public static readonly List<string> Steps = new List<string>();

    public class FirstProcedure : ProcedureBase
    {
        protected internal override void OnEnter(IFsm<IProcedureManager> fsm) => Steps.Add("enter first");
        /// <summary>
        /// On its first update it switches to SecondProcedure, which runs this OnLeave and then the
        /// second's OnEnter.
        /// </summary>
        protected internal override void OnUpdate(IFsm<IProcedureManager> fsm, float e, float r) => Framework.Procedure.ChangeState<SecondProcedure>(fsm);
        protected internal override void OnLeave(IFsm<IProcedureManager> fsm, bool isShutdown) => Steps.Add("leave first");
    }

    public class SecondProcedure : ProcedureBase
    {
        protected internal override void OnEnter(IFsm<IProcedureManager> fsm) => Steps.Add("enter second");
        /// <summary>
        /// Asks for a state name that is not registered; the test expects an error naming it and
        /// the procedure to stay SecondProcedure.
        /// </summary>
        protected internal override void OnUpdate(IFsm<IProcedureManager> fsm, float e, float r) => Framework.Procedure.ChangeState(fsm, "NoSuchProcedure");
    }

    [Fact]
    public void AProcedureChangeLeavesOneAndEntersTheNext()
    {
        FrameworkScene.NewAssets();
        Steps.Clear();
        FrameworkScene.Build(g =>
        {
            ProcedureComponent p = g.GetComponent<ProcedureComponent>();
            // The private fields are set before the component starts, using full type names.
            FrameworkScene.Set(p, "m_AvailableProcedureTypeNames", new[] { typeof(FirstProcedure).FullName, typeof(SecondProcedure).FullName });
            FrameworkScene.Set(p, "m_EntranceProcedureTypeName", typeof(FirstProcedure).FullName);
        }, typeof(ProcedureComponent));
        // Four frames cover entry, the switch on the first update and at least one failing change
        // from the second procedure.
        List<string> errors = Logged(() => PlayerLoop.RunFrames(4));
        Assert.Equal(new[] { "enter first", "leave first", "enter second" }, Steps);
        Assert.IsType<SecondProcedure>(Framework.Procedure.CurrentProcedure);
        Assert.Contains(errors, e => e.Contains("no state 'NoSuchProcedure'"));
    }
}
