using System;
using UnityEngine;

/// <summary>
/// A special package: currencies and a ship or drone (1-based ids, 0 for none) for real money.
/// Sale is the percent off as shown ("30%"), empty when there is none; Content is the id saved
/// as bought.
/// </summary>
[Serializable]
public class SpecialPackage
{
    public string Content;
    public string Iap;
    public Sprite Icon;
    public float Price;
    public string Sale;
    public int Fuel;
    public int Gem;
    public int Coin;
    public int ShipUnlock;
    public int DroneUnlock;
}

/// <summary>
/// A loyalty package: a special package that also gives LP and extra lives.
/// </summary>
[Serializable]
public class LoyaltyPoint
{
    public string Content;
    public string Iap;
    public Sprite Icon;
    public float OldPrice;
    public float Price;
    public string Sale;
    public int Fuel;
    public int Gem;
    public int Coin;
    public int LP;
    public int ExtraLife;
    public int ShipUnlock;
    public int DroneUnlock;
}

/// <summary>
/// A regional package: currencies and the ships and drones of its lists (1-based ids).
/// </summary>
[Serializable]
public class SpecialUSA
{
    public string Iap;
    public float OldPrice;
    public float Price;
    public string Sale;
    public int Fuel;
    public int Gem;
    public int Coin;
    public int[] ShipUnlock;
    public int[] DroneUnlock;
}
