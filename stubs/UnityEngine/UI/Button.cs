// Stand-in for UnityEngine.UI.Button: a Selectable with an onClick event. Press() is the
// stand-in's way for the host to click it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// Stand-in only: a click by the host. When the Button is enabled, interactable and its
        /// GameObject active in the hierarchy, invokes onClick and returns true; else returns false.
        /// </summary>
        public bool Press()
        {
            if (!this || !interactable || !isActiveAndEnabled) return false;
            m_OnClick.Invoke();
            return true;
        }
    }
}
