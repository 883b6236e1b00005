using UnityEngine;

/// <summary>
/// Put on the secret dragon: the player entering its trigger has found it.
/// </summary>
public class SecretDragon : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            MainConroller.Instance.SecretDragonFound();
        }
    }
}
