/*
 * Moves each listed object forward and then back along its own forward axis over about 3.5
 * seconds. StartAttack starts one coroutine per object. Instance finds the component in the scene
 * on first use and caches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackInFight : MonoBehaviour
{
    private static AttackInFight instance;
    public List<GameObject> GO = new List<GameObject>();
    
    public static AttackInFight Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AttackInFight>();
            }
            return instance;
        }
    }
    public void StartAttack()
    {
        for(int i = 0; i < GO.Count; i++)
        {
            StartCoroutine(transformAttack(GO[i].GetComponent<Rigidbody>(), GO[i].GetComponent<Transform>()));
        }
            
    }
    private IEnumerator transformAttack(Rigidbody rb, Transform trans)
    {
        float stepDist = 20f;
        float maxTimer = 3.5f;
        float timer = maxTimer;
        while (timer >= 0)
        {
            yield return null;
            timer -= Time.deltaTime;
            // Speed is (timer - 1.75) * 20 units per second: about +35 at the start, 0 at the
            // midpoint and about -35 at the end. So the object advances, then retreats to near
            // where it began. Every listed object needs a Rigidbody.
            rb.MovePosition(trans.position + trans.forward * (timer - maxTimer / 2) * stepDist * Time.deltaTime);
        }
    }
}
