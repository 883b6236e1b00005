/*
 * Counts eat events from the spawn controller whose NPC has Key as its first task key (Plankton by
 * default), completing at requireActionCount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Eat Achievement", menuName = "Data/Achievements/Eat Achievement", order = 5)]
public class EatAchievement : Achievement {
    public string Key = "Plankton";
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.spawn_controller.OnEatedListner += AddValue;
            }
        }
    }

    private void AddValue (NPCBehaviour obj) {
        // Only task_keys[0] is compared, so an NPC with Key in a later slot does not count. Each
        // matching event adds one.
        if (!info.Completed && obj.task_keys[0] == Key) {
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
            MainConroller.Instance.spawn_controller.OnEatedListner -= AddValue;
        }
    }
}
