/*
 * Earns money from a rewarded video. One frame after the video completes, reward is added to
 * RewardSpinScript's stored money, but not while the spin reward UI is open. OnEnable resets the
 * click handler and subscribes the completion handler; OnDisable and Unsubscribe remove it. Update
 * mirrors ad availability into the button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.Rewards
{
    public class EarnButton : MonoBehaviour
    {
        public Text rewardText;
        public Text moneyText;
        private Button earnButton;

        public int reward = 50;

        void Start()
        {
            // Shows the configured amount once; changing reward later does not update this label.
            rewardText.text = reward.ToString();
        }

        private void ChangeMoneyText()
        {
            moneyText.text = RewardSpinScript.instance.Money.ToString();
        }

        private void GiveReward()
        {
            StartCoroutine(GiveRewardCr());
        }

        private System.Collections.IEnumerator GiveRewardCr()
        {
            yield return null; // wait 1 cadr

            //if RewardPopup shown don't add reward
            if (RewardSpinScript.instance.rewardSpinUIHandler.gameObject.activeInHierarchy)
            {
                yield break;
            }

            // Money reads from and writes to PlayerPrefs, so this read-add-write stores the new
            // total under the money key at once.
            RewardSpinScript.instance.Money += reward;
            ChangeMoneyText();
        }

        private void OnEnable()
        {
            // Fetched in OnEnable rather than Start, because OnEnable runs before the first
            // Update, which needs the button.
            earnButton = gameObject.GetComponent<Button>();
            earnButton.onClick.RemoveAllListeners();
            earnButton.onClick.AddListener(EarnButtonHandler);
            Subscribe();
            ChangeMoneyText();
        }

        public void Subscribe()
        {
            // Public so other code can subscribe, but OnEnable already subscribes; each extra call
            // adds one more GiveReward.
            GMHZ_Show.IncentivizedComplited += GiveReward;
        }

        private void OnDisable()
        {
            GMHZ_Show.IncentivizedComplited -= GiveReward;
        }

        public void Unsubscribe()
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
}
