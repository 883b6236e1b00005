// Stand-in for UnityStandardAssets.CrossPlatformInput.MobileControlRig (Standard Assets): the
// on-screen controls; its children are the stick, shown or hidden together.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class MobileControlRig : MonoBehaviour
    {
        /// <summary>Activates or deactivates every child (the on-screen stick).</summary>
        public void ShowStick(bool show)
        {
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(show);
        }
    }
}
