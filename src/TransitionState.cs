/*
 * A serializable entry pairing a ball state with a weight and a ToConfirm flag.
 */
using System;

[Serializable]
public class TransitionState
{
    public SoccerControllerState State;
    public int Weight;
    public bool ToConfirm;
}
