/*
 * Shows a text popup that fades out and then deactivates itself. Show keeps the label opaque for
 * show_time seconds of scaled time, then sets alpha to t / flash_time while t counts down from
 * show_time. ShowTimeIndependent starts that fade at once and counts in unscaled time, so it also
 * runs while Time.timeScale is 0, and it fades the background image together with the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour 
{
    public Text label;
    public float show_time;
    public float flash_time;
    public Image imageBack;

    public void Show(string text)
    {
        // The object is activated before StartCoroutine because Unity cannot start coroutines on
        // an inactive object; stopping the earlier coroutines restarts the timer for the new text.
        gameObject.SetActive(true);
        StopAllCoroutines();
        label.text = text;
        StartCoroutine("cr_Show");
    }
    IEnumerator cr_Show()
    {
        Color col = Color.white;
        float t = show_time;
        label.color = col;
        yield return new WaitForSeconds(show_time);
        while (t>0)
        {
            yield return null;
            t -= Time.deltaTime;

            col.a = t / flash_time;
            label.color = col;
        }
        gameObject.SetActive(false);
    }

    public void ShowTimeIndependent(string text)
    {
        if (imageBack != null)
        {
            imageBack.enabled = false;
        }
        gameObject.SetActive(true);
        label.text = text;
        StopAllCoroutines();
        label.text = text;
        StartCoroutine("cr_ShowTimeIndependent");
    }
    IEnumerator cr_ShowTimeIndependent()
    {
        Color col = Color.white;
        float t = show_time;
        label.color = col;
        if (imageBack != null)
        {
            imageBack.enabled = true;
        }
        yield return null;
        while (t > 0)
        {
            yield return null;
            t -= Time.unscaledDeltaTime;

            col.a = t / flash_time;
            label.color = col;
            if (imageBack != null)
            {
                imageBack.color = col;
            }
        }
        gameObject.SetActive(false);
    }
}
