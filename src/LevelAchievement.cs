/*
 * Counts LevelUp events from MainConroller. With requireActionCount 5, the fifth level-up
 * completes it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelAchievement", menuName = "Data/Achievements/Level Achievement", order = 7)]
public class LevelAchievement : Achievement {
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.LevelUp += AddValue;
            }
        }
    }

    /// <summary>
    /// Value counts the level-ups seen while listening, not the player's level itself.
    /// </summary>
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
        if (MainConroller.Instance != null) {
            MainConroller.Instance.LevelUp -= AddValue;
        }
    }
}
