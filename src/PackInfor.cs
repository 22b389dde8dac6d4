using System;
using UnityEngine;

/// <summary>
/// The sale on show, by RemoteConfigExtra.SaleTitle: a big sale offers the Champion and Runner
/// packs, the other two offer all four.
/// </summary>
public enum PackTitle
{
    BigSale,
    SuperSale,
    SpecialSale
}

/// <summary>
/// A discounted bundle of PackBtnSet: its store id is Key followed by SafeOff (the sale percent);
/// Price and OldPrice are the dollar values shown offline.
/// </summary>
[Serializable]
public class PackInfor
{
    public PackType PackType;
    public string Key;
    public int SafeOff;
    public float Price;
    public float OldPrice;
    public PackRewardInfor[] RewardInfors;
}

[Serializable]
public class PackRewardInfor
{
    public AllRewardType RewardType;
    public int ExtendId;
    public int Number;
}
