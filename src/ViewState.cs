using CynoDor.TPSprototype.Core;
using UnityEngine;

/// <summary>
/// A game state that shows its view while it is the current state.
/// </summary>
public class ViewState : State
{
    public GameObject View;

    public override void Initialize(Context ctx)
    {
        base.Initialize(ctx);
        View.SetActive(true);
    }

    public override void EndState()
    {
        View.SetActive(false);
    }
}
