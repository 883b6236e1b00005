/*
 * Sets up a creature quest when enabled while parent is active: an animal and a place are picked
 * independently at random, the animal is moved onto the place, both are activated, and the current
 * task points at the place. EndQuest deactivates the parent, the animal and the place. Both lists
 * need at least one entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomUnitInRandomPlace : MonoBehaviour 
{
    public GameObject parent;
    public List<GameObject> animals = new List<GameObject>();
    public List<GameObject> places = new List<GameObject>();
    int animal_index;
    int place_index;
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
            // The task points at the chosen place, not at a creature found for its key.
            TaskController.Instance.pointAtFoundNPC = false;
            animal_index = UnityEngine.Random.Range(0, animals.Count);
            place_index = UnityEngine.Random.Range(0, places.Count);
            // The task's first key becomes the animal's NPC type name, with a value of 1.
            task.task_keys_values[0].task_key = animals[animal_index].GetComponent<NPCBehaviour>().npc_type.ToString();
            task.task_keys_values[0].value =1;
            task.point = places[place_index].transform;
            animals[animal_index].transform.position = task.point.position;
            animals[animal_index].SetActive(true);
            places[place_index].SetActive(true);
        }
    }

    public void EndQuest()
    {
        parent.SetActive(false);
        animals[animal_index].SetActive(false);
        places[place_index].SetActive(false);
        // After cleanup, the first key value of the task at index 42 in TaskController.tasks is
        // set back to 1.
        TaskController.Instance.tasks[42].task_keys_values[0].value =1;
    }
}
