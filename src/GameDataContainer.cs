using UnityEngine;
/// <summary>
/// Хранилище обьектов.
/// </summary>
public class GameDataContainer : Singleton<GameDataContainer> {
    /// <summary>
    /// Reference to the achievement list shared by every scene through the singleton.
    /// </summary>
    public AchievementsData achievements;

    protected GameDataContainer () { }
}
