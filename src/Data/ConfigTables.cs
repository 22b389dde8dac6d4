using System;
using System.Collections.Generic;
using UnityEngine;

// The config tables that GameData reads from Resources/Datas, with the fields the game reads.

public class RankData : ScriptableObject
{
    public List<RankInfo> Infos = new List<RankInfo>();
}

public enum AvatarMissionType { None, DefeatBoss, BoughtVip, DefeatHalloweenBoss }

[Serializable]
public class AvatarInfor
{
    public Sprite AvatarIcon;
    public string Description;
    public AvatarMissionType Type;
    public int NumberNeeded;
}

public class AvatarData : ScriptableObject
{
    public List<AvatarInfor> AvatarInfor = new List<AvatarInfor>();
}

public class ImageData : ScriptableObject
{
    public Sprite GoldIcon;
    public Sprite GemIcon;
}

/// <summary>
/// A pack of a boost item for sale before a level: NumberItem of it for Cost gold.
/// </summary>
[Serializable]
public class ItemPackInfo
{
    public int NumberItem;
    public int Cost;
    public string Description;
    public string SubDescription;
}

[Serializable]
public class StartItemInfo
{
    public string Name;
    public string Description;
    public Sprite Icon;
    public List<ItemPackInfo> Cost = new List<ItemPackInfo>();
}

/// <summary>
/// The boost items bought before a level, and what a new player starts with.
/// </summary>
public class StartItemData : ScriptableObject
{
    public int StartGold;
    public int StartGem;
    public int StartFuel;
    public List<StartItemInfo> Items = new List<StartItemInfo>();
}

[Serializable]
public class UnlockLevelMode
{
    public Sprite Icon;
    public int LevelUnlock;
}

public class UnlockLevelModeData : ScriptableObject
{
    public UnlockLevelMode UnlockLevelEndlessMode;
    public UnlockLevelMode UnlockLevelBossBattleMode;
    public UnlockLevelMode UnlockLevelHalloweenMode;
    public UnlockLevelMode UnlockLevelTrialMode;
}

[Serializable]
public class TreasureInfor
{
    public string name;
    public int price;
    /// <summary>
    /// Weights of a slot's roll by the openings since the target card (PlayerTreasure.time): five
    /// card tiers, then coin, gem and fuel.
    /// </summary>
    public List<CardRate> lsRate = new List<CardRate>();
    /// <summary>
    /// The roll's weights in an opening that has already given the target card.
    /// </summary>
    public CardRate earnedTargetRate = new CardRate();
    /// <summary>
    /// The card tier that the chest promises, at the latest on its timeToGetTarget-th opening.
    /// </summary>
    public int target;
    public int timeToGetTarget;
    public int CoinEarned;
    public int GemEarned;
    public int FuelEarned;
}

[Serializable]
public class CardRate
{
    public List<float> Rates = new List<float>();

    public float[] ToArray()
    {
        return Rates.ToArray();
    }
}

public class TreasureData : ScriptableObject
{
    public List<TreasureInfor> lsTreasureInfor = new List<TreasureInfor>();
    public List<CardRate> lsCardRate = new List<CardRate>();
}

[Serializable]
public class SpinItem
{
    public TypeReward TypeReward;
    public int Number;
    public Sprite Icon;
    public int IconSize;
    public int Rate;
}

public class SpinData : ScriptableObject
{
    public List<SpinItem> Items = new List<SpinItem>();
    public List<SpinItem> ItemSpecial = new List<SpinItem>();
}

[Serializable]
public class EndlessSkipItem
{
    public int Wave;
    public int Score;
}

[Serializable]
public class EndlessRewardInfor
{
    public EndlessRewardType Type;
    public int Number;
    public Sprite Icon;
}

/// <summary>
/// An endless rank: reached when the total score passes NeededScore, paying its Rewards once.
/// </summary>
[Serializable]
public class EndlessRankInfor
{
    public string Title;
    public Sprite RankIcon;
    public int NeededScore;
    public List<EndlessRewardInfor> Rewards = new List<EndlessRewardInfor>();
}

/// <summary>
/// Rewards kept aside when a run clears round InRound.
/// </summary>
[Serializable]
public class EndlessRoundReward
{
    public int InRound;
    public List<EndlessRewardInfor> Infor = new List<EndlessRewardInfor>();
}

public class EndlessData : ScriptableObject
{
    public List<EndlessSkipItem> SkipItems = new List<EndlessSkipItem>();
    public List<EndlessRankInfor> RankInfor = new List<EndlessRankInfor>();
    // By EndlessRewardType.
    public List<Sprite> RewardIcons = new List<Sprite>();
    // Sorted by InRound; the last entry repeats every 15 rounds.
    public List<EndlessRoundReward> RoundRewards = new List<EndlessRoundReward>();
}

