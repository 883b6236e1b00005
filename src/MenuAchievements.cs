/*
 * Achievements window. Start sizes the scroll content and wires the open and close buttons. Each
 * Open rebuilds one GUIAchievementEntry per achievement from the shared AchievementsData, so rows
 * always reflect the current save records. Start must run before Open, since it creates the row
 * list and fetches the data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MenuAchievements : MonoBehaviour {
    public GameObject achievementsMenu;
    public Transform achievementsContainer;
    public GameObject achievementEntryPrefab;
    public Button openButton;
    public Button closeButton;

    private List<GameObject> instanceatedObjects;
    private AchievementsData achievementsData;
    private const float HEIGHT_PER_ENTRY = 161;

    public void Start () {
        instanceatedObjects = new List<GameObject> ();
        achievementsData = Singleton<GameDataContainer>.Instance.achievements;

        RectTransform contentTransform = achievementsContainer.GetComponent<RectTransform> ();

        // Pushes the content's bottom edge down 161 units per achievement. For example, 10
        // achievements give an offsetMin.y of -1610, leaving room for every row.
        contentTransform.offsetMin = new Vector2 (contentTransform.offsetMin.x, achievementsData.achievements.Length * -HEIGHT_PER_ENTRY);
        openButton.onClick.AddListener (() => Open ());
        closeButton.onClick.AddListener (() => Close ());
    }

    public void Open () {
        achievementsMenu.SetActive (true);
        SetupAchievementsContainer ();
    }

    public void Close () {
        achievementsMenu.SetActive (false);
    }

    public void SetupAchievementsContainer () {
        ClearAchievementsContainers ();
        FillAchievementsContainer ();
    }

    private void FillAchievementsContainer () {
        for (int i = 0; i < instanceatedObjects.Count; i++) {
            Destroy (instanceatedObjects[i]);
        }

        instanceatedObjects.Clear ();

        Achievement[] achievements = achievementsData.achievements;
        // Descending order on bools puts true first. Rows with GiveRewardToPlayer come first, then
        // completed ones, then the rest. LINQ ordering is stable, so array order is kept within
        // each group.
        var searchedData = achievements
        .OrderByDescending (g => g.info.GiveRewardToPlayer)
        .ThenByDescending (c => c.info.Completed);

        foreach (Achievement achievement in searchedData) {
            GameObject achievementObject = Instantiate (achievementEntryPrefab, achievementsContainer, false);
            GUIAchievementEntry guiAchievement = achievementObject.GetComponent<GUIAchievementEntry> ();
            guiAchievement.AchievementText = achievement.localizationKeyName;
            // Shows progress as value over target, for example 3/10.
            guiAchievement.AchievementCountText = achievement.info.Value + "/" + achievement.RequireActionCount;
            guiAchievement.SetAchievementState (achievement);
            // Runs after SetAchievementState, so every row's button ends up non-interactable,
            // whatever state that call set.
            guiAchievement.DisableButton ();
            instanceatedObjects.Add (achievementObject);
        }
    }

    private void ClearAchievementsContainers () {
        // Destroy takes effect at the end of the frame, so the old rows still exist while the new
        // ones are being added.
        for (int i = 0; i < instanceatedObjects.Count; i++) {
            Destroy (instanceatedObjects[i]);
        }
        //инфа об объектах нам уже не нужна.
        instanceatedObjects.Clear ();
    }
}
