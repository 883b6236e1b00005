/*
 * Controls the game scene and is reached through a lazily found Instance. Awake sets up
 * StaticData, the pool, spawner, player, allies and tasks in that order. It then loads the task
 * for StaticData.MissionLevel and hooks up kill rewards and task completion. Completion pays the
 * task reward, saves and shows a win screen. Kills pay gold and show a floating reward, plus a
 * popup on level up. The remaining methods pause and resume through the time scale, load scenes,
 * and save StaticData when the app pauses or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainConroller : MonoBehaviour
{
    public PlayerController player;
    public MonoPull pull;
    public BotController spawn_controller;
    public TaskController task_controller;
    public PopupInfo popup;
    public PopupInfo popup2;
    public Text gold;
    public AllyController ally_controller;
    public UnityStandardAssets.CrossPlatformInput.MobileControlRig MCR;
    public WinScreen win_screen;
    public WinScreen win_free;
    public GameObject lose_screen;
    public TutorialController Tutor;
    public Transform water;
    public Text lvlText;
    public event System.Action LevelUp;
    public event System.Action SecretFoundDragon;
    public void GetFreeQuest()
    {
        
    }
    static MainConroller instance = null;
    public static MainConroller Instance {
        get { 
            if (instance == null)
                instance = FindObjectOfType<MainConroller>();
            return instance; }
    }
    public void Awake()
    {
        StaticData.Init();
        // The pool is initialised here, before RewardForKill can Pop a reward popup from it.
        pull.Init();
        spawn_controller.Init();
        spawn_controller.OnDeath += RewardForKill;
        player.Init();
        ally_controller.Init();
        task_controller.Init();
        task_controller.SetTask(StaticData.MissionLevel);
        task_controller.OnComplete += () => {
           
            // A regular mission raises HigestLevel when the level just won is the highest unlocked
            // one. A free mission instead shows win_free and loads task 0 again.
            if (!task_controller.freeMission)
            {
                
                if (StaticData.MissionLevel == 3 || StaticData.MissionLevel == 5 || StaticData.MissionLevel == 7)
                {
                    AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
                }
                
                win_screen.Show(task_controller.Current_task.reward,false);
                if (StaticData.MissionLevel == StaticData.HigestLevel)
                {
                    StaticData.HigestLevel += 1;
                }
                StaticData.AddGold(task_controller.Current_task.reward);
                StaticData.Save();
                MIBEVO_Show.Instance.ShowNow();
            }
            else
            {
                win_free.Show(task_controller.Current_task.reward,true);
                StaticData.AddGold(task_controller.Current_task.reward);
                StaticData.Save();
                MIBEVO_Show.Instance.ShowNow();
                task_controller.SetTask(0);
            }
        };
        gold.text = StaticData.GoldCurrent.ToString();

        // show_on_timer is turned on only for mission level 0.
        MIBEVO_Show.Instance.show_on_timer = StaticData.MissionLevel == 0;
        MIBEVO_Show.Instance.ShowNow();
        // The tutorial shows while the TutorialCompleted key is 0 or absent.
        var first = PlayerPrefs.GetInt("TutorialCompleted", 0);
        if (first==0)
        {
            Tutor.Show();
        }
        // The level in memory: kills and the debug panel raise it before anything is saved.
        LVLUP(StaticData.PlayerLevel);

    }

    public void LVLUP(int lvl)
    {
        lvlText.text = lvl.ToString();
        MIBEVO_Show.Instance.ShowNow();
    }
    private void RewardForKill(NPCBehaviour sender)
    {
        // The level is read before AddGold, so comparing afterwards detects a level up caused by
        // this reward.
        int level_before = StaticData.PlayerLevel;
        StaticData.AddGold(sender.reward);
        if (StaticData.PlayerLevel > level_before)
        {
            if (LevelUp != null)
                LevelUp();
            lvlText.text = StaticData.PlayerLevel.ToString();
            if(StaticData.MissionLevel == 0)
                MIBEVO_Show.Instance.ShowNow();
            popup.Show("Level UP!");
        }
        gold.text = StaticData.GoldCurrent.ToString();
        var reward_popup = pull.Pop("Popup").GetComponent<InGamePopup>();
        reward_popup.Show(player.transform.position, Color.yellow, "+"+sender.reward.ToString());
        // Moves the popup 12 units along the player's forward axis, because Translate with a
        // relative Transform uses that transform's axes.
        reward_popup.transform.Translate(0, 0, 12, player.transform);
    }

    public void Pause() {
        MCR.ShowStick(false);
        // A time scale of 0 stops motion driven by Time.deltaTime and stalls WaitForSeconds until
        // Play sets it back to 1.
        Time.timeScale = 0;
    }

    public void Play(bool showStick = true) {
        if (showStick)
            MCR.ShowStick(true);
        Time.timeScale = 1f;
    }

    public void Restart() {
        // The time scale is reset before loading so the next scene does not start frozen, and the
        // stick is left hidden.
        Play(false);
        SceneManager.LoadScene("Game");
    }

    public void Menu() {
        Play(false);
        SceneManager.LoadScene("Menu");
    }

    public void NextLevel() {
        Play(false);
        StaticData.MissionLevel++;
        StaticData.Save();
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Runs from the component's context menu in the editor. It changes MissionLevel without
    /// calling Save.
    /// </summary>
    [ContextMenu("LoadHigest")]
    public void LoadLast() {
        StaticData.MissionLevel = StaticData.HigestLevel;
        SceneManager.LoadScene("Game");
    }

    [ContextMenu("Clear")]
    void Clear() {
        // Deletes every PlayerPrefs key, including TutorialCompleted.
        PlayerPrefs.DeleteAll();
    }

    void OnApplicationPause(bool pauseStatus) {
        StaticData.Save();
    }
    void OnApplicationQuit() {
        StaticData.Save();
    }

    internal void SecretDragonFound()
    {
        if (SecretFoundDragon != null)
            SecretFoundDragon();
    }
}
