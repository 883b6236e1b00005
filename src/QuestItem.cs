/*
 * Links a quest object to its outcome at Start: a Food reports being eaten to the task controller
 * and then destroys itself, while an NPC is initialized and its death is reported to
 * BotController.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour 
{
    void Start () 
    {
        Food food = GetComponent<Food>();
        if (food != null)
        {
            food.OnEat += (Food obj) =>
                {
                    MainConroller.Instance.task_controller.ItemEated(food);
                    Destroy(gameObject);
                };
        }
        NPCBehaviour npc = GetComponent<NPCBehaviour>();
        if (npc != null)
        {
            npc.Init();
            npc.OnDeath += (NPCBehaviour obj) =>
                {
                    BotController.Instance.OnNPCDie(npc);
                };
        }
    }
}
