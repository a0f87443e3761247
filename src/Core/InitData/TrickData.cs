namespace Core.InitData
{
    /// <summary>
    /// A trick and the player level that unlocks it.
    /// </summary>
    public class TrickData
    {
        public string Id;
        public int level;
    }
}
