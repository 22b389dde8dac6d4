using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss battle's state: the chosen difficulty, its stages from BossBattleData, and how many of
/// them the player has cleared (saved per difficulty). A run fights the first stage not cleared;
/// clearing the last one completes the difficulty and earns its treasure.
/// </summary>
public static class BossBattleLoader
{
    public enum BossBattleMode
    {
        Easy,
        Medium,
        Hard
    }

    private const string DataPath = "Datas/BossBattleData";
    private const string EditDataPath = "Datas/BossBattleEdit";
    private const string ModeKey = "BossBattleMode";
    private const string LevelKey = "BossBattleLevel_";

    /// <summary>
    /// Set when the player is hit in a fight, so a boss dying after that is not a win.
    /// </summary>
    public static bool IsOverMode;

    private static BossBattleData _bossBattleData;
    private static BossBattleEditData _editData;
    private static BossBattleMode _editDataMode;

    public static BossBattleData BossBattleData
    {
        get
        {
            if (_bossBattleData == null)
                _bossBattleData = Resources.Load<BossBattleData>(DataPath);
            return _bossBattleData;
        }
    }

    /// <summary>
    /// The bosses' values for the chosen difficulty.
    /// </summary>
    public static BossBattleEditData BossBattleEditData
    {
        get
        {
            if (_editData == null || _editDataMode != CurrentMode)
            {
                _editDataMode = CurrentMode;
                _editData = Resources.Load<BossBattleEditData>(EditDataPath + CurrentMode);
            }
            return _editData;
        }
    }

    public static BossBattleMode CurrentMode
    {
        get { return (BossBattleMode)PlayerPrefs.GetInt(ModeKey, 0); }
    }

    public static void SetMode(BossBattleMode mode)
    {
        PlayerPrefs.SetInt(ModeKey, (int)mode);
    }

    public static Dictionary<int, int> BossesEasyKey
    {
        get { return GetBossesKey(BossBattleMode.Easy); }
    }

    public static Dictionary<int, int> BossesMediumKey
    {
        get { return GetBossesKey(BossBattleMode.Medium); }
    }

    public static Dictionary<int, int> BossesHardKey
    {
        get { return GetBossesKey(BossBattleMode.Hard); }
    }

    /// <summary>
    /// Stage index to boss key, in stage order.
    /// </summary>
    public static Dictionary<int, int> GetBossesKey(BossBattleMode mode)
    {
        var keys = new Dictionary<int, int>();
        var bosses = GetBossesInfo(mode);
        for (int i = 0; i < bosses.Count; i++)
        {
            keys.Add(i, bosses[i].BossKey);
        }
        return keys;
    }

    public static List<BossBattleInfo> GetBossesInfo(BossBattleMode mode)
    {
        switch (mode)
        {
            case BossBattleMode.Medium:
                return BossBattleData.BossesInfoMediumMode.BossesInfoMediumMode;
            case BossBattleMode.Hard:
                return BossBattleData.BossesInfoHardMode.BossesInfoHardMode;
            default:
                return BossBattleData.BossesInfoEasyMode.BossesInfoEasyMode;
        }
    }

    private static BossBattleModeInfo GetModeInfo(BossBattleMode mode)
    {
        switch (mode)
        {
            case BossBattleMode.Medium:
                return BossBattleData.BossesInfoMediumMode;
            case BossBattleMode.Hard:
                return BossBattleData.BossesInfoHardMode;
            default:
                return BossBattleData.BossesInfoEasyMode;
        }
    }

    public static int TotalStages
    {
        get { return GetBossesInfo(CurrentMode).Count; }
    }

    public static int StagesCleared
    {
        get { return GetLevelUnlocked(); }
    }

    public static bool IsCompletedMode
    {
        get { return GetLevelUnlocked() >= TotalStages; }
    }

    /// <summary>
    /// Stages cleared in the chosen difficulty; the stage to fight has this index.
    /// </summary>
    public static int GetLevelUnlocked()
    {
        return Mathf.Min(PlayerPrefs.GetInt(LevelKey + CurrentMode, 0), TotalStages);
    }

    /// <summary>
    /// Stages cleared in a difficulty, at most realLevelCount (the stages its list shows).
    /// </summary>
    public static int GetLevelUnlockedUI(BossBattleMode mode, int realLevelCount)
    {
        return Mathf.Min(PlayerPrefs.GetInt(LevelKey + mode, 0), realLevelCount);
    }

    public static void UnlockLevel(int level)
    {
        PlayerPrefs.SetInt(LevelKey + CurrentMode, Mathf.Min(level, TotalStages));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The stage to fight; once all are cleared, the last one.
    /// </summary>
    public static BossBattleInfo GetCurrentBossInfomation()
    {
        var bosses = GetBossesInfo(CurrentMode);
        return bosses[Mathf.Min(GetLevelUnlocked(), bosses.Count - 1)];
    }

    public static int CurrentBossKey
    {
        get { return GetCurrentBossInfomation().BossKey; }
    }

    public static int GetFuelNeed()
    {
        return GetCurrentBossInfomation().FuelNeed;
    }

    public static bool AllowSkipThisBoss()
    {
        return GetCurrentBossInfomation().GemSkipPrice > 0;
    }

    /// <summary>
    /// Gems and gold the current boss pays.
    /// </summary>
    public static Tuple<int, int> GetCurrencyInABoss()
    {
        var info = GetCurrentBossInfomation();
        return new Tuple<int, int>(info.Gem, info.Gold);
    }

    public static List<int> GetGiftsInABoss()
    {
        return GetCurrentBossInfomation().Gifts;
    }

    /// <summary>
    /// The current boss's boxes by kind: bad, normal, good.
    /// </summary>
    public static Tuple<int, int, int> GetGiftsCount()
    {
        int bad = 0, normal = 0, good = 0;
        foreach (var gift in GetGiftsInABoss())
        {
            if (gift == 1) bad++;
            else if (gift == 2) normal++;
            else if (gift == 3) good++;
        }
        return new Tuple<int, int, int>(bad, normal, good);
    }

    /// <summary>
    /// The chosen difficulty's treasure, one entry (its kind) a box.
    /// </summary>
    public static List<int> GetGiftsInWinMode()
    {
        var info = GetModeInfo(CurrentMode);
        var gifts = new List<int>();
        for (int i = 0; i < info.NumOfGift; i++)
        {
            gifts.Add(info.KindOfGift);
        }
        return gifts;
    }
}
