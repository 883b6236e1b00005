/*
 * On enable with gameParent active, picks a random target from list, shows it and sets it as the
 * current task's point with a 20-unit radius. EndQuest deactivates gameParent and the target
 * picked last. list needs at least one entry, because the index is drawn from 0 to Count - 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectsToReach : MonoBehaviour 
{
    int chosen;
    public GameObject gameParent;
    public List<GameObject> list = new List<GameObject>();
    private Task task;
    private static RandomObjectsToReach instance;
    public static RandomObjectsToReach Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RandomObjectsToReach>();
            }
            return instance;
        }
    }
    private void OnEnable()
    {
        if (gameParent.active)
        {
            task = TaskController.Instance.current_task;
            chosen = UnityEngine.Random.Range(0, list.Count);
            list[chosen].SetActive(true);
            task.point = list[chosen].transform;
            task.radius = 20;
        }
    }

    public void EndQuest()
    {
        gameParent.SetActive(false);
        list[chosen].SetActive(false);
    }
}
