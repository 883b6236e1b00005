/*
 * Base asset for achievements. Subclasses hook game events in Listen and count each occurrence
 * into the serialized save record info. Once the count reaches requireActionCount they call
 * AchievementCompleted, which raises Completed and pays rewardMoney as gold. Unlisten detaches the
 * hooks that Listen added.
 */
using System;
using UnityEngine;

public class Achievement : ScriptableObject {
    [Serializable]
    public class AchievementSaveData {
        [SerializeField] private bool completed;
        [SerializeField] private int value;
        [SerializeField] private bool giveRewardToPlayer;

        public AchievementSaveData () { }
        public AchievementSaveData (bool completed, int value, bool giveRewardToPlayer) {
            this.completed = completed;
            this.value = value;
            this.giveRewardToPlayer = giveRewardToPlayer;
        }

        public bool Completed {
            get { return completed; }
            set { completed = value; }
        }

        public int Value {
            get { return value; }
            set { this.value = value; }
        }

        public bool GiveRewardToPlayer {
            get { return giveRewardToPlayer; }
            set { giveRewardToPlayer = value; }
        }
    }

    public string localizationKeyName;
    public Sprite sprite;
    [SerializeField]
    public int rewardMoney;
    public AchievementSaveData info;
    [SerializeField]
    [Tooltip ("Сколько раз нужно выполнить действие")]
    protected int requireActionCount;

    public int RequireActionCount {
        get { return requireActionCount; }
    }
    public event Action<Achievement> Completed;
    /// <summary>
    /// Gold is added only after the Completed handlers have run, and only when at least one handler
    /// is subscribed. With no subscriber, the completion stays recorded in info but nothing is
    /// paid.
    /// </summary>
    protected void AchievementCompleted (Achievement achievement) {
        if (Completed != null) {
            Completed (achievement);

            StaticData.AddGold (achievement.rewardMoney);

        }
    }

    /// <summary>
    /// Raises Completed for this asset without adding any gold, unlike AchievementCompleted.
    /// </summary>
    public virtual void ApplyRewardForAchievement () {
        if (Completed != null) {
            Completed (this);
        }

    }

    public virtual void Listen () { }
    public virtual void Unlisten () { }
}
