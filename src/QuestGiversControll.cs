/*
 * Controls the quest givers and the quest offer panel. Start sets up every giver only when
 * StaticData.MissionLevel is 0 and disables them otherwise. ShowPlane offers a random task and
 * pauses time. AcceptQuest and Deline both resume time; accepting also marks the mission free,
 * sets that task and disables the givers.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestGiversControll : MonoBehaviour
{
    public QuestGiver[] questGivers;

    public GameObject quetsPlane;
    public Text questText;

    public int maxQuest;


    private static QuestGiversControll instance = null;
    public static QuestGiversControll Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<QuestGiversControll>();
            }
            return instance;
        }
    }

    private TaskController taskController;
    private int currentQ;
    
    private void Start()
    {
        taskController = MainConroller.Instance.task_controller;
        if (StaticData.MissionLevel == 0)
        {
            foreach (var item in questGivers)
            {
                item.SetUPQGiver();
            }
        }
        else
        {
            foreach (var item in questGivers)
            {
                item.Disable();
            }
        }
    }

    public void ShowPlane()
    {
        // Integer Random.Range excludes the upper bound. With maxQuest 5 and 8 tasks, the offered
        // index is 5, 6 or 7, so tasks below maxQuest are never offered.
        currentQ = Random.Range(maxQuest, taskController.tasks.Count);
        questText.text = taskController.tasks[currentQ].description;
        // The timeScale of 0 set here is undone only by AcceptQuest or Deline.
        Time.timeScale = 0;
        quetsPlane.SetActive(true);
    }

    public void AcceptQuest()
    {
        taskController.freeMission = true;
        taskController.SetTask(currentQ);
        foreach (var item in questGivers)
        {
            item.Disable();
        }
        Time.timeScale = 1;
    }

    public void Deline()
    {
        Time.timeScale = 1;
    }

    public void ActiviteQuestGivers()
    {
        foreach (var item in questGivers)
        {
            item.SetUPQGiver();
        }
    }
}
