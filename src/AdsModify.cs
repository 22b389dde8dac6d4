using System;
using Sydelio.Common;

/// <summary>
/// Reward videos shown from the menu: the video goes through Ads, which logs its result under
/// the placement (the ads type is the callers' name for it).
/// </summary>
public static class AdsModify
{
    public static void ShowRewardVideo(string placement, string adsType, Action onCompleted, Action onFailed = null)
    {
        Ads.ShowRewardVideo(placement, onCompleted, onFailed);
    }
}

public enum AdsType
{
    Reset_shop
}
