namespace Assets.Scripts.User
{
    /// <summary>
    /// The statistics the server keeps for each player, by name.
    /// </summary>
    public enum PlayerStatType
    {
        BestScore,
        Bounces,
        Style
    }
}
