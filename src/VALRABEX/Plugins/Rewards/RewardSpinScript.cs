/*
 * Central access point for the spin-wheel reward. It holds the UI handler and the wheel settings,
 * keeps money in PlayerPrefs, and records in itemNumber the slot last landed on. Start makes its
 * handler RewardSpinUIHandler.Instance, initialises it and starts polling ad availability. The
 * poll runs again when the wheel panel opens and after each spin, and it turns both wheel buttons
 * on once an ad is available.
 */
using System.Collections;
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    [System.Serializable]
    public class RewardItem
    {
        public int count;
        public int chance;
    }

    public class RewardSpinScript : MonoBehaviour
    {
        [Header("Контроллер интерфейса")]
        public RewardSpinUIHandler rewardSpinUIHandler;

        [Header("Настройки колеса")]
        public SpinWheelSetup spinWheelSetup;

        internal int itemNumber = 0;
        /// <summary>
        /// Computed on every read, so it follows itemNumber as soon as SpinWheel sets it.
        /// </summary>
        internal int rewardCount { get { return spinWheelSetup.GetReward(itemNumber); } }

        private static RewardSpinScript _instance;

        public static RewardSpinScript instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<RewardSpinScript>();
                return _instance;
            }
        }

        [Header("Реклама")]
        public float delayCheck = 1f;

        public bool AdsAvailable
        {
            get
            {
                return GMHZ_Show.IncentivizedAvailable;
            }
        }

        public int Money
        {
            // Reads 0 until a value has been stored under the money key.
            get { return PlayerPrefs.GetInt("money", 0); }
            set
            {
                PlayerPrefs.SetInt("money", value);
            }
        }

        void Awake()
        {
        }

        void Start()
        {
            if (rewardSpinUIHandler != null)
            {
                RewardSpinUIHandler.Instance = rewardSpinUIHandler;
            }

            rewardSpinUIHandler.Init();
            StartCheckAds();
        }

        public void StartCheckAds()
        {
            StartCoroutine(CheckAds());
        }

        IEnumerator CheckAds()
        {
            WaitForSecondsRealtime wfs = new WaitForSecondsRealtime(delayCheck);
            bool _available = false;
            // Checks every delayCheck real-time seconds, so it keeps running while timeScale is 0.
            // The loop ends only when ads are available, and this coroutine only ever enables the
            // buttons.
            while (!_available)
            {
                _available = AdsAvailable;
                yield return wfs;
            }

            if (rewardSpinUIHandler != null)
            {
                rewardSpinUIHandler.spinWheelBtn.interactable = _available;
                rewardSpinUIHandler.spinBtn.interactable = _available;
            }
            else
            {
                Debug.LogError("Не указан контроллер интерфейсом для колеса фортуны!");
            }

            yield return 0;
        }

        public void ApplyReward()
        {
        }

        public void AddMoney(int count)
        {
            Debug.Log(string.Format("Добавлено {0} монет", count));
        }
    }
}
