using System;
using Sydelio.Common;

/// <summary>
/// Reward videos shown from the menu: the video goes through Ads and its result goes to the
/// reward_ads log under the ads type.
/// </summary>
public static class AdsModify
{
    public static void ShowRewardVideo(string placement, string adsType, Action onCompleted, Action onFailed = null)
    {
        Ads.ShowRewardVideo(placement, () =>
        {
            Events.Log("reward_ads", Events.ParameterBuilder.Create().Add("id", adsType).Add("result", 1));
            if (onCompleted != null) onCompleted();
        }, () =>
        {
            Events.Log("reward_ads", Events.ParameterBuilder.Create().Add("id", adsType).Add("result", 0));
            if (onFailed != null) onFailed();
        });
    }
}

public enum AdsType
{
    Reset_shop
}
