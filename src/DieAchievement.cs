/*
 * Counts player deaths through the player's Dead event and completes after requireActionCount of
 * them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DieAchievement", menuName = "Data/Achievements/Die Achievement", order = 2)]
public class DieAchievement : Achievement {
    /// <summary>
    /// Subscribes only when a MainConroller exists and the achievement is unfinished, so a finished
    /// achievement never hooks the event.
    /// </summary>
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.player.Dead += AddValue;
            }
        }
    }

    private void AddValue () {
        if (!info.Completed) {
            info.Value++;
            // With requireActionCount 3, the third death sets Value to 3 and completes. A count of
            // 0 or less completes on the first death.
            if (info.Value >= requireActionCount) {
                info.Completed = true;
                info.GiveRewardToPlayer = true;
                AchievementCompleted (this);
            }
        }
    }

    public override void Unlisten () {
        if (MainConroller.Instance != null) {
            MainConroller.Instance.player.Dead -= AddValue;
        }
    }
}
