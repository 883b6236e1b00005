/*
 * Counts every NPC death reported by the spawn controller, of any kind, and completes at
 * requireActionCount.
 */
using UnityEngine;

[CreateAssetMenuAttribute (fileName = "KillBotsAchievement", menuName = "Data/Achievements/Kill Bots Achievement", order = 3)]
public class KillBotsAchievement : Achievement {
    public override void Listen () {
        if (MainConroller.Instance != null) {
            if (!info.Completed) {
                MainConroller.Instance.spawn_controller.OnDeath += Spawn_controller_OnDeath;
            }
        }
    }

    /// <summary>
    /// The dead NPC is not inspected, so each OnDeath event adds exactly one while the achievement
    /// is unfinished.
    /// </summary>
    private void Spawn_controller_OnDeath (NPCBehaviour obj) {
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
            MainConroller.Instance.spawn_controller.OnDeath -= Spawn_controller_OnDeath;
        }
    }

}
