/*
 * Counts task completions that happen while StaticData.MissionLevel equals levelNumber, and
 * completes at requireActionCount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FinishLevelAchievement",menuName = "Data/Achievements/Finish Level Achievement",order = 1)]
public class FinishLevelAchievement : Achievement {

    [SerializeField]
    private int levelNumber;

    public override void Listen () {
        if (MainConroller.Instance != null)
        {
            if (!info.Completed)
            {
                MainConroller.Instance.task_controller.OnComplete += AddValue;
            }
        }
    }

    private void AddValue () {
        // Completions on any other mission level are ignored. With levelNumber 2 and
        // requireActionCount 1, the first completion on level 2 finishes it.
        if (!info.Completed && StaticData.MissionLevel == levelNumber) {
            info.Value++;
            if (info.Value >= requireActionCount) {
                info.Completed = true;
                info.GiveRewardToPlayer = true;
                AchievementCompleted (this);
            }
        }
    }

    public override void Unlisten () {

        if ( MainConroller.Instance != null)
        {
            MainConroller.Instance.task_controller.OnComplete -= AddValue;
        }
    }


}
