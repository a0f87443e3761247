/// <summary>
/// What a round reports to the server, and nested, what the server answers.
/// </summary>
public class PlayFabEndGameRequest
{
    public int Specials;
    public int Style;
    public int Bounces;
    public int LvlMulti;
    public int MaxCombo;

    public class PlayFabEndGameResponse
    {
        public PlayFabEndGameRequest Request;
        public int Experience;
        public int CoinReward;
        public int LastExperience;
        public int LastLevel;
        public int Level;
        public int Score;
    }
}