[Serializable]
public class DailyChallengeInfor
{
    public int Lvl;
    public bool IsDone;
}

[Serializable]
public class DailyChallenge
{
    public List<int> Lvls = new List<int>();
    public int Reward;
}

[Serializable]
public class DailyChallengeReward
{
    public AllRewardType Type;
    public int ExtendId;
    public int Number;
    public int Needed;
    public Sprite Icon;
}

public class DailyChallengeData : ScriptableObject
{
    public List<DailyChallenge> LsChallenge = new List<DailyChallenge>();
    public List<DailyChallengeReward> Rewards = new List<DailyChallengeReward>();

    /// <summary>
    /// A level drawn from challenge i's list.
    /// </summary>
    public int RandomLvl(int i)
    {
        List<int> lvls = LsChallenge[i].Lvls;
        return lvls[UnityEngine.Random.Range(0, lvls.Count)];
    }
}

[Serializable]
public class NewYearGift
{
    public AllRewardType Type;
    public int ExtendId;
    public int Number;
    public Sprite Icon;
}

public class NewYearData : ScriptableObject
{
    public List<NewYearGift> Gifts = new List<NewYearGift>();
}

[Serializable]
public class BlackMarketSlot
{
    public int UnlockNum;
    public int NoAdsUnlockNum;
    public List<int> InforIds = new List<int>();

    public int GetInforId()
    {
        return InforIds.Count == 0 ? 0 : InforIds[UnityEngine.Random.Range(0, InforIds.Count)];
    }
}

/// <summary>
/// An offer of the black market: Number of RewardType (ExtendId picks the item) for Price in
/// Currency.
/// </summary>
[Serializable]
public class BlackMarketInfor
{
    public AllRewardType RewardType;
    public int ExtendId;
    public int Number;
    public Sprite Icon;
    public CurrencyType Currency;
    public int Price;
}

/// <summary>
/// The market's slots, and the offers (Infors) that a slot's InforIds pick from.
/// </summary>
public class BlackMarketData : ScriptableObject
{
    public List<BlackMarketSlot> Slot = new List<BlackMarketSlot>();
    public List<BlackMarketInfor> Infors = new List<BlackMarketInfor>();
}

public class PacksItemData : ScriptableObject
{
    public List<PackItemIap> Packs = new List<PackItemIap>();
}

public class SpecialData : ScriptableObject
{
    public List<SpecialPackage> SpecialPackages = new List<SpecialPackage>();
    public List<LoyaltyPoint> LoyaltyPoints = new List<LoyaltyPoint>();
    public List<SpecialUSA> SpeciallUSA = new List<SpecialUSA>();
}

[Serializable]
public class HalloweenBuyPack
{
    public int number;
    public int price;
}

[Serializable]
public class HalloweenItemInfor
{
    public string Name;
    public Sprite Icon;
}

[Serializable]
public class HalloweenNeeded
{
    public HalloweenItemType type;
    public int number;
}

/// <summary>
/// An exchange: the pumpkins it takes (needed) and the reward it gives.
/// </summary>
[Serializable]
public class HalloweenRewardInfor
{
    public HalloweenNeeded needed = new HalloweenNeeded();
    public AllRewardType type;
    public int extendId;
    public int number;
    public Sprite icon;
}

public class HalloweenData : ScriptableObject
{
    // Candy packs bought with gems.
    public List<HalloweenBuyPack> buyPack = new List<HalloweenBuyPack>();
    // By HalloweenItemType.
    public List<HalloweenItemInfor> itemInfor = new List<HalloweenItemInfor>();
    // The exchange page's rows, in order.
    public List<HalloweenRewardInfor> rewardInfor = new List<HalloweenRewardInfor>();
}

/// <summary>
/// A boss's values: its HP, the score of the kill, and how it fires and moves.
/// </summary>
[Serializable]
public class BossData
{
    public float Hp;
    public int Score;
    public float FireRate;
    public float BulletSpeed;
    public float MoveSpeed;
}

public class BossInfoData : ScriptableObject
{
    public BossData Boss1Data = new BossData();
    public BossData Boss2Data = new BossData();
    public BossData Boss3Data = new BossData();
    public BossData Boss4Data = new BossData();
    public BossData Boss5Data = new BossData();
    public BossData Boss6Data = new BossData();
    public BossData Boss7Data = new BossData();
    public BossData Boss8Data = new BossData();
    public BossData Boss9Data = new BossData();
    public BossData Boss10Data = new BossData();
    public BossData Boss11Data = new BossData();
    public BossData Boss13Data = new BossData();
}

[Serializable]
public class EnemyData
{
    public float Hp;
    public int Score;
}

/// <summary>
/// The enemy types' values, by EnemyId.
/// </summary>
public class EnemiesData : ScriptableObject
{
    public List<EnemyData> Datas = new List<EnemyData>();
}
