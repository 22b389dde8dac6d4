using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The player's data and the game's config tables, kept across scenes. The save is read from
/// PlayerPrefs when it wakes; the tables from Resources/Datas.
/// </summary>
public class GameData : MonoService<GameData>
{
    const string DataPath = "Datas/";
    const string DailyChallengeDayKey = "DailyChallengeDay";

    public PlayerInfo PlayerInfo;
    public Inventory Inventory;
    public AircraftData CurrentAircraftData;
    public BackupData BackupData;
    public DailyChallengeSaver DailyChallengeSaver;
    public GiveAwaySaver GiveAwaySaver;
    public BlackMarketSlotData BlackMarketSlotData;
    public UserDailyRewardInfor DailyRewardInfor;
    public VipController VipController;
    public bool isAddTreasure;

    /// <summary>
    /// The player's region; the ship shop lists the craft of every region and of this one.
    /// </summary>
    public static string Region = string.Empty;

    public ShipsUpgradeData ShipsUpgradeData;
    public DronesUpgradeData DronesUpgradeData;
    public CardData CardData;
    public RankData RankData;
    public AvatarData AvatarData;
    public ImageData ImageData;
    public StartItemData StartItemData;
    public UnlockLevelModeData UnlockLevelModeData;
    public TreasureData TreasureData;
    public SpinData SpinData;
    public PackData PackData;
    public PacksItemData PacksItemData;
    public SpecialData SpecialData;
    public EndlessData EndlessData;
    public DailyChallengeData DailyChallengeData;
    public HalloweenData HalloweenData;
    public NewYearData NewYearData;
    public BlackMarketData BlackMarketData;
    public BossInfoData BossInfoData;
    public EnemiesData EnemiesData;

    public override void OnAwake()
    {
        Region = PlayerPrefs.GetString("Region", string.Empty);
        LoadConfig();
        LoadSave();
    }

    private T Load<T>(string name) where T : ScriptableObject
    {
        T data = Resources.Load<T>(DataPath + name);
        if (data == null) Debug.LogError("Missing data file " + DataPath + name);
        return data;
    }

    private void LoadConfig()
    {
        ShipsUpgradeData = Load<ShipsUpgradeData>("ShipsUpgradeData");
        DronesUpgradeData = Load<DronesUpgradeData>("DronesUpgradeData");
        CardData = Load<CardData>("CardData");
        RankData = Load<RankData>("RankData");
        AvatarData = Load<AvatarData>("AvatarData");
        ImageData = Load<ImageData>("ImageData");
        StartItemData = Load<StartItemData>("StartItemData");
        UnlockLevelModeData = Load<UnlockLevelModeData>("UnlockLevelModeData");
        TreasureData = Load<TreasureData>("TreasureData");
        SpinData = Load<SpinData>("SpinData");
        EndlessData = Load<EndlessData>("EndlessData");
        DailyChallengeData = Load<DailyChallengeData>("DailyChallengeData");
        NewYearData = Load<NewYearData>("NewYearData");
        BlackMarketData = Load<BlackMarketData>("BlackMarketData");
        PackData = Resources.Load<PackData>(DataPath + "PackData");
        PacksItemData = Resources.Load<PacksItemData>(DataPath + "PacksItemData");
        SpecialData = Resources.Load<SpecialData>(DataPath + "SpecialData");
        HalloweenData = Resources.Load<HalloweenData>(DataPath + "HalloweenData");
        BossInfoData = Resources.Load<BossInfoData>(DataPath + "BossInfoData");
        EnemiesData = Resources.Load<EnemiesData>(DataPath + "EnemiesData");
    }

