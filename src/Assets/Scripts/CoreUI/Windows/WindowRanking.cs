using System;
using System.Linq;
using Assets.Scripts.Social;
using Assets.Scripts.User;

namespace Assets.Scripts.CoreUI.Windows
{
    /// <summary>
    /// The leaderboards of every player statistic, global and friends, browsed through one client made on first show.
    /// </summary>
    public class WindowRanking : Window
    {
        public LeaderboardClient Client;

        public override void Show()
        {
            if (Client == null)
            {
                Client = new LeaderboardClient(Enum.GetValues(typeof(PlayerStatType)).Cast<PlayerStatType>().ToArray(), true);
            }
            base.Show();
        }
    }
}
