using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>Builds the framework object as a scene would hold it, over a folder of test assets.</summary>
internal static class FrameworkScene
{
    public static string NewAssets(params (string file, string text)[] files)
    {
        PlayerLoop.Reset();
        FrameworkEntry.Shutdown();
        string dir = Path.Combine(Path.GetTempPath(), "tn-assets-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (var (file, text) in files) File.WriteAllText(Path.Combine(dir, file), text);
        Application.dataPath = dir;
        Application.persistentDataPath = Path.Combine(dir, "persistent");
        Addressables.Refresh();
        return dir;
    }

    /// <summary>An inactive object gets the components, the setup fills their fields, then it wakes.</summary>
    public static GameObject Build(Action<GameObject> setup, params Type[] components)
    {
        GameObject go = new GameObject("Framework");
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        setup?.Invoke(go);
        go.SetActive(true);
        return go;
    }

    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
