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
        stats[StatType.health] -= 130;
        Assert.Equal(0, stats[StatType.health]);
        stats.AddValue(StatType.health, 150);
        Assert.Equal(100, stats[StatType.health]);
        stats.Decriment(StatType.hunger);
        stats.Incriment(StatType.hunger);
        stats.Incriment(StatType.hunger);
        Assert.Equal(100, stats[StatType.hunger]);
        // An upgrade raises the maximum first, so the new value is not clamped to the old one.
        stats.SetMaxValue(StatType.energy, 120);
        stats[StatType.energy] = 120;
        Assert.Equal(120, stats.GetCurrentValue(StatType.energy));
        Assert.Equal(6, reports);
    }

    [Fact]
    public void WheelPicksSlotsByTheirChancesAndPaysTheirCoins()
    {
        var setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
        setup.rewardsList = new[] { new RewardItem { count = 500, chance = 0 }, new RewardItem { count = 0, chance = 0 }, new RewardItem { count = 50, chance = 10 } };
        Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(2, setup.GetRandItem()));
        Assert.Equal(50, setup.GetReward(2));
        setup.rewardsList[2].chance = 0;
        Assert.Equal(0, setup.GetRandItem());
        setup.useChances = false;
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 300).Select(i => setup.GetRandItem()).Distinct().OrderBy(i => i));
    }

    [Fact]
    public void MissionsParseIntoTasksWithTheirKeysCountsAndPoints()
    {
        Engine.Reset();
        var points = new GameObject("MissionPoints").AddComponent<MissionaPoints>();
        foreach (var n in new[] { "Point1", "Point2", "Point3" }) new GameObject(n).transform.SetParent(points.transform);
        var underwater = new GameObject("UnderWaterPoint");
        var tasks = new GameObject("Task").AddComponent<TaskController>();
        tasks.MP = points;
        tasks.Mission = new TextAsset("Eat,Tuna x3,Point1\nReach,2,Point3\n\nKill,Shark,Point3\n");
        tasks.ParseMissions();
        tasks.SetReward();
        Assert.Equal(new[] { "[0] Survive!", "[1] Eat Tuna x3 Point1", "[2] Reach 2 Point3", "[3] Kill Shark Point3" }, tasks.tasks.Select(t => t.description));
        Assert.Equal(new[] { 0, 100, 200, 300 }, tasks.tasks.Select(t => t.reward));
        var eat = tasks.tasks[1];
        Assert.Equal(TaskAction.Eat, eat.action_req);
        Assert.Equal(("Tuna", 3), (eat.task_keys_values[0].task_key, eat.task_keys_values[0].value));
        Assert.Equal("Point1", eat.point.name);
        Assert.Same(underwater.transform, tasks.tasks[2].point);
        Assert.Equal(0, tasks.tasks[3].TotalReq);
        // A copy counts down its own key pairs, not the template's, and a zone needs a point and a radius.
        var copy = eat.Copy();
        copy.task_keys_values[0].value--;
        Assert.Equal(3, eat.TotalReq);
        Assert.False(copy.ZoneReq);
        copy.radius = 5;
        Assert.True(copy.ZoneReq);
        Engine.Reset();
    }

    [Fact]
    public void TheStartSaysWhyACommandCannotBeCarriedOutAndGoesOn()
    {
        var o = Play.Run(Play.NewPlayer(), "fly", "tap Nowhere", "tap Spin", "tap Level2", "stick 1", "height 1", "key Banana", "wait soon",
            "menu Menu Nothing", "menu Menu Clear", "show");
        foreach (var said in new[] { "Unknown command: fly", "No button named Nowhere", "The button Spin is not on screen", "The button Level2 is not on screen",
            "stick needs two numbers", "No height slider on screen", "Unknown key: Banana", "wait needs a number", "No menu item 'Nothing' on an object named Menu" })
        {
            Assert.Contains(said, o);
        }
        Assert.Contains("Scene: Menu", o);
    }

    [Fact]
    public void ScenePartsWithNoCallerWorkWhenPlacedOnAnObject()
    {
        Engine.Reset();
        Engine.RegisterScene("Parts", () => { });
        Engine.LoadScene("Parts");
        var center = new GameObject("Center").AddComponent<Center>();
        center.Points = new System.Collections.Generic.List<Transform> { new GameObject("A").transform, new GameObject("B").transform };
        center.Points[1].position = new Vector3(4, 0, 8);
        var food = new GameObject("Food");
        food.transform.localPosition = new Vector3(0, 30, 0);
        food.AddComponent<kostilFood>();
        var barrel = new GameObject("Barrel");
        barrel.tag = "water";
        barrel.AddComponent<MeshRenderer>();
        barrel.AddComponent<BoxCollider>();
        var water = barrel.AddComponent<water_barrel>();
        water.time = 1;
        water.Use();
        Engine.Frame();
        Assert.Equal(new Vector3(2, 0, 4), center.transform.position);
        Assert.Equal("Untagged", barrel.tag);
        Assert.False(barrel.GetComponent<Collider>().enabled);
        for (int i = 0; i < 60; i++) Engine.Frame();
        Assert.Equal(20, food.transform.localPosition.y);
        Assert.Equal("water", barrel.tag);
        Assert.True(barrel.GetComponent<MeshRenderer>().enabled);
        Assert.Empty(Debug.Errors);
        Engine.Reset();
    }

    [Fact]
    public void AnAggressiveCreatureStartedByAQuestItemFightsInItsRangeOnly()
    {
        PlayerPrefs.Open(Play.NewPlayer());
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        Engine.Reset();
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.LoadScene("Game");
        Engine.Frame();
        var go = new GameObject("Shark");
        go.SetActive(false);
        go.transform.position = new Vector3(0, -5, 12);
        go.AddComponent<Rigidbody>();
        var shark = go.AddComponent<NPCAgressiveBehaviour>();
        shark.anim = go.AddComponent<Animator>();
        shark.head = go.transform;
        shark.max_hp = 10;
        shark.min_state_time = 2;
        shark.max_state_time = 5;
        shark.agrro_range_sqr = 400;
        shark.calm_down_distance = 60;
        go.AddComponent<QuestItem>();
        go.SetActive(true);
        for (int i = 0; i < 55; i++) Engine.Frame();
        Assert.Equal(NPCBehaviour.States.Agressive, shark.state);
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
        player.tag = "Player";
        player.AddComponent<SphereCollider>();
        player.AddComponent<Rigidbody>();
        var attacker = fighters.listAttack[0].transform;
        for (int i = 0; i < 26; i++) Engine.Frame();
        Assert.InRange(attacker.position.z, -8, -7);
        for (int i = 0; i < 25; i++) Engine.Frame();
        Assert.InRange(attacker.position.z, -10.5f, -9.5f);
        Engine.Reset();
    }

    [Fact]
    public void EndingTheQuestsEndsTheShowQuestAndHidesItsObjects()
    {
        Engine.Reset();
        var parent = new GameObject("Quest");
        parent.SetActive(false);
        var go = new GameObject("Show");
        go.SetActive(false);
        var show = go.AddComponent<RandomObjectsToShow>();
        show.gameParent = parent;
        show.list.Add(new GameObject("Target"));
        show.gameObject = new GameObject("Guide");
        go.SetActive(true);
        new GameObject("Task").AddComponent<TaskController>().EndAllQuests();
        Assert.False(show.list[0].activeSelf);
        Assert.False(show.gameObject.activeSelf);
        Engine.Reset();
    }
}
