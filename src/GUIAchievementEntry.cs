/*
 * UI row for one achievement. It exposes its two text labels and colours the background and title
 * from the achievement's save record. One of three states is chosen from Completed and
 * GiveRewardToPlayer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIAchievementEntry : MonoBehaviour {
    [SerializeField] private Text achievementText;
    [SerializeField] private Text achievementCountText;
    [SerializeField] private Image backImage;
    [SerializeField] private Button achievementButton;
    [SerializeField] private Color colorTextCompletedAchievement;
    [SerializeField] private Color colorOpenedAchievement;
    [SerializeField] private Color colorCompletedAchievement;
    [SerializeField] private Color colorClosedAchievement;
    private List<GameObject> instanceatedObjects = new List<GameObject> ();
    public string AchievementText {
        get { return achievementText.text; }
        set { achievementText.text = value; }
    }
    public string AchievementCountText {
        get { return achievementCountText.text; }
        set { achievementCountText.text = value; }
    }

    /// <summary>
    /// ColorBlock is a struct, so it is copied, edited and assigned back. The white disabled colour
    /// keeps the button from tinting the row while it is not interactable.
    /// </summary>
    public void DisableButton () {
        achievementButton.interactable = false;
        ColorBlock col = achievementButton.colors;
        col.disabledColor = Color.white;
        achievementButton.colors = col;
    }

    //Set Color for achievement or opens achievement
    public void SetAchievementState (Achievement achievement) {
        // Completed with GiveRewardToPlayer set uses the opened colours, and completed without it
        // uses the completed background. Anything else is shown as closed. Both non-opened states
        // use white text.
        if (achievement.info.Completed && achievement.info.GiveRewardToPlayer) {
            backImage.color = colorOpenedAchievement;
            achievementText.color = colorTextCompletedAchievement;
        } else if (achievement.info.Completed) {
            backImage.color = colorCompletedAchievement;
            achievementText.color = Color.white;
        } else {
            backImage.color = colorClosedAchievement;
            achievementText.color = Color.white;
        }

        // The button can be pressed only while GiveRewardToPlayer is set.
        achievementButton.interactable = achievement.info.GiveRewardToPlayer;
        // Clearing the listeners first keeps repeated calls on a reused entry from stacking
        // handlers.
        achievementButton.onClick.RemoveAllListeners ();
        achievementButton.onClick.AddListener (delegate {
        });
    }
}
