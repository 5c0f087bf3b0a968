using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Levels 3, 5, 6 and 9, entered from a saved game in which the levels before them are written.</summary>
public class OperationLevelTests
{
    private const int Seed = 1;
    private const string Cheat = "click CheatButton\nclick CheatButton\nclick ConfirmButton\nwait 0.1\n";

    /// <summary>Seeds the game's randomness, saves levels 1..level-1 as written (and the eggs given as triggered) and continues into the level.</summary>
    private static string[] PlayLevel(int level, string input, params int[] eggs)
    {
        Random.InitState(Seed);
        return LaunchTests.Play("click ContinueButton\nwait 1\n" + input, game =>
        {
            for (int i = 0; i < level - 1; i++) game.GetAllLevels()[i].isWritten = true;
            foreach (int egg in eggs) game.GetEgg(egg).isTrigger = true;
        }).Split("--");
    }

    /// <summary>Goes on with more input in the running game.</summary>
    private static string[] More(string input)
    {
        StringWriter output = new StringWriter();
        Commands.Run(new StringReader(input), output);
        return output.ToString().Split("--");
    }

    private static int[] Numbers(string screen) =>
        Regex.Matches(screen, "NumberText \"(\\d*)\"").Select(m => m.Groups[1].Value.Length == 0 ? 0 : int.Parse(m.Groups[1].Value)).ToArray();

    private static string Click(int cell, int times = 1) => string.Concat(Enumerable.Repeat($"click NumberElement(Clone)#{cell}\n", times));

    /// <summary>The cells of level 6 in screen order, as the seeded shuffle lays out the numbers 1..9.</summary>
    private static List<int> Level6Layout()
    {
        Random.InitState(Seed);
        List<int> numbers = Enumerable.Range(1, 9).ToList();
        Utility.Math.RandomList(numbers);
        return numbers;
    }

    /// <summary>Level 6 as its strategy plays it: each round presses the cells still up one after another and keeps
    /// the smallest down, read from the gray of a pressed number's image (a larger one goes up again on a press of
    /// the smallest, a smaller one lifts the smallest and is pressed itself), until the level is won.</summary>
    private static string[] PlayLevel6ByTheScreen()
    {
        PlayLevel(6, "");
        List<int> up = Enumerable.Range(1, 9).ToList();
        while (up.Count > 0)
        {
            int smallest = up[0];
            More(Click(smallest));
            foreach (int cell in up.Skip(1))
            {
                string[] shown = More(Click(cell) + "show\n");
                if (shown[0].Contains("太厉害了！")) return shown;
                if (!Regex.Matches(shown[0], "NumberImage image.*")[cell - 1].Value.Contains("color 0.5 0.5 0.5")) smallest = cell;
                More(Click(smallest));
            }
            up.Remove(smallest);
        }
        return More("wait 0.1\nshow\n");
    }

    /// <summary>Level 5: picks the first card, then shows the screen every 0.05 s through the shuffle.</summary>
    private static readonly string PickAndWatch = Click(1) + "wait 0.5\nshow\n" + string.Concat(Enumerable.Repeat("wait 0.05\nshow\n", 160));

    /// <summary>Follows the picked card on the screens of PickAndWatch: while a swap runs, the card's button and
    /// one other leave their places, and once they are back the card stands in the other's place.</summary>
    private static int FollowTheCard(string[] s)
    {
        Assert.Contains("NumberElement(Clone)/NumberImage image at 280 820", s[0]);
        string[] places = Places(s[0]);
        int card = 0, other = -1;
        foreach (string screen in s.Skip(1).Take(160))
        {
            string[] at = Places(screen);
            int[] moving = Enumerable.Range(0, 9).Where(i => at[i] != places[i]).ToArray();
            if (moving.Contains(card)) other = moving.Single(i => i != card);
            else if (other >= 0) (card, other) = (other, -1);
        }
        return card + 1;
    }

    private static string[] Places(string screen) =>
        Regex.Matches(screen, "NumberElement\\(Clone\\) \\[button\\] image at (\\d+ \\d+)").Select(m => m.Groups[1].Value).ToArray();

    /// <summary>Level 5: picks the first card, waits out the shuffle and asks the cheat where it went.</summary>
    private static int PickAndFindTheCard(params int[] eggs)
    {
        string[] s = PlayLevel(5, Click(1) + "wait 8\n" + Cheat + "show\n", eggs);
        return int.Parse(Regex.Match(s[0], "第(\\d)个").Groups[1].Value);
    }

