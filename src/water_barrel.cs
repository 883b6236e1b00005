using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class water_barrel : MonoBehaviour
{
    public bool global_water = false;
    public int time = 30;
    public bool enable = true;
    public void Use()
    {
        // Marks the barrel used until the coroutine restores it.
        enable = false;
        StartCoroutine("wait");
    }
    /// <summary>
    /// Hides the barrel and removes the "water" tag for time seconds so it cannot be found or
    /// touched, then restores all three and marks it usable again.
    /// </summary>
    IEnumerator wait()
    {
        MeshRenderer mesh = GetComponent<MeshRenderer>();
        Collider col = GetComponent<Collider>();
        mesh.enabled = false;
        col.enabled = false;
        this.tag = "Untagged";

        yield return new WaitForSeconds(time);

        mesh.enabled = true;
        col.enabled = true;
        this.tag = "water";
        enable = true;
    }

}
