/*
 * Achievement state for data binding. Two private flags, completed and then claimed, drive the one
 * bound property, ClaimIsVisible.
 */
using System;
using Foundation.Databinding;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// An achievement: once completed its reward can be claimed, once. Both changes are also announced to every listener.
    /// </summary>
    public class Achievement : ObservableObject
    {
        public static event Action<Achievement> ReadyToClaim;
        public static event Action<Achievement> Claimed;

        public string Id;
        private bool completed;
        private bool claimed;

        public bool ClaimIsVisible
        {
            get { return completed && !claimed; }
        }

        public void Complete()
        {
            // Completing twice is ignored, so ReadyToClaim fires at most once for each
            // achievement.
            if (completed)
            {
                return;
            }
            completed = true;
            // The bound property is notified before the static event, so bound views update before
            // listeners react.
            NotifyProperty("ClaimIsVisible", ClaimIsVisible);
            if (ReadyToClaim != null)
            {
                ReadyToClaim(this);
            }
        }

        public void Claim()
        {
            // Claim works only between Complete and the first Claim; claiming before completion,
            // or a second time, does nothing.
            if (!ClaimIsVisible)
            {
                return;
            }
            claimed = true;
            NotifyProperty("ClaimIsVisible", ClaimIsVisible);
            if (Claimed != null)
            {
                Claimed(this);
            }
        }
    }
}