    [Fact]
    public void Level3PressRaisesTheCellAndItsNeighboursAndEqualCellsWin()
    {
        Random.InitState(Seed);
        int[] scramble = Enumerable.Range(0, 9).Select(_ => Random.Range(1, 9)).ToArray();
        // Nine presses of a cell change nothing, so 9 - n more presses undo the scramble's n.
        string undo = string.Concat(scramble.Select((n, i) => Click(i + 1, 9 - n - (i == 0 ? 1 : 0))));
        string[] s = PlayLevel(3, "show\n" + Click(1) + "show\n" + undo + "wait 0.1\nshow\nclick ConfirmButton\nwait 1\nshow\n");
        int[] before = Numbers(s[0]), after = Numbers(s[1]);
        int[] raised = { 0, 1, 3 };
        for (int i = 0; i < 9; i++) Assert.Equal(raised.Contains(i) ? before[i] % 9 + 1 : before[i], after[i]);
        Assert.All(Numbers(s[2]), n => Assert.Equal(9, n));
        Assert.Contains("ContentText \"太厉害了！\"", s[2]);
        Assert.Contains("LevelNameText \"4.经典小明\"", s[3]);
    }

    [Fact]
    public void Level5TheCardFollowedThroughTheShuffleWinsAndAnotherRestarts()
    {
        int card = FollowTheCard(PlayLevel(5, PickAndWatch));
        string[] s = More(Click(card % 9 + 1) + "show\nclick ConfirmButton\nwait 1\n" + PickAndWatch);
        Assert.Contains("ContentText \"错了！\"", s[0]);
        Assert.Contains("ConfirmButtonContent \"重来\"", s[0]);
        card = FollowTheCard(s.Skip(1).ToArray());
        s = More(Click(card) + "show\nclick ConfirmButton\nwait 1\nshow\n");
        Assert.Contains("ContentText \"太厉害了！\"", s[0]);
        Assert.Contains("LevelNameText \"6.按下所有键\"", s[1]);
    }

    [Fact]
    public void Level6PressingOneToNineInOrderWinsAndTheTimeoutRestarts()
    {
        string[] s = PlayLevel6ByTheScreen();
        Assert.Contains("ContentText \"太厉害了！\"", s[0]);
        Assert.Contains("TimerText \"Time:17S\"", s[0]);

        List<int> layout = Level6Layout();
        s = PlayLevel(6, Click(layout.IndexOf(1) + 1) + "wait 20.5\nshow\nclick ConfirmButton\nwait 1\nshow\n");
        Assert.Contains("ContentText \"时间到！\"", s[0]);
        Assert.Contains("TimerText \"Time:0S\"", s[0]);
        Assert.Contains("TimerText \"\"", s[1]);
        Assert.DoesNotContain("MessageBox", s[1]);
    }

