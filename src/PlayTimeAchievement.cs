/*
 * Counts DayTicked events from MenuController and completes once requireActionCount of them
 * arrive.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayTimeAchievement", menuName = "Data/Achievements/Play Time Achievement", order = 9)]
public class PlayTimeAchievement : Achievement {
    /// <summary>
    /// Subscribes only while the achievement is unfinished. Its event source is MenuController, not
    /// MainConroller.
    /// </summary>
    public override void Listen () {
            if (!info.Completed) {
                MenuController.Instance.DayTicked += AddValue;
            }
    
    }

    private void AddValue () {
        if (!info.Completed) {
            info.Value++;
            if (info.Value >= requireActionCount) {
                info.Completed = true;
                info.GiveRewardToPlayer = true;
                AchievementCompleted (this);
            }
        }
    }

    public override void Unlisten () {
        if (MenuController.Instance != null) {
            MenuController.Instance.DayTicked -= AddValue;
        }
    }
}
