/*
 * Reads commands line by line until the input ends or a quit line comes, ignoring blank lines and
 * lines that start with '#'. A failing command is reported as "! message" and reading goes on.
 * Each command becomes pointer, key or wait calls on the event system, the input and the player
 * loop. Every input step runs in a frame of its own through InFrame, so a press and its release
 * land in different frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Input commands, one a line: click/down/up &lt;object&gt; (or &lt;x&gt; &lt;y&gt;), drag &lt;object&gt; &lt;dx&gt; &lt;dy&gt;,
/// key &lt;KeyCode&gt;, wait &lt;seconds&gt;, show, quit. An object is a name or a path of names; "#n" picks the n-th match.
/// </summary>
public static class Commands
{
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal)) continue;
            if (words[0] == "quit") return;
            try
            {
                Execute(words, output);
            }
            catch (Exception e)
            {
                // Bad numbers, unknown key names, missing words and unknown commands all end up
                // here as a single line of output.
                output.WriteLine("! " + e.Message);
            }
        }
    }

    private static void Execute(string[] words, TextWriter output)
    {
        EventSystem events = EventSystem.current;
        switch (words[0])
        {
            case "click":
                Vector2 point = Aim(words);
                InFrame(() => events.PointerDown(point));
                InFrame(() => events.PointerUp(point));
                break;
            case "down":
                Vector2 down = Aim(words);
                InFrame(() => events.PointerDown(down));
                break;
            case "up":
                Vector2 up = Aim(words);
                InFrame(() => events.PointerUp(up));
                break;
            case "drag":
                Vector2 from = ScreenPointOf(Find(words[1]));
                Vector2 delta = new Vector2(Number(words[2]), Number(words[3]));
                InFrame(() => events.PointerDown(from));
                // The drag makes five moves, each a further fifth of delta: a delta of (100, 0)
                // moves to +20, +40, +60, +80 and +100, then releases at from + delta.
                for (int i = 1; i <= 5; i++)
                {
                    Vector2 at = from + delta * (i / 5f);
                    InFrame(() => events.PointerMove(at));
                }
                InFrame(() => events.PointerUp(from + delta));
                break;
            case "key":
                // Enum.Parse is case-sensitive and throws for a name that is not a KeyCode member.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                InFrame(() => Input.PressKey(key));
                break;
            case "wait":
                PlayerLoop.RunSeconds(Number(words[1]));
                break;
            case "show":
                output.Write(ScreenCapture.Describe());
                output.WriteLine("--");
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>Runs the action at the start of the next frame, where input is read, then the frame.</summary>
    private static void InFrame(Action action)
    {
        PlayerLoop.Later(action);
        PlayerLoop.Frame();
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static Vector2 Aim(string[] words) =>
        words.Length >= 3 ? new Vector2(Number(words[1]), Number(words[2])) : ScreenPointOf(Find(words[1]));

    private static Vector2 ScreenPointOf(GameObject go) => EventSystem.ScreenPointOf(go);

    /// <summary>The active object of that name or path; "name#2" is the second of them.</summary>
    public static GameObject Find(string name)
    {
        int index = 1;
        int hash = name.LastIndexOf('#');
        // Requiring hash > 0 keeps a name that starts with '#' whole; "Button#2" becomes the name
        // "Button" with index 2.
        if (hash > 0)
        {
            index = int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture);
            name = name.Substring(0, hash);
        }
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject go in PlayerLoop.SceneObjects())
        {
            string path = PlayerLoop.PathOf(go.transform);
            // A match is the object's name, its full path, or a path that ends in '/' plus the
            // name, so "Panel/OK" matches any OK under a Panel.
            if (go.activeInHierarchy && (go.name == name || path == name || path.EndsWith("/" + name, StringComparison.Ordinal))) found.Add(go);
        }
        // Matches are numbered in the order SceneObjects yields them.
        if (found.Count < index) throw new ArgumentException("no active object " + name);
        return found[index - 1];
    }
}
