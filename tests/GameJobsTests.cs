/*
 * Drives the Game scene through text commands to a Play session and checks the text that comes
 * back. Each test starts from a prefs file written as JSON, so a player's level, experience or
 * stats can be set before the scene opens. Helpers read that output: Bar and At parse numbers from
 * a shown line, and Pref reads an int back from the saved prefs file. Win plays a mission until
 * its [Next] button appears and then checks that the next level was saved as open. Several tests
 * rely on state carried between commands, such as a stick direction that stays set until another
 * "stick" command.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>The Game scene's jobs, typed as a user would into the example host.</summary>
public class GameJobsTests
{
    /// <summary>A player past the tutorial who has opened this level, in the Game scene.</summary>
    static Play Level(int level, string ints = "", int seed = 7)
    {
        var prefs = Play.NewPlayer();
        // The ints text is spliced in after the HigestLevel value, so it must begin with a comma:
        // ",\"Experience\":90" gives
        // {"ints":{"TutorialCompleted":1,"HigestLevel":1,"Experience":90}}. Math.Max makes level 0
        // (Survival) still save level 1 as open.
        File.WriteAllText(prefs, "{\"ints\":{\"TutorialCompleted\":1,\"HigestLevel\":" + Math.Max(level, 1) + ints + "}}");
        var play = new Play(prefs, seed);
        // Level 0 taps Survival; any other level taps Play and then that level's button. The short
        // wait gives the scene load time to finish before the test's own commands.
        play.Do(level == 0 ? "tap Survival" : "tap Play", level == 0 ? "wait 0" : "tap Level" + level, "wait 0.1");
        return play;
    }

    static float Bar(string output, string name)
    {
        // InvariantCulture makes a shown value such as "0.75" parse the same whatever the
        // machine's culture is.
        return float.Parse(Play.Value(output, name + " bar"), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs "show" and returns the numbers after the given text; for "Player at" the tests read [1]
    /// as height and [2] as z, matching lines such as "Player at x 0, y -5, z 0".
    /// </summary>
    static float[] At(Play play, string start) { return Play.Numbers(play.Do("show"), start); }

    static int Pref(string prefs, string key)
    {
        // Reads the "ints" object of the saved prefs; GetProperty throws if the key was never
        // saved.
        return JsonDocument.Parse(File.ReadAllText(prefs)).RootElement.GetProperty("ints").GetProperty(key).GetInt32();
    }

    [Fact]
    public void MissionStartsWithTheTutorialOnTheFirstRunOnly()
    {
        var play = new Play();
        // A fresh Play has no TutorialCompleted pref, so the tutorial message shows and the scene
        // stays paused until play.Tutorial() runs.
        play.Do("tap Play", "tap Level1", "wait 0.1");
        var o = play.Do("show");
        Assert.Contains("Mission: [1] Eat Tuna x1 Point1", o);
        Assert.Contains("Scene: Game (paused)", o);
        Assert.Contains("Message: Welcome to the ocean!", o);
        play.Tutorial();
        Assert.DoesNotContain("Message:", o = play.Do("show"));
        Assert.DoesNotContain("(paused)", o);
        play.Dispose();
        Assert.Equal(1, Pref(play.Prefs, "TutorialCompleted"));
        // Reopens the same prefs file after Dispose, so the saved TutorialCompleted flag is what
        // stops the welcome message from showing a second time.
        using (var again = new Play(play.Prefs))
        {
            Assert.DoesNotContain("Message:", again.Do("tap Play", "tap Level1", "wait 0.1", "show"));
        }
    }

    [Fact]
    public void SwimsWithTheStickAndHeightBetweenSurfaceAndDepthSlowerOnLowEnergy()
    {
        using (var play = Level(1))
        {
            // The stick stays at 0 1 through the rest of this test, since it is never reset.
            play.Do("stick 0 1", "wait 1");
            var p = At(play, "Player at");
            // One second of forward swimming covers between 24 and 27 on z.
            Assert.InRange(p[2], 24, 27);
            play.Do("height 1", "wait 1");
            // Holding height up for a second stops at the surface, y 0, and goes no higher.
            Assert.Equal(0, At(play, "Player at")[1]);
            play.Do("height -1", "wait 0.5", "height 0");
            Assert.InRange(At(play, "Player at")[1], -20, -6);
            // The second Dash tap finds the button disabled right after the first dash.
            Assert.Contains("[Dash] (cannot be pressed)", play.Do("tap Dash", "tap Dash", "show"));
            play.Do("wait 3.1");
            var before = At(play, "Player at")[2];
            play.Do("wait 1");
            // After the dashes, one second of swimming covers only 15 to 23 on z, below the 24 to
            // 27 of the first second.
            Assert.InRange(At(play, "Player at")[2] - before, 15, 23);
        }
    }

    [Fact]
    public void StaminaIsSpentBySwimmingAndAttacksAndRefillsAtRest()
    {
        using (var play = Level(1))
        {
            Assert.True(Bar(play.Do("stick 0 1", "wait 5", "show"), "Energy") < 0.97f);
            // Two seconds with the stick at rest refill energy to exactly 1.
            Assert.Equal(1, Bar(play.Do("stick 0 0", "wait 2", "show"), "Energy"));
            Assert.True(Bar(play.Do("tap Attack", "show"), "Energy") < 0.97f);
        }
    }

    [Fact]
    public void AttackDamagesKillsForGoldAndLevelsUpWithCritsFromLevel21()
    {
        // Experience 90 is set so that this kill is enough to reach level 1.
        using (var play = Level(1, ",\"Experience\":90"))
        {
            // Teleports to the mission's tuna; a single hit shows -5 and leaves its health bar at
            // 0.75.
            var hit = play.Do("menu Task TelepotFromMissionTarget", "tap Attack", "show");
            Assert.Contains("InGamePopup(Clone): -5", hit);
            Assert.Contains("Tuna(Clone) health bar: 0.75", hit);
            // Four more hits, half a second apart, make five in all, which kills the tuna.
            for (int i = 0; i < 4; i++) play.Do("wait 0.5", "tap Attack");
            var o = play.Do("show");
            Assert.True(int.Parse(Play.Value(o, "Gold")) >= 30);
            Assert.Equal("1", Play.Value(o, "Level"));
            Assert.Contains("PopupText: Level UP!", o);
            Assert.Contains("[Eat]", o);
        }
        using (var play = Level(1, ",\"PlayerLevel\":21"))
        {
            // The dragon comes to bite; hit it until it dies (+300), at level 21 sometimes twice as hard.
            string hits = "";
            // Key C brings the dragon. The first loop waits up to 12 rounds of 0.5 s for its
            // achievement text, and the second attacks for up to 15 rounds until the +300 reward
            // appears. All output is gathered in hits across both calls.
            Func<string> kill = () =>
            {
                var o = play.Do("key C");
                for (int i = 0; i < 12 && !o.Contains("Find the dragon"); i++) o += play.Do("wait 0.5", "show");
                for (int i = 0; i < 15 && !o.Contains("+300"); i++) o += play.Do("tap Attack", "wait 0.6", "show");
                hits += o;
                return o;
            };
            Assert.Contains("+300", kill());
            Assert.Contains("AchievementPopupText: Find the dragon", hits);
            // A normal hit is -15.5 and a critical one doubles it to -31; the test expects both to
            // occur over the fight at level 21.
            Assert.Contains("InGamePopup(Clone): -15.5", hits);
            Assert.Contains("InGamePopup(Clone): -31", hits);
            // Its corpse goes back to the pool; spawned again, it is alive and can be killed again.
            play.Do("wait 6");
            Assert.Contains("+300", kill());
        }
    }

    [Fact]
    public void EatsACorpseAndKelpAndDrinksFromASpring()
    {
        using (var play = Level(1))
        {
            // Four hits kill the tuna and leave a corpse for Eat to use.
            play.Do("menu Task TelepotFromMissionTarget", "tap Attack", "wait 0.6", "tap Attack", "wait 0.6", "tap Attack", "wait 0.6", "tap Attack");
            Assert.Contains("PopupText: Health +10", play.Do("tap Eat", "show"));
        }
        using (var play = Level(2))
        {
            // Twenty seconds of waiting lower hunger to 0.9 before the kelp is reached.
            play.Do("wait 20");
            play.SwimTo(-15, 5, 3);
            Assert.Equal("0.9", Play.Value(play.Do("show"), "Hunger bar"));
            var kelp = play.Do("tap Eat", "show");
            Assert.Equal("1", Play.Value(kelp, "Hunger bar"));
            // [Eat] is still offered after eating, so the kelp stays in place.
            Assert.Contains("[Eat]", kelp);
            play.SwimTo(15, 5, 3);
            // The dash lowers energy to 0.8, and drinking from the spring at the other side
            // refills it to 1.
            Assert.Equal("0.8", Play.Value(play.Do("wait 2", "tap Dash", "show"), "Energy bar"));
            Assert.Equal("1", Play.Value(play.Do("tap Eat", "show"), "Energy bar"));
        }
    }

    [Fact]
    public void JumpsOutOfTheWaterAndDashes()
    {
        using (var play = Level(1))
        {
            // The player surfaces first, since Jump is tapped only after a second spent holding
            // height up.
            play.Do("height 1", "wait 1", "height 0", "tap Jump", "wait 0.4");
            var o = play.Do("show");
            Assert.True(Play.Numbers(o, "Player at")[1] > 1);
            Assert.Contains("View: clear", o);
            Assert.Contains("[Jump] (cannot be pressed)", o);
            o = play.Do("wait 1", "show");
            // Within a second of the jump the player is back at or below the surface, and the view
            // is underwater again.
            Assert.True(Play.Numbers(o, "Player at")[1] <= 0);
            Assert.Contains("View: underwater", o);
            play.Do("stick 0 1", "tap Dash", "wait 1");
            o = play.Do("show");
            // With a dash, one second of forward swimming covers 45 to 60 on z, against 24 to 27
            // without.
            Assert.InRange(Play.Numbers(o, "Player at")[2], 45, 60);
            Assert.True(Bar(o, "Energy") < 0.9f);
        }
    }

    [Fact]
    public void HungerAndBitesKillThenLoseScreenRestartsOrGoesToMenu()
    {
        using (var play = Level(1))
        {
            play.Do("wait 10");
            Assert.True(Bar(play.Do("show"), "Hunger") < 1);
            // Key C brings the dragon, and sixty seconds of its bites kill the player.
            play.Do("key C", "wait 60");
            var o = play.Do("show");
            Assert.Equal("0", Play.Value(o, "Health bar"));
            Assert.Contains("[Restart]", o);
            Assert.Contains("Scene: Game (paused)", o);
            // Restart brings back full health, unpauses and removes the lose screen without
            // leaving the scene.
            o = play.Do("tap Restart", "show");
            Assert.Equal("1", Play.Value(o, "Health bar"));
            Assert.DoesNotContain("[Restart]", o);
            Assert.DoesNotContain("(paused)", o);
            play.Do("key C", "wait 60", "tap Menu");
            Assert.Contains("Scene: Menu", play.Do("show"));
        }
    }

    [Fact]
    public void CreaturesSpawnAroundThePlayerWanderDieAndFloat()
    {
        // Survival is used because its creatures spawn around the player; between 3 and 8 radar
        // lines show after four seconds.
        using (var play = Level(0))
        {
            play.Do("wait 4");
            var dots = play.Do("show").Split('\n').Where(l => l.Contains("Radar:")).ToList();
            Assert.InRange(dots.Count, 3, 8);
            play.Do("tap North", "wait 4");
            var o = play.Do("show");
            // North places the player at z 300, and creatures are also found on the radar there.
            Assert.Contains("Player at x 0, y -5, z 300", o);
            Assert.Contains("Radar:", o);
        }
        using (var play = Level(1))
        {
            var first = play.Do("show").Split('\n').Where(l => l.Contains("Radar:"));
            // After four seconds the radar lines differ, which shows that the creatures move.
            Assert.NotEqual(first, play.Do("wait 4", "show").Split('\n').Where(l => l.Contains("Radar:")));
            play.Do("menu Task TelepotFromMissionTarget");
            for (int i = 0; i < 4; i++) play.Do("tap Attack", "wait 0.5");
            var dead = At(play, "Arrow to");
            play.Do("wait 3");
            // Over three seconds the dead tuna's arrow target rises by more than 1, so its corpse
            // floats up.
            Assert.True(At(play, "Arrow to")[1] > dead[1] + 1);
        }
    }

    /// <summary>
    /// One round of a kill-and-eat mission: teleport to the target, hit it, wait for the hit, then
    /// eat.
    /// </summary>
    static readonly string[] Strike = { "menu Task TelepotFromMissionTarget", "tap Attack", "wait 0.6", "tap Eat" };

    /// <summary>Plays a mission to its win screen, as its code completes it: the moves, then
    /// `repeat` (if any) again and again until the mission is won.</summary>
    static string Win(int level, string[] repeat, params string[] moves)
    {
        using (var session = Level(level))
        {
            var o = session.Do(moves.Concat(new[] { "show" }).ToArray());
            // The repeat list runs for up to 40 rounds and stops as soon as [Next] shows; with a
            // null repeat, only the moves are played.
            for (int i = 0; i < 40 && repeat != null && !o.Contains("[Next]"); i++) o = session.Do(repeat.Concat(new[] { "show" }).ToArray());
            o = session.Do("wait 2", "show");
            Assert.Contains("[Next]", o);
            session.Dispose();
            // Winning saves the next level as the highest one opened, and the Gold shown on the
            // win screen equals the Gold that was saved.
            Assert.Equal(level + 1, Pref(session.Prefs, "HigestLevel"));
            Assert.Equal(Pref(session.Prefs, "Gold").ToString(), Play.Value(o, "Gold"));
            return o;
        }
    }

    [Fact]
    public void MissionsOfEveryKindWinGoldAndOpenTheNextLevel()
    {
        var first = Win(1, Strike);
        Assert.Contains("Progress: 1/1", first);
        Assert.Contains("AchievementPopupText: Eat a tuna", first);
        // Level 2 is won by swimming forward for 1.5 s.
        Win(2, null, "stick 0 1", "wait 1.5");
        var save = Win(5, Strike);
        Assert.Contains("Progress: 2/2", save);
        Assert.Contains("WinScreenMoney: 500", save);
        Win(7, Strike);
        Win(8, null, "wait 15");
        // Level 9's route is made of timed stick moves: right for 1.05 s, then forward at 0.4,
        // then a stop.
        Win(9, null, "stick 1 0", "wait 1.05", "stick 0 0.4", "wait 6", "stick 0 0", "wait 3");
        using (var play = Level(3))
        {
            // Next moves on to mission [4], so the Win taps that follow are made on level 4; this
            // fits Level5 being open while Level6 stays locked.
            Assert.Contains("Mission: [4] Eat Plankton x4", play.Do("tap Win", "wait 2", "tap Next", "show"));
            Assert.Contains("Mission: [4] Eat Plankton x4", play.Do("tap Win", "wait 2", "tap Restart", "show"));
            var menu = play.Do("tap Win", "wait 2", "tap Menu", "tap Play", "show");
            Assert.Contains("[Level5]", menu);
            Assert.Contains("[Level6] (cannot be pressed)", menu);
        }
    }

    [Fact]
    public void FreeQuestFromAQuestGiverInSurvival()
    {
        using (var play = Level(0))
        {
            // Swimming forward for 1.1 s meets the quest giver, whose offer pauses the game.
            var o = play.Do("stick 0 1", "wait 1.1", "stick 0 0", "show");
            var quest = Play.Value(o, "Quest");
            Assert.Contains("(paused)", o);
            o = play.Do("tap Accept", "show");
            Assert.Equal(quest, Play.Value(o, "Mission"));
            var target = Play.Numbers(o, "Arrow to");
            // Swims to the x and z of the quest's arrow target.
            play.SwimTo(target[0], target[2]);
            o = play.Do("wait 1", "show");
            Assert.Contains("[Continue]", o);
            // Once the quest is done, Continue is offered and the mission goes back to Survive.
            Assert.Equal("Survive", Play.Value(o, "Mission"));
        }
    }

    [Theory]
    [InlineData(1)]   // [42]: a creature moved to a random place
    [InlineData(9)]   // [43]: a Reach quest, after the editor item has set the centres
    public void FreeQuestsLeadWithTheirArrowAfterTheEditorItem(int seed)
    {
        using (var play = Level(0, "", seed))
        {
            // The seed chooses which free quest the giver offers; SetCenterInReachMissions is run
            // first so that a Reach quest has its centres set.
            Assert.Contains("Arrow to", play.Do("menu Task SetCenterInReachMissions", "stick 0 1", "wait 1.1", "stick 0 0", "tap Accept", "show"));
        }
    }

    [Fact]
    public void AlliesAreTamedBredSavedAndRestored()
    {
        using (var play = Level(1))
        {
            // Swimming left for 2.43 s reaches a creature that cannot be tamed below level 5.
            Assert.Contains("You must be at lest level 5", play.Do("stick -1 0", "wait 2.43", "stick 0 1", "wait 0.5", "stick 0 0", "show"));
            // Ten LevelUp taps reach the level needed for taming.
            play.Do(Enumerable.Repeat("tap LevelUp", 10).ToArray());
            play.Do("stick 0 -1", "wait 0.5", "stick 0 1", "wait 0.5", "stick 0 0");
            Assert.Contains("Herd: 1", play.Do("tap Ally", "tap Avatar", "show"));
            // These moves lead the herd to a partner and wait long enough for a baby to be made.
            play.Do("tap CloseMenu", "stick 0 1", "wait 1", "stick 0 0", "wait 4", "stick 1 0", "wait 2.99", "stick 0 0");
            var o = play.Do("tap Ally", "tap Avatar", "show");
            Assert.Contains("Babies: 1", o);
            Assert.Contains("AchievementPopupText: Make a baby", o);
            play.Dispose();
            // The herd and its baby are read back from the saved prefs when the player enters
            // level 1 again.
            using (var again = new Play(play.Prefs))
            {
                o = again.Do("tap Play", "tap Level1", "wait 0.1", "tap Avatar", "show");
                Assert.Contains("Herd: 1", o);
                Assert.Contains("Babies: 1", o);
            }
        }
    }

    [Fact]
    public void UpgradesCostGoldAndRaiseTheStat()
    {
        using (var play = Level(1))
        {
            // GetGold sets the gold to 10000; the Avatar menu is reopened so that the new amount
            // is shown.
            var o = play.Do("tap Avatar", "tap CloseMenu", "tap GetGold", "tap Avatar", "show");
            Assert.Equal("10000", Play.Value(o, "MenuGold"));
            Assert.Equal("0", Play.Value(o, "Herd"));
            Assert.Equal("0", Play.Value(o, "Babies"));
            o = play.Do("tap UpHealth", "show");
            Assert.Equal("110", Play.Value(o, "HealthValue"));
            Assert.Equal("200", Play.Value(o, "HealthPrice"));
            // The upgrade cost 10000 - 9900 = 100; the next one is now priced at 200, and health
            // went up to 110.
            Assert.Equal("9900", Play.Value(o, "MenuGold"));
            play.Dispose();
            // The health stat is saved as level 2 after a single upgrade.
            Assert.Equal(2, Pref(play.Prefs, "StatLevel_health"));
        }
    }

    [Fact]
    public void AchievementsCountInPlayShowAPopupAndPay()
    {
        using (var play = Level(1, ",\"Experience\":90"))
        {
            play.Do("menu Task TelepotFromMissionTarget", "tap Attack", "wait 0.6", "tap Attack", "wait 0.6", "tap Attack", "wait 0.6", "tap Attack");
            var o = play.Do("show");
            Assert.Contains("AchievementPopupText: Level up once", o);
            Assert.Equal("80", Play.Value(o, "Gold"));
            // Removing \r lets the two-line match work when the output uses Windows line ends.
            Assert.Contains("Title: Level up once\n  Count: 1/1", play.Do("tap Pause", "tap Menu", "tap Achievements", "show").Replace("\r", ""));
        }
    }

    [Fact]
    public void UnderwaterViewMapAndRadar()
    {
        using (var play = Level(1))
        {
            var o = play.Do("show");
            Assert.Contains("View: underwater", o);
            Assert.Contains("Radar: yellow dot", o);
            Assert.Contains("View: clear", play.Do("tap Map", "show"));
            // Map toggles the view: a first tap shows the clear view, and a second tap returns to
            // underwater.
            Assert.Contains("View: underwater", play.Do("tap Map", "show"));
        }
    }

    [Fact]
    public void PauseStopsPlayAndPopupsFade()
    {
        using (var play = Level(1))
        {
            Assert.Contains("PopupText: [1] Eat Tuna x1", play.Do("show"));
            var o = play.Do("tap Pause", "stick 0 1", "wait 1", "show");
            Assert.Contains("(paused)", o);
            // While paused, a second of stick input leaves the player at the start point.
            Assert.Contains("Player at x 0, y -5, z 0", o);
            o = play.Do("tap Play", "stick 0 0", "wait 5", "show");
            Assert.DoesNotContain("(paused)", o);
            // Five seconds after resuming, the mission popup has faded away.
            Assert.DoesNotContain("PopupText:", o);
        }
    }

    [Fact]
    public void DebugPanelMovesThePlayerAndWins()
    {
        using (var play = Level(1))
        {
            // Each direction button sets an absolute point 300 from the origin rather than adding
            // to the last one: after East comes x 300, and South gives x 0, z -300.
            Assert.Contains("Player at x 300, y -5, z 0", play.Do("tap East", "show"));
            Assert.Contains("Player at x 0, y -5, z -300", play.Do("tap South", "show"));
            Assert.Contains("Player at x 0, y -5, z 300", play.Do("tap North", "show"));
            Assert.Contains("[Next]", play.Do("tap Win", "show"));
            play.Do("tap Menu", "tap Play", "tap Level1", "wait 0.1", "tap LevelUp", "tap LevelUp", "tap Pause", "tap Menu", "tap Play", "tap Level1", "wait 0.1");
            // The two LevelUp taps are kept through the trip to the menu and back, leaving the
            // player at level 3.
            Assert.Equal("3", Play.Value(play.Do("show"), "Level"));
        }
    }

    [Fact]
    public void EditorMenuItemsRunAsTheEditorWould()
    {
        using (var play = Level(1, ",\"MissionLevel\":1"))
        {
            var o = play.Do("menu Task TelepotFromMissionTarget", "show");
            // After the teleport, the fourth number after "Arrow to" falls between 9 and 11.
            Assert.InRange(Play.Numbers(o, "Arrow to")[3], 9, 11);
            Assert.Contains("Radar: red dot", play.Do("menu Bots Spawn", "wait 0.1", "show"));
            // An unknown menu item gives a message rather than an error.
            Assert.Contains("No menu item 'Nothing' on an object named Task", play.Do("menu Task Nothing"));
        }
    }
}
