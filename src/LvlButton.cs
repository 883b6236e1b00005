using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level select button; its Image, on the same object, shows whether the level is open.
/// </summary>
public class LvlButton : MonoBehaviour
{
    public Button btn;
    public Text label;

    /// <summary>
    /// Shows the level number (and names the button after it); a click makes it the mission to
    /// play and then calls onClick.
    /// </summary>
    public void Set(int level, System.Action onClick)
    {
        name = "Level" + level;
        label.text = level.ToString();
        btn.onClick.AddListener(() =>
        {
            StaticData.MissionLevel = level;
            onClick();
        });
    }
}
