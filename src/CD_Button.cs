/*
 * Disables a button for the cooldown given to Init. A fill image drains from full to empty over
 * that time, and the button is enabled again when it reaches zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CD_Button : MonoBehaviour {

	public Button button;
	public Image fill;

	float time; 

	public void Init(float cd)
	{
		time = cd;
	}

	public void StartCD()
	{
		button.interactable = false;
		fill.enabled = true;
		fill.fillAmount = 1;
		StartCoroutine ("cr_Timer");
	}

	IEnumerator cr_Timer()
	{
		float t = time;
		while (t > 0) {
			yield return null;
			t -= Time.deltaTime;
			// The fill shows the fraction of time left, so 1.5 s left of 3 s gives 0.5.
			fill.fillAmount = t / time;
		}
		button.interactable = true;
		fill.enabled = false;
	}
}
