/*
 * Acts as an ad provider with nothing to show: availability is always false, the ID is empty, and
 * each initialize, show and pause method does nothing. None of its events is raised here, so
 * subscribers never receive a callback.
 */
using System;
using Assets.Scripts.User;
using UnityEngine;

namespace Assets.Scripts.Advertising
{
    public class UnsupportedAdPlatform : MonoBehaviour, IAdProvider
    {
        public string ProviderName { get { return "Unsupported"; } }
        public event Action<bool> videoAvailability;

        public event Action videoOpened;

        public event Action videoClosed;

        public event Action onVideoSuccess;

        public event Action onVideoFail;

        public string AdID { get { return string.Empty; } }

        /// <summary>
        /// Reports no video, which matches ShowVideo doing nothing.
        /// </summary>
        public bool IsVideoAvailable { get { return false; } }

        public void Initialize(UserProfile player)
        {
        }

        public void ShowVideo(AdPlacement placement)
        {
        }

        public event Action<bool> interstitialAvailability;

        public event Action interstitialOpened;

        public event Action interstitialClosed;

        public event Action interstitialClicked;

        /// <summary>
        /// Reports no interstitial, which matches ShowInterstitial doing nothing.
        /// </summary>
        public bool IsInterstitialAvailable { get { return false; } }

        public void ShowInterstitial()
        {
        }

        public void OnGamePaused()
        {
        }

        public void OnGameResumed()
        {
        }
    }
}
