/*
 * Shows a time-independent popup with an achievement's localization key whenever any achievement
 * in the shared AchievementsData completes. Start makes every achievement listen and subscribes to
 * each Completed event. OnDisable reverses both steps, and OnEnable repeats Start.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour {

    private AchievementsData achievementsData;

    private void Start () {
        // Relies on the GameDataContainer singleton having already run its Awake, which sets
        // Instance only for the first container.
        achievementsData = Singleton<GameDataContainer>.Instance.achievements;
        achievementsData.ListenAchievementChanges ();

        for (int i = 0; i < achievementsData.achievements.Length; i++) {
            achievementsData.achievements[i].Completed += AchievementController_Completed;
        }
    }

    private void AchievementController_Completed (Achievement achievement) {
        ShowAchievement (achievement.sprite, achievement.localizationKeyName);
    }

    private void ShowAchievement (Sprite sprite, string name) {

        // Without a MainConroller in the scene, the completion is counted but not shown.
        if (MainConroller.Instance != null) {
            MainConroller.Instance.popup2.ShowTimeIndependent (name);
        }
    }

    private void OnEnable () {
        // Enabled again after Start: redoes what OnDisable undid.
        if (achievementsData != null) {
            Start ();
        }
    }

    private void OnDisable () {
        // Undoes both steps from Start; OnEnable redoes them.
        achievementsData.UnlistenAchievementChanges ();
        for (int i = 0; i < achievementsData.achievements.Length; i++) {
            achievementsData.achievements[i].Completed -= AchievementController_Completed;
        }
    }
}
