/*
 * Shows a rewarded video through an IAdProvider that Awake finds on the same object. ShowVideo
 * keeps one pair of success and failure callbacks for the current request. When the provider
 * reports the outcome, only the matching callback runs.
 */
using System;

namespace Assets.Scripts.Advertising
{
    /// <summary>
    /// Shows rewarded videos through the ad provider on the same object.
    /// </summary>
    public class AdManager : Singleton<AdManager>
    {
        private IAdProvider provider;
        private Action onSuccess;
        private Action onFail;

        protected override void Awake()
        {
            base.Awake();
            provider = GetComponent<IAdProvider>();
            provider.onVideoSuccess += () => Finish(onSuccess);
            provider.onVideoFail += () => Finish(onFail);
        }

        public bool IsVideoAvailable
        {
            get { return provider.IsVideoAvailable; }
        }

        public void ShowVideo(AdPlacement placement, Action onSuccess, Action onFail)
        {
            this.onSuccess = onSuccess;
            this.onFail = onFail;
            AnalyticsManager.LogAd("Show", placement.ToString());
            provider.ShowVideo(placement);
        }

        private void Finish(Action callback)
        {
            // Both callbacks are cleared before the call, so a repeated report from the provider
            // runs nothing. A callback that starts another video keeps the new pair it sets.
            onSuccess = onFail = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
