using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What an endless run has earned so far, kept aside until it is claimed in the lobby. Rewards
/// are counted by EndlessRewardType: coin first.
/// </summary>
[Serializable]
public class BackupData
{
    const string Key = "BackupData";

    public List<int> EndlessReward = new List<int>();
    public int EndlessRound;
    public int EndlessScore;
    public bool EndlessIsQuitApp;
    // Gold, gems and fuel earned and not yet handed to the player.
    public List<int> Currencies = new List<int>();

    public void SaveData()
    {
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    public static BackupData LoadData()
    {
        string json = PlayerPrefs.GetString(Key);
        BackupData data = json != string.Empty ? JsonUtility.FromJson<BackupData>(json) : new BackupData();
        while (data.Currencies.Count < 3)
        {
            data.Currencies.Add(0);
        }
        while (data.EndlessReward.Count < Enum.GetValues(typeof(EndlessRewardType)).Length)
        {
            data.EndlessReward.Add(0);
        }
        return data;
    }

    public void GetEndlessReward(int type, int number)
    {
        EndlessReward[type] += number;
    }

    public bool IsHasReward()
    {
        for (int i = 0; i < EndlessReward.Count; i++)
        {
            if (EndlessReward[i] > 0) return true;
        }
        return false;
    }

    /// <summary>
    /// Marks the run as left while paused, so its rewards wait in the lobby.
    /// </summary>
    public void OnEndlessPause(bool isPause)
    {
        EndlessIsQuitApp = isPause;
        SaveData();
    }

    /// <summary>
    /// The run's rewards go to the player (coins, gems and bombs to the save, chests to the
    /// inventory) and leave the backup; the best round and score are kept. The run's round and
    /// score stay until ClearEndless.
    /// </summary>
    public void EarnEndlessReward()
    {
        EndlessIsQuitApp = false;
        PlayerInfo info = GameData.Instance.PlayerInfo;
        info.AddGold(EndlessReward[(int)EndlessRewardType.Coin], ChangeCurrencyArea.Ingame);
        info.Gem += EndlessReward[(int)EndlessRewardType.Gem];
        info.AddItem((int)ItemType.Bomb, EndlessReward[(int)EndlessRewardType.Bomb]);
        Inventory inventory = GameData.Instance.Inventory;
        inventory.AddTreasure(TreasureType.Normal, EndlessReward[(int)EndlessRewardType.NormalBox]);
        inventory.AddTreasure(TreasureType.Good, EndlessReward[(int)EndlessRewardType.GoodBox]);
        inventory.AddTreasure(TreasureType.Bad, EndlessReward[(int)EndlessRewardType.BadBox]);
        info.FinishEndless();
        for (int i = 0; i < EndlessReward.Count; i++) EndlessReward[i] = 0;
        SaveData();
    }

    /// <summary>
    /// Keeps currency earned: type 0 gold, 1 gem, 2 fuel.
    /// </summary>
    public void GetCurrency(int type, int number)
    {
        Currencies[type] += number;
        SaveData();
    }

    /// <summary>
    /// Hands the kept currencies to the player.
    /// </summary>
    public void AddCurrency()
    {
        PlayerInfo info = GameData.Instance.PlayerInfo;
        info.Gold += Currencies[0];
        info.Gem += Currencies[1];
        info.Fuel += Currencies[2];
        for (int i = 0; i < Currencies.Count; i++) Currencies[i] = 0;
        info.SaveData();
        SaveData();
    }

    public void ClearEndless()
    {
        for (int i = 0; i < EndlessReward.Count; i++) EndlessReward[i] = 0;
        EndlessRound = 0;
        EndlessScore = 0;
        SaveData();
    }
}

public enum EndlessRewardType { Coin, Gem, NormalBox, GoodBox, BadBox, Bomb }
