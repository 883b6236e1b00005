/*
 * While enabled, checks once a second whether the player is within range and switches the sibling
 * NPCBehaviour to battle or back to simple state. The coroutine restarts on each enable and stops
 * on disable.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NPCBehaviour))]
public class NPCAutoBattleRange : MonoBehaviour {
    /// <summary>
    /// Compared against squared distance, so a 10-unit range is set as 100.
    /// </summary>
    public float agrro_range_sqr;
    NPCBehaviour linked_npc;
    PlayerController player;
    Coroutine check_routine;
    // Use this for initialization
    void Start() {
        player = PlayerController.Instance;
    }

    void OnEnable() {
        check_routine = StartCoroutine(cr_Check());
    }
    void OnDisable() {
        if (check_routine != null)
            StopCoroutine(check_routine);
    }

    IEnumerator cr_Check() {
        var wfs = new WaitForSeconds(1f);
        linked_npc = GetComponent<NPCBehaviour>();
        while (true) {
            // Waiting before the first check gives Start, which runs after the first OnEnable,
            // time to assign player.
            yield return wfs;
            if (Vector3.SqrMagnitude(player.position - transform.position) < agrro_range_sqr) {
                linked_npc.ToBattleState();
            } else {
                linked_npc.ToSimpleState();
            }
        }
    }

}
