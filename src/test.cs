/*
 * Every second, starts a loop that prints a random value each second, then stops a loop chosen by
 * stop_via_method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class test : MonoBehaviour
{
    IEnumerator cr_print_random;

    private WaitForSeconds wfs;

    public bool stop_via_method = false;

	IEnumerator Start()
    {
        // Both the outer loop and PrintRandom yield on this same WaitForSeconds instance.
        wfs = new WaitForSeconds(1);

        cr_print_random = PrintRandom();

        while (true)
        {

            StartCoroutine(stop_via_method ? PrintRandom() : cr_print_random);

            yield return wfs;

            StopCoroutine(stop_via_method ? PrintRandom() : cr_print_random);

        }
    }

    IEnumerator PrintRandom()
    {
        while (true)
        {

            print(UnityEngine.Random.value);

            yield return wfs;

        }
    }
}
