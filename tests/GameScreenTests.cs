/*
 * Plays the game's screens through the command runner. LaunchTests.Play starts the game with some
 * input, and Run feeds more input to the game that is already running. The output is split on
 * "--", so screens[i] is the i-th screen that was shown. WrittenBefore and Finished set progress
 * before the start: the first marks the earliest levels done, the second builds a whole finished
 * test. The assertions then read the shown UI text and the game data that PlayerPrefs holds as
 * JSON under gamedata.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using TotalOfNineShut_HotFix_Project;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's screens, from the start command and by clicks (choice levels, main interface, eggs, saving).</summary>
public class GameScreenTests
{
    /// <summary>Runs more input in the running game; "link NAME" clicks at the point `show` gives for that link.</summary>
    private static string Run(string input)
    {
        // All output of the run goes to one writer; the show used to find a link goes to its own
        // writer, so it never lands in the result.
        StringWriter output = new StringWriter();
        foreach (string line in input.Split('\n'))
        {
            string command = line;
            if (line.StartsWith("link "))
            {
                StringWriter shown = new StringWriter();
                Commands.Run(new StringReader("show"), shown);
                // The show output lists each link as link "NAME" at X Y; the name is escaped so
                // its characters match literally.
                Match at = Regex.Match(shown.ToString(), "link \"" + Regex.Escape(line.Substring(5)) + "\" at (\\d+) (\\d+)");
                Assert.True(at.Success, line);
                // The link line is replaced by a click at those coordinates and then runs like any
                // other command.
                command = "click " + at.Groups[1] + " " + at.Groups[2];
            }
            Commands.Run(new StringReader(command), output);
        }
        return output.ToString();
    }

    /// <summary>
    /// Reads back the progress the game saved as JSON in PlayerPrefs under gamedata.
    /// </summary>
    private static GameData Saved() => JsonMapper.ToObject<GameData>(PlayerPrefs.GetString("gamedata"));

    /// <summary>Levels before the given index written.</summary>
    private static System.Action<GameManager> WrittenBefore(int level) => game =>
    {
        List<Level> levels = game.GetAllLevels();
        // Levels are marked by list position, so level 1 is index 0: WrittenBefore(6) marks
        // indexes 0 to 5, while 0 or -1 marks none.
        for (int i = 0; i < level; i++) levels[i].isWritten = levels[i].isCompleted = true;
    };

    /// <summary>The test finished: every level done, level 1 wrong, level 5 not completed (score 21).</summary>
    private static void Finished(GameManager game)
    {
        WrittenBefore(9)(game);
        List<Level> levels = game.GetAllLevels();
        // A score of 0 makes level 1 the wrong one. With level 5 not completed, level 6 timed at
        // 12 s and level 9 at 30 steps, the transcript shows a failure, a time and a step count.
        levels[0].score_x = 0;
        levels[4].isCompleted = false;
        levels[5].useTimer = 12;
        levels[8].stepNumber = 30;
        game.isFinishTest = true;
    }

    [Fact]
    public void AnAnswerConcludesFixesTheScoreAndContinuesToTheNextLevel()
    {
        // Answering and then continuing moves to the next level, so the second screen shows level
        // 2; the saved scores are 3 for the first answer and 0 for the second.
        string[] screens = LaunchTests.Play("click ContinueButton\nwait 1\nclick AnswerButton(Clone)#1\nwait 1\nshow\nclick ContinueButton\nwait 1\n" +
            "click AnswerButton(Clone)#1\nwait 1\nshow\n").Split("--");
        Assert.Contains("ConclusionForm(Clone)/ContentText \"对，不要理会面前的镜子，想看哪边，头就向哪边转\"", screens[0]);
        Assert.Contains("ContentText \"遇到这种队友，这局你赢定拉！\"", screens[1]);
        Assert.Contains("LevelNameText \"2.猫鼠象\"", screens[1]);
        GameData saved = Saved();
        Assert.Equal(new[] { 3, 0 }, new[] { saved.levels[0].score_x, saved.levels[1].score_x });
        Assert.True(saved.levels[1].isCompleted);

        screens = LaunchTests.Play("click ContinueButton\nwait 1\nclick AnswerButton(Clone)#2\nwait 1\nshow\nclick ContinueButton\nwait 1\n" +
            "click AnswerButton(Clone)#2\nwait 1\nshow\n", WrittenBefore(6)).Split("--");
        Assert.Contains("ContentText \"什么？6甚至都不是对角数\"", screens[0]);
        Assert.Contains("ContentText \"对，只需要移动3个\"", screens[1]);
        Assert.Equal("Lv8Sprite", Commands.Find("ConclusionForm(Clone)/Graphic").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PromptShowsThePromptAndCloses()
    {
        string[] screens = LaunchTests.Play("click ContinueButton\nwait 1\nclick PromptButton\nwait 1\nshow\nclick CloseButton\nwait 1\nshow\n").Split("--");
        Assert.Contains("PromptForm(Clone)/ContentText \"左转\"", screens[0]);
        Assert.DoesNotContain("PromptForm", screens[1]);
    }

    [Fact]
    public void ReturnGoesToTheMainInterface()
    {
        string[] screens = LaunchTests.Play("click ContinueButton\nwait 1\nclick EnterLevelButton#2\nwait 1\nshow\nclick ReturnButton\nwait 1\nshow\n", Finished).Split("--");
        Assert.Contains("LevelNameText \"2.猫鼠象\"", screens[0]);
        Assert.Contains("EvaluationText \"比作者聪明\"", screens[1]);
    }

    [Fact]
    public void TheTranscriptListsTheLevelsEntersThemAndResetsAFailedOne()
    {
        string[] screens = LaunchTests.Play("click ContinueButton\nwait 1\nshow\nclick EnterLevelButton#4\nwait 1\nshow\nclick ReturnButton\nwait 1\n" +
            "click ResetLevelButton\nwait 1\nshow\nclick ReturnButton\nwait 1\nshow\n", Finished).Split("--");
        string card = "AnswerHolder/AnswerELement(Clone)/";
        // There is one card per level: nine cards, each with its own enter button.
        Assert.Equal(9, Regex.Matches(screens[0], Regex.Escape(card + "EnterLevelButton")).Count);
        Assert.Contains(card + "LevelNameText \"9.平铺\"", screens[0]);
        Assert.Contains(card + "LevelScoreText \"关卡未完成\"", screens[0]);
        Assert.Contains(card + "LevelScoreText \"用时：12S\"", screens[0]);
        Assert.Contains(card + "LevelScoreText \"步数：30\"", screens[0]);
        Assert.Contains("EvaluationText \"比作者聪明\"", screens[0]);
        // Only the failed level gets a reset button. After the reset no button remains, and two
        // cards read not completed: the reset level and level 5.
        Assert.Single(Regex.Matches(screens[0], "ResetLevelButton"));
        Assert.Contains("LevelNameText \"4.经典小明\"", screens[1]);
        Assert.Contains("LevelNameText \"1.小伙爱<link>美</link>丽\"", screens[2]);
        Assert.DoesNotContain("ResetLevelButton", screens[3]);
        Assert.Equal(2, Regex.Matches(screens[3], "关卡未完成").Count);
    }

    [Fact]
    public void RetakeConfirmsWipesProgressAndStartsLevelOne()
    {
        string[] screens = LaunchTests.Play("click ContinueButton\nwait 1\nclick RetakeButton\nwait 1\nshow\nclick ConfirmButton\nwait 1\nshow\n", Finished).Split("--");
        Assert.Contains("MessageBox(Clone)/ContentText \"重考会彻底清除所有记录，然后重考，是否确定？\"", screens[0]);
        Assert.Contains("LevelNameText \"1.小伙爱<link>美</link>丽\"", screens[1]);
        Assert.DoesNotContain("ReturnButton", screens[1]);
        // Confirming the retake deletes the saved key entirely, not just its contents.
        Assert.False(PlayerPrefs.HasKey("gamedata"));
    }

    [Fact]
    public void ShareWritesTheScreenAndShowsTheButtonsAgain()
    {
        string shown = LaunchTests.Play("click ContinueButton\nwait 1\nclick ShareTranscriptButton\nwait 1\nshow\n", Finished);
        // The screenshot is read as text and checked for UI text. It holds the transcript without
        // the RetakeButton, while the show that follows lists the button again.
        string capture = File.ReadAllText(Path.Combine(Application.persistentDataPath, "Screenshot.png"));
        Assert.Contains("EvaluationText \"比作者聪明\"", capture);
        Assert.DoesNotContain("RetakeButton", capture);
        Assert.Contains("RetakeButton [button]", shown);
    }

    [Theory]
    [InlineData(-1, "link Love生活，Love游戏", "恭喜你找到了所有的彩蛋！")]
    [InlineData(0, "click ContinueButton\nwait 1\nlink 美", "恭喜你找到了彩蛋1，继续找下个彩蛋吧")]
    [InlineData(1, "click ContinueButton\nwait 1\nclick MouseCard", "你的思维已经可以在各个次元来去自如了，真聪明！继续找到下个彩蛋吧")]
    [InlineData(3, "click ContinueButton\nwait 1\nclick AnswerButton(Clone)#2\nwait 1\nlink 痛苦", "快乐流星落，痛苦恒久远")]
    [InlineData(6, "click ContinueButton\nwait 1\nclick AnswerButton(Clone)#4", "3、6、9、1，这样看的话，很明显，不同的是1")]
    [InlineData(7, "click ContinueButton\nwait 1\nclick AnswerButton(Clone)#3\nwait 1\nlink 可爱", "恭喜你，找到的第八个彩蛋，还剩最后一个，继续吧")]
    public void EachEggTriggerShowsItsBox(int level, string input, string box)
    {
        // Level -1 selects the last egg, index 8, which is reached from the start screen without
        // continuing; the other rows use the level index as the egg index.
        int egg = level < 0 ? 8 : level;
        LaunchTests.Play("", game =>
        {
            WrittenBefore(level)(game);
            // The egg under test is set triggered before the start, so its box and its saved
            // isActive flag can appear.
            game.GetEgg(egg).isTrigger = true;
        });
        // Run continues the game that Play started and adds a show at the end to capture the
        // message box.
        string shown = Run(input + "\nwait 1\nshow");
        Assert.Contains("MessageBox(Clone)/ContentText \"" + box + "\"", shown);
        Assert.True(Saved().eggs[egg].isActive);
    }

    [Fact]
    public void TheEggPageListsTriggeredEggsAndShowsContentOrPrompt()
    {
        LaunchTests.Play("click ContinueButton\nwait 1\n");
        // Clicking the first link triggers egg 1. The egg page then lists two entries with open
        // buttons: one opens its content and the other a prompt.
        string[] screens = Run("link 美\nwait 1\nclick ConfirmButton\nwait 1\nshow\nclick OpenEggButton#1\nwait 1\nshow\nclick ConfirmButton\nwait 1\n" +
            "click OpenEggButton#2\nwait 1\nshow").Split("--");
        Assert.Contains("EggELement(Clone)/Content \"《不能说的秘密》\"", screens[0]);
        Assert.Contains("EggELement(Clone)/Content \"最远的距离是什么？\"", screens[0]);
        Assert.Equal(2, Regex.Matches(screens[0], "OpenEggButton").Count);
        Assert.Contains("MessageBox(Clone)/ContentText \"最美的不是下雨天", screens[1]);
        Assert.Contains("MessageBox(Clone)/ContentText \"提示：第二关中距离你最远的是？\"", screens[2]);
    }

    [Fact]
    public void ProgressIsSavedOnQuitAndReadOnTheNextStart()
    {
        LaunchTests.Play("click ContinueButton\nwait 1\nclick AnswerButton(Clone)#3\nwait 1\nclick ContinueButton\nwait 1\nclick PromptButton\nwait 1\n");
        // Quitting writes the progress; after PlayerPrefs reloads, level 2's prompted flag is
        // there.
        PlayerLoop.Quit();
        PlayerPrefs.Reload();
        Assert.True(Saved().levels[1].isPrompted);
        // keepSave keeps that data, so the new start resumes at level 2.
        string shown = LaunchTests.Play("click ContinueButton\nwait 1\nshow\n", keepSave: true);
        Assert.Contains("LevelNameText \"2.猫鼠象\"", shown);
    }
}
