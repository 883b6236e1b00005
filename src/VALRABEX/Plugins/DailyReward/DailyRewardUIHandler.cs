using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.DailyReward
{
    /// <summary>
    /// The daily reward window: shows the streak day and its coins; its claim button pays the
    /// reward, writes the new money and gold and closes the window.
    /// </summary>
    public class DailyRewardUIHandler : MonoBehaviour
    {
        public static DailyRewardUIHandler instance;

        public GameObject window;
        public GameObject debugPanel;
        public Text dayText;
        public Text rewardText;
        public Button claimButton;
        public Text moneyText;
        public Text moneyText1;

        private void Awake()
        {
            instance = this;
            claimButton.onClick.AddListener(Claim);
        }

        public void SetActive(bool active)
        {
            window.SetActive(active);
        }

        public void UpdateUI(int day)
        {
            dayText.text = "Day " + day;
            rewardText.text = DailyRewardScript.instance.GetRewardCount(day).ToString();
        }

        private void Claim()
        {
            DailyRewardScript.instance.ApplyReward();
            moneyText.text = DailyRewardScript.instance.money.ToString();
            moneyText1.text = StaticData.GoldCurrent.ToString();
            SetActive(false);
        }
    }
}
