/*
 * Reports colliders that carry an IInterractable component. Init subscribes the given enter and
 * exit callbacks. Each trigger enter or exit on this object then raises the matching event with
 * the component it found.
 */
using UnityEngine;

public class InterractableSercher : MonoBehaviour
{
    public event System.Action<IInterractable> OnObjectEnter;
    public event System.Action<IInterractable> OnObjectExit;
    public void Init(System.Action<IInterractable> OnEnter, System.Action<IInterractable> OnExit) {
        OnObjectEnter += OnEnter;
        OnObjectExit += OnExit;
    }

    void OnTriggerEnter(Collider trigger) {
        var interractable = trigger.GetComponent<IInterractable>();
        // Colliders without the component are ignored silently.
        if (interractable == null)
            return;
        if (OnObjectEnter != null)
            OnObjectEnter(interractable);
    }

    void OnTriggerExit(Collider trigger) {
        var interractable = trigger.GetComponent<IInterractable>();
        if (interractable == null)
            return;
        if (OnObjectExit != null)
            OnObjectExit(interractable);
    }
}
