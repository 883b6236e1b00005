/*
 * When enabled while gameParent is active, activates one random object from list and points the
 * current task at it with a 10-unit radius; EndQuest hides the parent and that object. An int
 * Random.Range excludes its upper bound, so every index can be picked, but list must not be empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectsToKill : MonoBehaviour 
{
    int chosen;
    public GameObject gameParent;
    public List<GameObject> list = new List<GameObject>();
    private Task task;

    private static RandomObjectsToKill instance;

    public static RandomObjectsToKill Instance
    { 
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RandomObjectsToKill>();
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
            task.radius = 10;
        }
    }

    public void EndQuest()
    {
        gameParent.SetActive(false);
        list[chosen].SetActive(false);
    }
}
