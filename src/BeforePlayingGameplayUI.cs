using UnityEngine;
using ZenleRix;

/// <summary>
/// The pre-game view: its start button starts the round.
/// </summary>
public class BeforePlayingGameplayUI : MonoBehaviour
{
    public void StartButtonOnClick()
    {
        GameStateManager.GoToState(GameStateType.PlayingGameplay);
        GameController.instance.StartKicking();
    }
}
