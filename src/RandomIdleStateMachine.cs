/*
 * Whenever the animator enters this state machine, it sets an integer parameter to a randomly
 * chosen entry of stateIDs.
 */
using UnityEngine;

public class RandomIdleStateMachine : StateMachineBehaviour
{
    public string parameterName = "IdleAnimationID";

    public int[] stateIDs = new int[]
    {
        0, 1, 2
    };

    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        int random = Random.Range(0, stateIDs.Length);

        animator.SetInteger(parameterName, stateIDs[random]);
    }
}
