/*
 * Asset that holds the achievement list and passes Listen, Unlisten and progress resets to every
 * entry in array order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Achievements", menuName = "Data/Achievements Data", order = 4)]
public class AchievementsData : ScriptableObject {
    public Achievement[] achievements;

    public void ListenAchievementChanges () {
        for (int i = 0; i < achievements.Length; i++) {
            achievements[i].Listen ();
        }
    }

    public void UnlistenAchievementChanges () {
        for (int i = 0; i < achievements.Length; i++) {
            achievements[i].Unlisten ();
        }
    }

    /// <summary>
    /// Clears Completed and Value but leaves GiveRewardToPlayer as it was. ClearInfo does the same.
    /// </summary>
    public void ResetAchievements () {
        for (int i = 0; i < achievements.Length; i++) {
            achievements[i].info.Completed = false;
            achievements[i].info.Value = 0;
        }
    }

    internal void ClearInfo () {
        for (int i = 0; i < achievements.Length; i++) {
            achievements[i].info.Completed = false;
            achievements[i].info.Value = 0;
        }
    }
}
