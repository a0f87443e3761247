/*
 * What AdManager needs from an ad platform: availability, showing a video, and the two outcome
 * events.
 */
using System;

namespace Assets.Scripts.Advertising
{
    public interface IAdProvider
    {
        event Action onVideoSuccess;
        event Action onVideoFail;
        bool IsVideoAvailable { get; }
        void ShowVideo(AdPlacement placement);
    }
}
