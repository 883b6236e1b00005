using System;
using VALRABEX.Utils;
using UnityEngine;


namespace VALRABEX.Plugins.DailyReward
{
	/// <summary>
	/// Daily reward script. There is one money script for all games.
	/// </summary>
	public class DailyRewardScript : MonoBehaviour
	{
		public bool showAtStart = true;
		public bool showDebugPanel = false;
		public DailyRewardUIHandler dailyRewardUIHandler;
		/// <summary>
		/// Coins for days 1 through 7, indexed by day minus one.
		/// </summary>
		public int[] dailyRewardWeek = new int[] {100,200,300,400,500,600,700};
		/// <summary>
		/// data flags
		/// </summary>
		public static bool isDailyRewardAvaliable;

		/// <summary>
		/// Set to today's date at midnight in Awake, so day differences are whole numbers.
		/// </summary>
		public DateTime now;
		private DateTime NextClaimDay;

		public int money
		{
			// Separate persistent counter; AddMoney also pays the same amount through StaticData.
			get { return PlayerPrefsEx.GetInt("money", 0); }
			set { PlayerPrefsEx.SetInt("money", value); }
		}

		public static DateTime lastDailyReward {
			get {
				// Defaults to today, so a first run counts as zero days since the last claim.
				return PlayerPrefsEx.GetDateTime ("CheckDailyReward", DateTime.Today);
			} 
			set {
				PlayerPrefsEx.SetDateTime ("CheckDailyReward",value);
			}
		}

		public static DateTime nextDailyReward {
			get {
				return lastDailyReward.AddDays (1);
			}
		}

		public static DateTime nextCountdownStart {
			get {
				return PlayerPrefsEx.GetDateTime ("nextCountdownStart", DateTime.Now);
			}
			set {
				PlayerPrefsEx.SetDateTime ("nextCountdownStart", value);
			}
		}

		public static int rewardDaysCount {
			get {
				// Values above 7 read back as 1, which starts a new week after day 7 is claimed.
				int value = PlayerPrefsEx.GetInt ("CheckDailyRewardDays", 1);
				if (value > 7) {
					value = 1;
				}
				return value;
			} 
			set {
				PlayerPrefsEx.SetInt ("CheckDailyRewardDays",value );
			}
		}

		public static bool isDailyRewardClaimed {
			get {
				return PlayerPrefsEx.GetBool ("IsDailyRewardClaimed", false);
			}
			set {
				PlayerPrefsEx.SetBool ("IsDailyRewardClaimed", value);
			}
		}

		//singleton
		private static DailyRewardScript _instance;
		public static DailyRewardScript instance
		{
			get
			{
				// Found by scene search on first access and cached.
				if (_instance == null) {
					_instance = FindObjectOfType<DailyRewardScript>();
				}
				return _instance;
			}

		}

		private void Awake () {
			now = DateTime.Today;

			if (dailyRewardUIHandler != null) {
				// Makes the handler assigned in the Inspector the shared instance before any Start
				// runs.
				DailyRewardUIHandler.instance = dailyRewardUIHandler;
			}
		}

		void Start () {
			if (showAtStart) {
				CheckAndShow();
			}

			// The debug panel only shows in development builds with the flag on.
			if (Debug.isDebugBuild && showDebugPanel) {
				DailyRewardUIHandler.instance.debugPanel.SetActive(true);
			}
		}

		public void CheckAndShow () {
			// Opens the reward UI only when a claim is possible, showing the current day.
			if (CheckDailyReward()) {
				DailyRewardUIHandler.instance.SetActive(true);
				DailyRewardUIHandler.instance.UpdateUI(rewardDaysCount);
			}
		}

		/// <summary>
		/// Decides availability from whole days since the last claim: one day after a claim opens
		/// the next day, same day depends on the claimed flag, anything else restarts at day 1.
		/// </summary>
		public bool CheckDailyReward () {
			DateTime lastClaimReward = lastDailyReward; //Досупается снаружи.
            TimeSpan timeSinceLastReward = now.Subtract(lastClaimReward); //промежуток прошедший с последеней награды и перезаходом в игру.
			int day = rewardDaysCount;


			// On day 7 or later a play-day tick is sent to MenuController, finding it in the scene
			// if needed.
			if (day>=7)	{
				if (MenuController.Instance==null){
					MenuController.Instance=FindObjectOfType<MenuController>();
				}
				MenuController.Instance.tickedDay();
			}
			

			// Exact comparison works because both dates are midnights; the flag stays set until the
			// next claim, so the reward stays available all day.
			if (timeSinceLastReward.TotalDays == 1 && isDailyRewardClaimed) {
				//если прошли сутки, а прошлое вознаграждение было выдано
				isDailyRewardAvaliable = true;
			} else if (timeSinceLastReward.TotalDays <= 0) {
				//Если не прошло сутки
				if (!isDailyRewardClaimed) {
					isDailyRewardAvaliable = true;
				} else {
					isDailyRewardAvaliable = false;
				}

			} else {
				//если пропущен день, то сброс обработки.
				day = 1;
				// Missing a day resets the streak to day 1.
				rewardDaysCount = day;
				isDailyRewardAvaliable = true;
			}

			return isDailyRewardAvaliable;
		}

		public void ApplyReward()
		{
			// Reads the day before the check, so a streak reset inside CheckDailyReward still pays
			// the old day's amount.
			int day = rewardDaysCount;
			if(CheckDailyReward()) {
				
					// For example, claiming on day 3 pays 300 and moves the count to day 4.
					AddMoney(GetRewardCount(day));
					day++;
				
				// Stores today so tomorrow is exactly one day later.
				lastDailyReward = now;
				rewardDaysCount = day;
				isDailyRewardClaimed = true;
			}
			
		}

		public void AddMoney(int count)
		{
			money += count;
			StaticData.AddGold (count);
			Debug.Log ("Добавлено "+count+" монет");
		}

		public int GetRewardCount(int day)
		{
			// Days outside 1..7 are clamped, so day 0 pays 100 and day 9 pays 700.
			return dailyRewardWeek[Mathf.Clamp(day-1,0,(dailyRewardWeek.Length-1))];
		}

		/// <summary>
		/// Returns true if player can claim daily reward
		/// </summary>
		/// <returns></returns>
		public static bool IsRewardAvailable()
		{
			// Compares against the current time, not midnight, so it becomes true at the same
			// clock time as the stored claim date.
			return GetTimeToReward().TotalSeconds <= 0;
		}

        /// <summary>
        /// True while the reward is still pending and the countdown start has passed.
        /// </summary>
        public static bool IsCountingDown () {
            return GetTimeToReward().TotalSeconds > 0 
                && GetTimeToCountdown().TotalSeconds <= 0;
		}

        public static TimeSpan GetTimeToReward() {
			return nextDailyReward.Subtract(DateTime.Now);
		}

        public static TimeSpan GetTimeToCountdown () {
            // With no stored start, the default is the current time, so the result is about zero.
            return nextCountdownStart.Subtract (DateTime.Now);
		}
	}

}
