/*
 * Picks a follow-up animator state at random by weight on each state entry, then fires that
 * state's trigger once playback passes ExitTime. OnStateEnter clears inAction and draws nextState,
 * and OnStateUpdate skips frames while layer 0 is in a transition.
 */
using UnityEngine;

public class SoccerballStateMachineBehaviour : StateMachineBehaviour
{
    public SoccerControllerState State;
    public float ExitTime = 0.9f;
    public TransitionState[] PossibleTransitions;

    private TransitionState nextState;
    private bool inAction;

    /// <summary>
    /// Turns the weights into running totals and takes the first entry whose total reaches a random
    /// seed; with integer weights 2, 3, 5 the totals are 2, 5, 10, and a seed of 4 picks index 1.
    /// Needs at least one transition.
    /// </summary>
    private TransitionState GenerateNextState()
    {
        var PossibleTransitionsDeepCopy = PossibleTransitions.DeepClone();
        for (var i = 1; i < PossibleTransitionsDeepCopy.Length; i++)
        {
            PossibleTransitionsDeepCopy[i].Weight += PossibleTransitionsDeepCopy[i - 1].Weight;
        }
        var totalWeight = PossibleTransitionsDeepCopy[PossibleTransitionsDeepCopy.Length - 1].Weight;

        var seed = UnityEngine.Random.Range(1, totalWeight + 1);
        var chosenIndex = 0;
        for (var i = 0; i < PossibleTransitionsDeepCopy.Length; i++)
        {
            if (seed <= PossibleTransitionsDeepCopy[i].Weight)
            {
                chosenIndex = i;
                break;
            }
        }
        return PossibleTransitionsDeepCopy[chosenIndex];
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        inAction = false;
        nextState = GenerateNextState();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.IsInTransition(0))
        {
            return;
        }
        // For ToConfirm transitions the trigger is set on every update past ExitTime, with no
        // inAction check.
        if (nextState.ToConfirm)
        {
            if (stateInfo.normalizedTime > ExitTime)
            {
                animator.SetTrigger(nextState.State.ToString());
                inAction = true;
            }
        }
        else if (stateInfo.normalizedTime > ExitTime && !inAction)
        {
            animator.SetTrigger(nextState.State.ToString());
            inAction = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
