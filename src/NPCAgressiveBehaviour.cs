using UnityEngine;
using System.Collections;

public class NPCAgressiveBehaviour : NPCBehaviour {
    public float agrro_range_sqr;
    IEnumerator cr_Check() {
        var wfs = new WaitForSeconds(1f);
        var player = PlayerController.Instance;
        while (true) {
            yield return wfs;
            // Once a second the NPC switches state by squared distance, so the range field holds
            // the squared radius.
            if (Vector3.SqrMagnitude(player.position - transform.position) < agrro_range_sqr) {
                ToBattleState();
            } else {
                ToSimpleState();
            }
        }
    }

    /// <summary>
    /// Overrides the base Init, so the check starts whoever starts the creature.
    /// </summary>
    public override void Init() {
        base.Init();
        StartCoroutine(cr_Check());
    }
}
