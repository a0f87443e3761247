/// <summary>
/// Five tutorial steps, and the profile settings hold one hint for each.
/// </summary>
public enum TutorialState
{
    FocusMode,
    NormalCircle,
    PerfectCircle,
    Revival,
    TrickMode
}
