/*
 * Each state update sets the animator's playback speed from its Speed parameter; exiting the state
 * restores speed 1.
 */
using UnityEngine;

public class MotionSpeedSMB : StateMachineBehaviour 
{

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.speed = animator.GetFloat("Speed");
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.speed = 1;
    }
}
