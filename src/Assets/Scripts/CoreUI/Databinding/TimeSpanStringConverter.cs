using System;

namespace Assets.Scripts.CoreUI.Databinding
{
    public static class TimeSpanStringConverter
    {
        /// <summary>
        /// "hh:mm:ss", with the days in front when there are any, e.g. "2d 03:04:05".
        /// </summary>
        public static string ToCustomString(TimeSpan timeSpan)
        {
            var time = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            return timeSpan.Days > 0 ? timeSpan.Days + "d " + time : time;
        }
    }
}
