// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Standard Assets):
// the virtual axes, whose values the host sets (its on-screen stick).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Stand-in only: holds the axis at that value until set again (0 releases it).</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>What the host set for that axis; 0 when unset.</summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
    }
}
