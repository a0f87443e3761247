/// <summary>
/// The two build origins: local or CI.
/// </summary>
public enum Builder
{
    LOCAL,
    CI
}
