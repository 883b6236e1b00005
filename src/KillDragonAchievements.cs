/*
 * Counts spawn-controller deaths of NPCs whose first task key equals Key (SecretDragon by
 * default), completing at requireActionCount. It shares OnDeath with KillBotsAchievement, so one
 * such death can advance both.
 */
using UnityEngine;

[CreateAssetMenuAttribute (fileName = "KillDragonAchievements", menuName = "Data/Achievements/Kill Dragon Achievement", order = 3)]
public class KillDragonAchievements : Achievement {
    public string Key = "SecretDragon";
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.spawn_controller.OnDeath += Spawn_controller_OnDeath;
            }
        }
    }

    private void Spawn_controller_OnDeath (NPCBehaviour obj) {
        // Deaths of other NPCs are ignored, and only task_keys[0] is compared.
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
            MainConroller.Instance.spawn_controller.OnDeath -= Spawn_controller_OnDeath;
        }
    }
}
