/*
 * Drives the Menu scene by text commands and checks its pages, level unlocks, achievements, daily
 * reward, wheel, videos, banner and quitting. Most tests run one Play session on a prefs file,
 * then check its output and the ints saved in that file; Before and Play.After split the output at
 * a command. One test drives the engine itself and looks up the scene's objects. The PlayerPrefs
 * collection keeps these tests from running in parallel with others in that collection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The Menu scene's jobs, typed as a user would into the example host.</summary>
[Collection("PlayerPrefs")]
public class MenuJobsTests
{
    /// <summary>
    /// Matches a whole trimmed line, so "[Level1]" does not match "[Level1] (cannot be pressed)".
    /// </summary>
    static bool Shows(string output, string line) => output.Split('\n').Any(l => l.Trim() == line);

    /// <summary>
    /// Returns the output before the first echo of "&gt; command"; it throws if that command was
    /// never echoed.
    /// </summary>
    static string Before(string output, string command) => output.Substring(0, output.IndexOf("> " + command, StringComparison.Ordinal));

    static string Prefs(string json)
    {
        var path = Play.NewPlayer();
        File.WriteAllText(path, json);
        return path;
    }

    static int Pref(string path, string key) => JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty("ints").GetProperty(key).GetInt32();

    [Fact]
    public void LevelSelectPagesAndUnlocks()
    {
        var o = Play.Run(Play.NewPlayer(), "tap Play", "show", "tap Forw", "tap Forw", "tap Forw", "show");
        var first = Before(o, "tap Forw");
        // For a new player, only Level1 is open and Prew is disabled on the first page.
        Assert.True(Shows(first, "[Level1]") && Shows(first, "[Level2] (cannot be pressed)") && Shows(first, "[Prew] (cannot be pressed)"));
        // After three Forw taps, Forw is disabled and Prew can be pressed.
        Assert.True(Shows(Play.After(o, "show"), "[Forw] (cannot be pressed)") && Shows(Play.After(o, "show"), "[Prew]"));
        o = Play.Run(Prefs("{\"ints\":{\"HigestLevel\":3,\"MissionLevel\":3}}"), "tap Play", "show");
        Assert.True(Shows(o, "[Level3]") && Shows(o, "[Level4] (cannot be pressed)"));
    }

    [Fact]
    public void ForwStopsOnTheFourthPageWhichHoldsTheLastTenLevels()
    {
        // Opens the prefs and builds the Menu scene by hand, so that MenuController and its
        // objects can be read directly.
        PlayerPrefs.Open(Play.NewPlayer());
        Engine.Reset();
        Engine.RegisterScene("Menu", MenuScene.Build);
        Engine.LoadScene("Menu");
        // One frame is run so the requested load takes effect before the scene's objects are
        // looked up.
        Engine.Frame();
        var menu = UnityEngine.Object.FindObjectOfType<MenuController>();
        GameObject.Find("Play").GetComponent<UnityEngine.UI.Button>().Press();
        for (int i = 0; i < 3; i++) menu.Forw.Press();
        Assert.False(menu.Forw.interactable);
        var page = GameObject.Find("Block_4").transform;
        // The fourth page holds exactly Level31 to Level40, in order.
        Assert.Equal(Enumerable.Range(31, 10).Select(n => "Level" + n), Enumerable.Range(0, page.childCount).Select(i => page.GetChild(i).name));
        // Resets the engine so later tests do not find this scene's objects.
        Engine.Reset();
    }

    [Theory]
    [InlineData("tap Play;tap Level1")]
    [InlineData("tap Survival")]
    public void StartLevelOrSurvivalLoadsGame(string commands)
    {
        // The commands are split on ';'. Before the wait the progress bar reads 0, and after it
        // the Game scene is shown.
        var o = Play.Run(Play.NewPlayer(), (commands + ";show;wait 0.1;show").Split(';'));
        Assert.Contains("ProgressBar slider: 0", Before(o, "wait 0.1"));
        Assert.Contains("Scene: Game", Play.After(o, "show"));
    }

    [Fact]
    public void AchievementsListOpensAndCloses()
    {
        var o = Play.Run(Play.NewPlayer(), "tap Achievements", "show", "tap CloseAchievements", "show");
        var list = Before(o, "tap CloseAchievements");
        foreach (var name in new[] { "Kill 3 bots", "Level up once", "Die once", "Make a baby", "Eat a tuna", "Find the dragon", "Kill the dragon", "Finish level 1", "Play 1 day" })
            Assert.True(Shows(list, "Title: " + name), name);
        // Only one line reads exactly "Count: 0/3"; Shows matches whole lines.
        Assert.True(Shows(list, "Count: 0/3"));
        Assert.DoesNotContain("Title:", Play.After(o, "show"));
    }

    [Fact]
    public void DailyRewardShowsClaimPaysAndNotAgainToday()
    {
        var prefs = Play.NewPlayer();
        var o = Play.Run(prefs, "show", "tap Claim", "show");
        Assert.True(Shows(o, "Day: Day 1") && Shows(o, "Reward: 100"));
        var after = Play.After(o, "show");
        Assert.True(Shows(after, "Gold: 100") && Shows(after, "Money: 100") && !after.Contains("[Claim]"));
        Assert.Equal(100, Pref(prefs, "money"));
        // A second run on the same prefs offers no Claim, since the reward was already taken
        // today.
        Assert.DoesNotContain("[Claim]", Play.Run(prefs, "show"));
    }

    [Theory]
    [InlineData(1, 2, "Day 2", "200", "0/1")]   // streak: claimed yesterday
    [InlineData(2, 4, "Day 1", "100", "0/1")]   // reset: a day missed
    [InlineData(1, 7, "Day 7", "700", "1/1")]   // day 7 ticks a play day
    public void DailyRewardStreakResetAndDaySeven(int daysAgo, int day, string shownDay, string reward, string playDays)
    {
        // The last claim date is saved in the round-trip "o" format, set daysAgo days before
        // today.
        var last = DateTime.Today.AddDays(-daysAgo).ToString("o", CultureInfo.InvariantCulture);
        var o = Play.Run(Prefs("{\"ints\":{\"IsDailyRewardClaimed\":1,\"CheckDailyRewardDays\":" + day + "},\"strings\":{\"CheckDailyReward\":\"" + last + "\"}}"),
            "tap Achievements", "show");
        // The reward is 100 times the day shown: Day 2 gives 200, Day 7 gives 700, and the reset
        // back to Day 1 gives 100.
        Assert.True(Shows(o, "Day: " + shownDay) && Shows(o, "Reward: " + reward));
        Assert.Contains("Title: Play 1 day\n  Count: " + playDays, o.Replace("\r", ""));
    }

    [Fact]
    public void DailyRewardDueStaysDueAfterARelaunchTheSameDay()
    {
        var yesterday = DateTime.Today.AddDays(-1).ToString("o", CultureInfo.InvariantCulture);
        var prefs = Prefs("{\"ints\":{\"IsDailyRewardClaimed\":1,\"CheckDailyRewardDays\":3},\"strings\":{\"CheckDailyReward\":\"" + yesterday + "\"}}");
        Play.Run(prefs, "show");
        // The first run only looks; the second run the same day still offers Day 3, and claiming
        // it pays 300 and moves the day counter on to 4.
        var o = Play.Run(prefs, "show", "tap Claim");
        Assert.True(Shows(o, "Day: Day 3") && Shows(o, "Reward: 300"));
        Assert.Equal(300, Pref(prefs, "money"));
        Assert.Equal(4, Pref(prefs, "CheckDailyRewardDays"));
    }

    [Fact]
    public void WheelOfFortuneAfterAVideo()
    {
        var o = Play.Run(Play.NewPlayer(), "tap Wheel", "tap Spin", "wait 12", "show");
        Assert.Contains("GMHZ_Show: rewarded video shown", o);
        // Takes the coin amount from the first line that matches "№number: amount".
        var coins = Regex.Match(o, @"№\d+: (\d+)").Groups[1].Value;
        var shown = Play.After(o, "show");
        Assert.Equal(coins, Play.Value(shown, "Gold"));
        Assert.Equal("0", Play.Value(shown, "Money"));
        // A spin that wins 0 shows the lose text; any other amount is shown as the win count.
        Assert.True(coins == "0" ? Shows(shown, "LoseText: No luck this time") : Shows(shown, "WinCount: " + coins));
    }

    [Fact]
    public void CoinsForAVideoFromBothEarnButtons()
    {
        var o = Play.Run(Play.NewPlayer(), "tap Earn", "show", "tap EarnCoins", "show");
        var first = Before(o, "tap EarnCoins");
        Assert.Equal("50", Play.Value(first, "Gold"));
        // EarnCoins adds 50 to the Money shown before it was tapped.
        Assert.Equal(int.Parse(Play.Value(first, "Money")) + 50, int.Parse(Play.Value(o, "Money")));
    }

    [Fact]
    public void CrossPromotionBannerOpensItsLink()
    {
        var o = Play.Run(Play.NewPlayer(), "tap Banner", "wait 1", "tap Banner");
        // The banner cannot be tapped at once; a second later it opens its link.
        Assert.Contains("The button Banner is not on screen", Before(o, "wait 1"));
        Assert.Contains("OpenURL: market://details?id=com.example.reefrace", Play.After(o, "tap Banner"));
    }

    [Fact]
    public void EscapeQuitsAndSaves()
    {
        var prefs = Play.NewPlayer();
        var o = Play.Run(prefs, "tap Claim", "key Escape", "show");
        // Escape ends the run, so the later show is never echoed; the claim's 100 is still found
        // in the saved prefs.
        Assert.DoesNotContain("> show", o);
        Assert.Equal(100, Pref(prefs, "money"));
        Assert.Equal(1, Pref(prefs, "IsDailyRewardClaimed"));
        Assert.Equal(100, Pref(prefs, "Gold"));
    }
}
