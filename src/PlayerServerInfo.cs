/*
 * Holds a player's currencies, owned ships and drones, item counts and scores, and writes itself
 * as JSON through TinyJson in ToString.
 */
using System.Collections.Generic;
using Nakama.TinyJson;
using UnityEngine;

public class PlayerServerInfo
{
    public int Gold;
    public int Gem;
    public int IndexShip;
    /// <summary>
    /// Starts at -1, outside any list index, while IndexShip starts at 0.
    /// </summary>
    public int IndexDrone = -1;
    public List<ShipDataInfor> Ships = new List<ShipDataInfor>();
    public List<ShipDataInfor> Drones = new List<ShipDataInfor>();
    /// <summary>
    /// Unlike Ships and Drones, these lists stay null until assigned.
    /// </summary>
    public List<int> NumberItem;
    public List<int> HighestScore;
    public int EndlessHighestScore = 0;
    public int EndlessHighestWave = 0;
    public int CurrentLp = 0;
    public int CurrentLevel;
    
    public override string ToString()
    {
        return JsonWriter.ToJson(this);
    }
}
