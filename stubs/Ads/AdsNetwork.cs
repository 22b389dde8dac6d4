// Stands in for the ad network (the mediation SDK the game's Ads class shows ads through). There is no
// ad network here: a rewarded video is always ready and, once shown, closes on the next frame reported
// watched; an interstitial shows and closes on the next frame. While an ad shows, no rewarded video is
// ready; RewardedVideoAvailabilityChanged reports each change.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class AdNetworkClient
    {
        private static bool _showing;

        public static event Action<bool> RewardedVideoAvailabilityChanged;

        public static bool IsRewardedVideoReady { get { return !_showing; } }

        public static bool IsInterstitialReady { get { return !_showing; } }

        // onClosed gets true: the video was watched to its end.
        public static void ShowRewardedVideo(string placement, Action<bool> onClosed)
        {
            Show(() => { if (onClosed != null) onClosed(true); });
        }

        public static void ShowInterstitial(string placement, Action onClosed)
        {
            Show(onClosed);
        }

        static void Show(Action onClosed)
        {
            if (_showing) return;
            _showing = true;
            Raise(false);
            Action close = null;
            close = () =>
            {
                Host.Tick -= close;
                _showing = false;
                if (onClosed != null) onClosed();
                Raise(true);
            };
            Host.Tick += close;
        }

        static void Raise(bool ready)
        {
            if (RewardedVideoAvailabilityChanged != null) RewardedVideoAvailabilityChanged(ready);
        }
    }
}
