using System;
using System.Collections.Generic;

namespace Core.InitData
{
    /// <summary>
    /// The arena contest: whether it runs, its start and end (UTC), and the players kept out of it.
    /// </summary>
    public class ArenaConfig
    {
        public bool IsEnabled;
        public DateTime StartTimeUTC;
        public DateTime EndTimeUTC;
        public List<string> ExcludedPlayers = new List<string>();

        /// <summary>
        /// Days and hours while a day or more is left, e.g. "2d 05h"; else "hh:mm", with ":ss" when withSeconds.
        /// </summary>
        public static string GetArenaTimeLeft(TimeSpan timeLeft, bool withSeconds)
        {
            if (timeLeft.Days > 0)
            {
                return string.Format("{0}d {1:00}h", timeLeft.Days, timeLeft.Hours);
            }
            var time = string.Format("{0:00}:{1:00}", timeLeft.Hours, timeLeft.Minutes);
            return withSeconds ? time + string.Format(":{0:00}", timeLeft.Seconds) : time;
        }
    }
}
