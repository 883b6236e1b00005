/*
 * Mission panel. SetProgress shows "now/req" and sets the slider's range to req, while
 * HideProgress blanks only the count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour
{
    public Text task;
    public Text progress;
    public Slider slider;

    public void SetText(string text) {
        task.text = text;
    }

    public void SetProgress(int now, int req) {
        progress.text = string.Format("{0}/{1}",now.ToString(),req.ToString());
        slider.maxValue = req;
        slider.value = now;
    }

    public void HideProgress() {
        progress.text = string.Empty;
    }
}
