/*
 * Calls setPointAtFoundNPC(false) on the task controller once, when this object starts.
 */
using UnityEngine;

public class emptymind : MonoBehaviour
{

    private void Start()
    {
        TaskController.Instance.setPointAtFoundNPC(false);
    }
}
