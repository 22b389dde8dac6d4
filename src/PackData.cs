/*
 * Defines an editor-created asset holding shop pack settings: two sale packs, a VIP pack, and
 * lists of ship sale packs and pack info. Each is a serializable class that Unity stores inside
 * the asset. Ship sale packs point to a ship and a drone by integer id and carry one bonus reward.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreateAssetMenu adds this asset to the editor's Create menu under Datas/PackData.
/// </summary>
[CreateAssetMenu(fileName = "PackData", menuName = "Datas/PackData")]
public class PackData : ScriptableObject
{
    public PackSale DarkPack;
    public PackSale JusticePack;
    public VipPack VipPack;
    public List<ShipSalePack> ShipSalePacks = new List<ShipSalePack>();
    public List<PackInfor> PackInfor = new List<PackInfor>();
}

[System.Serializable]
public class PackSale
{
    public string OldPackIAP;
    public string PackIAP;
    public int CoinBonus;
}

[System.Serializable]
public class ShipSalePack
{
    public string PackName;
    public PackType PackType;
    public string IAP;
    public int ShipId;
    public int DroneId;
    public PackBonusReward BonusReward;
    public Sprite BigSaleIcon;
    public Sprite SuperSaleIcon;
    public Sprite SpecialSaleIcon;
}

[System.Serializable]
public class PackBonusReward
{
    public PackBonusType Type;
    public Sprite Icon;
    public int Number;
}

[System.Serializable]
public class VipPack
{
    public string Key;
    public int Days;
    public int InstantGem;
    public int GemPerday;
    public float Discount;
}
