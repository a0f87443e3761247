using System.Collections.Generic;

namespace Core.InitData
{
    /// <summary>
    /// The title's configuration, sent by the server as title data.
    /// </summary>
    public class InitData
    {
        public GameConfig gameConfig;
        public ArenaConfig arenaData;
        public List<TrickData> tricksData = new List<TrickData>();
        public List<PromotionConfig> promotions = new List<PromotionConfig>();
        /// <summary>A new player's settings: the free items equipped, sound and music on.</summary>
        public Assets.Scripts.User.UserProfileSettings newPlayerSettings;
    }
}
