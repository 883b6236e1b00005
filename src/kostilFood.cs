/*
 * Caps the object's local height at 20 a tenth of a second after Start and after each enable;
 * heights of 20 or less are left alone.
 */
using UnityEngine;

public class kostilFood : MonoBehaviour
{
    void Start()
    {
        Invoke("kostil", 0.1f);
    }
    private void OnEnable()
    {
        Invoke("kostil", 0.1f);


    }

    void kostil()
    {


        if (this.transform.localPosition.y > 20)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, 20f, this.transform.localPosition.z);
        }
    }
}
