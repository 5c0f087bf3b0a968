/*
 * Runs the whole game from a clean start. Play clears the player loop, the framework and the save
 * location, and can write a prepared save through a GameManager. It then builds the launcher's
 * scene, lets one second of frames pass and feeds a text script to Commands, returning everything
 * printed. Tests split that output on "--" and check the pieces in order.
 */
using System.IO;
using TotalOfNineShut_HotFix_Project;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// Starts the game's scene as the launcher does, with a fresh save folder (or the last one, when
    /// keepSave), where the game's own GameManager first saves the progress given, and runs the input.
    /// </summary>
    internal static string Play(string input, System.Action<GameManager> progress = null, bool keepSave = false)
    {
        PlayerLoop.Reset();
        FrameworkEntry.Shutdown();
        Application.dataPath = null;
        // A new GUID folder per call keeps each test's save apart. With keepSave, the
        // persistentDataPath the caller already set is used, as in
        // ASaveThatIsNotJsonStartsAFreshGameAtThePreface.
        if (!keepSave) Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tn-save-" + System.Guid.NewGuid().ToString("N"));
        // Reloaded after the path is chosen, the same order the second test uses before writing
        // its own save.
        PlayerPrefs.Reload();
        if (progress != null)
        {
            // A separate GameManager writes and saves the progress before the scene exists, so the
            // launched game finds it as an existing save.
            GameManager game = new GameManager();
            game.Initialize();
            progress(game);
            game.SaveData();
        }
        Addressables.Refresh();
        Launcher.BuildScene();
        // One second of frames runs before any input is read.
        PlayerLoop.RunSeconds(1f);
        StringWriter output = new StringWriter();
        Commands.Run(new StringReader(input), output);
        return output.ToString();
    }

    [Fact]
    public void TheGameOpensThePrefaceAndContinuesToLevelOne()
    {
        // The first show prints the preface; after the continue click and a one-second wait, the
        // second show prints level one.
        string shown = Play("show\nclick ContinueButton\nwait 1\nshow\n");
        string[] screens = shown.Split("--");
        Assert.Contains("PrefaceTextTitle \"一共九关\"", screens[0]);
        Assert.Contains("GamePrefaceForm(Clone)/ContinueButton [button]", screens[0]);
        Assert.Contains("LevelNameText \"1.小伙爱<link>美</link>丽\"", screens[1]);
        Assert.Contains("AnswerText \"左边\"", screens[1]);
        Assert.DoesNotContain("PrefaceTextTitle", screens[1]);
    }

    [Fact]
    public void ASaveThatIsNotJsonStartsAFreshGameAtThePreface()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tn-save-" + System.Guid.NewGuid().ToString("N"));
        PlayerPrefs.Reload();
        // A save value that is not valid JSON; the game is still expected to open at the preface
        // and continue to level one.
        PlayerPrefs.SetString("gamedata", "{not json");
        PlayerPrefs.Save();
        string[] screens = Play("show\nclick ContinueButton\nwait 1\nshow\n", keepSave: true).Split("--");
        Assert.Contains("PrefaceTextTitle \"一共九关\"", screens[0]);
        Assert.Contains("LevelNameText \"1.小伙爱", screens[1]);
    }
}
