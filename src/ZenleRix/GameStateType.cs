/*
 * The game states that GameStateManager switches between, starting from MainMenu.
 */
namespace ZenleRix
{
    public enum GameStateType
    {
        MainMenu,
        BeforePlayingGameplay,
        PlayingGameplay,
        RevivingGameplay,
        FinishingGameplay
    }
}
