/*
 * Variant of the two-sided NPC fight that spawns one fighter per side each time it is enabled and
 * can be reset through EndQuest. OnEnable picks a random template from list1 and list2, clones
 * each at the template's pose, adds the clones' NPCBehaviour to side1 and side2, and switches the
 * templates off. Update recomputes player distance every frame and runs InitBattle once. Deaths
 * raise battleFighterDied, and emptying a side calls SetWinner. EndQuest hides gameParent, clears
 * both sides, resets the flags and destroys the clones, so the next OnEnable and InitBattle start
 * from empty sides.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class NPCBattle1 : MonoBehaviour
{
    public GameObject gameParent;
    public delegate void BattleTurn(NPCBehaviour winner, int side);
    private static NPCBattle1 instance;
    public GameObject fighter1;
    public GameObject fighter2;

    public BattleTurn battleProgress;


    
    [SerializeField]
    public List<NPCBehaviour> side1;
    [SerializeField]
    public List<NPCBehaviour> side2;
    public int index1 = 0;
    public int index2 = 0;
    private bool inited;

    /// <summary>
    /// A plain field here, refreshed by Update every frame and cleared by EndQuest.
    /// </summary>
    private bool PlayerIsNear;

    [SerializeField]
    private float canMoveWhenPlayerCloserThan = 100f;
    public List<GameObject> list1 = new List<GameObject> { };
    public List<GameObject> list2 = new List<GameObject> { };

    public static NPCBattle1 Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NPCBattle1>();
            }
            return instance;
        }
    }

    private void OnEnable()
    {
        // Set, not added, on every enable, so an enable-disable cycle leaves one handler.
        battleProgress = (winner, side) =>
        {
            NPCBehaviour c = GetRandomEnemy(side);
            if (c != null)
                winner.ToNPCBattleState1(c, this, side);
            
        };
        // list1 and list2 must be non-empty; index1 and index2 are random indices into them.
        index1 = UnityEngine.Random.Range(0, list1.Count);
        index2 = UnityEngine.Random.Range(0, list2.Count);
        // A template is activated before Instantiate so its clone is created active; the template
        // is switched off again afterwards, leaving only the clones visible.
        list1[index1].SetActive(true);
        list2[index2].SetActive(true);
        fighter1 = Instantiate(list1[index1], list1[index1].transform.position, list1[index1].transform.rotation);
        fighter2 = Instantiate(list2[index2], list2[index2].transform.position, list2[index2].transform.rotation);
        // The clones are appended, so entries already set in the inspector stay in the side lists
        // alongside them.
        side1.Add(fighter1.GetComponent<NPCBehaviour>());
        side2.Add(fighter2.GetComponent<NPCBehaviour>());
        list1[index1].SetActive(false);
        list2[index2].SetActive(false);
    }

    private void Update()
    {
        // After InitBattle has run, the result matters again only once EndQuest has reset inited.
        if (Vector3.Distance(transform.position, PlayerController.Instance.transform.position) < canMoveWhenPlayerCloserThan)
        {
            PlayerIsNear = true;
        }
        else
        {
            PlayerIsNear = false;
        }
        if (PlayerIsNear && (!inited))
            InitBattle();
        Debug.Log(PlayerIsNear + " <- player is near");
    }
    
    private void InitBattle()
    {
        foreach (var item in side1)
        {
            item.Init();
            Debug.Log("Here");
            // side2 must be non-empty here, because Random.Range(0, 0) returns 0 and indexing an
            // empty list with it fails.
            item.ToNPCBattleState1(side2[Random.Range(0, side2.Count)], this, 1);
            item.OnDeath += obj =>
            {
                // Each death raises battleFighterDied on the task controller before the side is
                // checked.
                TaskController.Instance.battleFighterDied = true;

                // Example: with two fighters in side1, the second death empties the list and calls
                // SetWinner(2).
                side1.Remove(obj);
                if (side1.Count == 0)
                    SetWinner(2);
            };
        }
        foreach (var item in side2)
        {
            item.Init();
            // Reads side1 after its fighters have been initialised; both loops work on the same
            // lists that the death handlers shrink.
            item.ToNPCBattleState1(side1[Random.Range(0, side1.Count)], this, 2);
            item.OnDeath += obj =>
            {
                TaskController.Instance.battleFighterDied = true;

                side2.Remove(obj);
                if (side2.Count == 0)
                    SetWinner(1);
            };
        }
        inited = true;
    }

    public NPCBehaviour GetRandomEnemy(int yourSide)
    {
        switch (yourSide)
        {
            case 1:
                if (side2.Count != 0)
                    return side2[Random.Range(0, side2.Count)];
                else
                    return null;
            case 2:
                if (side1.Count != 0)
                    return side1[Random.Range(0, side1.Count)];
                else
                    return null;
        }
        return null;
    }

    public void SetWinner(int side)
    {

        // The task requirement is set to Reach before the states change, and CheckForReach runs
        // only after both sides are updated.
        MainConroller.Instance.task_controller.current_task.action_req = TaskAction.Reach;
        switch (side)
        {
            case 1:
                foreach (var item in side1)
                {
                    // Enemy-typed winners go to battle state; the other winners and every loser go
                    // to simple state.
                    if (item.interractale_type == InterractableType.Enemy)
                        item.ToBattleState();
                    else
                        item.ToSimpleState();
                }
                foreach (var item in side2)
                {
                    item.ToSimpleState();
                }
                break;
            case 2:
                foreach (var item in side2)
                {
                    if (item.interractale_type == InterractableType.Enemy)
                        item.ToBattleState();
                    else
                        item.ToSimpleState();
                }
                foreach (var item in side1)
                {
                    item.ToSimpleState();
                }
                break;
        }
        MainConroller.Instance.task_controller.CheckForReach();
    }

    public void EndQuest()
    {
        gameParent.SetActive(false);
        // Clearing the sides and resetting inited lets a later enable add fresh clones and run
        // InitBattle again.
        side1.Clear();
        side2.Clear();
        PlayerIsNear = false;
        inited = false;
        // The clones are reached through Instance, which is this object when it is the one
        // FindObjectOfType finds. The null checks skip the destroy when no clone exists.
        if (Instance.fighter1 != null)
        {
            Object.Destroy(Instance.fighter1);
        }
        if (Instance.fighter2 != null)
        {
            Object.Destroy(Instance.fighter2);
        }
    }
}
