/*
 * Runs a two-sided NPC fight that starts the first time the player comes within
 * canMoveWhenPlayerCloserThan. Update checks the distance until InitBattle has run once.
 * InitBattle sends each fighter against a random opponent and hooks its death so it leaves its
 * list. When a list empties, SetWinner moves the winners and losers to their end states and hands
 * the task back to the task controller. Once Start has added its handler, battleProgress sends the
 * winner of a turn against a random member of the other side.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCBattle : MonoBehaviour
{
    public delegate void BattleTurn(NPCBehaviour winner, int side);
    private static NPCBattle instance;

    public BattleTurn battleProgress;


    [SerializeField]
    public List<NPCBehaviour> side1;
    [SerializeField]
    public List<NPCBehaviour> side2;

    private bool inited;

    [SerializeField]
    private float canMoveWhenPlayerCloserThan = 100f;

    private bool PlayerIsNear
    {
        get
        {
            // Measured on every read, so PlayerController.Instance must exist whenever Update
            // runs.
            return Vector3.Distance(transform.position, PlayerController.Instance.transform.position) < canMoveWhenPlayerCloserThan;
        }
    }

    public static NPCBattle Instance
    {
        get
        {
            // Found by FindObjectOfType on first access and cached; it stays null while no
            // NPCBattle is in the scene.
            if (instance == null)
            {
                instance = FindObjectOfType<NPCBattle>();
            }
            return instance;
        }
    }

    private void Start()
    {
        battleProgress += (winner, side) =>
        {
            // A null result means the other side is empty, and then the winner gets no new target.
            NPCBehaviour c = GetRandomEnemy(side);
            if (c != null)
                winner.ToNPCBattleState(c, this, side);
        };
    }

    void Update()
    {
        if (PlayerIsNear && (!inited))
            InitBattle();

    }

    private void InitBattle()
    {
        foreach (var item in side1)
        {
            item.Init();
            // side2 must be non-empty here: for an empty list Random.Range(0, 0) returns 0, and
            // indexing with it fails.
            item.ToNPCBattleState(side2[Random.Range(0, side2.Count)], this, 1);
            item.OnDeath += obj=>
            {
                // The losing side is decided by count. A side1 of three calls SetWinner(2) on its
                // third death.
                side1.Remove(obj);
                if (side1.Count == 0)
                    SetWinner(2);
            };
        }
        foreach (var item in side2)
        {
            item.Init();
            item.ToNPCBattleState(side1[Random.Range(0, side1.Count)], this, 2);
            item.OnDeath += obj =>
            {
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
                // Integer Random.Range excludes the upper bound, so a Count of 3 yields index 0, 1
                // or 2.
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
        // The task is switched to Reach before any state change, and CheckForReach runs after both
        // loops, so the check runs with the new requirement in place.
        MainConroller.Instance.task_controller.current_task.action_req = TaskAction.Reach;
        switch (side)
        {
            case 1:
                foreach (var item in side1)
                {
                    // Only Enemy-typed winners go to battle state; the other winners and every
                    // loser return to simple state.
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
}
