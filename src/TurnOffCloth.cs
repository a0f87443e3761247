/*
 * Switches the default kick animation's shorts cloth off when a state is entered and back on when
 * it exits, each side gated by its own public flag.
 */
using UnityEngine;

public class TurnOffCloth : StateMachineBehaviour
{
    public bool isTrunOn;
    public bool isTurnOff;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isTurnOff)
        {
            KickAnimContext currContext = GameController.instance.DefaultKickAnimController;

            currContext.ShortsCloth.enabled = false;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isTrunOn)
        {
            KickAnimContext currContext = GameController.instance.DefaultKickAnimController;

            currContext.ShortsCloth.enabled = true;

        }
    }
}
