/// <summary>
/// Three stages in order, Development, Beta and Release, with values 0, 1 and 2.
/// </summary>
public enum Stage
{
    Development,
    Beta,
    Release
}
