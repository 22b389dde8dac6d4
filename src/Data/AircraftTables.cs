using System;
using System.Collections.Generic;
using UnityEngine;

public enum SpecialEvent { None, DailyChallenge, Halloween }

/// <summary>
/// Where a ship or drone is sold: All, or only in the player's region (GameData.Region).
/// </summary>
public enum Region { All, USA }

[Serializable]
public class ShipDataInfor
{
    public int Level = -1;
    public int Rank = 1;
    public int EvolveItemNum;
    public int VideoSeen;
    public int Win;
    public int Fight;
}

/// <summary>
/// One level of a ship or drone: its power and the price of the next level.
/// </summary>
[Serializable]
public class AircraftLevel
{
    public int CombatPower;
    public int Coin;
    public int Gem;
    public float Dam;
    public float FireRate;

    /// <summary>
    /// Shown as its combat power (the ship shop's information text).
    /// </summary>
    public static implicit operator string(AircraftLevel level)
    {
        return level.CombatPower.ToString();
    }
}

/// <summary>
/// One evolve stage: the highest level it allows and its cost in gems and parts.
/// </summary>
[Serializable]
public class AircraftEvolveData
{
    public int MaxLvl;
    public int GemNum;
    public int ItemNum;
    public List<EvolveInfor> EvolveInfor = new List<EvolveInfor>();
}

[Serializable]
public class ShipUpgradeData
{
    public string Name;
    public Sprite Icon;
    public List<Sprite> Icons = new List<Sprite>();
    public Sprite EvolveItemIcon;
    public Sprite ClassIcon;
    public string Description;
    public Region Region;
    public int Star;
    public int CombatPower;
    public int CoinPrice;
    public int GemPrice;
    public int VideoCount;
    public int LevelUnlock;
    public SpecialEvent Event;
    public List<AircraftLevel> Levels = new List<AircraftLevel>();
    public List<AircraftLevel> OldLevels = new List<AircraftLevel>();
    public List<AircraftEvolveData> EvolveDatas = new List<AircraftEvolveData>();

    /// <summary>
    /// The values at a saved level, counted from 0 (just owned): level n reads Levels[n - 1], and
    /// level 0 or a locked craft has the craft's own CombatPower with the first entry's other values.
    /// </summary>
    public AircraftLevel GetBase(int level)
    {
        if (level <= 0)
        {
            AircraftLevel first = Levels[0];
            return new AircraftLevel { CombatPower = CombatPower, Coin = first.Coin, Gem = first.Gem, Dam = first.Dam, FireRate = first.FireRate };
        }
        return Levels[Mathf.Min(level, Levels.Count) - 1];
    }

    /// <summary>
    /// The shop's description of the craft at a level.
    /// </summary>
    public string ToString(int level)
    {
        AircraftLevel data = GetBase(level);
        return $"Damage: {data.Dam}\nFire rate: {data.FireRate}";
    }
}

[Serializable]
public class DroneUpgradeData : ShipUpgradeData
{
    public float BulletDame;

    public int NumberStar
    {
        get { return Star; }
    }
}

[CreateAssetMenu(fileName = "DronesUpgradeData", menuName = "Datas/DronesUpgradeData")]
public class DronesUpgradeData : ScriptableObject
{
    public List<DroneUpgradeData> Drones = new List<DroneUpgradeData>();

    public int GetIndex(string droneName)
    {
        return Drones.FindIndex(drone => string.Compare(drone.Name, droneName, StringComparison.Ordinal) == 0);
    }
}