    /// <summary>
    /// Reads the player's save; a new player starts with the data file's values and the first
    /// ship and drone.
    /// </summary>
    private void LoadSave()
    {
        PlayerInfo = PlayerInfo.LoadData(StartItemData);
        Inventory = Inventory.LoadData();
        BackupData = BackupData.LoadData();
        CurrentAircraftData = new AircraftData();
        CurrentAircraftData.LoadShips();
        CurrentAircraftData.LoadDrone();
        // The old level table is converted once, with the parts of the levels cleared.
        CurrentAircraftData.ChangeAircraftPart();
        CurrentAircraftData.SaveChangeLvl();
        CurrentAircraftData.SaveShip();
        CurrentAircraftData.SaveDrone();
        DailyChallengeSaver = new DailyChallengeSaver();
        DailyChallengeSaver.LoadData();
        CheckDailyChallengeDay();
        GiveAwaySaver = GiveAwaySaver.LoadData(NewYearData.Gifts.Count);
        BlackMarketSlotData = new BlackMarketSlotData();
        BlackMarketSlotData.LoadData();
        DailyRewardInfor = new UserDailyRewardInfor();
        DailyRewardInfor.LoadData();
        VipController = new VipController();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The day's challenge levels are picked on the first start of each day.
    /// </summary>
    private void CheckDailyChallengeDay()
    {
        string today = DateTime.Today.ToShortDateString();
        if (PlayerPrefs.GetString(DailyChallengeDayKey) != today)
        {
            DailyChallengeSaver.SetDailyChallenge();
            PlayerPrefs.SetString(DailyChallengeDayKey, today);
        }
    }

    /// <summary>
    /// The player's info with the ships' and drones' stats (a run's FinishGame counts them).
    /// </summary>
    public void SavePlayerInfo()
    {
        CurrentAircraftData.SaveShip();
        CurrentAircraftData.SaveDrone();
        PlayerInfo.SaveData();
    }

    public void SaveInventory()
    {
        Inventory.SaveData();
    }

    /// <summary>
    /// The highest rank whose LP the player has reached.
    /// </summary>
    public int GetRankIndex()
    {
        int index = 0;
        for (int i = 0; i < RankData.Infos.Count; i++)
        {
            if (PlayerInfo.CurrentLp >= RankData.Infos[i].Lp) index = i;
        }
        return index;
    }

    public RankInfo GetRankInfo()
    {
        return RankData.Infos[GetRankIndex()];
    }

    /// <summary>
    /// The rank after the current one, or null at the top rank (as the rank card and perks read it).
    /// </summary>
    public RankInfo GetNextRank()
    {
        int next = GetRankIndex() + 1;
        return next < RankData.Infos.Count ? RankData.Infos[next] : null;
    }

    /// <summary>
    /// Combat power of the equipped ship and drone at their levels.
    /// </summary>
    public int GetPlayerCp()
    {
        int cp = 0;
        ShipDataInfor ship = CurrentAircraftData.GetAircraftInfor(true, PlayerInfo.IndexShip);
        if (ship != null && ship.Level >= 0) cp += ShipsUpgradeData.Ships[PlayerInfo.IndexShip].GetBase(ship.Level).CombatPower;
        ShipDataInfor drone = CurrentAircraftData.GetAircraftInfor(false, PlayerInfo.IndexDrone);
        if (drone != null && drone.Level >= 0) cp += DronesUpgradeData.Drones[PlayerInfo.IndexDrone].GetBase(drone.Level).CombatPower;
        return cp;
    }

    /// <summary>
    /// The owned ship with the highest combat power at its level.
    /// </summary>
    public ShipUpgradeData GetStrongestAircraft()
    {
        int best = 0;
        int bestCp = -1;
        for (int i = 0; i < CurrentAircraftData.Ships.Count && i < ShipsUpgradeData.Ships.Count; i++)
        {
            if (CurrentAircraftData.Ships[i].Level < 0) continue;
            int cp = ShipsUpgradeData.Ships[i].GetBase(CurrentAircraftData.Ships[i].Level).CombatPower;
            if (cp > bestCp)
            {
                bestCp = cp;
                best = i;
            }
        }
        return ShipsUpgradeData.Ships[best];
    }

    /// <summary>
    /// The equipped card's table entry, or null when no card is equipped.
    /// </summary>
    public Card GetInformationCard()
    {
        if (PlayerInfo.Card.Index < 0 || PlayerInfo.Card.Index >= CardData.Cards.Count) return null;
        return CardData.Cards[PlayerInfo.Card.Index];
    }

    /// <summary>
    /// The equipped card's value at this index (0: the main one) when it is of this type, else 0.
    /// </summary>
    public float GetNumeralCard(CardType type, int index = 0)
    {
        Card card = GetInformationCard();
        if (card == null || card.Name != type || index >= PlayerInfo.Card.Numeral.Count) return 0;
        return PlayerInfo.Card.Numeral[index];
    }

    /// <summary>
    /// A multiplier: 1 plus the equipped card's percent when it is of this type.
    /// </summary>
    public float GetPercentCard(CardType type)
    {
        return 1f + GetNumeralCard(type, 0) / 100f;
    }

    /// <summary>
    /// Enemies' HP scale for a level of this combat power against the player's.
    /// </summary>
    public float CalculateHpScale(float levelCp)
    {
        float playerCp = GetPlayerCp();
        if (playerCp <= 0 || levelCp <= 0) return 1f;
        return Mathf.Clamp(levelCp / playerCp, 0.5f, 2f);
    }

    /// <summary>
    /// Buys (level below 0, at the rank's discount) or upgrades the ship or drone at index with
    /// coins or gems. Refuses at the last level and when the player is short.
    /// </summary>
    public bool Upgrade(EquipmentType type, int index, bool isCoin)
    {
        bool isShip = type == EquipmentType.Ship;
        ShipDataInfor infor = CurrentAircraftData.GetAircraftInfor(isShip, index);
        if (infor == null) return false;
        ShipUpgradeData data = isShip ? ShipsUpgradeData.Ships[index] : DronesUpgradeData.Drones[index];
        int cost;
        if (infor.Level < 0)
        {
            cost = Mathf.CeilToInt((isCoin ? data.CoinPrice : data.GemPrice) * (1f - GetRankInfo().Discount));
        }
        else
        {
            // An upgrade costs its level's price, as the equipment page shows it.
            if (infor.Level >= data.Levels.Count) return false;
            cost = isCoin ? data.Levels[infor.Level].Coin : data.Levels[infor.Level].Gem;
        }
        if (!(isCoin ? PlayerInfo.UseGold(cost) : PlayerInfo.UseGem(cost))) return false;
        // A locked craft is owned at level 0 by its first upgrade (counted toward Own N), as the
        // ship shop starts it.
        if (isShip)
        {
            CurrentAircraftData.UpgradeShip(index, data.Levels.Count - 1);
        }
        else
        {
            CurrentAircraftData.UpgradeDrone(index, data.Levels.Count - 1);
        }
        LogEvent.BuyAircraft(index, type, infor.Level);
        return true;
    }

    /// <summary>
    /// Counts a video watched for a locked ship or drone; it is unlocked (level 0) at its VideoCount.
    /// </summary>
    public void WatchVideo(EquipmentType type, int index)
    {
        bool isShip = type == EquipmentType.Ship;
        ShipDataInfor infor = CurrentAircraftData.GetAircraftInfor(isShip, index);
        if (infor == null || infor.Level >= 0) return;
        infor.VideoSeen++;
        ShipUpgradeData data = isShip ? ShipsUpgradeData.Ships[index] : DronesUpgradeData.Drones[index];
        if (infor.VideoSeen >= data.VideoCount)
        {
            if (isShip) CurrentAircraftData.UpgradeShip(index, data.Levels.Count - 1);
            else CurrentAircraftData.UpgradeDrone(index, data.Levels.Count - 1);
        }
        if (isShip) CurrentAircraftData.SaveShip();
        else CurrentAircraftData.SaveDrone();
    }

    /// <summary>
    /// Every ship as the hangar shows it, in the table's order (OrderInList is the ship's index).
    /// </summary>
    public List<IItemShowable> GetDataShip()
    {
        List<IItemShowable> ships = new List<IItemShowable>();
        for (int i = 0; i < ShipsUpgradeData.Ships.Count; i++)
        {
            ships.Add(new AircraftDataShow(EquipmentType.Ship, i));
        }
        return ships;
    }

    public List<IItemShowable> GetDataDrone()
    {
        List<IItemShowable> drones = new List<IItemShowable>();
        for (int i = 0; i < DronesUpgradeData.Drones.Count; i++)
        {
            drones.Add(new AircraftDataShow(EquipmentType.Drone, i));
        }
        return drones;
    }

    public List<Tuple<string, Sprite>> CheckShipUnlock()
    {
        return CurrentAircraftData.CheckShipUnlock(PlayerInfo.CurrentLevel);
    }

    public List<Tuple<string, Sprite>> CheckDroneUnlock()
    {
        return CurrentAircraftData.CheckDroneUnlock(PlayerInfo.CurrentLevel);
    }

    /// <summary>
    /// Adds a reward of a pack; isSave false leaves saving to the caller.
    /// </summary>
    public void AddnewItem(AllRewardType type, int number, bool isSave)
    {
        PlayerInfo.GetAllRewardType(type, 0, number);
    }

    public static bool IsRemoveAds
    {
        get { return Instance != null && Instance.VipController.IsRemoveAds; }
        set { if (value) Instance.VipController.BoughtRemoveAds(); }
    }


    /// <summary>
    /// Set before a video or a purchase: the interstitial that would come right after it is not
    /// shown.
    /// </summary>
    [NonSerialized] public bool SkipNextInterstitial;

    public void DontLoadAds()
    {
        SkipNextInterstitial = true;
    }
}
