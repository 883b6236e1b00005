/*
 * Checks StaticData, the static player record, against a PlayerPrefs file that belongs to one
 * test. The constructor opens and clears that file and then calls Load, so each test starts from a
 * new player's values; Dispose deletes the file. The tests cover defaults, how Init differs from
 * Load, levels earned from gold, the highest-level cap, stat values and prices, ally thresholds
 * and a Save and Load round trip.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// StaticData's rules. Every test starts as a new player on its own PlayerPrefs file; the class is
/// in the "PlayerPrefs" collection so it never runs beside other tests of the shared static state.
/// </summary>
[Collection("PlayerPrefs")]
public class StaticDataTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own file name.
    /// </summary>
    readonly string prefsPath = Path.Combine(Path.GetTempPath(), "staticdata-" + Guid.NewGuid() + ".json");

    public StaticDataTests()
    {
        PlayerPrefs.Open(prefsPath);
        PlayerPrefs.DeleteAll();
        // Loading the cleared file replaces whatever an earlier test left in the static fields.
        StaticData.Load();
    }

    public void Dispose()
    {
        File.Delete(prefsPath);
    }

    [Fact]
    public void NewPlayerAndInitLoadingOnce()
    {
        Assert.Equal(0, StaticData.GoldCurrent);
        Assert.Equal(0, StaticData.PlayerLevel);
        Assert.Equal(1, StaticData.MissionLevel);
        Assert.Equal(1, StaticData.HigestLevel);
        Assert.False(StaticData.TutorialCompleted);
        Assert.Equal(0, StaticData.ally_info.AllyCount);
        Assert.Equal(0, StaticData.ally_info.ChildCount);

        // The menu's choice in memory survives the Game scene's Init; only Load reads again.
        StaticData.MissionLevel = 7;
        PlayerPrefs.SetInt("Gold", 500);
        // Init reads neither the stored gold nor the mission: gold stays 0 and the mission stays 7
        // until Load.
        StaticData.Init();
        Assert.Equal(7, StaticData.MissionLevel);
        Assert.Equal(0, StaticData.GoldCurrent);
        StaticData.Load();
        Assert.Equal(500, StaticData.GoldCurrent);
    }

    [Fact]
    public void LevelUpFromGold()
    {
        // A level takes 100 experience: 99 is level 0, 100 is level 1, and 350 is level 3.
        StaticData.AddGold(99);
        Assert.Equal(0, StaticData.PlayerLevel);
        StaticData.AddGold(1);
        Assert.Equal(1, StaticData.PlayerLevel);
        StaticData.AddGold(250);
        Assert.Equal(3, StaticData.PlayerLevel);
        Assert.Equal(350, StaticData.GoldCurrent);

        // Spending leaves the experience (350) alone, so 50 more reaches level 4.
        StaticData.GoldCurrent -= 300;
        // The experience goes from 350 to 400, which is level 4; the gold goes from 50 to 100.
        StaticData.AddGold(50);
        Assert.Equal(4, StaticData.PlayerLevel);
        Assert.Equal(100, StaticData.GoldCurrent);

        // A level set directly (TestUI) is kept until the experience passes it.
        StaticData.PlayerLevel += 2;
        // The experience reaches 500, which would be level 5, so the level of 6 that was set
        // stays.
        StaticData.AddGold(100);
        Assert.Equal(6, StaticData.PlayerLevel);
        // 700 experience is level 7, past the level that was set, so the level rises.
        StaticData.AddGold(200);
        Assert.Equal(7, StaticData.PlayerLevel);
    }

    [Fact]
    public void HigestLevelStopsAtMaxLevel()
    {
        StaticData.HigestLevel = StaticData.MaxLevel;
        StaticData.HigestLevel += 1;
        // MaxLevel is 40, and adding to it is expected to stay at 40.
        Assert.Equal(40, StaticData.HigestLevel);

        PlayerPrefs.SetInt("HigestLevel", 45);
        // Load clamps a stored 45 down to 40 too.
        StaticData.Load();
        Assert.Equal(40, StaticData.HigestLevel);
    }

    [Fact]
    public void StatValuesAndPrices()
    {
        foreach (StatType type in Enum.GetValues(typeof(StatType)))
        {
            Assert.Equal(1, StaticData.StatLevels[type]);
            Assert.Equal(100, StaticData.GetStatValue(type));
            Assert.Equal(100, StaticData.GetUpgradePrice(type));
        }

        StaticData.StatLevels[StatType.energy]++;
        StaticData.StatLevels[StatType.health] = 3;
        StaticData.StatLevels[StatType.hunger] = 2;
        // Energy gains 20 a level (level 2 gives 120), while health and hunger gain 10 (level 3
        // gives 120, level 2 gives 110).
        Assert.Equal(120, StaticData.GetStatValue(StatType.energy));
        Assert.Equal(120, StaticData.GetStatValue(StatType.health));
        Assert.Equal(110, StaticData.GetStatValue(StatType.hunger));
        // The price is 100 times the stat's current level: level 2 costs 200 and level 3 costs
        // 300.
        Assert.Equal(200, StaticData.GetUpgradePrice(StatType.energy));
        Assert.Equal(300, StaticData.GetUpgradePrice(StatType.health));
    }

    [Fact]
    public void AllyThresholds()
    {
        var info = StaticData.ally_info;
        // Each ally needs 5 more levels and each child needs 10: the next levels are 5 times
        // (AllyCount + 1) and 10 times (ChildCount + 1).
        Assert.Equal(5, info.NextAllyLevel);
        Assert.Equal(10, info.NextChildLevel);
        Assert.False(info.AllyAllowed);

        StaticData.PlayerLevel = 5;
        Assert.True(info.AllyAllowed);
        Assert.False(info.ChildAllowed);

        StaticData.PlayerLevel = 10;
        Assert.True(info.ChildAllowed);
        info.AllyCount++;
        info.ChildCount++;
        // With one of each at level 10, the next ally comes at 10, which is allowed, and the next
        // child at 20, which is not.
        Assert.Equal(10, info.NextAllyLevel);
        Assert.Equal(20, info.NextChildLevel);
        Assert.True(info.AllyAllowed);
        Assert.False(info.ChildAllowed);
    }

    [Fact]
    public void SaveAndLoadRoundTrip()
    {
        // 250 experience is level 2; spending 100 leaves 150 gold.
        StaticData.AddGold(250);
        StaticData.GoldCurrent -= 100;
        StaticData.MissionLevel = 3;
        StaticData.HigestLevel = 4;
        StaticData.TutorialCompleted = true;
        StaticData.StatLevels[StatType.hunger] = 2;
        StaticData.ally_info.AllyCount = 1;
        StaticData.ally_info.ChildCount = 2;
        StaticData.Save();

        // The keys that MainConroller and AllyController read themselves.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
        Assert.Equal(1, PlayerPrefs.GetInt("AllyCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("ChildCount"));

        StaticData.AddGold(1000);
        StaticData.MissionLevel = 9;
        StaticData.TutorialCompleted = false;
        StaticData.StatLevels[StatType.hunger] = 5;
        StaticData.ally_info.ChildCount = 0;
        // Opening the file again drops the changes above, so Load can only return what Save wrote.
        PlayerPrefs.Open(prefsPath);
        StaticData.Load();

        Assert.Equal(150, StaticData.GoldCurrent);
        Assert.Equal(2, StaticData.PlayerLevel);
        Assert.Equal(3, StaticData.MissionLevel);
        Assert.Equal(4, StaticData.HigestLevel);
        Assert.True(StaticData.TutorialCompleted);
        Assert.Equal(2, StaticData.StatLevels[StatType.hunger]);
        Assert.Equal(1, StaticData.ally_info.AllyCount);
        Assert.Equal(2, StaticData.ally_info.ChildCount);

        // The experience came back too: 250 + 50 is level 3.
        StaticData.AddGold(50);
        Assert.Equal(3, StaticData.PlayerLevel);
    }
}
