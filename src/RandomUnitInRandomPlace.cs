using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomUnitInRandomPlace : MonoBehaviour 
{
    public GameObject parent;
    public List<GameObject> animals = new List<GameObject>();
    public List<GameObject> places = new List<GameObject>();
    int random_1;
    int random_2;
    private Task task;

    private static RandomUnitInRandomPlace instance;

    public static RandomUnitInRandomPlace Instance
    { 
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RandomUnitInRandomPlace>();
            }
            return instance;
        }
    }
    private void OnEnable()
    {
        if (parent.active)
        {
            task = TaskController.Instance.current_task;
            // The flag is cleared before the task is rewritten, so that other code does not check
            // the task while it is only half set up.
            TaskController.Instance.checkThisShit = false;
            random_1 = UnityEngine.Random.Range(0, animals.Count);
            random_2 = UnityEngine.Random.Range(0, places.Count);
            // The task key is the npc_type name of the chosen animal, and the target count is one.
            task.task_keys_values[0].task_key = animals[random_1].GetComponent<NPCBehaviour>().npc_type.ToString();
            task.task_keys_values[0].value =1;
            task.point = places[random_2].transform;
            // The animal is moved onto the chosen place before it is activated, so it appears
            // there directly.
            animals[random_1].transform.position = task.point.position;
            animals[random_1].SetActive(true);
            places[random_2].SetActive(true);
        }
    }

    public void EndQuest()
    {
        parent.SetActive(false);
        animals[random_1].SetActive(false);
        places[random_2].SetActive(false);
        // Sets the first key of task 42 back to one.
        TaskController.Instance.tasks[42].task_keys_values[0].value =1;
    }
}
