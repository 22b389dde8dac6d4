using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What an item of the coin shop costs: real money through the store, gems or coins.
/// </summary>
public enum ShopCoinBuyType
{
    Iap,
    Gem,
    Coin
}

/// <summary>
/// An item of the coin shop: Number of Type (coins, gems or fuel) for Price in BuyType.
/// </summary>
[Serializable]
public class ShopCoinInfor
{
    public TypeReward Type;
    public int Number;
    public ShopCoinBuyType BuyType;
    public int Price;
    public string IapKey;
    public float IapPrice;
    public Sprite Icon;
}

public class ShopCoinData : ScriptableObject
{
    public List<ShopCoinInfor> Coins;
    public List<ShopCoinInfor> Gems;
    public List<ShopCoinInfor> Fuels;
}
