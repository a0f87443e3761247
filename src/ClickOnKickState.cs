/// <summary>
/// Timing of the click-before-kick window, in seconds.
/// </summary>
public class ClickOnKickState
{
    public const float ClickBeforeKickAvailabilityTime = 0.6f;
    public const float ClickBeforeKickPerfect = 0.2f;
}
