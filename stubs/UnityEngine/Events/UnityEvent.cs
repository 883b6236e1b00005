// Stand-in for UnityEngine.Events.UnityAction and UnityEvent: a list of runtime listeners that
// Invoke calls in order. Listeners are runtime state, so a copied event starts with none.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }

        public void AddListener(UnityAction call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            Listeners.Add(call);
        }

        /// <summary>Removes every registration equal to call (same method and target).</summary>
        public void RemoveListener(UnityAction call)
        {
            Listeners.RemoveAll(l => l.Equals(call));
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        /// <summary>
        /// Calls the listeners registered when Invoke starts, in order; adding or removing during
        /// the call affects the next Invoke. An exception in one is logged and the rest still run.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in Listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
