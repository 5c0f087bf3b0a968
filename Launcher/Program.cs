/*
 * Builds a scene in code with a UI camera, an event system, a canvas root and the framework
 * object, and lets it run for a second. It then plays the commands from the file named by the
 * first argument, or from standard input, and quits the player loop.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

/// <summary>
/// The host: builds what the game's scene holds, then runs the player loop on input commands.
/// </summary>
public static class Launcher
{
    /// <summary>The procedures of the game, as the scene lists them.</summary>
    public static readonly string[] Procedures =
    {
        "Procedure_Launch", "Procedure_HotFix", "Procedure_BeforeGaming", "Procedure_GameMainInterface",
        "Procedure_Level1", "Procedure_Level2", "Procedure_Level3", "Procedure_Level4", "Procedure_Level5",
        "Procedure_Level6", "Procedure_Level7", "Procedure_Level8", "Procedure_Level9",
    };

    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        BuildScene();
        PlayerLoop.RunSeconds(1f);
        Commands.Run(input, Console.Out);
        PlayerLoop.Quit();
        return 0;
    }

    /// <summary>Camera, event system, UI root and the framework object with its serialized fields.</summary>
    public static GameObject BuildScene()
    {
        Camera camera = new GameObject("UICamera").AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject uiRoot = new GameObject("UIRoot");
        Canvas canvas = uiRoot.AddComponent<Canvas>();
        uiRoot.AddComponent<GraphicRaycaster>();

        GameObject framework = new GameObject("Framework");
        // The object stays inactive while its components are added and configured, so their Awake
        // calls, which Unity defers until activation, see the fields set below.
        framework.SetActive(false);
        framework.AddComponent<HotFixComponent>().enableHotFix = true;
        framework.AddComponent<ObjectPoolComponent>();
        framework.AddComponent<ResourceComponent>();
        framework.AddComponent<MessageComponent>();
        framework.AddComponent<MonoComponent>();
        UIComponent ui = framework.AddComponent<UIComponent>();
        ui.uiRoot = canvas;
        ui.uiCamera = camera;
        // WaitForCompletion blocks until the addressable asset has loaded.
        ui.textAsset = Addressables.LoadAssetAsync<TextAsset>("UIConfig").WaitForCompletion();
        ProcedureComponent procedure = framework.AddComponent<ProcedureComponent>();
        procedure.procedureMode = ProcedureComponent.ProcedureMode.HotFixProcedureMode;
        // These fields are private, so they are set by reflection, and the field names must match
        // exactly.
        SetSerialized(procedure, "m_AvailableProcedureTypeNames", Procedures);
        SetSerialized(procedure, "m_EntranceProcedureTypeName", "Procedure_Launch");
        framework.SetActive(true);
        return framework;
    }

    private static void SetSerialized(object target, string field, object value)
    {
        // A misspelt field name makes GetField return null, and the call then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