    [Fact]
    public void Level9SwipesSplitAndMergeAndAllOnesWin()
    {
        string[] s = PlayLevel(9, "drag NumberElement(Clone)#13 500 0\nshow\ndrag NumberElement(Clone)#13 500 0\nshow\n");
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Numbers(s[0]).Skip(12).Take(6));
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 6 }, Numbers(s[1]).Skip(12).Take(6));
        s = More("drag NumberElement(Clone)#18 -500 0\ndrag NumberElement(Clone)#1 200 0\ndrag NumberElement(Clone)#21 300 0\ndrag NumberElement(Clone)#30 0 -200\nwait 0.1\nshow\n");
        Assert.All(Numbers(s[0]), n => Assert.Equal(1, n));
        Assert.Contains("ContentText \"太厉害了！\"", s[0]);
        Assert.Equal(6, (int)JObject.Parse(PlayerPrefs.GetString("gamedata"))["levels"][8]["stepNumber"]);

        s = PlayLevel(9, "key Space\nwait 0.1\nshow\nclick ConfirmButton\nwait 5\nshow\n");
        Assert.Contains("ContentText \"太厉害了！\"", s[0]);
        Assert.All(Numbers(s[0]), n => Assert.Equal(1, n));
        Assert.Equal(-1, (int)JObject.Parse(PlayerPrefs.GetString("gamedata"))["levels"][8]["stepNumber"]);
        Assert.Contains("GameMainForm(Clone)", s[1]);
        // A timed box closes after its wait, with or without a callback.
        Framework.HotFix.Appdomain.Invoke("TotalOfNineShut_HotFix_Project.MessageBox", "Create", null, "计算成绩中...", 0.75f, null);
        s = More("show\nwait 1\nshow\n");
        Assert.Contains("MessageBox(Clone)/ContentText \"计算成绩中...\"", s[0]);
        Assert.DoesNotContain("MessageBox", s[1]);
    }

    [Fact]
    public void StrategyOpensAllHintsOrRowByRowAndLevel3ImagesEnlarge()
    {
        string[] s = PlayLevel(3, "click StrategyButton\nshow\nclick SelectedButton2\nclick ViewButton#2\nshow\nclick StrategyImage2#2\nshow\n");
        Assert.Contains("SelectedText2 \"分3次查看攻略\"", s[0]);
        Assert.Contains("StrategyText \"2.再把四个角的格子变成一样的数字（操作方法看图）\"", s[1]);
        Assert.Equal(2, Regex.Matches(s[1], "ViewButton").Count);
        Assert.Contains("AmplificationShowForm(Clone)/ContentText \"如图，对角变成了相同数字7", s[2]);
        Assert.Contains("AmplificationShowForm(Clone)/Graphic image \"Lv3StrategySprite\"", s[2]);

        s = PlayLevel(3, "click StrategyButton\nclick SelectedButton1\nshow\n");
        Assert.Equal(3, Regex.Matches(s[0], "StrategyText \"\\d\\.").Count);
        Assert.DoesNotContain("ViewButton", s[0]);
    }

    [Fact]
    public void ReopenRestartsTheLevelWithANewLayout()
    {
        string[] s = PlayLevel(3, "show\nclick ReopenButton\nwait 1\nshow\n");
        Assert.NotEqual(Numbers(s[0]), Numbers(s[1]));
        Assert.Equal(9, Numbers(s[1]).Length);
    }

    [Fact]
    public void SkipAsksThenGoesOnWithTheLevelUnscored()
    {
        string[] s = PlayLevel(5, "click SkipButton\nshow\nclick ConfirmButton\nwait 1\nshow\n");
        Assert.Contains("ContentText \"确定要跳过关卡吗？\"", s[0]);
        Assert.Contains("LevelNameText \"6.按下所有键\"", s[1]);
        JToken level5 = JObject.Parse(PlayerPrefs.GetString("gamedata"))["levels"][4];
        Assert.True((bool)level5["isWritten"]);
        Assert.False((bool)level5["isCompleted"]);
    }

    [Fact]
    public void CheatAsksThenSolvesLevel3AndShowsTheNumbersOfLevel6()
    {
        string[] s = PlayLevel(3, "click CheatButton\nclick CheatButton\nshow\nclick ConfirmButton\nwait 0.1\nshow\n");
        Assert.Contains("ContentText \"是否召唤作弊大神？\"", s[0]);
        Assert.All(Numbers(s[1]), n => Assert.Equal(1, n));
        Assert.Contains("ContentText \"太厉害了！\"", s[1]);

        s = PlayLevel(6, "show\n" + Cheat + "show\n");
        Assert.Empty(Numbers(s[0]));
        Assert.Equal(Level6Layout(), Numbers(s[1]));
    }

    [Fact]
    public void TheOperationLevelsEggs()
    {
        string[] s = PlayLevel(3, Click(5) + "show\n", 2);
        Assert.Contains("ContentText \"身处中心总是事情多，假死特拉克皮剖\"", s[0]);

        List<int> layout = Level6Layout();
        foreach (int[] cells in new[] { new[] { 0, 4, 8 }, new[] { 2, 4, 6 }, new[] { 3, 5, 7 } })
        {
            string pressed = string.Concat(cells.OrderBy(i => layout[i]).Select(i => Click(i + 1)));
            s = PlayLevel(6, pressed + "show\n", 5);
            Assert.Equal(cells[1] == 4, s[0].Contains("ContentText \"为什么，你是怎么想到的？\""));
        }

        int card = PickAndFindTheCard(4);
        s = More("click ConfirmButton\n" + Click(card) + "show\n");
        Assert.Contains("ContentText \"辛亏你没来参赛", s[0]);
    }
}
