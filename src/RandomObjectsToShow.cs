/*
 * Works like the other random-target quests: on enable with gameParent active, one random object
 * from list is shown and becomes the current task's point with a 20-unit radius, and an extra
 * object is shown near the player. EndQuest hides all three. list must hold at least one object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectsToShow : MonoBehaviour 
{
    int chosen;
    public GameObject gameParent;
    public List<GameObject> list = new List<GameObject>();
    private Task task;
    private static RandomObjectsToShow instance;
    public GameObject gameObject;
    public static RandomObjectsToShow Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RandomObjectsToShow>();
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

            // The gameObject field is an inspector-assigned object, not the one this component
            // sits on; it is placed 5 units up and 10 units toward world -z from the player.
            gameObject.transform.position = MainConroller.Instance.player.transform.position + new Vector3(0, 5, -10);
            gameObject.SetActive(true);
        }
    }

    public void EndQuest()
    {
        gameParent.SetActive(false);
        list[chosen].SetActive(false);
        gameObject.SetActive(false);
    }
}
