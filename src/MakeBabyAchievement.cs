/*
 * Counts the player's MakingBaby events and completes once requireActionCount of them arrive.
 */
using UnityEngine;

[CreateAssetMenuAttribute (fileName = "MakeBabyAchievement", menuName = "Data/Achievements/Make Baby Achievement", order = 8)]
public class MakeBabyAchievement : Achievement {
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.player.MakingBaby += AddValue;
            }
        }
    }

    /// <summary>
    /// Each event adds one while the achievement is unfinished. After that, further events change
    /// nothing.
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
            MainConroller.Instance.player.MakingBaby -= AddValue;
        }
    }
}
