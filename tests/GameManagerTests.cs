using System.Collections.Generic;
using System.IO;
using TotalOfNineShut_HotFix_Project;
using UnityEngine;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void SaveAndLoadRoundTripThroughPlayerPrefs()
    {
        string folder = Path.Combine(Path.GetTempPath(), "gm-test-" + Path.GetRandomFileName());
        Application.persistentDataPath = folder;
        PlayerPrefs.Reload();
        try
        {
            GameManager saved = new GameManager();
            saved.Initialize();
            List<Level> levels = saved.GetAllLevels();
            levels[0].isCompleted = levels[0].isWritten = true;
            levels[0].score_x = 0;
            levels[0].selectedAnswerNumber = 2;
            levels[2].strategy.strategys[1].isSeed = true;
            levels[5].useTimer = 7;
            saved.GetAllEggs()[0].isActive = true;
            saved.isFinishTest = true;
            saved.SaveData();

            PlayerPrefs.Reload();
            GameManager loaded = new GameManager();
            loaded.Initialize();
            List<Level> read = loaded.GetAllLevels();
            Assert.True(loaded.isFinishTest);
            Assert.True(read[0].isCompleted && read[0].isWritten);
            Assert.Equal(0, read[0].score_x);
            Assert.Equal(2, read[0].selectedAnswerNumber);
            Assert.True(read[2].strategy.strategys[1].isSeed);
            Assert.False(read[2].strategy.strategys[0].isSeed);
            Assert.Equal(7, read[5].useTimer);
            Assert.False(read[1].isWritten);
            List<Egg> eggs = loaded.GetAllEggs();
            Assert.True(eggs[0].isActive);
            Assert.Equal(2, eggs.Count);
        }
        finally
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Reload();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ProcessRecordsFollowTheLevelIndex()
    {
        Level strategyLevel = new Level { levelIndex = 2, strategy = new Strategy(new List<StrategyContent> { new StrategyContent { isSeed = true }, new StrategyContent(), new StrategyContent { isSeed = true } }) };
        Assert.Equal("查看攻略2/3", strategyLevel.ProcessRecords);
        strategyLevel.strategy.Reset();
        Assert.Equal("", strategyLevel.ProcessRecords);
        Assert.Equal("用时：12S", new Level { levelIndex = 5, useTimer = 12 }.ProcessRecords);
        Assert.Equal("步数：30", new Level { levelIndex = 8, stepNumber = 30 }.ProcessRecords);
        Assert.Equal("", new Level { levelIndex = 0 }.ProcessRecords);
    }
}
