/// <summary>
/// Ball animator states; each name is also the trigger that leads to it.
/// </summary>
public enum SoccerControllerState
{
    Idle,
    Juggle,
    Bounce,
    Catch,
    Fall
}
