/*
 * Holds the whole player save and the rules for changing it. The save is this object serialized
 * with JsonUtility into one PlayerPrefs string, and most mutators write it back at once; UseGold,
 * UseGem and UseItem can defer the write through isSave. Rewards of every kind enter through
 * GetAllRewardType, which passes currencies through the rank perks of WithRankPerk, puts items and
 * skip items in the lists here, and sends cards, ships and parts to other GameData stores,
 * lighting the storage badge through NotifiStorage. LoadData pads the item lists to the data
 * file's lengths.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

[Serializable]
public class EndlessInfor
{
    public int CurRank;
    public int TotalScore;
    public int BestWave;
    /// <summary>
    /// One count per endless skip item, indexed by skip item id; LoadData pads it to the number of
    /// skip items in the endless data.
    /// </summary>
    public List<int> SkipItemNumber = new List<int>();
}

[Serializable]
public class UnlockModeData
{
    public bool isUnlockEndlessMode;
    public bool isUnlocDailyMode;
    public bool isUnlockBossBattleMode;
    public bool isUnlockHalloweenMode;
    public bool hasPlayEndlessMode;
    public bool hasPlayDailyMode;
    public bool hasPlayBossBattleMode;
    public bool hasPlayHalloweenMode;
}

[Serializable]
public class CurrencyReward
{
    public int Gold;
    public int Gem;
    public int Fuel;

    /// <summary>
    /// Only gold is required; gem and fuel default to zero.
    /// </summary>
    public CurrencyReward(int gold, int gem = 0, int fuel = 0)
    {
        Gold = gold;
        Gem = gem;
        Fuel = fuel;
    }
}

/// <summary>
/// The player's save: currencies, items, progress and profile, kept as JSON under Key.
/// </summary>
[Serializable]
public class PlayerInfo
{
    const string Key = "PlayerInfo";

    /// <summary>
    /// Raised when the equipped ship, drone or card, or their levels, change: what shows them
    /// refreshes.
    /// </summary>
    public static System.Action AfterLoadData;

    public int Gold;
    public int Gem;
    public int Fuel;
    public int CurrentLp;
    public int CurrentLevel;
    public int IndexShip;
    public int IndexDrone;
    /// <summary>
    /// Counts per item index; LoadData pads it with zeros to the length of the start data's item
    /// list.
    /// </summary>
    public List<int> NumberItem = new List<int>();
    public PlayerCard Card = new PlayerCard();
    public PlayerProfile PlayerProfile = new PlayerProfile();
    public EndlessInfor PLayerEndlessInfor = new EndlessInfor();
    public int EndlessHighestScore;
    public int EndlessHighestWave;
    public int halloweenBestWave;
    public int halloweenLastPlay;
    public UnlockModeData UnlockModeData = new UnlockModeData();
    public List<string> BoughtIapPacks = new List<string>();
    public int ExtraLife;
    /// <summary>
    /// NonSerialized keeps this flag out of the JSON, so it is never saved and reads false after a
    /// load.
    /// </summary>
    [NonSerialized] public bool DebugTest;

    public void SaveData()
    {
        // The whole object is written each time, and PlayerPrefs.Save flushes it at once.
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the save back, or makes a new player with the starting values of the data file.
    /// </summary>
    public static PlayerInfo LoadData(StartItemData startData)
    {
        string json = PlayerPrefs.GetString(Key);
        PlayerInfo info;
        // A missing key reads as an empty string, which means there is no save yet.
        if (json != string.Empty)
        {
            info = JsonUtility.FromJson<PlayerInfo>(json);
        }
        else
        {
            info = new PlayerInfo();
            info.Gold = startData.StartGold;
            info.Gem = startData.StartGem;
            info.Fuel = startData.StartFuel;
            info.PlayerProfile.Name = "Player";
        }
        // Padding runs for old and new saves alike, so items or skip items added to the data after
        // a save get a zero count instead of an out-of-range index; longer lists are kept as they
        // are.
        while (info.NumberItem.Count < startData.Items.Count)
        {
            info.NumberItem.Add(0);
        }
        while (info.PLayerEndlessInfor.SkipItemNumber.Count < GameData.Instance.EndlessData.SkipItems.Count)
        {
            info.PLayerEndlessInfor.SkipItemNumber.Add(0);
        }
        return info;
    }

    public void AddGold(int number, ChangeCurrencyArea area = ChangeCurrencyArea.None)
    {
        // The perk is applied first, so the balance and the analytics log both carry the adjusted
        // amount.
        number = WithRankPerk(number, area, true);
        Gold += number;
        SaveData();
        Analytic.Tracking.LogCurrency(number, CurrencyType.Coin, area);
    }

    /// <summary>
    /// Refuses and leaves the balance when it is short.
    /// </summary>
    public bool UseGold(int number, bool isSave = true)
    {
        // Negative amounts are refused as well, so UseGold never raises the balance; spending
        // exactly the balance is allowed and leaves zero.
        if (number < 0 || Gold < number) return false;
        Gold -= number;
        if (isSave) SaveData();
        // Analytics gets the spend as a negative amount, always with area None.
        Analytic.Tracking.LogCurrency(-number, CurrencyType.Coin, ChangeCurrencyArea.None);
        return true;
    }

    public void AddGem(int number, ChangeCurrencyArea area = ChangeCurrencyArea.None)
    {
        number = WithRankPerk(number, area, false);
        Gem += number;
        SaveData();
        Analytic.Tracking.LogCurrency(number, CurrencyType.Gem, area);
    }

    public bool UseGem(int number, bool isSave = true)
    {
        if (number < 0 || Gem < number) return false;
        Gem -= number;
        if (isSave) SaveData();
        Analytic.Tracking.LogCurrency(-number, CurrencyType.Gem, ChangeCurrencyArea.None);
        return true;
    }

    /// <summary>
    /// The rank's perks on what an area pays: a purchase adds PerchaseBonus, and of gold, a quest
    /// pays double with IsDoubleQuest and a level's coins count 1.5 times with IsDoubleCoinInCome.
    /// </summary>
    static int WithRankPerk(int number, ChangeCurrencyArea area, bool isGold)
    {
        // The checks run in order and the first match wins, so an IAP amount gets only the
        // purchase bonus. IAP 100 with a bonus of 0.2 gives 100 + 20 = 120; a quest's 50 gold with
        // double quest gives 100; 7 in-game coins with the income perk give ceil(10.5) = 11.
        RankInfo rank = GameData.Instance.GetRankInfo();
        if (area == ChangeCurrencyArea.IAP) return number + Mathf.RoundToInt(number * rank.PerchaseBonus);
        if (isGold && area == ChangeCurrencyArea.Quest && rank.IsDoubleQuest) return number * 2;
        if (isGold && area == ChangeCurrencyArea.Ingame && rank.IsDoubleCoinInCome) return Mathf.CeilToInt(number * 1.5f);
        return number;
    }

    public void AddFuel(int number)
    {
        Fuel += number;
        SaveData();
    }

    public bool CheckFuel(int number)
    {
        // Holding exactly the amount passes.
        return Fuel >= number;
    }

    public bool UseFuel(int number)
    {
        if (!CheckFuel(number)) return false;
        Fuel -= number;
        SaveData();
        return true;
    }

    public void AddLP(int number)
    {
        CurrentLp += number;
        SaveData();
    }

    public void AddExtraLife(int number)
    {
        ExtraLife += number;
        SaveData();
    }

    public int GetNumberItem(int index)
    {
        // An index outside the list counts as zero items, so CanUseItem and UseItem refuse it
        // instead of throwing.
        return index >= 0 && index < NumberItem.Count ? NumberItem[index] : 0;
    }

    public bool CanUseItem(int index)
    {
        return GetNumberItem(index) > 0;
    }

    public void AddItem(int index, int number)
    {
        if (index < 0 || index >= NumberItem.Count) return;
        NumberItem[index] += number;
        SaveData();
    }

    /// <summary>
    /// By default the decrement is not saved; it stays only in memory until some later SaveData.
    /// </summary>
    public bool UseItem(int index, bool isSave = false)
    {
        if (!CanUseItem(index)) return false;
        NumberItem[index]--;
        if (isSave) SaveData();
        return true;
    }

    public bool UseItem(ItemType type)
    {
        // The enum value is the item index, and this overload always saves.
        return UseItem((int)type, true);
    }

    public void UseEndlessSkipItem(int id, int number)
    {
        var skips = PLayerEndlessInfor.SkipItemNumber;
        // An unknown id or too few items leaves the counts unchanged, and nothing is saved.
        if (id < 0 || id >= skips.Count || skips[id] < number) return;
        skips[id] -= number;
        SaveData();
    }

    public void GetReward(TypeReward type, int number, int multi = 1)
    {
        // TypeReward converts by its numeric value, so each TypeReward must share its number with
        // the AllRewardType of the same kind; extendId -1 means no particular item.
        GetAllRewardType((AllRewardType)(int)type, -1, number * multi);
    }

    public void GetReward(CurrencyReward reward)
    {
        // Adds straight to the balances, without rank perks or analytics, and saves once.
        Gold += reward.Gold;
        Gem += reward.Gem;
        Fuel += reward.Fuel;
        SaveData();
    }

    /// <summary>
    /// Sends a reward of any kind where it is kept: currencies here, items here, cards and chests
    /// to the Inventory, ships, drones and their parts to the AircraftData. extendId picks the
    /// item, card, ship or drone.
    /// </summary>
    public void GetAllRewardType(AllRewardType type, int extendId, int number, ChangeCurrencyArea area = ChangeCurrencyArea.None)
    {
        GameData gameData = GameData.Instance;
        switch (type)
        {
            case AllRewardType.Gold:
            case AllRewardType.Coin:
                AddGold(number, area);
                break;
            case AllRewardType.Gem:
                AddGem(number, area);
                break;
            case AllRewardType.Fuel:
                AddFuel(number);
                break;
            case AllRewardType.Bullet:
            case AllRewardType.IngameItem:
                // A negative extendId falls back to item 0.
                AddItem(extendId < 0 ? 0 : extendId, number);
                NotifiStorage(AllRewardType.IngameItem, extendId < 0 ? 0 : extendId);
                break;
            case AllRewardType.SkipEndless:
                // A skip item id outside the list is ignored, with no save and no notice.
                if (extendId >= 0 && extendId < PLayerEndlessInfor.SkipItemNumber.Count)
                {
                    PLayerEndlessInfor.SkipItemNumber[extendId] += number;
                    SaveData();
                    NotifiStorage(type, extendId);
                }
                break;
            case AllRewardType.Card:
                // Each card is added as its own PlayerCard, number times.
                for (int i = 0; i < number; i++)
                {
                    gameData.Inventory.AddCard(new PlayerCard(extendId));
                }
                break;
            case AllRewardType.Ship:
                // Ships and drones ignore number; one is bought by id.
                gameData.CurrentAircraftData.BuyShip(extendId);
                break;
            case AllRewardType.Drone:
                gameData.CurrentAircraftData.BuyDrone(extendId);
                break;
            case AllRewardType.ShipPart:
                gameData.CurrentAircraftData.AddAircraftPart(true, extendId, number);
                NotifiStorage(type, extendId);
                break;
            case AllRewardType.DronePart:
                gameData.CurrentAircraftData.AddAircraftPart(false, extendId, number);
                NotifiStorage(type, extendId);
                break;
        }
    }

    /// <summary>
    /// A reward kept in the storage lights the storage badge: at once in the menu, else when the
    /// menu loads again (the notices that GamePlayState keeps until then).
    /// </summary>
    private static void NotifiStorage(AllRewardType type, int id)
    {
        var notifi = IngameNotifiController.Instance;
        // Without a ready controller the notice is queued on GamePlayState's list instead.
        if (notifi != null && notifi.CheckHasDic())
        {
            notifi.SetActiveNotifiStorage(type, id);
        }
        else
        {
            Service<Sydelio.GamePlayState>.Instance.notifiItemDatas.Add(new Sydelio.NotifiItemData { typeReward = type, id = id });
        }
    }

    public void ChangeName(string newName)
    {
        PlayerProfile.Name = newName;
        SaveData();
    }

    public void ChangeAvatar(int id)
    {
        PlayerProfile.AvatarID = id;
        SaveData();
    }

    public void ChangeFavoriteShip(int id)
    {
        PlayerProfile.FavoriteShipID = id;
        SaveData();
    }

    public bool CheckBoughtIap(string key)
    {
        return BoughtIapPacks.Contains(key);
    }

    public void AddBoughtIapPack(string key)
    {
        // A key is stored once, but the save still runs for a repeat.
        if (!BoughtIapPacks.Contains(key))
            BoughtIapPacks.Add(key);
        SaveData();
    }

    /// <summary>
    /// Keeps the best round and score of the endless run just ended.
    /// </summary>
    public void FinishEndless()
    {
        BackupData backup = GameData.Instance.BackupData;
        // Round and score are kept separately, so the best wave and the best score may come from
        // different runs; EndlessCheckBestRound then saves.
        if (backup.EndlessRound > EndlessHighestWave) EndlessHighestWave = backup.EndlessRound;
        if (backup.EndlessScore > EndlessHighestScore) EndlessHighestScore = backup.EndlessScore;
        EndlessCheckBestRound();
    }

    public void EndlessCheckBestRound()
    {
        BackupData backup = GameData.Instance.BackupData;
        if (backup.EndlessRound > PLayerEndlessInfor.BestWave) PLayerEndlessInfor.BestWave = backup.EndlessRound;
        SaveData();
    }

    public void FinishHalloween(int waves)
    {
        // The last play is always recorded, the best only when beaten.
        halloweenLastPlay = waves;
        if (waves > halloweenBestWave) halloweenBestWave = waves;
        SaveData();
    }

    public CardInfo GetCardInfo
    {
        get
        {
            // A negative card index yields null.
            if (Card.Index < 0) return null;
            CardInfo info = GameData.Instance.CardData.GetInfo(Card.Index, Card.Level, true);
            // The current exp and numeral come from the player's card, not from the data table.
            info.CurrentExp = Card.CurrentExp;
            info.Numeral = Card.Numeral;
            return info;
        }
    }
}
