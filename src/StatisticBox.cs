using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character menu's statistics: how many companions are in the herd and how many babies were
/// bred, read afresh from StaticData at each call.
/// </summary>
public class StatisticBox : MonoBehaviour
{
    public Text herdText;
    public Text breedText;

    public void AddToHerd()
    {
        herdText.text = StaticData.ally_info.AllyCount.ToString();
    }

    public void AddToBreed()
    {
        breedText.text = StaticData.ally_info.ChildCount.ToString();
    }
}
