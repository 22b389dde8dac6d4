using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One campaign level, loaded from Resources/Levels by LevelService: what the start page shows
/// (enemies' combat power, fuel cost, coin rewards, evolve parts) and the waves the level plays.
/// </summary>
public class LevelData : ScriptableObject
{
    /// <summary>
    /// Enemies' power shown on the start page; it also scales the enemies' HP against the player's.
    /// </summary>
    public int CombatPower;
    public int FuelCost;
    /// <summary>
    /// Coins for playing the player's current level; an earlier level replayed pays
    /// ReFightCoinReward.
    /// </summary>
    public int CoinReward;
    public int ReFightCoinReward;

    // Evolve parts of one ship and one drone (ids index the upgrade tables), given on the first
    // clear only.
    public int EvolveShipId;
    public int EvolveShipNum;
    public int EvolveDroneId;
    public int EvolveDroneNum;

    public List<WaveData> Waves = new List<WaveData>();

    /// <summary>
    /// Evolve parts this run gives: the level's number on a first clear, none on a replay.
    /// </summary>
    public int GetPartNum(bool isFirstClear, bool isShip)
    {
        if (!isFirstClear)
            return 0;
        return isShip ? EvolveShipNum : EvolveDroneNum;
    }
}
