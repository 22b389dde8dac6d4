using System;
using System.Collections.Generic;
using UnityEngine;

public enum SpecialEvent { None, DailyChallenge, Halloween }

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
}

/// <summary>
/// One evolve stage: the highest level it allows and its cost in gems and parts.
/// </summary>
[Serializable]
public class AircraftEvolveData
{
    public int MaxLvl;
    public int GemNum;
    public int PartNum;
}

[Serializable]
public class ShipUpgradeData
{
    public string Name;
    public Sprite Icon;
    public List<Sprite> Icons = new List<Sprite>();
    public Sprite EvolveItemIcon;
    public int Star;
    public int CoinPrice;
    public int GemPrice;
    public int VideoCount;
    public int LevelUnlock;
    public SpecialEvent Event;
    public List<AircraftLevel> Levels = new List<AircraftLevel>();
    public List<AircraftLevel> OldLevels = new List<AircraftLevel>();
    public List<AircraftEvolveData> EvolveDatas = new List<AircraftEvolveData>();

    /// <summary>
    /// The values at a level counted from 1; a locked or new craft reads level 1.
    /// </summary>
    public AircraftLevel GetBase(int level)
    {
        return Levels[Mathf.Clamp(level - 1, 0, Levels.Count - 1)];
    }
}

[Serializable]
public class DroneUpgradeData : ShipUpgradeData
{
    public float BulletDame;

    /// <summary>
    /// A drone's stars, as the drone pages read them.
    /// </summary>
    public int NumberStar { get { return Star; } }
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
