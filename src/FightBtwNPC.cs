/*
 * Stages a fight between two groups. On enable, each attacker turns to face the defender at the
 * same index. When the player enters the trigger, every fighter plays Attack and starts a
 * coroutine that rocks it back and forth along its forward axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightBtwNPC : MonoBehaviour {

    public List<GameObject> listAttack = new List<GameObject>();
    public List<GameObject> listDefend = new List<GameObject>();

    int random_1;
    int random_2;

    bool stopHitting;

    void OnEnable()
    {
        stopHitting = false;

        for (int i = 0; i < listAttack.Count; i++)
        {
            if (listDefend.Count > i)
            {
                // Attackers beyond the end of listDefend all face the last defender, and an empty
                // listDefend makes that index -1.
                listAttack[i].transform.LookAt(listDefend[i].transform);
            }
            else
            listAttack[i].transform.LookAt(listDefend[listDefend.Count - 1].transform);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            for (int i = 0; i < listAttack.Count; i++)
            {

                listAttack[i].GetComponent<NPCBehaviour>().anim.Play("Attack");
                // Each trigger entry starts another coroutine per fighter, and coroutines already
                // running keep going.
                StartCoroutine(transformAttack(listAttack[i].GetComponent<Rigidbody>(), listAttack[i].GetComponent<Transform>()));
            }


            for (int i = 0; i < listDefend.Count; i++)
            {

                listDefend[i].GetComponent<NPCBehaviour>().anim.Play("Attack");
                StartCoroutine(transformAttack(listDefend[i].GetComponent<Rigidbody>(), listDefend[i].GetComponent<Transform>()));
            }
            
        }
    }



    System.Collections.IEnumerator transformAttack(Rigidbody rb, Transform trans)
    {
        float stepDist = 20;
        float maxTimer = 1;
        // The fighters lunge until they are told to stop hitting.
        while (!stopHitting)
        {
            float timer = maxTimer;
            while (timer >= 0)
            {
                yield return null;
                timer -= Time.deltaTime;
                // Over each one-second cycle, the factor (timer - 0.5) runs from +0.5 to -0.5. The
                // fighter moves forward for the first half and back for the second, ending near
                // where it started, and with stepDist 20 its peak speed is 10 units per second.
                rb.MovePosition(trans.position + trans.forward * (timer - maxTimer / 2) * stepDist * Time.deltaTime);
            }
        }

    }
}
