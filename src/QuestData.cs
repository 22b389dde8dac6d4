using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a mission or achievement counts. ExtendId narrows some of them: the boss index for
/// KillBoss, the box type for OpenBox, the star rating (offset by one) for the card quests.
/// </summary>
public enum QuestType
{
    Checkin,
    ClearLvl,
    ClearMisson,
    KillBoss,
    LuckySpin,
    OpenBox,
    [Obsolete("Daily missions no longer count play by mode")]
    PlayMode,
    CountShip,
    CountDrone,
    UpgradeShip,
    UpgradeDrone,
    CountCard,
    CountCardLvl,
    UpgradeCard,
    EndlessRound,
    EndlessRank
}

/// <summary>
/// One tier of a quest: what it asks and what it pays.
/// </summary>
[Serializable]
public class QuestInfor
{
    public string Description;
    public int Needed;
    public AllRewardType RewardType;
    public int RewardNum;
}

/// <summary>
/// A mission or achievement with its tiers; its progress sits at the same index in the
/// controller's progress list.
/// </summary>
[Serializable]
public class QuestData
{
    public QuestType Type;
    public int ExtendId = -1;
    /// <summary>
    /// True when each tier counts from zero again after its claim.
    /// </summary>
    public bool IsAddByLvl;
    public List<QuestInfor> Infor = new List<QuestInfor>();

    /// <summary>
    /// The number of tiers.
    /// </summary>
    public int Lvl
    {
        get { return Infor.Count; }
    }
}

/// <summary>
/// The actions of the first quest version (missions drawn each day, achievements with levels).
/// </summary>
public enum TypeQuest
{
    PlayGame,
    UseItem
}

[Serializable]
public class AchievementLevelInfo
{
    public int NumberNeeded;
    public int RewardGold;
    public int RewardGem;
    public int RewardFuel;
}

[Serializable]
public class AchievementInfo
{
    public TypeQuest Type;
    public List<AchievementLevelInfo> Infos = new List<AchievementLevelInfo>();
}

public class MissionData : ScriptableObject
{
    public List<MissionInfo> Infos = new List<MissionInfo>();
    public List<QuestData> Mission = new List<QuestData>();
}

public class AchievementData : ScriptableObject
{
    public List<AchievementInfo> Infos = new List<AchievementInfo>();
    public List<QuestData> Achievement = new List<QuestData>();
}
