/*
 * Builds the Game scene in code. Build creates the main controller, an inactive Prefabs holder,
 * the canvas, the sound player and the animator shared by all creatures, then calls World, Hud,
 * Player, Pool, Bots, Allies, Missions and Screens in that order. Static fields carry objects from
 * one step to the next. World sets main.water, which the map, the camera and the bots read. Hud
 * fills the HUD fields and statistics, which Player and Allies wire in. Player sets
 * arrowTransform, which Missions hands to the task controller. Every creature made here takes its
 * stats from the kinds table through Creature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The "Game" scene as the Unity scene would hold it: the world, the player, the creature pool,
/// the missions and the HUD. The water surface is at y 0, the seabed at y -11; the player starts
/// at (0, -5, 0) facing +z.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Layer index of the water object. Bots builds its layer mask from it as 1 &lt;&lt; 4 = 16, so
    /// the object's layer and the mask stay in step through this one constant.
    /// </summary>
    const int WaterLayer = 4;
    /// <summary>
    /// Set at the start of Build, before any helper runs. Every HUD element is parented to canvas.
    /// </summary>
    static Transform canvas, prefabs;
    /// <summary>
    /// One controller shared by every creature that Creature makes, so it must be built before
    /// Pool, Bots and Missions run.
    /// </summary>
    static RuntimeAnimatorController creatureController;
    /// <summary>
    /// Created first because every later step writes references into it.
    /// </summary>
    static MainConroller main;

    public static void Build()
    {
        main = Kit.Add<MainConroller>("Main");
        prefabs = Kit.Go("Prefabs").transform;
        // The holder is inactive, so the AllyPrefab that Allies places under it stays out of play
        // while its children remain available as a template.
        prefabs.gameObject.SetActive(false);
        canvas = Kit.Add<Canvas>("Canvas").transform;
        // Attack can be entered from any state on AttackEnable, with Agrro and AttackRange both
        // required true. Idle and Death loop; Attack lasts 0.6.
        creatureController = new RuntimeAnimatorController("Creature")
            .AddState("Idle", 1, true).AddState("Attack", 0.6f).AddState("Death", 1, true)
            .AddTransition("Any", "Attack", "AttackEnable", ("Agrro", true), ("AttackRange", true));

        var sounder = Kit.Add<Sounder>("Sounder");
        sounder.source = sounder.gameObject.AddComponent<AudioSource>();
        // These names are the clips the creatures ask for by string: attack_snd "bite" and hit_snd
        // "hit" in Creature match entries here.
        sounder.clips = new[] { "attack", "eat", "drink", "bite", "hit" }.Select(n => new AudioClip(n)).ToArray();
        // The order carries dependencies. World sets main.water before Hud's map reads it. Hud
        // creates the buttons and bars before Player wires them. Pool fills main.pull before Bots
        // hands it to the radar. Player sets arrowTransform before Missions uses it. Hud's avatar
        // and upgrades buttons exist before Screens points the tutorial at them.
        World();
        Hud();
        Player();
        Pool();
        Bots();
        Allies();
        Missions();
        Screens();
        // The achievements are the menu's GameDataContainer, kept across scenes.
        Kit.Add<AchievementController>("Achievements");
    }

    static void World()
    {
        // A 0.1-thick box centred at y -0.05 spans y -0.1 to 0, so its top face is the water
        // surface at y 0.
        var water = Kit.Go("Water", null, new Vector3(0, -0.05f, 0));
        water.layer = WaterLayer;
        var surface = water.AddComponent<BoxCollider>();
        surface.size = new Vector3(4000, 0.1f, 4000);
        // A trigger, so bodies pass through the surface and only get contact events.
        surface.isTrigger = true;
        main.water = water.transform;
        // A box 1 thick centred at -11.5 has its top at -11, which is the seabed.
        Kit.Go("Seabed", null, new Vector3(0, -11.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(4000, 1, 4000);
        Kit.Go("Sky").tag = "AboveWater";
        Kit.Go("Bubbles").tag = "UnderWater";
        // Three village anchors, 300 units out to the north (+z), east (+x) and south (-z), each
        // at depth -5.
        var villages = Kit.Go("Willages");
        Kit.Go("North", villages.transform, new Vector3(0, -5, 300));
        Kit.Go("East", villages.transform, new Vector3(300, -5, 0));
        Kit.Go("South", villages.transform, new Vector3(0, -5, -300));
        // Must exist before Player, which finds it with FindObjectOfType for the underwater
        // camera.
        Kit.Add<Terrain>("Terrain");
        // The spring restores energy and the kelp restores hunger. They sit 15 units to either
        // side of the player's start, 5 ahead.
        Eatable("Spring", new Vector3(15, -5, 5), FoodType.WaterEndless, StatType.energy);
        Eatable("Kelp", new Vector3(-15, -5, 5), FoodType.FoodEndless, StatType.hunger);
    }

    /// <summary>Food that is not a creature: a spring to drink from or kelp to graze.</summary>
    static void Eatable(string name, Vector3 position, FoodType type, StatType stat)
    {
        // The sphere trigger of radius 2 is the zone in which the food can be reached. Each use
        // gives 20 to the chosen stat. The object's own name is its task key, so missions can
        // count it by "Spring" or "Kelp".
        var go = Kit.Go(name, null, position);
        var zone = go.AddComponent<SphereCollider>();
        zone.isTrigger = true;
        zone.radius = 2;
        var food = go.AddComponent<Food>();
        food.values = new[] { new StatValuePair { type = stat, value = 20 } };
        food.task_keys = new[] { name };
        food.enable_to_eat = true;
        // type_of_food and obj_interractable_type are set through Kit.Set by name rather than
        // assigned directly like the other fields.
        Kit.Set(food, "type_of_food", type);
        Kit.Set(food, "obj_interractable_type", InterractableType.Food);
    }

    // ---- HUD ------------------------------------------------------------------------------------

    static Text gold, level;
    /// <summary>
    /// These HUD references are written by Hud and read later by Player, Allies and Screens, so Hud
    /// has to run before those steps.
    /// </summary>
    static Indicator health, energy, hunger;
    static CD_Button attack, jump, dash;
    static Button eat, ally, avatar, upgrades;
    static HeigthSlider height;
    static GameObject characterMenu;
    static StatisticBox statistics;

    static void Hud()
    {
        // The chained assignment gives main and the static field the same Text.
        gold = main.gold = Kit.Label("Gold", canvas, "0");
        level = main.lvlText = Kit.Label("Level", canvas, "0");
        health = Bar("Health");
        energy = Bar("Energy");
        hunger = Bar("Hunger");
        var rig = Kit.Add<MobileControlRig>("MobileControls", canvas);
        Kit.Img("Stick", rig.transform);
        main.MCR = rig;
        height = Kit.Ui("Height", canvas).AddComponent<HeigthSlider>();
        height.slider = height.gameObject.AddComponent<Slider>();
        // The height slider starts at its middle value, 0.5.
        height.slider.value = 0.5f;
        attack = Cooldown("Attack");
        jump = Cooldown("Jump");
        dash = Cooldown("Dash");
        eat = Kit.Btn("Eat", canvas);
        // Eat and Ally start hidden. Player takes their Image components for the sprites it shows
        // on them.
        eat.gameObject.SetActive(false);
        ally = Kit.Btn("Ally", canvas);
        ally.gameObject.SetActive(false);

        // The character menu starts inactive. Both the Avatar and the Upgrades buttons open it
        // through the same box.Show.
        characterMenu = Kit.Ui("CharacterMenu", canvas, false);
        var box = characterMenu.AddComponent<UpgradeBox>();
        avatar = Kit.Btn("Avatar", canvas, box.Show);
        upgrades = Kit.Btn("Upgrades", canvas, box.Show);
        statistics = characterMenu.AddComponent<StatisticBox>();
        statistics.herdText = Kit.Label("Herd", characterMenu.transform, "0");
        statistics.breedText = Kit.Label("Babies", characterMenu.transform, "0");
        box.gold = Kit.Label("MenuGold", characterMenu.transform);
        box.crit = Kit.Img("Crit", characterMenu.transform);
        // The indexes 0, 1 and 2 are what each row's button passes to IncreaseStat, for health,
        // energy and hunger.
        box.health = Upgrade("Health", 0, box);
        box.energy = Upgrade("Energy", 1, box);
        box.hunger = Upgrade("Hunger", 2, box);
        Kit.Btn("CloseMenu", characterMenu.transform, () => characterMenu.SetActive(false));

        // The Map button toggles the panel. The map camera starts inactive.
        var map = Kit.Ui("Map", canvas, false).AddComponent<MapBox>();
        map.water = main.water;
        map.map_camera = Kit.Go("MapCamera");
        map.map_camera.AddComponent<Camera>();
        map.map_camera.SetActive(false);
        Kit.Btn("Map", canvas, () => map.gameObject.SetActive(!map.gameObject.activeSelf));

        var pausePanel = Kit.Ui("PausePanel", canvas, false);
        // Each button runs two actions in turn. Pause calls main.Pause and then shows the panel;
        // Play resumes through main.Play(true) and then hides it.
        Kit.Btn("Pause", canvas, () => main.Pause(), () => pausePanel.SetActive(true));
        Kit.Btn("Play", pausePanel.transform, () => main.Play(true), () => pausePanel.SetActive(false));
        Kit.Btn("Menu", pausePanel.transform, main.Menu);

        // Debug panel whose buttons call TestUI shortcuts: max level, gold, jumps to the three
        // villages, and a win.
        var debug = Kit.Ui("Debug", canvas).AddComponent<TestUI>();
        Kit.Btn("LevelUp", debug.transform, debug.GetMaxLevel);
        Kit.Btn("GetGold", debug.transform, debug.GetGold);
        Kit.Btn("North", debug.transform, debug.GoToNorth);
        Kit.Btn("East", debug.transform, debug.GoToEast);
        Kit.Btn("South", debug.transform, debug.GoToSouth);
        Kit.Btn("Win", debug.transform, debug.Win);

        // main.popup is also handed to the task controller in Missions. The second popup is used
        // for achievements.
        main.popup = Popup("Popup");
        main.popup2 = Popup("AchievementPopup");
    }

    static Indicator Bar(string name)
    {
        // A bar is its own UI object with a fill image as a child and an Animator on the bar
        // itself.
        var bar = Kit.Ui(name, canvas).AddComponent<Indicator>();
        bar.fill = Kit.Img(name + "Fill", bar.transform);
        bar.anim = bar.gameObject.AddComponent<Animator>();
        return bar;
    }

    static CD_Button Cooldown(string name)
    {
        // The Button comes from Kit.Btn on the same object, so GetComponent finds it. The cooldown
        // image starts hidden.
        var cd = Kit.Btn(name, canvas).gameObject.AddComponent<CD_Button>();
        cd.button = cd.GetComponent<Button>();
        cd.fill = Kit.Img(name + "Cooldown", cd.transform);
        cd.fill.enabled = false;
        return cd;
    }

    static UpgradeItem Upgrade(string name, int stat, UpgradeBox box)
    {
        var item = Kit.Ui(name + "Upgrade", box.transform).AddComponent<UpgradeItem>();
        item.valueText = Kit.Label(name + "Value", item.transform);
        item.ToUpText = Kit.Label(name + "Step", item.transform);
        item.price_label = Kit.Label(name + "Price", item.transform);
        // The lambda captures stat, so each row's button raises its own stat, not the last one
        // built.
        item.button = Kit.Btn("Up" + name, item.transform, () => box.IncreaseStat(stat)).gameObject;
        return item;
    }

    static PopupInfo Popup(string name)
    {
        // Created inactive. It shows for 2 and flashes for 1.
        var popup = Kit.Ui(name, canvas, false).AddComponent<PopupInfo>();
        popup.label = Kit.Label(name + "Text", popup.transform);
        popup.imageBack = popup.gameObject.AddComponent<Image>();
        popup.show_time = 2;
        popup.flash_time = 1;
        return popup;
    }

    // ---- the player -----------------------------------------------------------------------------

    static void Player()
    {
        // The start point (0, -5, 0) is halfway between the surface at 0 and a depth of -10.
        var go = Kit.Go("Player", null, new Vector3(0, -5, 0));
        go.tag = "Player";
        var rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Kinematic and gravity-free, so the body moves only by script and never falls through the
        // water.
        rb.isKinematic = true;
        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = 1;
        capsule.height = 4;
        // Direction 2 lays the 4-long capsule along z, the facing direction, so the body reaches 2
        // units in front of and behind the centre.
        capsule.direction = 2;
        var p = main.player = go.AddComponent<PlayerController>();
        // A single MotionSpeedSMB instance is attached to Move and to all four swim states.
        var swim = ScriptableObject.CreateInstance<MotionSpeedSMB>();
        var controller = new RuntimeAnimatorController("Player").AddState("Move", 1, true)
            .AddState("Attack", 0.4f).AddState("Eat", 0.4f).AddTransition("Any", "Attack", "Attack").AddTransition("Any", "Eat", "Eat")
            .AddBehaviour("Move", swim).AddTransition("Any", "Move", "Move");
        // Each swim direction is a looping state, reachable from any state by a trigger of the
        // same name.
        foreach (var s in new[] { "SwimUp", "SwimDown", "SwimLeft", "SwimRight" })
        {
            controller.AddState(s, 1, true).AddBehaviour(s, swim).AddTransition("Any", s, s);
        }
        p.anim = go.AddComponent<Animator>();
        p.anim.runtimeAnimatorController = controller;
        p.rotation_speed = 60;
        // Matches the top of the water collider at y 0.
        p.water_level = 0;
        p.jump_curves = go.AddComponent<TransformCurves>();
        // Over a jump of time 1, y runs linearly from 8 to -8 and z stays at 10, while the pitch
        // goes from -20 to 20. Halfway through, y is 0 and the pitch is 0.
        Kit.Set(p.jump_curves, "time", 1f);
        Kit.Set(p.jump_curves, "position_y", AnimationCurve.Linear(0, 8, 1, -8));
        Kit.Set(p.jump_curves, "position_z", AnimationCurve.Linear(0, 10, 1, 10));
        Kit.Set(p.jump_curves, "rotation_x", AnimationCurve.Linear(0, -20, 1, 20));
        p.jump_target = p.jump_curves.transform;
        // The search sphere is centred 3 ahead with radius 10, so it reaches 13 units in front of
        // the player and 7 behind.
        var sercher = Kit.Go("Sercher", go.transform, new Vector3(0, 0, 3));
        var reach = sercher.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 10;
        p.inter_serch = sercher.AddComponent<InterractableSercher>();
        // 2.5 ahead of the centre, just past the capsule's front end at 2.
        p.playerNoseTip = Kit.Go("NoseTip", go.transform, new Vector3(0, 0, 2.5f)).transform;
        // As a child 3 up and 8 back, the camera follows the player's position and heading.
        var cam = Kit.Go("Camera", go.transform, new Vector3(0, 3, -8));
        p.camera = cam.AddComponent<Camera>();
        // One cull distance for each of the 32 layers.
        cam.AddComponent<CullDistances>().distances = new float[32];
        var underwater = cam.AddComponent<CameraUnderwater>();
        // Relies on World having added the Terrain, since World runs before Player.
        underwater.terrain = UnityEngine.Object.FindObjectOfType<Terrain>();
        underwater.water_trans = main.water;
        underwater.camera_target = go.transform;
        underwater.anim = cam.AddComponent<Animator>();
        underwater.anim.runtimeAnimatorController = new RuntimeAnimatorController("Camera")
            .AddState("Idle", 1, true).AddState("ToUnderWater", 1, true).AddState("ToAboveWater", 1, true);
        underwater.anim_camera_target_position = new Vector3(0, 0.5f, 0);
        underwater.music = cam.AddComponent<AudioSource>();
        underwater.underwater_music = new AudioClip("underwater");
        underwater.abovewater_music = new AudioClip("abovewater");
        // A pointer 2 above and 4 ahead of the player. Its transform is kept for Missions, which
        // gives it to the task controller.
        var arrow = Kit.Go("Arrow", go.transform, new Vector3(0, 2, 4));
        Kit.Go("ArrowModel", arrow.transform);
        arrowTransform = arrow.transform;

        var flash = Kit.Ui("DamageFlash", canvas, false).AddComponent<DamagePopup>();
        flash.anim = flash.gameObject.AddComponent<Animator>();
        // The flash lasts 0.5, and AE_Hide fires at 0.45, just before it ends.
        flash.anim.runtimeAnimatorController = new RuntimeAnimatorController("Flash")
            .AddState("Idle", 1, true).AddState("Flash", 0.5f).AddEvent("Flash", 0.45f, "AE_Hide");
        p.damage_popup = flash;
        p.statBox = statistics;
        p.btn_eat_image = eat.GetComponent<Image>();
        p.btn_ally_image = ally.GetComponent<Image>();
        p.hp_indicator = health;
        p.enrg_indicator = energy;
        p.hunger_indicator = hunger;
        p.jump_button = jump;
        p.attack_button = attack;
        p.dash_button = dash;
        // All four action sprites share the one blank sprite.
        p.drink_spr = p.eat_spr = p.ally_spr = p.baby_spr = Kit.Blank;
        p.heigth_slider = height;
        // Cooldowns in seconds: jump 3, attack 0.5, dash 3. A jump costs 10 energy and an attack
        // costs 5.
        p.jump_cd = 3;
        p.attack_cd = 0.5f;
        p.dash_cd = 3;
        p.jump_energy_price = 10;
        p.attack_energy_price = 5;
        p.step_snd = go.AddComponent<AudioSource>();
        p.attack_snd = new AudioClip("attack");
        p.eat_snd = new AudioClip("eat");
        p.drink_snd = new AudioClip("drink");
        // Each cooldown button gets two listeners, added in order: first the player action, then
        // the button's own StartCD.
        attack.button.onClick.AddListener(p.Attack);
        attack.button.onClick.AddListener(attack.StartCD);
        jump.button.onClick.AddListener(p.Jump);
        jump.button.onClick.AddListener(jump.StartCD);
        dash.button.onClick.AddListener(p.Dash);
        dash.button.onClick.AddListener(dash.StartCD);
        eat.onClick.AddListener(p.Eat);
        ally.onClick.AddListener(p.AddAlly);
    }

    /// <summary>
    /// Written by Player and read by Missions.
    /// </summary>
    static Transform arrowTransform;

    // ---- creatures --------------------------------------------------------------------------------

    class Kind
    {
        /// <summary>
        /// One row per creature kind. aggressive is used only for the pooled copies, since Creature
        /// takes the flag as a parameter.
        /// </summary>
        public string key;
        public NPCType type;
        public int hp, damage, reward;
        public bool aggressive, coward;
    }

    /// <summary>
    /// Kinds missing damage have 0 damage. Plankton shares the Fish_Clown NPC type and SecretDragon
    /// shares Orca, so they differ only in stats and key.
    /// </summary>
    static readonly Kind[] kinds =
    {
        new Kind { key = "Plankton", type = NPCType.Fish_Clown, hp = 5, reward = 10, coward = true },
        new Kind { key = "Fish_Clown", type = NPCType.Fish_Clown, hp = 10, reward = 15, coward = true },
        new Kind { key = "Tuna", type = NPCType.Tuna, hp = 20, damage = 5, reward = 30 },
        new Kind { key = "Garfish", type = NPCType.Garfish, hp = 25, damage = 6, reward = 35 },
        new Kind { key = "Eel", type = NPCType.Eel, hp = 30, damage = 4, reward = 40, aggressive = true },
        new Kind { key = "Gruper", type = NPCType.Gruper, hp = 40, damage = 6, reward = 45 },
        new Kind { key = "Turtle", type = NPCType.Turtle, hp = 50, reward = 50, coward = true },
        new Kind { key = "Shark", type = NPCType.Shark, hp = 40, damage = 6, reward = 80, aggressive = true },
        new Kind { key = "Whale", type = NPCType.Whale, hp = 150, reward = 150, coward = true },
        new Kind { key = "Orca", type = NPCType.Orca, hp = 80, damage = 8, reward = 120, aggressive = true },
        new Kind { key = "SecretDragon", type = NPCType.Orca, hp = 100, damage = 10, reward = 300, aggressive = true },
    };

    /// <summary>
    /// Enumerable.First throws InvalidOperationException when no key matches, so every key passed
    /// here must be in kinds.
    /// </summary>
    static Kind KindOf(string key) { return kinds.First(k => k.key == key); }

    /// <summary>A creature: trigger sphere and body, head, health bar, animator and its event reference.</summary>
    static NPCBehaviour Creature(Kind kind, Transform parent, Vector3 position, bool aggressive)
    {
        // The aggressive parameter overrides kind.aggressive. Pool passes the kind's own flag;
        // residents, mission creatures and quest creatures pass false.
        var go = Kit.Go(kind.key, parent, position);
        go.tag = "Animal";
        go.AddComponent<Rigidbody>().useGravity = false;
        var npc = go.AddComponent<NPCBehaviour>();
        npc.InteractableTrigger = go.AddComponent<SphereCollider>();
        npc.InteractableTrigger.isTrigger = true;
        // The interaction trigger has radius 3. The body capsule is a separate child below.
        npc.InteractableTrigger.radius = 3;
        npc.anim = go.AddComponent<Animator>();
        npc.anim.runtimeAnimatorController = creatureController;
        npc.anim_ref = go.AddComponent<AnimationEventRef>();
        var body = Kit.Go("Body", go.transform).AddComponent<CapsuleCollider>();
        body.direction = 2;
        body.height = 3;
        // The head sits 1.5 ahead, at the front end of the 3-long body capsule laid along z.
        npc.head = Kit.Go("Head", go.transform, new Vector3(0, 0, 1.5f)).transform;
        var bar = Kit.Go("HealthBar", go.transform, new Vector3(0, 2, 0));
        npc.indicator = bar.AddComponent<HealthIndicator>();
        npc.indicator.sr_back = bar.AddComponent<SpriteRenderer>();
        npc.indicator.sr_fill = Kit.Go("Fill", bar.transform).AddComponent<SpriteRenderer>();
        npc.npc_type = kind.type;
        npc.task_keys = new[] { kind.key };
        npc.max_hp = kind.hp;
        npc.damage = kind.damage;
        npc.reward = kind.reward;
        npc.agressive = aggressive;
        npc.coward = kind.coward;
        // SecretDragon gets 2500 and every other kind gets 400.
        npc.distanceAgressive = kind.key == "SecretDragon" ? 2500 : 400;
        npc.mobility = 0.5f;
        npc.rotation_speed = 2;
        npc.walk_speed = 3;
        npc.min_state_time = 2;
        npc.max_state_time = 5;
        npc.dash_speed = 8;
        npc.attack_cd = 1.5f;
        npc.attack_range = 8;
        npc.calm_down_distance = 60;
        npc.dead_timer = 5;
        npc.rotateOnDeath = 180;
        // Only kinds that deal damage get the bite clip. For example, Tuna (damage 5) gets "bite"
        // and Whale (damage 0) does not.
        npc.attack_snd = kind.damage > 0 ? "bite" : "";
        npc.hit_snd = "hit";
        // Eating a creature gives 30 hunger and 10 health, whatever its kind.
        npc.values = new[] { new StatValuePair { type = StatType.hunger, value = 30 }, new StatValuePair { type = StatType.health, value = 10 } };
        Kit.Set(npc, "type_of_food", FoodType.FoodSingle);
        return npc;
    }

    static void Pool()
    {
        // The pool holds inactive templates. The first is a floating text popup that lives 1 and
        // fades over 0.5.
        var pool = main.pull = Kit.Add<MonoPull>("Pool");
        var popup = Kit.Go("InGamePopup", Kit.Go("Popup", pool.transform).transform);
        var text = popup.AddComponent<InGamePopup>();
        text.text = popup.AddComponent<TextMesh>();
        popup.AddComponent<MeshRenderer>();
        text.TTL = 1;
        text.fade_time = 0.5f;
        text.speed = 2;
        popup.SetActive(false);
        foreach (var kind in kinds)
        {
            // One inactive template per kind, each under a holder named after its key.
            var npc = Creature(kind, Kit.Go(kind.key, pool.transform).transform, Vector3.zero, kind.aggressive);
            npc.gameObject.SetActive(false);
            if (kind.key == "SecretDragon")
            {
                // Its lair: meeting the dragon within its bite is finding it.
                var lair = Kit.Go("Lair", npc.transform).AddComponent<SphereCollider>();
                lair.isTrigger = true;
                // A radius of 12 is larger than the attack range of 8 set in Creature.
                lair.radius = 12;
                lair.gameObject.AddComponent<SecretDragon>();
            }
        }
    }

    static void Bots()
    {
        var bots = main.spawn_controller = Kit.Add<BotController>("Bots");
        // Creatures spawn between 15 and 40 units away and are removed beyond 80 (stored squared
        // as 6400), with at most 8 at a time.
        bots.max_spawn_radius = 40;
        bots.min_spawn_radius = 15;
        bots.destroy_radius_sqr = 80 * 80;
        bots.max_objects = 8;
        bots.respawn_cd = 1;
        // The mask selects only the water layer.
        bots.layer_mask = 1 << WaterLayer;
        bots.obj_with_allowed_layer = main.water.gameObject;
        bots.Key = "SecretDragon";
        // Keys repeat: Plankton appears 3 times in the 14 entries, Fish_Clown and Tuna twice each,
        // and the rest once.
        bots.keys = new[] { "Plankton", "Plankton", "Plankton", "Fish_Clown", "Fish_Clown", "Tuna", "Tuna", "Garfish", "Gruper", "Turtle", "Whale", "Eel", "Shark", "SecretDragon" };
        var radar = Kit.Img("Radar", canvas).gameObject.AddComponent<Radar>();
        // Reads main.pull, so Pool must have run first.
        radar.pull = main.pull.gameObject;
        radar.questBots = Kit.Go("QuestBots");
        foreach (var resident in new[] { ("Whale", new Vector3(-30, -8, 40)), ("Turtle", new Vector3(35, -10, -20)), ("Gruper", new Vector3(0, -12, -45)) })
        {
            // Three non-aggressive residents, each with a ConfineBot, grouped under QuestBots.
            Creature(KindOf(resident.Item1), radar.questBots.transform, resident.Item2, false).gameObject.AddComponent<ConfineBot>();
        }
        // 41 images, starting clear: RadarPlayer first, then Dot1 to Dot40. Host's ShowRadar skips
        // the radar's own image and RadarPlayer.
        for (int i = 0; i < 41; i++) Kit.Img(i == 0 ? "RadarPlayer" : "Dot" + i, radar.transform).color = Color.clear;
    }

    // ---- allies -----------------------------------------------------------------------------------

    static void Allies()
    {
        var controller = main.ally_controller = Kit.Add<AllyController>("Allies");
        // Attack needs AttackEnable with Agrro and InterractRange both true. The same controller
        // drives the prefab and all five companions.
        var animator = new RuntimeAnimatorController("Ally").AddState("Follow", 1, true).AddState("Attack", 0.5f)
            .AddBehaviour("Attack", ScriptableObject.CreateInstance<NPCAttackSMB>()).AddTransition("Any", "Attack", "AttackEnable", ("Agrro", true), ("InterractRange", true));
        // The prefab is built first with no prefab of its own, so the companions can reference it.
        // Its self-reference is set after the loop.
        var prefab = Ally("AllyPrefab", prefabs, Vector3.zero, animator, null);
        controller.allies = new List<Ally>();
        for (int i = 0; i < 5; i++)
        {
            // Companions stand at x -20, -10, 0, 10 and 20, at depth -5 and z -15.
            controller.allies.Add(Ally("Companion" + (i + 1), controller.transform, new Vector3(-20 + 10 * i, -5, -15), animator, prefab.gameObject));
        }
        prefab.prefab = prefab.gameObject;
    }

    static Ally Ally(string name, Transform parent, Vector3 position, RuntimeAnimatorController controller, GameObject prefab)
    {
        var go = Kit.Go(name, parent, position);
        go.tag = "ally";
        var trigger = go.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 2;
        var a = go.AddComponent<Ally>();
        a.anim = go.AddComponent<Animator>();
        a.anim.runtimeAnimatorController = controller;
        a.anim_event = go.AddComponent<AnimationEventRef>();
        a.prefab = prefab;
        a.statBox = statistics;
        a.move_speed = 10;
        a.damage = 5;
        // Ranges are squared: 49 is an attack range of 7 and 100 is a follow range of 10.
        a.attack_range_sqr = 49;
        a.follow_range_sqr = 100;
        a.agrro_time = 5;
        a.attack_cd = 1;
        a.rotation_speed = 2;
        return a;
    }

    // ---- missions ---------------------------------------------------------------------------------

    static void Missions()
    {
        var task = main.task_controller = Kit.Add<TaskController>("Task");
        // The task controller's own trigger sphere.
        task.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        task.arrow = arrowTransform;
        task.popup = main.popup;
        var box = task.task_box = Kit.Ui("MissionBox", canvas).AddComponent<MissionBox>();
        box.task = Kit.Label("Mission", box.transform);
        box.progress = Kit.Label("Progress", box.transform);
        box.slider = Kit.Bar("MissionProgress", box.transform);
        Kit.Go("UnderWaterPoint", null, new Vector3(0, -10, 80));
        var points = task.MP = Kit.Add<MissionaPoints>("MissionPoints");
        // The save group and the follower are built once and shared by every mission that lists
        // them.
        var save = SaveGroup();
        var follower = Follower();
        task.FollowNPC = follower;
        var soal = task.SOAL = Kit.Add<SetObjActiveOnLevel>("MissionObjects");
        var quests = Kit.Add<QuestGiversControll>("QuestGivers");
        // Points 1 to 46 lie on a circle of radius 60 at depth -6, 47 degrees apart. Point 1 is at
        // angle 47, so x is about 43.9 and z about 40.9.
        for (int i = 1; i <= 46; i++)
        {
            float angle = i * 47 * Mathf.Deg2Rad;
            var point = Kit.Go("Point" + i, points.transform, new Vector3(Mathf.Sin(angle) * 60, -6, Mathf.Cos(angle) * 60));
            // (i - 1) % 10 picks a slot. Points 8, 18, 28 and 38 get a battle; 5, 15, 25 and 35
            // get the save group; 9, 19, 29 and 39 get the follower. Points 41 to 46 are free
            // quests. Each point starts inactive.
            int kind = (i - 1) % 10;
            if (i > 40) FreeQuest(i, point);
            else if (kind == 7) Battle(point);
            else if (kind == 4) soal.missions.Add(new SetObjActiveOnLevel.MissionObjects { mission = i, objects = new[] { save } });
            else if (kind == 8) soal.missions.Add(new SetObjActiveOnLevel.MissionObjects { mission = i, objects = new[] { follower }, pointTarget = point.transform });
            point.SetActive(false);
        }
        // Missions.txt is read from the program's base directory. File.ReadAllText throws if it is
        // absent. ParseMissions must fill tasks before SetReward and before the lines below index
        // it.
        task.Mission = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Missions.txt")));
        task.ParseMissions();
        task.SetReward();
        foreach (var t in task.tasks.Where(t => t.action_req == TaskAction.WatchBattle)) t.radius = 30;
        // The List indexer throws when there are fewer than 43 tasks.
        task.tasks[42].radius = 10;
        // Each Reach mission's centre is the point it reaches.
        for (int i = 1; i < task.tasks.Count; i++)
        {
            // Starts at index 1, so task 0 gets no entry. Reach missions add no objects, only a
            // centre.
            if (task.tasks[i].action_req == TaskAction.Reach)
                soal.missions.Add(new SetObjActiveOnLevel.MissionObjects { mission = i, objects = new GameObject[0], center = task.tasks[i].point });
        }

        // Three quest givers, each with a trigger of radius 4.
        quests.maxQuest = 41;
        quests.questGivers = new[] { new Vector3(0, -5, 30), new Vector3(-40, -5, 10), new Vector3(40, -5, 10) }.Select((v, i) =>
        {
            var giver = Kit.Go("QuestGiver" + (i + 1), quests.transform, v);
            var zone = giver.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            zone.radius = 4;
            return giver.AddComponent<QuestGiver>();
        }).ToArray();
        var panel = quests.quetsPlane = Kit.Ui("QuestPanel", canvas, false);
        quests.questText = Kit.Label("Quest", panel.transform);
        // Both buttons hide the panel after running the quest controller's choice.
        Kit.Btn("Accept", panel.transform, quests.AcceptQuest, () => panel.SetActive(false));
        Kit.Btn("Decline", panel.transform, quests.Deline, () => panel.SetActive(false));
    }

    /// <summary>Two sharks to drive off, for the Save missions.</summary>
    static GameObject SaveGroup()
    {
        var group = Kit.Go("SaveGroup", null, new Vector3(30, -6, 40));
        Kit.Go("Victim", group.transform);
        for (int i = 0; i < 2; i++)
        {
            // The two sharks stand at local x -4 and 4, 6 ahead of the victim. Both are quest
            // creatures with a QuestItem.
            var shark = Creature(KindOf("Shark"), group.transform, new Vector3(8 * i - 4, 0, 6), false);
            shark.isQuest = true;
            shark.gameObject.AddComponent<QuestItem>();
        }
        // Kept inactive until SetObjActiveOnLevel shows it for its missions.
        group.SetActive(false);
        return group;
    }

    /// <summary>The creature that Bring missions lead to their point.</summary>
    static GameObject Follower()
    {
        var go = Kit.Go("Follower", null, new Vector3(5, -5, -8));
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<SphereCollider>().isTrigger = true;
        // Sqr_Range 36 is a range of 6.
        go.AddComponent<FollwingAnimals>().Sqr_Range = 36;
        Kit.Go("Model", go.transform).AddComponent<Animator>();
        go.SetActive(false);
        return go;
    }

    /// <summary>The point of a WatchBattle mission holds the battle that SetTask copies.</summary>
    static void Battle(GameObject point)
    {
        // The point leaves its circle position and moves to (0, -6, 25).
        point.transform.position = new Vector3(0, -6, 25);
        var battle = Kit.Go("Battle", point.transform).AddComponent<NPCBattle>();
        battle.side1 = new List<NPCBehaviour>();
        battle.side2 = new List<NPCBehaviour>();
        for (int i = 0; i < 3; i++)
        {
            // Two Tuna on side1 at local x -5 and 0, against one Garfish on side2 at (5, 0, 8).
            // Each has damage raised to 10.
            var npc = Creature(KindOf(i < 2 ? "Tuna" : "Garfish"), battle.transform, new Vector3(i * 5 - 5, 0, i < 2 ? 0 : 8), false);
            npc.damage = 10;
            (i < 2 ? battle.side1 : battle.side2).Add(npc);
        }
    }

    /// <summary>Free quests 41 on: each point is its helper's object, which SetTask activates.</summary>
    static void FreeQuest(int i, GameObject point)
    {
        // Three places for the helpers that pick one: made only for those that do.
        Func<List<GameObject>> targets = () => Enumerable.Range(0, 3).Select(n =>
        {
            // Each call makes three new inactive targets at x -40, 0 and 40, depth -6, z 70.
            var target = Kit.Go("Target" + n, null, new Vector3(n * 40 - 40, -6, 70));
            target.SetActive(false);
            return target;
        }).ToList();
        switch (i)
        {
            case 41:
                // Quest 41 needs no targets, only its own point as parent.
                point.AddComponent<KillEnemyByTag>().gameParent = point;
                break;
            case 42:
                var unit = point.AddComponent<RandomUnitInRandomPlace>();
                unit.parent = point;
                unit.places = targets();
                unit.animals = new[] { "Tuna", "Garfish", "Turtle" }.Select(k =>
                {
                    // These animals are made without a parent, at the origin, inactive and
                    // confined.
                    var npc = Creature(KindOf(k), null, Vector3.zero, false);
                    npc.gameObject.AddComponent<ConfineBot>();
                    npc.gameObject.SetActive(false);
                    return npc.gameObject;
                }).ToList();
                break;
            case 43:
                var reach = point.AddComponent<RandomObjectsToReach>();
                reach.gameParent = point;
                reach.list = targets();
                break;
            case 44:
                var kill = point.AddComponent<RandomObjectsToKill>();
                kill.gameParent = point;
                // Each target gets an Eel as a child, but the list keeps the targets themselves.
                kill.list = targets().Select(t =>
                {
                    var npc = Creature(KindOf("Eel"), t.transform, Vector3.zero, false);
                    npc.gameObject.AddComponent<QuestItem>();
                    return t;
                }).ToList();
                break;
            case 45:
                var show = point.AddComponent<RandomObjectsToShow>();
                show.gameParent = point;
                show.list = targets();
                show.gameObject = Kit.Go("Guide");
                show.gameObject.SetActive(false);
                break;
            case 46:
                var battle = point.AddComponent<NPCBattle1>();
                battle.gameParent = point;
                battle.side1 = new List<NPCBehaviour>();
                battle.side2 = new List<NPCBehaviour>();
                // Tuna and Garfish go to list1 and Gruper to list2. All start at local (-4, 0, 0),
                // inactive, with damage 10.
                foreach (var k in new[] { "Tuna", "Garfish", "Gruper" })
                {
                    var npc = Creature(KindOf(k), point.transform, new Vector3(-4, 0, 0), false);
                    npc.damage = 10;
                    npc.gameObject.SetActive(false);
                    (k == "Gruper" ? battle.list2 : battle.list1).Add(npc.gameObject);
                }
                // list2 holds only the Gruper, which moves to (4, 0, 0) to face the other two.
                battle.list2[0].transform.localPosition = new Vector3(4, 0, 0);
                break;
        }
    }

    // ---- screens ------------------------------------------------------------------------------------

    static void Screens()
    {
        // The story win screen has Next, which goes to the next level; the free-quest win has
        // Continue, which only hides it.
        main.win_screen = Win("WinScreen", true);
        main.win_free = Win("QuestWin", false);
        var lose = main.lose_screen = Kit.Ui("LoseScreen", canvas, false);
        lose.AddComponent<LooseScrin>();
        Kit.Btn("Restart", lose.transform, main.Restart);
        Kit.Btn("Menu", lose.transform, main.Menu);

        var tutor = main.Tutor = Kit.Ui("Tutorial", canvas, false).AddComponent<TutorialController>();
        tutor.window = (RectTransform)Kit.Img("TutorialWindow", tutor.transform).transform;
        tutor.popup = (RectTransform)Kit.Ui("TutorialPopup", tutor.transform).transform;
        tutor.message = Kit.Label("Message", tutor.popup);
        tutor.arrow = (RectTransform)Kit.Img("TutorialArrow", tutor.transform).transform;
        tutor.clicker = tutor.window.gameObject.AddComponent<Button>();
        tutor.whale_menu = (RectTransform)avatar.transform;
        tutor.upgrages = (RectTransform)upgrades.transform;
        // 16 arrow entries, x from 100 to 400 in steps of 20, all at y 200 with 90 as the third
        // value.
        tutor.arrow_values = Enumerable.Range(0, 16).Select(i => new Vector3(100 + 20 * i, 200, 90)).ToArray();
        // Two popup places, 300 above and 300 below the centre.
        tutor.popup_positions = new[] { new Vector2(0, 300), new Vector2(0, -300) };
    }

    static WinScreen Win(string name, bool story)
    {
        var win = Kit.Ui(name, canvas, false).AddComponent<WinScreen>();
        win.money = Kit.Label(name + "Money", win.transform);
        win.anim = win.gameObject.AddComponent<Animator>();
        // The WinScreen state lasts 1.5. AE_ShowMoney fires at 0.5, so the money label fills in
        // after a delay.
        win.anim.runtimeAnimatorController = new RuntimeAnimatorController("Win")
            .AddState("Idle", 1, true).AddState("WinScreen", 1.5f, true).AddEvent("WinScreen", 0.5f, "AE_ShowMoney");
        win.Next = Kit.Btn(story ? "Next" : "Continue", win.transform,
            story ? (UnityAction)main.NextLevel : () => win.gameObject.SetActive(false)).gameObject;
        Kit.Btn("Restart", win.transform, main.Restart);
        Kit.Btn("Menu", win.transform, main.Menu);
        return win;
    }
}
