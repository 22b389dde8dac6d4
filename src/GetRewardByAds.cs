using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Rolls one reward of Infors, with its number between MinNumber and MaxNumber, once a reward
/// video was watched. The scene's watch button calls WatchAds; the reward is granted by whoever
/// listens to OnCompletedAds and reads Result.
/// </summary>
public class GetRewardByAds : MonoBehaviour
{
    [Serializable]
    public class RewardInfor
    {
        public AllRewardType Type;
        public int ExtendId;
        public int MinNumber;
        public int MaxNumber;
        public int Number;
        public Sprite Icon;
    }

    public List<RewardInfor> Infors = new List<RewardInfor>();
    public RewardInfor Result;
    public Action OnCompletedAds;

    private void Awake()
    {
        if (Infors.Count == 0)
        {
            Infors.Add(new RewardInfor { Type = AllRewardType.Coin, MinNumber = 100, MaxNumber = 500, Icon = Resources.Load<Sprite>("Art/Coin") });
            Infors.Add(new RewardInfor { Type = AllRewardType.Gem, MinNumber = 5, MaxNumber = 20, Icon = Resources.Load<Sprite>("Art/Gem") });
            Infors.Add(new RewardInfor { Type = AllRewardType.Fuel, MinNumber = 2, MaxNumber = 10, Icon = Resources.Load<Sprite>("Art/Fuel") });
        }
    }

    public void WatchAds()
    {
        Ads.ShowRewardVideo("GiveAway", OnWatched);
    }

    private void OnWatched()
    {
        var infor = Infors[UnityEngine.Random.Range(0, Infors.Count)];
        Result = new RewardInfor
        {
            Type = infor.Type,
            ExtendId = infor.ExtendId,
            MinNumber = infor.MinNumber,
            MaxNumber = infor.MaxNumber,
            Number = UnityEngine.Random.Range(infor.MinNumber, infor.MaxNumber + 1),
            Icon = infor.Icon
        };
        if (OnCompletedAds != null) OnCompletedAds();
    }
}
