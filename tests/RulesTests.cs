/*
 * Checks the game's rules in two ways: most tests build objects in this process through Engine
 * (Reset, RegisterScene, LoadScene, Frame) and step them frame by frame, while one runs the
 * example host through Play and reads what it prints. The in-process tests share static state
 * (PlayerPrefs, StaticData, the loaded scene), so they call Engine.Reset at both ends, and the
 * class sits in the "PlayerPrefs" collection. LoadGame builds the Game scene for a player past the
 * tutorial, Snack makes a piece of food the player can eat, and Tap presses an on-screen button by
 * name.
 */
using System.Linq;
using UnityEngine;
using VALRABEX.Plugins.Rewards;
using Xunit;

/// <summary>The rules the jobs rest on, in the project's own classes and the start's commands.</summary>
[Collection("PlayerPrefs")]
public class RulesTests
{
    [Fact]
    public void StatsStayBetweenZeroAndTheirMaximumAndReportEveryChange()
    {
        var stats = new PlayerStats(100, 100, 100);
        int reports = 0;
        stats.OnValueChanged += (type, value) => reports++;
        // 100 - 130 would be -30; the test expects a clamp to 0.
        stats[StatType.health] -= 130;
        Assert.Equal(0, stats[StatType.health]);
        // 0 + 150 would be 150; the test expects a clamp to the maximum of 100.
        stats.AddValue(StatType.health, 150);
        Assert.Equal(100, stats[StatType.health]);
        // Hunger goes 100 to 99, back to 100, and the second Incriment stays clamped at 100.
        stats.Decriment(StatType.hunger);
        stats.Incriment(StatType.hunger);
        stats.Incriment(StatType.hunger);
        Assert.Equal(100, stats[StatType.hunger]);
        // An upgrade raises the maximum first, so the new value is not clamped to the old one.
        stats.SetMaxValue(StatType.energy, 120);
        stats[StatType.energy] = 120;
        Assert.Equal(120, stats.GetCurrentValue(StatType.energy));
        // Seven calls above touch a value or a maximum; the test fixes the total at six reports.
        Assert.Equal(6, reports);
    }

