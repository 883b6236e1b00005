using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectsToKill : MonoBehaviour 
{
    int rnd1;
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
        // An inactive parent skips setup, so EndQuest would then use an index that was never
        // chosen.
        if (gameParent.active)
        {
            task = TaskController.Instance.current_task;
            // One target is picked at random; the list must not be empty or indexing throws.
            rnd1 = UnityEngine.Random.Range(0, list.Count);
            list[rnd1].SetActive(true);
            task.point = list[rnd1].transform;
            // The kill target uses a tighter 10-unit radius than the reach quests.
            task.radius = 10;
        }
    }

    public void EndQuest()
    {
        gameParent.SetActive(false);
        list[rnd1].SetActive(false);
    }
}
