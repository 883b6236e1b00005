/*
 * End-of-mission reward screen. Show activates it and stores the reward. A win that isn't free
 * also plays the WinScreen animation and hides Next at the last level. AE_ShowMoney counts the
 * reward up on the label over one second, then refreshes the main gold label and pauses the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    public Text money;
    public Animator anim;
    public GameObject Next;

    private int reward;
    private float money_anim_time = 1f;


    [ContextMenu("Show")]
    public void Show(int reward, bool free)
    {
        if (!free)
        {
            gameObject.SetActive(true);
            this.reward = reward;
            anim.Play("WinScreen");
            if (StaticData.MissionLevel == StaticData.MaxLevel)
            {
                Next.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(true);
            this.reward = reward;
        }
        
    }

    public void HideStick()
    {
        MainConroller.Instance.MCR.ShowStick(false);
    }

    public void Pause()
    {
        MainConroller.Instance.Pause();
    }

    public void AE_ShowMoney()
    {
        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("cr_MoneyTick");
    }
    IEnumerator cr_MoneyTick()
    {
        float t = 0;
        float percent;
        int val_at_tick = 0;

        while (t < money_anim_time)
        {
            percent = (t / money_anim_time);
            // Example: a reward of 200 at t 0.5 shows 100. The cast truncates, so the label only
            // reaches the full reward with the exact write after the loop.
            val_at_tick = (int)(reward * percent);

            money.text = val_at_tick.ToString();

            t += Time.deltaTime;
            yield return null;
        }
        money.text = reward.ToString();

        MainConroller.Instance.gold.text = StaticData.GoldCurrent.ToString();

        yield return null;
        Pause();
    }


}
