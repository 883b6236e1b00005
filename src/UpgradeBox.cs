/*
 * Lists upgrade items for health, energy and hunger with the current gold, and buys upgrades.
 * IncreaseStat checks gold against the stat's price, pays it, raises the stat level, tells the
 * player controller, saves and refreshes through Show. Awake calls Init, which fills the lookup
 * dictionary and shows the box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeBox : MonoBehaviour 
{

    public UpgradeItem health;
    public UpgradeItem energy;
    public UpgradeItem hunger;
    [Space(5)]
    public Text gold;
    public Image crit;

    [Space(5)]
    Dictionary<StatType, UpgradeItem> items;

    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Builds a new dictionary on each call, so calling Init again after Awake does not throw on
    /// duplicate keys.
    /// </summary>
    public void Init()
    {
        items = new Dictionary<StatType, UpgradeItem>();
        items.Add(StatType.health, health);
        items.Add(StatType.energy, energy);
        items.Add(StatType.hunger, hunger);
        
        Show();
    }


    void Start () 
	{
        
	}

	void Update () 
	{
	
	}

    void OnEnable()
    {
       
    }

    void OnDisable()
    {
       
    }

    public void Show()
    {
        gameObject.SetActive(true);
        gold.text = StaticData.GoldCurrent.ToString();
        MainConroller.Instance.gold.text = StaticData.GoldCurrent.ToString();
        foreach (var item in items)
        {
            if(item.Key == StatType.energy)
            { 
            item.Value.SetValue(StaticData.StatLevels[item.Key], 20, StaticData.GetUpgradePrice(item.Key));
            }
            else
            {
            item.Value.SetValue(StaticData.StatLevels[item.Key], 10, StaticData.GetUpgradePrice(item.Key));
            }
        }

    }

    /// <summary>
    /// The int is cast to StatType. Gold equal to the price is enough; e.g. 100 gold and a price of
    /// 100 leaves 0.
    /// </summary>
    public void IncreaseStat(int s_type)
    {
        StatType stat = (StatType)s_type;
        if(StaticData.GoldCurrent < StaticData.GetUpgradePrice(stat))
        {
            return;
        }

        StaticData.GoldCurrent -= StaticData.GetUpgradePrice(stat);
        StaticData.StatLevels[stat]++;
        PlayerController.Instance.StatIncreased(stat);
        StaticData.Save();
        Show();
    }
}
