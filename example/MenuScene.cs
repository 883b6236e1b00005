using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Plugins.DailyReward;
using VALRABEX.Plugins.Rewards;

/// <summary>
/// The "Menu" scene as the Unity scene would hold it: level select with pages, survival, the
/// achievements list, the daily reward, the wheel of fortune, coins for a video, the
/// cross-promotion banner and quit. Object names are the words that `tap` and `show` use.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // Scripts that others read in their Awake/OnEnable come first: MenuController loads
        // StaticData, which the gold labels show; AchievementController's Start must listen before
        // DailyRewardScript's Start sends the day tick.
        var menu = Kit.Add<MenuController>("Menu");
        var achievementsMenu = menu.gameObject.AddComponent<MenuAchievements>();
        var data = Kit.Add<GameDataContainer>("GameData");
        data.achievements = Achievements();
        Kit.Go("AchievementController").AddComponent<AchievementController>();
        var daily = Kit.Add<DailyRewardScript>("DailyReward");
        var dailyUi = daily.gameObject.AddComponent<DailyRewardUIHandler>();
        var spin = Kit.Add<RewardSpinScript>("RewardSpin");

        var canvas = Kit.Ui("MenuCanvas", null);
        canvas.AddComponent<Canvas>();
        var c = canvas.transform;
        var prefabs = Kit.Ui("Prefabs", null, false).transform;

        // Main menu.
        var main = Kit.Ui("MainMenu", c);
        var levels = Kit.Ui("LevelsContainer", c, false);
        var gold = Kit.Label("Gold", main.transform);
        var money = Kit.Label("Money", main.transform);
        Kit.Btn("Play", main.transform, () => levels.SetActive(true), () => main.SetActive(false));
        Kit.Btn("Survival", main.transform, menu.LoadSurvive);
        var openAchievements = Kit.Btn("Achievements", main.transform);
        var wheel = Kit.Btn("Wheel", main.transform);
        var earn = Kit.Btn("Earn", main.transform).gameObject.AddComponent<EarnButton>();
        var earnCoins = Kit.Btn("EarnCoins", main.transform).gameObject.AddComponent<VALRABEX.Plugins.Rewards.EarnButton>();
        earnCoins.rewardText = Kit.Label("EarnReward", earnCoins.transform);
        earnCoins.moneyText = money;
        Kit.Btn("Quit", main.transform, menu.Quit);

        // Level select: pages of 10 buttons in blocks under Levels, moved by Forw and Prew.
        var scroll = Kit.Ui("Scroll", levels.transform);
        var levelsGrid = Kit.Ui("Levels", scroll.transform).AddComponent<GridLayoutGroup>();
        levelsGrid.spacing = new Vector2(100, 0);
        menu.Scroll = (RectTransform)scroll.transform;
        menu.Levels = (RectTransform)levelsGrid.transform;
        menu.Forw = Kit.Btn("Forw", levels.transform, () => menu.Swipe(1));
        menu.Prew = Kit.Btn("Prew", levels.transform, () => menu.Swipe(-1));
        Kit.Btn("Back", levels.transform, () => main.SetActive(true), () => levels.SetActive(false));
        var lvl = Kit.Btn("LvlButton", prefabs);
        lvl.interactable = false;
        var lvlButton = lvl.gameObject.AddComponent<LvlButton>();
        lvlButton.btn = lvl;
        lvlButton.label = Kit.Label("Label", lvl.transform);
        menu.PrefabBtn = lvlButton;
        menu.PrefabBlock = Kit.Ui("Block", prefabs).AddComponent<GridLayoutGroup>();
        menu.PrefabBlock.cellSize = new Vector2(200, 200);
        menu.PrefabBlock.constraintCount = 5;
        menu.lvl_opened = BlankSprite();
        menu.lvl_completed = BlankSprite();
        menu.MainMenu = main;
        menu.LevelsContainer = levels;
        menu.Loading = Kit.Ui("Loading", c, false);
        menu.ProgressBar = Kit.Bar("ProgressBar", menu.Loading.transform);
        menu.CountInGroup = 10;

        // Achievements list.
        achievementsMenu.openButton = openAchievements;
        achievementsMenu.achievementsMenu = Kit.Ui("AchievementsMenu", c, false);
        achievementsMenu.achievementsContainer = Kit.Ui("AchievementsList", achievementsMenu.achievementsMenu.transform).transform;
        achievementsMenu.closeButton = Kit.Btn("CloseAchievements", achievementsMenu.achievementsMenu.transform);
        var entry = Kit.Btn("Entry", prefabs);
        var row = entry.gameObject.AddComponent<GUIAchievementEntry>();
        Kit.Set(row, "achievementText", Kit.Label("Title", entry.transform));
        Kit.Set(row, "achievementCountText", Kit.Label("Count", entry.transform));
        Kit.Set(row, "backImage", entry.GetComponent<Image>());
        Kit.Set(row, "achievementButton", entry);
        Kit.Set(row, "colorTextCompletedAchievement", Color.yellow);
        Kit.Set(row, "colorOpenedAchievement", Color.green);
        Kit.Set(row, "colorCompletedAchievement", Color.gray);
        Kit.Set(row, "colorClosedAchievement", Color.black);
        achievementsMenu.achievementEntryPrefab = entry.gameObject;

        // Daily reward: the handler wires Claim itself.
        daily.showAtStart = true;
        daily.dailyRewardUIHandler = dailyUi;
        dailyUi.window = Kit.Ui("DailyRewardWindow", c, false);
        dailyUi.dayText = Kit.Label("Day", dailyUi.window.transform);
        dailyUi.rewardText = Kit.Label("Reward", dailyUi.window.transform);
        dailyUi.claimButton = Kit.Btn("Claim", dailyUi.window.transform);
        dailyUi.moneyText = money;
        dailyUi.moneyText1 = gold;
        dailyUi.debugPanel = Kit.Ui("DailyDebug", c, false);

        // Wheel of fortune. The handler sits on its panel: the VALRABEX EarnButton pays only while
        // that object is hidden (a video watched for the wheel pays through the wheel).
        var panel = Kit.Ui("WheelPanel", c, false);
        var ui = panel.AddComponent<RewardSpinUIHandler>();
        spin.rewardSpinUIHandler = ui;
        spin.spinWheelSetup = WheelSetup();
        ui.panel = panel;
        ui.spinWheelBtn = wheel;
        ui.moneyText = money;
        ui.moneyText1 = gold;
        var disc = Kit.Img("WheelDisc", panel.transform).gameObject.AddComponent<SpinWheel>();
        disc.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        disc.animationCurveSound = AnimationCurve.Linear(0, 0, 1, 1);
        disc.animationCurves = new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1), AnimationCurve.Linear(0, 0, 1, 1) };
        disc.soundWheel = Kit.Add<AudioSource>("WheelSound", panel.transform);
        disc.soundWheel.clip = new AudioClip("wheel");
        ui.spinBtn = Kit.Btn("Spin", panel.transform);
        ui.closeButton = Kit.Btn("CloseWheel", panel.transform, ui.OnCloseClick);
        ui.popupWin = Kit.Ui("WheelWin", panel.transform, false);
        ui.textTitle = Kit.Label("WinTitle", ui.popupWin.transform);
        ui.textCount = Kit.Label("WinCount", ui.popupWin.transform);
        ui.closeWinButton = Kit.Btn("CloseWin", ui.popupWin.transform);
        ui.formatTitle = new[] { "Jackpot: {0} coins!", "You won {0} coins!" };
        ui.popupLose = Kit.Ui("WheelLose", panel.transform, false);
        Kit.Label("LoseText", ui.popupLose.transform, "No luck this time");
        ui.closeLoseButton = Kit.Btn("CloseLose", ui.popupLose.transform);
        ui.soundCoins = Kit.Add<AudioSource>("CoinsSound", panel.transform);
        ui.soundCoins.clip = new AudioClip("coins");

        earn.earnButton = earn.GetComponent<Button>();
        earn.moneyText = gold;
        earn.spinPamel = panel;

        // Cross-promotion banner: its canvas stays off until a banner has arrived.
        var bannerCanvas = Kit.Ui("BannerCanvas", null).AddComponent<Canvas>();
        bannerCanvas.enabled = false;
        var bannerButton = Kit.Btn("Banner", bannerCanvas.transform);
        var banner = bannerButton.gameObject.AddComponent<CrossPromoBanner>();
        bannerButton.onClick.AddListener(banner.BtnBanner);
        banner.showOnStart = true;
        banner.delay = 0.5f;
        banner.removeThisApp = true;
        banner.bannerServerURL = "http://127.0.0.1:8765/{0}/{1}.txt";
        banner.uiBannerImg = bannerButton.GetComponent<Image>();
    }

    static Sprite BlankSprite()
    {
        return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
    }

    static T Achievement<T>(string name, int count, int reward) where T : Achievement
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = typeof(T).Name;
        a.localizationKeyName = name;
        a.rewardMoney = reward;
        Kit.Set(a, "requireActionCount", count);
        return a;
    }

    /// <summary>One of each kind, with counts small enough for a play-through.</summary>
    static AchievementsData Achievements()
    {
        var finish = Achievement<FinishLevelAchievement>("Finish level 1", 1, 50);
        Kit.Set(finish, "levelNumber", 1);
        var eat = Achievement<EatAchievement>("Eat a tuna", 1, 30);
        eat.Key = "Tuna";
        var data = ScriptableObject.CreateInstance<AchievementsData>();
        data.name = "Achievements";
        data.achievements = new Achievement[]
        {
            Achievement<KillBotsAchievement>("Kill 3 bots", 3, 50),
            Achievement<LevelAchievement>("Level up once", 1, 50),
            Achievement<DieAchievement>("Die once", 1, 20),
            Achievement<MakeBabyAchievement>("Make a baby", 1, 100),
            eat,
            Achievement<FindDragonAchievement>("Find the dragon", 1, 100),
            Achievement<KillDragonAchievements>("Kill the dragon", 1, 200),
            finish,
            Achievement<PlayTimeAchievement>("Play 1 day", 1, 100),
        };
        return data;
    }

    /// <summary>Eight slots, three of them worth nothing; a spin lasts 1 (Min) to 2 (Max, excluded) turns of the curve.</summary>
    static SpinWheelSetup WheelSetup()
    {
        var setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
        setup.name = "WheelSetup";
        int[] coins = { 500, 50, 0, 100, 25, 0, 200, 0 };
        int[] chances = { 5, 20, 15, 15, 20, 10, 5, 10 };
        setup.rewardsList = new RewardItem[coins.Length];
        for (int i = 0; i < coins.Length; i++) setup.rewardsList[i] = new RewardItem { count = coins[i], chance = chances[i] };
        setup.speed = 1;
        setup.spinDurationMin = 1;
        setup.spinDurationMax = 2;
        setup.useChances = true;
        return setup;
    }
}
