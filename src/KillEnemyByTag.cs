/*
 * When enabled while gameParent is active, sets up a random kill task. It picks a creature name
 * and a count of one or two and writes them into the first key of TaskController's current task.
 * EndQuest hides gameParent and copies the count into the first key of task 41.
 */
using UnityEngine;

public class KillEnemyByTag : MonoBehaviour {
    
    /// <summary>
    /// Member names become task keys through ToString, so renaming a member changes the key that
    /// gets written.
    /// </summary>
    enum NPCText {
        Fish_Clown, 
        Eel, 
        Garfish, 
        Gruper, 
        Tuna, 
        Turtle, 
        Shark, 
        Whale, 
        Orca
    }
    NPCText type;
    int count;

    public GameObject gameParent;
    
    static KillEnemyByTag instance;

    public static KillEnemyByTag Instance {
        get { if (instance == null)
                instance = FindObjectOfType<KillEnemyByTag>();
            return instance; }
    }

    private void OnEnable() {
        if (gameParent.active == true)
        {
            // Random.Range with ints excludes the upper bound: count is 1 or 2 and type is any of
            // the first eight entries, never Orca.
            count = Random.Range(1, 3);
            type = (NPCText)Random.Range(0, 8);
            TaskController.Instance.pointAtFoundNPC = true;
            TaskController.Instance.current_task.task_keys_values[0].task_key = type.ToString();
            TaskController.Instance.current_task.task_keys_values[0].value = count;
        }
    }

    public void EndQuest()
    {
        gameParent.SetActive(false);
        TaskController.Instance.tasks[41].task_keys_values[0].value = count;
    }
}
