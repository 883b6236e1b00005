/*
 * Lets the player earn gold from a rewarded video. Clicking the button asks GMHZ_Show for the
 * video, and when the video completes this adds 50 gold to StaticData, saves it and refreshes the
 * label. The completion handler is subscribed in OnEnable and removed in OnDisable. Update copies
 * ad availability into the button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnButton : MonoBehaviour
{
    public Text moneyText;
    public Button earnButton;

    public GameObject spinPamel;
    
    void Start()
    {
        
    }

    private void ChangeMoneyText(int newVal)
    {
        moneyText.text = StaticData.GoldCurrent.ToString();
    }

    private void GiveReward()
    {
        if(spinPamel.activeInHierarchy)
        {
            return;
        }
        Debug.Log("GiveReward");
        StaticData.AddGold(50);
        moneyText.text = StaticData.GoldCurrent.ToString();
        StaticData.Save();
        StaticData.Load();
    }

    private void OnEnable()
    {
        // Listeners are cleared first, so repeated enables leave one click handler.
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButtonHandler);
        GMHZ_Show.IncentivizedComplited += GiveReward;
        ChangeMoneyText(StaticData.GoldCurrent);
    }

    public void offFuck()
    {
        
    }

    private void OnDisable()
    {
        GMHZ_Show.IncentivizedComplited -= GiveReward;
    }
    
    public void EarnButtonHandler()
    {
        GMHZ_Show.Instance.ShowIncentivized();
    }
    
    

    void Update()
    {
        earnButton.interactable = GMHZ_Show.IncentivizedAvailable;
    }
    
    
}
