using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship or drone as the hangar shows it: its table entry and the player's data for it, read
/// when asked so the panels show the current level and rank. Order is its index in the tables.
/// </summary>
public class AircraftDataShow : IItemShowable
{
    public EquipmentType Type;
    public int Order;

    public AircraftDataShow(EquipmentType type, int order)
    {
        Type = type;
        Order = order;
    }

    private ShipUpgradeData Data
    {
        get
        {
            return Type == EquipmentType.Ship
                ? GameData.Instance.ShipsUpgradeData.Ships[Order]
                : GameData.Instance.DronesUpgradeData.Drones[Order];
        }
    }

    private ShipDataInfor Infor
    {
        get { return GameData.Instance.CurrentAircraftData.GetAircraftInfor(Type == EquipmentType.Ship, Order); }
    }

    public bool IsSelected { get; set; }

    public CardType CardType
    {
        get { return 0; }
    }

    /// <summary>
    /// -1 while it is not owned, 0 once owned.
    /// </summary>
    public int CurrentLevel
    {
        get { return Infor.Level; }
    }

    public List<AircraftLevel> Levels
    {
        get { return Data.Levels; }
    }

    public List<Sprite> Icons
    {
        get { return Data.Icons; }
    }

    public Sprite EvolveItemIcon
    {
        get { return Data.EvolveItemIcon; }
    }

    public Sprite ClassIconShow
    {
        get { return Data.ClassIcon; }
    }

    public SpecialEvent Event
    {
        get { return Data.Event; }
    }

    public int VideoCount
    {
        get { return Data.VideoCount; }
    }

    public int VideoSeen
    {
        get { return Infor.VideoSeen; }
    }

    /// <summary>
    /// The buying price at the rank's discount, as GameData.Upgrade charges it.
    /// </summary>
    public int CoinPrice
    {
        get { return Mathf.CeilToInt(Data.CoinPrice * (1f - GameData.Instance.GetRankInfo().Discount)); }
    }

    public int GemPrice
    {
        get { return Mathf.CeilToInt(Data.GemPrice * (1f - GameData.Instance.GetRankInfo().Discount)); }
    }

    public string LevelShow
    {
        get { return CurrentLevel >= 0 ? CurrentLevel.ToString() : string.Empty; }
    }

    /// <summary>
    /// The stars are the evolve rank.
    /// </summary>
    public int NumberStarShow
    {
        get { return Infor.Rank; }
    }

    /// <summary>
    /// The frame is the rarity of the table entry.
    /// </summary>
    public int BorderShow
    {
        get { return Mathf.Max(1, Data.Star); }
    }

    public bool IsEquip
    {
        get
        {
            PlayerInfo info = GameData.Instance.PlayerInfo;
            return (Type == EquipmentType.Ship ? info.IndexShip : info.IndexDrone) == Order;
        }
    }

    public int OrderInList
    {
        get { return Order; }
    }

    public Sprite IconShow
    {
        get { return Icons.Count >= NumberStarShow ? Icons[NumberStarShow - 1] : Data.Icon; }
    }

    public string GetShortInfo
    {
        get { return GetCp(0); }
    }

    public string Info
    {
        get { return Data.Description; }
    }

    public string NameShow
    {
        get { return Data.Name; }
    }

    public string DescriptionShow
    {
        get { return Data.Description; }
    }

    public string BuyDescriptionShow
    {
        get
        {
            if (VideoCount > 0) return $"Watch {VideoCount} videos to unlock {NameShow}";
            if (Data.LevelUnlock > 0) return $"Unlocks at level {Data.LevelUnlock}, or buy it now";
            return $"Buy {NameShow} to unlock it";
        }
    }

    /// <summary>
    /// Combat power at the current level plus offset (a locked one reads level 0).
    /// </summary>
    public string GetCp(int offset)
    {
        return Data.GetBase(Mathf.Max(CurrentLevel, 0) + offset).CombatPower.ToString();
    }

    /// <summary>
    /// 0: the evolve of the current rank (its cost, and the level it caps); 1: the one after it.
    /// </summary>
    public AircraftEvolveData GetEvolveData(int offset)
    {
        List<AircraftEvolveData> datas = Data.EvolveDatas;
        return datas[Mathf.Clamp(NumberStarShow - 1 + offset, 0, datas.Count - 1)];
    }

    /// <summary>
    /// Owned, at its rank's highest level, and a rank above it exists.
    /// </summary>
    public bool CheckCanEvolve()
    {
        List<AircraftEvolveData> datas = Data.EvolveDatas;
        if (CurrentLevel < 0 || NumberStarShow >= datas.Count) return false;
        return CurrentLevel >= datas[NumberStarShow - 1].MaxLvl;
    }
}
