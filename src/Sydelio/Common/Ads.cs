/*
 * Wraps the ad network for rewarded videos and interstitials. One flag, _isShowing, lets only one
 * ad run at a time: it is set when a show is accepted, even before a delay ends, and cleared by
 * the network's callback. While an ad shows, Time.timeScale is set to the requested speed and
 * restored afterwards to the value it had when the ad started. Rewarded video availability is
 * forwarded to EventDispatcher listeners, with the subscription made on first use.
 */
using System;
using AdNetwork;
using DG.Tweening;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// Rewarded videos and interstitials through the ad network. A reward callback runs once, and
    /// only when the video was watched to its end; the failed callback runs otherwise.
    /// </summary>
    public static class Ads
    {
        private static bool _isShowing;
        private static bool _isListening;

        public static bool HasRewardVideo()
        {
            // Listen is called here so the first availability check also starts forwarding
            // changes.
            Listen();
            return Build.IsAdsEnable && !_isShowing && AdNetworkClient.IsRewardedVideoReady;
        }

        /// <summary>
        /// delay and timeScale as for ShowInterstitial.
        /// </summary>
        public static void ShowRewardVideo(string placement, Action onCompleted = null, Action onFailed = null, float delay = 0f, float timeScale = 1f)
        {
            if (!HasRewardVideo())
            {
                Debug.Log("Ads: no reward video for " + placement);
                // A refused request answers at once through onFailed.
                if (onFailed != null) onFailed();
                return;
            }

            _isShowing = true;
            if (delay > 0f)
            {
                // The last argument makes the delay count real time, so a paused game still shows
                // the ad.
                DOVirtual.DelayedCall(delay, () => ShowReward(placement, onCompleted, onFailed, timeScale), true);
            }
            else
            {
                ShowReward(placement, onCompleted, onFailed, timeScale);
            }
        }

        private static void ShowReward(string placement, Action onCompleted, Action onFailed, float timeScale)
        {
            // The scale in force when the ad starts is saved, not the one at the request.
            float oldScale = Time.timeScale;
            Time.timeScale = timeScale;
            bool answered = false;
            AdNetworkClient.ShowRewardedVideo(placement, watched =>
            {
                // The network may report a video more than once; only the first report counts.
                if (answered) return;
                answered = true;
                _isShowing = false;
                Time.timeScale = oldScale;
                Debug.Log(string.Format("Ads: reward video {0} {1}", placement, watched ? "watched" : "skipped"));
                Analytic.Tracking.LogRewardAds(placement, watched);
                if (watched)
                {
                    if (onCompleted != null) onCompleted();
                }
                else if (onFailed != null)
                {
                    onFailed();
                }
            });
        }

        /// <summary>
        /// delay is in real seconds before the ad shows; timeScale is the game speed while it shows.
        /// Nothing shows once ads are removed.
        /// </summary>
        public static void ShowInterstitial(string placement, Action onClosed = null, float delay = 0f, float timeScale = 1f)
        {
            // IsRemoveAds is checked first, so a pending skip is used up by the next interstitial
            // request even when no ad could show; every refusal still calls onClosed.
            if (IsRemoveAds() || !Build.IsAdsEnable || _isShowing || !AdNetworkClient.IsInterstitialReady)
            {
                if (onClosed != null) onClosed();
                return;
            }

            _isShowing = true;
            if (delay > 0f)
            {
                DOVirtual.DelayedCall(delay, () => Show(placement, onClosed, timeScale), true);
            }
            else
            {
                Show(placement, onClosed, timeScale);
            }
        }

        private static void Show(string placement, Action onClosed, float timeScale)
        {
            float oldScale = Time.timeScale;
            Time.timeScale = timeScale;
            Debug.Log("Ads: interstitial " + placement);
            AdNetworkClient.ShowInterstitial(placement, () =>
            {
                _isShowing = false;
                Time.timeScale = oldScale;
                if (onClosed != null) onClosed();
            });
        }

        public static void RegisterOnRewardVideoChanged(Action<AdsEvent.OnRewardVideoChanged> listener)
        {
            Listen();
            EventDispatcher.AddListener(listener);
        }

        public static void UnRegisterOnRewardVideoChanged(Action<AdsEvent.OnRewardVideoChanged> listener)
        {
            EventDispatcher.RemoveListener(listener);
        }

        private static void Listen()
        {
            if (_isListening) return;
            _isListening = true;
            // The forwarded value is false while ads are disabled, whatever the network reports.
            AdNetworkClient.RewardedVideoAvailabilityChanged += available =>
            {
                EventDispatcher.Dispatch(new AdsEvent.OnRewardVideoChanged(available && Build.IsAdsEnable));
            };
        }

        private static bool IsRemoveAds()
        {
            // SkipNextInterstitial skips exactly one interstitial, since it is cleared as it is
            // used.
            if (GameData.IsRemoveAds) return true;
            var gameData = GameData.Instance;
            if (gameData != null && gameData.SkipNextInterstitial)
            {
                gameData.SkipNextInterstitial = false;
                return true;
            }
            return false;
        }
    }
}
