/*
 * Counts SecretFoundDragon events from MainConroller and completes once requireActionCount of them
 * arrive.
 */
using UnityEngine;

[CreateAssetMenuAttribute (fileName = "FindDragonAchievement", menuName = "Data/Achievements/Find Dragon Achievement", order = 9)]
public class FindDragonAchievement : Achievement {
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.SecretFoundDragon += AddValue;
            }
        }
    }

    /// <summary>
    /// After Value reaches the target, the handler stays attached but does nothing until Unlisten
    /// removes it.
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
            MainConroller.Instance.SecretFoundDragon -= AddValue;
        }
    }
}
