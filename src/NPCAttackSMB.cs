/*
 * Entering the state calls Method1 on the animator's GameObject scripts through SendMessage;
 * exiting clears any pending DamageTaken trigger.
 */
using UnityEngine;

public class NPCAttackSMB : StateMachineBehaviour 
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SendMessage("Method1");
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("DamageTaken");
    }
}
