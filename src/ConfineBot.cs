/*
 * Keeps a placed bot idle until the player comes within canMoveWhenPlayerCloserThan units, then
 * sets it up once. Food then reports to the task controller and destroys itself when eaten, and an
 * NPC is initialized and passes its death to BotController.
 */
using UnityEngine;

public class ConfineBot : MonoBehaviour {

    bool init;

	public float canMoveWhenPlayerCloserThan = 100;

	void Update ()
    {
	    // The init flag makes InitBot run only once, but the distance is still measured every
	    // frame.
	    if(PlayerIsNear & !init)
        {
            InitBot();
        }
	}

    bool PlayerIsNear
    {
        get
        {
            return Vector3.Distance(transform.position, PlayerController.Instance.transform.position) < canMoveWhenPlayerCloserThan;
        }
    }

    void InitBot()
    {
        var food = GetComponent<Food>();
        if(food != null)
        {
            food.OnEat += (obj)=>
            {
                
                MainConroller.Instance.task_controller.ItemEated(food);
                Destroy(gameObject);
            };
        }

        var npc = GetComponent<NPCBehaviour>();
        if(npc != null)
        {
            npc.Init();
            npc.OnDeath += (obj) =>
            {
                BotController.Instance.OnNPCDie(npc);
            };
        }

        init = true;
    }
}
