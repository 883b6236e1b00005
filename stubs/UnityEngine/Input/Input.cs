// Stand-in for UnityEngine.Input: key presses and taps that the host queues; each is seen for
// exactly one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly object gate = new object();
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool queuedClick, clicked;

        /// <summary>Stand-in only: the key goes down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            lock (gate) queuedKeys.Add(key);
        }

        /// <summary>Stand-in only: a tap (mouse button 0 down and up) during the next frame.</summary>
        public static void Click()
        {
            lock (gate) queuedClick = true;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static bool GetMouseButtonUp(int button) { return button == 0 && clicked; }

        internal static void BeginFrame()
        {
            lock (gate)
            {
                keysDown.UnionWith(queuedKeys);
                queuedKeys.Clear();
                clicked |= queuedClick;
                queuedClick = false;
            }
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            clicked = false;
        }
    }
}
