using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept in memory and stored in PlayerPrefs by Save. Init loads it once per
/// run, so values set in memory (the menu's MissionLevel) survive scene loads.
/// </summary>
public static class StaticData
{
    /// <summary>
    /// Story missions run from 1 to MaxLevel; tasks after it are the free quests.
    /// </summary>
    public const int MaxLevel = 40;

    const string GoldKey = "Gold";
    const string ExperienceKey = "Experience";
    const string PlayerLevelKey = "PlayerLevel";
    const string MissionLevelKey = "MissionLevel";
    const string HigestLevelKey = "HigestLevel";
    const string TutorialCompletedKey = "TutorialCompleted";
    const string AllyCountKey = "AllyCount";
    const string ChildCountKey = "ChildCount";
    const string StatLevelKeyPrefix = "StatLevel_";

    const int ExperiencePerLevel = 100;

    static bool loaded;
    static int experience;
    static int higestLevel = 1;

    public static int GoldCurrent;
    public static int PlayerLevel;
    public static int MissionLevel = 1;
    public static bool TutorialCompleted;
    public static readonly Dictionary<StatType, int> StatLevels = new Dictionary<StatType, int>
    {
        { StatType.health, 1 },
        { StatType.energy, 1 },
        { StatType.hunger, 1 }
    };
    public static readonly AllyInfo ally_info = new AllyInfo();

    /// <summary>
    /// The highest level open in the menu; it never goes past MaxLevel.
    /// </summary>
    public static int HigestLevel
    {
        get { return higestLevel; }
        set { higestLevel = Mathf.Min(value, MaxLevel); }
    }

    /// <summary>
    /// Loads the first time it is called in a run and does nothing later.
    /// </summary>
    public static void Init()
    {
        if (loaded)
        {
            return;
        }
        Load();
    }

    /// <summary>
    /// Reads every value; missing keys give a new player's values.
    /// </summary>
    public static void Load()
    {
        loaded = true;
        GoldCurrent = PlayerPrefs.GetInt(GoldKey, 0);
        experience = PlayerPrefs.GetInt(ExperienceKey, 0);
        PlayerLevel = PlayerPrefs.GetInt(PlayerLevelKey, 0);
        MissionLevel = PlayerPrefs.GetInt(MissionLevelKey, 1);
        HigestLevel = PlayerPrefs.GetInt(HigestLevelKey, 1);
        TutorialCompleted = PlayerPrefs.GetInt(TutorialCompletedKey, 0) == 1;
        ally_info.AllyCount = PlayerPrefs.GetInt(AllyCountKey, 0);
        ally_info.ChildCount = PlayerPrefs.GetInt(ChildCountKey, 0);
        foreach (StatType type in System.Enum.GetValues(typeof(StatType)))
        {
            StatLevels[type] = PlayerPrefs.GetInt(StatLevelKeyPrefix + type, 1);
        }
    }

    /// <summary>
    /// Writes every value and flushes PlayerPrefs.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetInt(GoldKey, GoldCurrent);
        PlayerPrefs.SetInt(ExperienceKey, experience);
        PlayerPrefs.SetInt(PlayerLevelKey, PlayerLevel);
        PlayerPrefs.SetInt(MissionLevelKey, MissionLevel);
        PlayerPrefs.SetInt(HigestLevelKey, HigestLevel);
        PlayerPrefs.SetInt(TutorialCompletedKey, TutorialCompleted ? 1 : 0);
        PlayerPrefs.SetInt(AllyCountKey, ally_info.AllyCount);
        PlayerPrefs.SetInt(ChildCountKey, ally_info.ChildCount);
        foreach (var stat in StatLevels)
        {
            PlayerPrefs.SetInt(StatLevelKeyPrefix + stat.Key, stat.Value);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds to the gold and to the experience; each 100 of experience is a level, so 250 in all
    /// gives level 2. Spending gold takes nothing from the experience.
    /// </summary>
    public static void AddGold(int count)
    {
        GoldCurrent += count;
        experience += count;
        while (experience >= (PlayerLevel + 1) * ExperiencePerLevel)
        {
            PlayerLevel++;
        }
    }

    /// <summary>
    /// Energy gains 20 per level and health and hunger 10, from 100 at level 1.
    /// </summary>
    public static int GetStatValue(StatType type)
    {
        int step = type == StatType.energy ? 20 : 10;
        return 100 + (StatLevels[type] - 1) * step;
    }

    public static int GetUpgradePrice(StatType type)
    {
        return 100 * StatLevels[type];
    }

    /// <summary>
    /// Tamed companions and bred babies; a new companion needs level 5 per companion already held,
    /// a new baby level 10 per baby.
    /// </summary>
    public class AllyInfo
    {
        public int AllyCount;
        public int ChildCount;

        public int NextAllyLevel
        {
            get { return 5 * (AllyCount + 1); }
        }

        public int NextChildLevel
        {
            get { return 10 * (ChildCount + 1); }
        }

        public bool AllyAllowed
        {
            get { return PlayerLevel >= NextAllyLevel; }
        }

        public bool ChildAllowed
        {
            get { return PlayerLevel >= NextChildLevel; }
        }
    }
}
