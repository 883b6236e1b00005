/*
 * Drives the fortune-wheel panel and its result popups. The wheel button opens the panel and
 * resets itemNumber. The spin button disables itself, subscribes to the video outcome and requests
 * a rewarded video. A completed video runs ActivateSpin, which locks the close button and starts
 * SpinWheel. When the wheel stops, SpinCompleted re-enables closing, restarts the ad poll, shows
 * the win or lose popup and drops both subscriptions, and AddMoney credits the prize. An
 * incomplete video runs InitSpin, which keeps the panel open for another try.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.Rewards
{
    public class RewardSpinUIHandler : MonoBehaviour
    {
        [Header("Кнопка колеса фортуны")]
        public Button spinWheelBtn;

        [Header("Деньги")]
        public Text moneyText;
        public Text moneyText1;


        [Header("Кнопка вращения")]
        public Button spinBtn;

        [Header("Главная панель")]
        public GameObject panel;

        [Header("Окно выигрыша")]
        public GameObject popupWin;
        public Button closeWinButton;
        public Text textTitle;
        public Text textCount;
        public string[] formatTitle;

        [Header("Окно проигрыша")]
        public GameObject popupLose;
        public Button closeLoseButton;

        [Header("Звук монет")]
        public AudioSource soundCoins;

        [Header("Кнопка закрыть")]
        public Button closeButton;

        private static RewardSpinUIHandler _instance;

        public static RewardSpinUIHandler Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<RewardSpinUIHandler>();
                return _instance;
            }
            // Assigned by RewardSpinScript.Start, so the configured handler takes precedence over
            // what FindObjectOfType would find.
            set
            {
                _instance = value;
            }
        }

        public void Init()
        {
            moneyText.text = RewardSpinScript.instance.Money.ToString();
            if (spinWheelBtn)
            {
                spinWheelBtn.onClick.AddListener(InitSpin);
                // Both buttons start out matching current ad availability; RewardSpinScript's poll
                // enables them later.
                spinWheelBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }

            if (spinBtn)
            {
                spinBtn.onClick.AddListener(OnClickSpin);
                spinBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }

            closeWinButton.onClick.AddListener(() => popupWin.SetActive(false));
            closeLoseButton.onClick.AddListener(() => popupLose.SetActive(false));
        }

        private void OnDestroy()
        {
            // Removes both subscriptions so the static events cannot call a destroyed handler.
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        private void InitSpin()
        {
            SetActive(true);
            RewardSpinScript.instance.StartCheckAds();
            // Until the next spin stores a slot, rewardCount reads slot 0.
            RewardSpinScript.instance.itemNumber = 0;
        }

        public void OnClickSpin()
        {
            spinBtn.interactable = false;

            // Subscribed only for this one video and removed in SpinCompleted or OnCloseClick, so
            // other rewarded videos do not spin the wheel. Removed first too: a video left unfinished
            // reopens the panel still subscribed.
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
            GMHZ_Show.IncentivizedComplited += ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited += InitSpin;
            GMHZ_Show.Instance.ShowIncentivized();
        }

        public void OnCloseClick()
        {
            SetActive(false);
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        [ContextMenu("Spin")]
        public void ActivateSpin()
        {
            // Closing stays blocked for the whole spin; SpinCompleted makes it clickable again.
            closeButton.interactable = false;

            SpinWheel.instance.StartSpin();
        }

        public void SpinCompleted()
        {
            closeButton.interactable = true;
            RewardSpinScript.instance.StartCheckAds();
            // Reads the slot that SpinWheel.RewardPlayer stored just before calling this.
            SetReward(RewardSpinScript.instance.itemNumber, RewardSpinScript.instance.rewardCount);
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }
        private void OnEnable()
        {
            moneyText.text = RewardSpinScript.instance.Money.ToString();
        }
        public void AddMoney(int count)
        {
            // RewardSpinScript.AddMoney only logs, so moneyText shows the PlayerPrefs total
            // unchanged. The credit that changes a total here is StaticData.AddGold, shown in
            // moneyText1.
            RewardSpinScript.instance.AddMoney(count);

            moneyText.text = RewardSpinScript.instance.Money.ToString();


            StaticData.AddGold(count);
            moneyText1.text = StaticData.GoldCurrent.ToString();
        }

        public void SetReward(int idItem, int count)
        {
            if (count == 0)
            {
                popupWin.SetActive(false);
                popupLose.SetActive(true);
            }
            else
            {
                int idFormat = 0;

                // Example with 8 rewards: slot 0 or an index outside 1 to 7 uses formatTitle[0],
                // and slots 1 to 7 use formatTitle[1]. In both cases count fills {0}.
                if ((idItem > 0) && (idItem < RewardSpinScript.instance.spinWheelSetup.rewardsList.Length))
                {
                    idFormat = 1;
                }

                textTitle.text = string.Format(formatTitle[idFormat], count);
                textCount.text = count.ToString();
                popupWin.SetActive(true);
                popupLose.SetActive(false);
                soundCoins.Play();
            }
        }

        public void SetActive(bool active)
        {
            if (active)
            {
                panel.SetActive(true);
            }
            else
            {
                // Closing takes two steps when a popup is open: the first call hides only the
                // popups, and a second call hides the panel.
                if (popupWin.activeSelf || popupLose.activeSelf)
                {
                    popupWin.SetActive(false);
                    popupLose.SetActive(false);
                }
                else
                {
                    panel.SetActive(false);
                }
            }
        }
    }
}
