/// <summary>
/// What one round of play gathered: seconds played, perfect hits and revives.
/// </summary>
public class PlayerGameInfo
{
    public int TimeInGame;
    public int PerfectCount;
    public int Revive;
}