    [Fact]
    public void WheelPicksSlotsByTheirChancesAndPaysTheirCoins()
    {
        var setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
        // Only slot 2 has a non-zero chance, so every weighted draw should land on it.
        setup.rewardsList = new[] { new RewardItem { count = 500, chance = 0 }, new RewardItem { count = 0, chance = 0 }, new RewardItem { count = 50, chance = 10 } };
        Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(2, setup.GetRandItem()));
        // The reward is the slot's count: 50 for slot 2.
        Assert.Equal(50, setup.GetReward(2));
        setup.rewardsList[2].chance = 0;
        // With every chance at zero, the test expects the first slot.
        Assert.Equal(0, setup.GetRandItem());
        setup.useChances = false;
        // Without chances the draw is expected to be uniform, so 300 draws should reach all three
        // slots.
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 300).Select(i => setup.GetRandItem()).Distinct().OrderBy(i => i));
    }

    [Fact]
    public void MissionsParseIntoTasksWithTheirKeysCountsAndPoints()
    {
        Engine.Reset();
        // The points must exist under MissionPoints before ParseMissions, which looks up a task's
        // point by the name in the third field.
        var points = new GameObject("MissionPoints").AddComponent<MissionaPoints>();
        foreach (var n in new[] { "Point1", "Point2", "Point3" }) new GameObject(n).transform.SetParent(points.transform);
        // The test expects this object to become the point of the Reach task, not Point3.
        var underwater = new GameObject("UnderWaterPoint");
        var tasks = new GameObject("Task").AddComponent<TaskController>();
        tasks.MP = points;
        // Each line is action, keys, point; "Tuna x3" gives the key Tuna with a count of 3, and
        // the blank line makes no task.
        tasks.Mission = new TextAsset("Eat,Tuna x3,Point1\nReach,2,Point3\n\nKill,Shark,Point3\n");
        tasks.ParseMissions();
        // Task 0 is the built-in "Survive!" task; SetReward gives each task 100 points times its
        // index, from 0 to 300.
        tasks.SetReward();
        Assert.Equal(new[] { "[0] Survive!", "[1] Eat Tuna x3 Point1", "[2] Reach 2 Point3", "[3] Kill Shark Point3" }, tasks.tasks.Select(t => t.description));
        Assert.Equal(new[] { 0, 100, 200, 300 }, tasks.tasks.Select(t => t.reward));
        var eat = tasks.tasks[1];
        Assert.Equal(TaskAction.Eat, eat.action_req);
        Assert.Equal(("Tuna", 3), (eat.task_keys_values[0].task_key, eat.task_keys_values[0].value));
        Assert.Equal("Point1", eat.point.name);
        Assert.Same(underwater.transform, tasks.tasks[2].point);
        // "Shark" has no xN count, so the Kill task requires nothing in total, while Eat Tuna x3
        // totals 3.
        Assert.Equal(0, tasks.tasks[3].TotalReq);
        // The editor's description item writes each line, blank lines skipped, to its own task.
        tasks.ParseDescriptions();
        Assert.Equal(new[] { "[0] Survive!", "Eat,Tuna x3,Point1", "Reach,2,Point3", "Kill,Shark,Point3" }, tasks.tasks.Select(t => t.description));
        // A copy counts down its own key pairs, not the template's, and a zone needs a point and a radius.
        var copy = eat.Copy();
        copy.task_keys_values[0].value--;
        // Counting down the copy leaves the template's pair at 3.
        Assert.Equal(3, eat.TotalReq);
        // The copy already has Point1 as its point, but with no radius it is not a zone yet.
        Assert.False(copy.ZoneReq);
        copy.radius = 5;
        Assert.True(copy.ZoneReq);
        // Resets here so the objects made above don't stay in the next test's scene.
        Engine.Reset();
    }

    [Fact]
    public void TheStartSaysWhyACommandCannotBeCarriedOutAndGoesOn()
    {
        // Each command up to "show" is wrong in a different way: an unknown word, an unknown or
        // hidden button, too few numbers, a missing slider, an unknown key or a bad number. A new
        // player starts the host in the Menu scene.
        var o = Play.Run(Play.NewPlayer(), "fly", "tap Nowhere", "tap Spin", "tap Level2", "stick 1", "height 1", "key Banana", "wait soon",
            "menu Menu Nothing", "menu Menu Clear", "show");
        // Each message names the command's problem; the host prints it and reads the next line.
        foreach (var said in new[] { "Unknown command: fly", "No button named Nowhere", "The button Spin is not on screen", "The button Level2 is not on screen",
            "stick needs two numbers", "No height slider on screen", "Unknown key: Banana", "wait needs a number", "No menu item 'Nothing' on an object named Menu" })
        {
            Assert.Contains(said, o);
        }
        // This line comes from the final "show", so the host was still running after every error.
        Assert.Contains("Scene: Menu", o);
    }

    [Fact]
    public void ScenePartsWithNoCallerWorkWhenPlacedOnAnObject()
    {
        Engine.Reset();
        // An empty scene gives the parts a loaded scene to live in and nothing else.
        Engine.RegisterScene("Parts", () => { });
        Engine.LoadScene("Parts");
        var center = new GameObject("Center").AddComponent<Center>();
        center.Points = new System.Collections.Generic.List<Transform> { new GameObject("A").transform, new GameObject("B").transform };
        // A at the origin and B at (4, 0, 8) put Center at their midpoint, (2, 0, 4), after one
        // frame.
        center.Points[1].position = new Vector3(4, 0, 8);
        var food = new GameObject("Food");
        food.transform.localPosition = new Vector3(0, 30, 0);
        food.AddComponent<kostilFood>();
        var barrel = new GameObject("Barrel");
        barrel.tag = "water";
        barrel.AddComponent<MeshRenderer>();
        barrel.AddComponent<BoxCollider>();
        var water = barrel.AddComponent<water_barrel>();
        // A time of 1 keeps the used barrel off until frames later; the 60 frames below are
        // expected to bring it back.
        water.time = 1;
        // Using the barrel removes its "water" tag and switches off its collider until the time
        // runs out.
        water.Use();
        var dancer = new GameObject("Dancer").AddComponent<NPCDance>();
        dancer.target = new GameObject("Partner").transform;
        dancer.target.position = new Vector3(0, 0, 10);
        // The dancer starts at the origin and moves toward a partner 10 away in z; after 61 frames
        // it is expected to be about 6 along.
        dancer.speed = 5;
        dancer.rotation_speed = 2;
        Engine.Frame();
        Assert.Equal(new Vector3(2, 0, 4), center.transform.position);
        Assert.Equal("Untagged", barrel.tag);
        Assert.False(barrel.GetComponent<Collider>().enabled);
        for (int i = 0; i < 60; i++) Engine.Frame();
        // The food starts at a height of 30 and is expected to settle at 20.
        Assert.Equal(20, food.transform.localPosition.y);
        Assert.Equal("water", barrel.tag);
        Assert.True(barrel.GetComponent<MeshRenderer>().enabled);
        Assert.True(water.enable);
        Assert.InRange(dancer.transform.position.z, 5.5f, 6.5f);
        // No part may log an error while running without anything calling it.
        Assert.Empty(Debug.Errors);
        Engine.Reset();
    }

    /// <summary>Builds the Game scene in this process for a player past the tutorial, as the start
    /// would, with whatever the scene should hold besides.</summary>
    static void LoadGame(int mission = 1, System.Action besides = null)
    {
        // A fresh PlayerPrefs file stands for a new player; the tutorial flag is set before
        // StaticData.Init so the scene sees it.
        PlayerPrefs.Open(Play.NewPlayer());
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        StaticData.Init();
        // Set after Init, so the mission is the one this test asks for.
        StaticData.MissionLevel = mission;
        Engine.Reset();
        // The extra builder runs after GameScene.Build, so it can find and change the scene's
        // objects before the first frame.
        Engine.RegisterScene("Game", () => { GameScene.Build(); besides?.Invoke(); });
        Engine.LoadScene("Game");
        // One frame lets the new scene's objects start before a test uses them.
        Engine.Frame();
    }

    /// <summary>
    /// Single throws if no button, or more than one, has this name.
    /// </summary>
    static void Tap(string name) { Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == name).Press(); }

    static GameObject Snack(string name, Transform parent, FoodType type, StatValuePair value = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        // A trigger collider is what lets the player's eating find the food.
        go.AddComponent<SphereCollider>().isTrigger = true;
        var food = go.AddComponent<Food>();
        // The food's task key is its own name, so a mission can count it.
        food.task_keys = new[] { name };
        food.enable_to_eat = true;
        food.values = value == null ? new StatValuePair[0] : new[] { value };
        // The food type and interactable type are private fields, so Kit.Set writes them.
        Kit.Set(food, "type_of_food", type);
        Kit.Set(food, "obj_interractable_type", InterractableType.Food);
        return go;
    }

    [Fact]
    public void AnAggressiveCreatureStartedByAQuestItemFightsInItsRangeOnly()
    {
        LoadGame();
        var go = new GameObject("Shark");
        // Kept inactive while the components and fields are set, so the creature starts with them
        // all in place.
        go.SetActive(false);
        go.transform.position = new Vector3(0, -5, 12);
        go.AddComponent<Rigidbody>();
        var shark = go.AddComponent<NPCAgressiveBehaviour>();
        shark.anim = go.AddComponent<Animator>();
        shark.head = go.transform;
        shark.max_hp = 10;
        shark.min_state_time = 2;
        shark.max_state_time = 5;
        // 400 is the squared aggro range, a range of 20; the creature calms down beyond 60.
        shark.agrro_range_sqr = 400;
        shark.calm_down_distance = 60;
        // The QuestItem is what starts the creature when the object is switched on.
        go.AddComponent<QuestItem>();
        go.SetActive(true);
        for (int i = 0; i < 55; i++) Engine.Frame();
        Assert.Equal(NPCBehaviour.States.Agressive, shark.state);
        // Moving it farther away is expected to end the fight and return it to Idle.
        go.transform.position = new Vector3(0, -5, 40);
        for (int i = 0; i < 55; i++) Engine.Frame();
        Assert.Equal(NPCBehaviour.States.Idle, shark.state);
        Engine.Reset();
    }

    [Fact]
    public void FightersLungeForwardAndBackWhenThePlayerComes()
    {
        Engine.Reset();
        Engine.RegisterScene("Parts", () => { });
        Engine.LoadScene("Parts");
        var fight = new GameObject("Fight");
        // The fight starts inactive, so both lists are filled before FightBtwNPC runs.
        fight.SetActive(false);
        fight.AddComponent<SphereCollider>().isTrigger = true;
        var fighters = fight.AddComponent<FightBtwNPC>();
        foreach (var z in new[] { -10, 10 })
        {
            var go = new GameObject("Fighter");
            go.transform.position = new Vector3(0, 0, z);
            go.AddComponent<Rigidbody>();
            go.AddComponent<NPCBehaviour>().anim = go.AddComponent<Animator>();
            (z < 0 ? fighters.listAttack : fighters.listDefend).Add(go);
        }
        fight.SetActive(true);
        var player = new GameObject("Player");
        // A "Player"-tagged object with a collider and a rigidbody is what sets the fight off.
        player.tag = "Player";
        player.AddComponent<SphereCollider>();
        player.AddComponent<Rigidbody>();
        var attacker = fighters.listAttack[0].transform;
        for (int i = 0; i < 26; i++) Engine.Frame();
        // After 26 frames the attacker is expected 2 to 3 units forward, toward the defender.
        Assert.InRange(attacker.position.z, -8, -7);
        for (int i = 0; i < 25; i++) Engine.Frame();
        // After 25 more it is expected back near its start at -10.
        Assert.InRange(attacker.position.z, -10.5f, -9.5f);
        Engine.Reset();
    }

    [Fact]
    public void EndingTheQuestsEndsTheShowQuestAndHidesItsObjects()
    {
        Engine.Reset();
        var parent = new GameObject("Quest");
        // The quest parent is inactive while the Show object is active.
        parent.SetActive(false);
        var go = new GameObject("Show");
        go.SetActive(false);
        var show = go.AddComponent<RandomObjectsToShow>();
        show.gameParent = parent;
        show.list.Add(new GameObject("Target"));
        show.gameObject = new GameObject("Guide");
        go.SetActive(true);
        new GameObject("Task").AddComponent<TaskController>().EndAllQuests();
        // EndAllQuests is expected to hide both the shown targets and the guide object.
        Assert.False(show.list[0].activeSelf);
        Assert.False(show.gameObject.activeSelf);
        Engine.Reset();
    }

    [Fact]
    public void ACreatureRollsItsStateOncePerTimerAndChasesAgainWhenReusedAfterALungeCutShort()
    {
        LoadGame();
        // A fixed seed makes the random state rolls repeat run after run.
        UnityEngine.Random.InitState(3);
        var tuna = BotController.Instance.Spawn("Tuna");
        var go = tuna.gameObject;
        go.transform.position = new Vector3(0, -5, 30);
        tuna.mobility = 0.002f;
        // A timer of exactly 1 sets one roll per timer period.
        tuna.min_state_time = tuna.max_state_time = 1;
        tuna.Init();
        // Twelve rolls at a chance of 0.002 each: it stays idle.
        for (int i = 0; i < 600; i++) Engine.Frame();
        Assert.Equal(NPCBehaviour.States.Idle, tuna.state);
        // Killed in the middle of its lunge, then reused from the pool and hit: it swims at the player.
        tuna.Attack();
        // One frame puts the tuna in the middle of its lunge before it dies.
        Engine.Frame();
        tuna.TakeDamage(tuna.max_hp);
        // Init reuses the dead tuna as the pool does; the hit after it should make it chase.
        tuna.Init();
        tuna.TakeDamage(1);
        var player = PlayerController.Instance.transform;
        float far = Vector3.Distance(go.transform.position, player.position);
        for (int i = 0; i < 50; i++) Engine.Frame();
        // Over 50 frames it must close more than 4 units of its distance to the player.
        Assert.True(Vector3.Distance(go.transform.position, player.position) < far - 4);
        Engine.Reset();
    }

    [Fact]
    public void PlainFoodFromTheSpawnerIsEatenAndCulledAndTheRadarDrawsTheRest()
    {
        // Seeded before loading, so the spawner's choices repeat.
        UnityEngine.Random.InitState(5);
        LoadGame(0, () =>
        {
            // A plain food category in the pool; no quest creatures for the radar, nor quest givers.
            Snack("Snack", Kit.Go("Snack", GameObject.Find("Pool").transform).transform, FoodType.FoodSingle).SetActive(false);
            GameObject.Find("Bots").GetComponent<BotController>().keys = new[] { "Snack", "Tuna" };
            GameObject.Find("QuestBots").SetActive(false);
            GameObject.Find("QuestGivers").SetActive(false);
        });
        var radar = Object.FindObjectOfType<Radar>();
        // The first two radar items are skipped, and each later one with a visible colour is one
        // dot.
        System.Func<int> dots = () => radar.radarObjects.Skip(2).Count(i => i.color.a > 0);
        for (int i = 0; i < 500; i++) Engine.Frame();
        var spawned = BotController.Instance.GetSpawnedObjects();
        // A null slot in the spawned list is expected after 500 frames.
        Assert.Contains(null, spawned);
        // The radar must show exactly one dot for each live spawned object.
        Assert.Equal(spawned.Count(n => n != null), dots());
        // Index 1 skips the inactive template at index 0 and takes a spawned snack.
        var snack = GameObject.Find("Pool/Snack").transform.GetChild(1).gameObject;
        PlayerController.Instance.transform.position = snack.transform.position;
        // A frame after the move lets the player's trigger register the snack before Eat is
        // pressed.
        Engine.Frame();
        Tap("Eat");
        Assert.False(snack.activeSelf);
        Tap("North");
        // Swimming north for 500 frames moves the player away from the first spawns.
        for (int i = 0; i < 500; i++) Engine.Frame();
        var player = PlayerController.Instance.transform.position;
        spawned = BotController.Instance.GetSpawnedObjects();
        Assert.NotEmpty(spawned);
        // Each live object is expected within 80 units of the player; those left behind have been
        // culled.
        Assert.All(spawned.Where(n => n != null), n => Assert.InRange(Vector3.Distance(n.transform.position, player), 0, 80));
        Assert.Equal(spawned.Count(n => n != null), dots());
        Engine.Reset();
    }

    [Fact]
    public void SingleUseWaterIsDrunkOnce()
    {
        LoadGame();
        var player = PlayerController.Instance;
        Snack("Flask", null, FoodType.WaterSingle, new StatValuePair { type = StatType.energy, value = 20 }).transform.position = player.transform.position;
        // A frame lets the player's trigger find the flask first.
        Engine.Frame();
        player.Stats[StatType.energy] = 50;
        player.Eat();
        player.Eat();
        // 50 + 20 = 70: the second Eat is expected to add nothing.
        Assert.Equal(70, player.Stats[StatType.energy]);
        Engine.Reset();
    }

    [Fact]
    public void PlayDaysCountOnceAfterTheAchievementsAreSwitchedOffAndOn()
    {
        PlayerPrefs.Open(Play.NewPlayer());
        Engine.Reset();
        Engine.RegisterScene("Menu", MenuScene.Build);
        Engine.LoadScene("Menu");
        Engine.Frame();
        var days = Singleton<GameDataContainer>.Instance.achievements.achievements.OfType<PlayTimeAchievement>().Single();
        // A requirement of 3 days keeps the achievement open, so the count stays readable.
        Kit.Set(days, "requireActionCount", 3);
        var controller = GameObject.Find("AchievementController");
        controller.SetActive(false);
        // Switching the controller off and on is the case under test: one day must still count
        // once.
        controller.SetActive(true);
        PlayerPrefs.SetInt("CheckDailyRewardDays", 7);
        VALRABEX.Plugins.DailyReward.DailyRewardScript.instance.CheckDailyReward();
        // The test expects one counted day, not two.
        Assert.Equal(1, days.info.Value);
        Engine.Reset();
    }
}
