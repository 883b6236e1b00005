using UnityEngine;

/// <summary>
/// Animator state behaviour with no overrides, so it adds nothing to its state.
/// </summary>
public class AttackSquid1 : StateMachineBehaviour
{
}
