using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage of a boss battle difficulty: which boss (its 1-based key into Prefabs/Bosses), what
/// the kill pays, the fuel a run started here costs, and the gems that skip it (0: no skip).
/// Gifts are box kinds: 1 bad, 2 normal, 3 good.
/// </summary>
[Serializable]
public class BossBattleInfo
{
    public int BossKey;
    public int Gem;
    public int Gold;
    public List<int> Gifts = new List<int>();
    public int FuelNeed;
    public int GemSkipPrice;
}

/// <summary>
/// A difficulty's treasure for clearing all its stages: NumOfGift boxes of KindOfGift.
/// </summary>
[Serializable]
public class BossBattleModeInfo
{
    public int KindOfGift;
    public int NumOfGift;
}

[Serializable]
public class BossesEasyMode : BossBattleModeInfo
{
    public List<BossBattleInfo> BossesInfoEasyMode = new List<BossBattleInfo>();
}

[Serializable]
public class BossesMediumMode : BossBattleModeInfo
{
    public List<BossBattleInfo> BossesInfoMediumMode = new List<BossBattleInfo>();
}

[Serializable]
public class BossesHardMode : BossBattleModeInfo
{
    public List<BossBattleInfo> BossesInfoHardMode = new List<BossBattleInfo>();
}

/// <summary>
/// The boss battle's stages by difficulty, read from Resources "Datas/BossBattleData".
/// </summary>
public class BossBattleData : ScriptableObject
{
    public BossesEasyMode BossesInfoEasyMode = new BossesEasyMode();
    public BossesMediumMode BossesInfoMediumMode = new BossesMediumMode();
    public BossesHardMode BossesInfoHardMode = new BossesHardMode();
}

/// <summary>
/// The bosses' values in a boss battle of one difficulty (Datas/BossBattleEditEasy, ...Medium,
/// ...Hard), in place of the campaign's BossInfoData.
/// </summary>
public class BossBattleEditData : ScriptableObject
{
    public BossData Boss1EData = new BossData();
    public BossData Boss2EData = new BossData();
    public BossData Boss3EData = new BossData();
    public BossData Boss4EData = new BossData();
    public BossData Boss5EData = new BossData();
    public BossData Boss6EData = new BossData();
    public BossData Boss7EData = new BossData();
    public BossData Boss8EData = new BossData();
    public BossData Boss9EData = new BossData();
    public BossData Boss10EData = new BossData();
    public BossData Boss11EData = new BossData();
}
